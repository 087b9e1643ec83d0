/*
 * Runs the level editor's place-and-erase tool. touchDown, touchDragged and touchUp turn pointer
 * input into placing, erasing, grabbing and dropping EditObj tiles, and Update labels the tool
 * button and draws the shift-lock guide. Every placement goes through ApplyToObjectsWorldSpace,
 * which clears or joins the cell's occupant, creates the object and re-frames its neighbours;
 * ConnectTheBlocks calls it in 64-unit steps toward the cursor. lastObj and lastObjSuper carry the
 * stroke's chain until touchUp clears them. Smart-new tiles encode their links as decimal digits
 * through sideTracker. Cursor points and neighbour searches go through shared static scratch
 * fields.
 */
using UnityEngine;

/// <summary>
/// Two direction numberings are used. Side indices 0 to 3 are used by getNeighbor, trueNeighbors,
/// dirMoving and every cleanup method. They mean the cell at x − gridSize, y + gridSize, x +
/// gridSize and y − gridSize. lockedDirection and the local stepDirection instead use 3 for +x, 2
/// for −x, 1 for +y and 0 for −y, matching the POS_ constants. When moving code between the two,
/// translate the number: +x is dirMoving 2 but lockedDirection 3.
/// </summary>
public sealed class EditorToolNew : EditorToolBase
{
	/// <summary>
	/// staticThis is overwritten on each construction, so it always refers to the most recently
	/// created tool.
	/// </summary>
	public EditorToolNew()
	{
		EditorToolNew.staticThis = this;
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		// repeatTimer counts down by the frame step. ApplyToObjectsWorldSpace and DeleteObjectHere
		// act only when it is at or below zero, and then set it back to 20. Unless connectCall is
		// set, at most one placement or deletion happens per 20 units of step time. The sound
		// timer advances here too, which is what lets its isReady checks in the touch handlers
		// turn true again.
		this.repeatTimer -= frameTime.GetStep();
		this.newPlaceSoundTimer.update(frameTime.GetStep());
		// inUse is set by touchDown and cleared by touchUp. During a stroke the label is Free
		// until a lock exists. The guide is drawn only while locked with grid snapping on. A lock
		// with snapping off still returns early and draws nothing.
		if (this.inUse)
		{
			if (!this.locked)
			{
				this.toolButton.setName("Free");
				return;
			}
			if (MidGame.snapToGrid)
			{
				// The cursor is projected into world space by the same helper the touch handlers
				// use. The guide starts at the projected cursor and runs along the locked row or
				// column stored in lastScreen. ApplyToObjectsWorldSpace pins placements to that
				// same row or column.
				PigGameObj.scrapDrawVec1.set(InputUpdater.getX(), MidGame.GetInputY());
				PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
				this.toolButton.setName("Locked");
				int direction = this.lockedDirection;
				// lockedDirection 2 (−x) draws five lines one unit apart, at lastScreen.y − 2
				// through + 2, so the guide is a band five units thick. Each line runs 1000 units
				// from the cursor toward −x. Example: cursor x 500 and lastScreen.y 300 give lines
				// from (500, 298..302) to (−500, 298..302).
				if (direction == 2)
				{
					PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, this.lastScreen.y - 2f), new Vec2(PigGameObj.scrapDrawVec1.x - 1000f, this.lastScreen.y - 2f), 1f, 0f, 0f);
					PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, this.lastScreen.y - 1f), new Vec2(PigGameObj.scrapDrawVec1.x - 1000f, this.lastScreen.y - 1f), 1f, 0f, 0f);
					PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, this.lastScreen.y), new Vec2(PigGameObj.scrapDrawVec1.x - 1000f, this.lastScreen.y), 1f, 0f, 0f);
					PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, this.lastScreen.y + 1f), new Vec2(PigGameObj.scrapDrawVec1.x - 1000f, this.lastScreen.y + 1f), 1f, 0f, 0f);
					PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, this.lastScreen.y + 2f), new Vec2(PigGameObj.scrapDrawVec1.x - 1000f, this.lastScreen.y + 2f), 1f, 0f, 0f);
					return;
				}
				// lockedDirection 1 (+y) draws the same five-line band, but vertically: it is
				// centred on lastScreen.x and runs from the cursor's y to y + 1000.
				if (direction == 1)
				{
					PigGameBase.debugDraw.DrawLine(new Vec2(this.lastScreen.x - 2f, PigGameObj.scrapDrawVec1.y), new Vec2(this.lastScreen.x - 2f, PigGameObj.scrapDrawVec1.y + 1000f), 1f, 0f, 0f);
					PigGameBase.debugDraw.DrawLine(new Vec2(this.lastScreen.x - 1f, PigGameObj.scrapDrawVec1.y), new Vec2(this.lastScreen.x - 1f, PigGameObj.scrapDrawVec1.y + 1000f), 1f, 0f, 0f);
					PigGameBase.debugDraw.DrawLine(new Vec2(this.lastScreen.x, PigGameObj.scrapDrawVec1.y), new Vec2(this.lastScreen.x, PigGameObj.scrapDrawVec1.y + 1000f), 1f, 0f, 0f);
					PigGameBase.debugDraw.DrawLine(new Vec2(this.lastScreen.x + 1f, PigGameObj.scrapDrawVec1.y), new Vec2(this.lastScreen.x + 1f, PigGameObj.scrapDrawVec1.y + 1000f), 1f, 0f, 0f);
					PigGameBase.debugDraw.DrawLine(new Vec2(this.lastScreen.x + 2f, PigGameObj.scrapDrawVec1.y), new Vec2(this.lastScreen.x + 2f, PigGameObj.scrapDrawVec1.y + 1000f), 1f, 0f, 0f);
					return;
				}
				// lockedDirection 3 mirrors the −x band: the band is centred on lastScreen.y and
				// extends 1000 units toward +x from the cursor.
				if (direction == 3)
				{
					PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, this.lastScreen.y - 2f), new Vec2(PigGameObj.scrapDrawVec1.x + 1000f, this.lastScreen.y - 2f), 1f, 0f, 0f);
					PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, this.lastScreen.y - 1f), new Vec2(PigGameObj.scrapDrawVec1.x + 1000f, this.lastScreen.y - 1f), 1f, 0f, 0f);
					PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, this.lastScreen.y), new Vec2(PigGameObj.scrapDrawVec1.x + 1000f, this.lastScreen.y), 1f, 0f, 0f);
					PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, this.lastScreen.y + 1f), new Vec2(PigGameObj.scrapDrawVec1.x + 1000f, this.lastScreen.y + 1f), 1f, 0f, 0f);
					PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, this.lastScreen.y + 2f), new Vec2(PigGameObj.scrapDrawVec1.x + 1000f, this.lastScreen.y + 2f), 1f, 0f, 0f);
					return;
				}
				// lockedDirection 0 mirrors the +y band toward −y. Any other value, including the
				// unlocked −1, draws nothing and falls out of the method.
				if (direction == 0)
				{
					PigGameBase.debugDraw.DrawLine(new Vec2(this.lastScreen.x - 2f, PigGameObj.scrapDrawVec1.y), new Vec2(this.lastScreen.x - 2f, PigGameObj.scrapDrawVec1.y - 1000f), 1f, 0f, 0f);
					PigGameBase.debugDraw.DrawLine(new Vec2(this.lastScreen.x - 1f, PigGameObj.scrapDrawVec1.y), new Vec2(this.lastScreen.x - 1f, PigGameObj.scrapDrawVec1.y - 1000f), 1f, 0f, 0f);
					PigGameBase.debugDraw.DrawLine(new Vec2(this.lastScreen.x, PigGameObj.scrapDrawVec1.y), new Vec2(this.lastScreen.x, PigGameObj.scrapDrawVec1.y - 1000f), 1f, 0f, 0f);
					PigGameBase.debugDraw.DrawLine(new Vec2(this.lastScreen.x + 1f, PigGameObj.scrapDrawVec1.y), new Vec2(this.lastScreen.x + 1f, PigGameObj.scrapDrawVec1.y - 1000f), 1f, 0f, 0f);
					PigGameBase.debugDraw.DrawLine(new Vec2(this.lastScreen.x + 2f, PigGameObj.scrapDrawVec1.y), new Vec2(this.lastScreen.x + 2f, PigGameObj.scrapDrawVec1.y - 1000f), 1f, 0f, 0f);
					return;
				}
			}
		}
		else if (this.toolButton != null)
		{
			this.toolButton.setName("New");
		}
	}

	/// <summary>
	/// The EditObj overload only reads gameplayClassType, so both overloads agree for any object.
	/// </summary>
	public static bool IsWallBlock(EditObj testObj)
	{
		return EditorToolNew.IsWallBlock(testObj.gameplayClassType);
	}

	/// <summary>
	/// True for every smart-new class plus a fixed list of other class numbers. IsFloorBlock and
	/// DoesConflict follow the same pattern: a base predicate ORed with extra ids. Adding a class
	/// to DoesSmartNew therefore also makes it a wall block.
	/// </summary>
	public static bool IsWallBlock(int gameplayClassType)
	{
		return EditorToolNew.DoesSmartNew(gameplayClassType) || gameplayClassType == 2 || gameplayClassType == 3 || gameplayClassType == 4 || gameplayClassType == 5 || gameplayClassType == 6 || gameplayClassType == 38 || gameplayClassType == 50 || gameplayClassType == 58 || gameplayClassType == 60 || gameplayClassType == 62 || gameplayClassType == 78 || gameplayClassType == 89 || gameplayClassType == 105 || gameplayClassType == 116 || gameplayClassType == 119 || gameplayClassType == 124 || gameplayClassType == 132 || gameplayClassType == 141 || gameplayClassType == 146 || gameplayClassType == 147 || gameplayClassType == 163 || gameplayClassType == 7 || gameplayClassType == 23 || gameplayClassType == 85 || gameplayClassType == 179 || gameplayClassType == 197;
	}

	public static bool IsFloorBlock(EditObj testObj)
	{
		return EditorToolNew.IsFloorBlock(testObj.gameplayClassType);
	}

	/// <summary>
	/// True for the smart-floor classes plus five more ids. DoesContinuousPlacement calls this, so
	/// those five extra classes are also drag-chained through ConnectTheBlocks even though
	/// FloorMatch never frames them.
	/// </summary>
	public static bool IsFloorBlock(int gameplayClassType)
	{
		return EditorToolNew.DoesSmartFloor(gameplayClassType) || gameplayClassType == 53 || gameplayClassType == 70 || gameplayClassType == 122 || gameplayClassType == 150 || gameplayClassType == 171;
	}

	/// <summary>
	/// Smart-new classes are the tiles whose frames describe links to neighbours.
	/// ApplyToObjectsWorldSpace gives them chain frames, DeleteObject sends them to SmartCleanUp,
	/// and sideTracker and extendedCleanUp return or change nothing for any other class. The list
	/// is also part of IsWallBlock and DoesContinuousPlacement.
	/// </summary>
	public static bool DoesSmartNew(int classType)
	{
		return classType == 1 || classType == 14 || classType == 16 || classType == 68 || classType == 39 || classType == 52 || classType == 75 || classType == 112 || classType == 113 || classType == 131 || classType == 135 || classType == 145 || classType == 120 || classType == 149 || classType == 175 || classType == 205 || classType == 176;
	}

	public static bool IsObjSmartNew(EditObj testObj)
	{
		return EditorToolNew.DoesSmartNew(testObj.gameplayClassType);
	}

	/// <summary>
	/// Smart-floor classes are sent to FloorMatch after placement. They are also part of
	/// IsFloorBlock and DoesConflict. FloorMatch's neighbour loop counts only neighbours that pass
	/// this test and share the placed tile's class.
	/// </summary>
	public static bool DoesSmartFloor(int classType)
	{
		return classType == 20 || classType == 21 || classType == 22 || classType == 41 || classType == 76 || classType == 121 || classType == 134 || classType == 177 || classType == 178 || classType == 185;
	}

	public static bool IsObjSmartFloor(EditObj testObj)
	{
		return EditorToolNew.DoesSmartFloor(testObj.gameplayClassType);
	}

	/// <summary>
	/// The argument is ignored and every class reports true.
	/// </summary>
	public static bool DoesSmartCycle(int classType)
	{
		return true;
	}

	/// <summary>
	/// Conflicting classes are excluded from on-top marking: AddTheXs and FixTheXs skip any pair
	/// where either object is conflicted. The set includes every smart-floor class plus the listed
	/// ids.
	/// </summary>
	public static bool DoesConflict(int classType)
	{
		return EditorToolNew.DoesSmartFloor(classType) || classType == 9 || classType == 61 || classType == 18 || classType == 54 || classType == 27 || classType == 28 || classType == 40 || classType == 51 || classType == 29 || classType == 53 || classType == 133;
	}

	public static bool IsConflicted(EditObj testObj)
	{
		return EditorToolNew.DoesConflict(testObj.gameplayClassType);
	}

	/// <summary>
	/// touchDragged sends these classes through ConnectTheBlocks, which fills every cell between
	/// the last tile and the cursor. Every other class gets a single ApplyToObjectsWorldSpace per
	/// cell change. Class 3 is the one ScreenMatch frames, and class 9 is the one
	/// ApplyToObjectsWorldSpace names isConveyor.
	/// </summary>
	public static bool DoesContinuousPlacement(int classType)
	{
		return EditorToolNew.DoesSmartNew(classType) || EditorToolNew.IsFloorBlock(classType) || classType == 3 || classType == 9;
	}

	/// <summary>
	/// After placing one of these two classes, ApplyToObjectsWorldSpace advances objToPlace's
	/// animation with CycleAnim(1). The next tile copies objToPlace's current editor frame, so
	/// consecutive tiles differ.
	/// </summary>
	public static bool RandomizeAnim(int classType)
	{
		return classType == 38 || classType == 119;
	}

	/// <summary>
	/// Written as an exclusion list: any class not listed, including ids that are not defined
	/// anywhere, counts as casting a smart shadow. Only the array overload of getNeighbor reads it.
	/// </summary>
	public static bool DoesSmartShadows(int classType)
	{
		return classType != 8 && classType != 89 && classType != 5 && classType != 7 && classType != 157 && classType != 2 && classType != 23 && classType != 30 && classType != 55 && classType != 32 && classType != 17 && classType != 36 && classType != 165 && classType != 18 && classType != 19 && classType != 13 && classType != 24 && classType != 57 && classType != 190 && classType != 60 && classType != 61 && classType != 27 && classType != 62 && classType != 63 && classType != 64 && classType != 67 && classType != 74 && classType != 85 && classType != 86 && classType != 90 && classType != 3 && classType != 97 && classType != 95 && classType != 105 && classType != 31 && classType != 204 && classType != 119 && classType != 124 && classType != 87 && classType != 130 && classType != 131 && classType != 135 && classType != 141 && classType != 146 && classType != 148 && classType != 158 && classType != 206 && classType != 68 && classType != 118 && classType != 96 && classType != 69 && classType != 838 && classType != 181 && classType != 112 && classType != 113 && classType != 183 && classType != 186 && classType != 197 && classType != 856 && classType != 176;
	}

	/// <summary>
	/// Ends a stroke. In order, it resets the drag lock, finishes dropper mode, drops a grabbed
	/// object into the release cell, gives the last placed tile its final frame, and clears the
	/// chain references. Several exits return early and skip the later steps, so keep that order
	/// when editing.
	/// </summary>
	public override bool touchUp(int screenX, int screenY, int pointer, int button)
	{
		// A left release over a hovered object returns before the stroke state below is reset, so
		// inUse, locked and lockedDirection keep their values on this path.
		if (EditorSceneMenu.staticThis.hoverObj != null && button == 0)
		{
			return true;
		}
		if (EditorSceneMenu.staticThis.HoverMenuHasFocus())
		{
			return false;
		}
		// Clears the shift-lock, ConnectTheBlocks' step direction and the in-use flag. lastScreen
		// at −1 marks that no anchor exists. After this, Update shows New.
		this.lockedDirection = -1;
		this.dirMoving = -1;
		this.locked = false;
		this.inUse = false;
		this.lastScreen.set(-1f);
		// touchDown already picks with the dropper on press. A release with the dropper active
		// picks once more and then leaves dropper mode, before any grab handling.
		if (button == 0 && EditorMenuToolsSimple.dropperButtonActive)
		{
			MidGame.staticMidGame.DropperPickNewObj();
			EditorMenuToolsSimple.TurnOffDropperMode();
			return true;
		}
		// In free (non-grid) mode the method stops here. Grab drops and final chain framing
		// therefore happen only on the grid, and lastObj is not cleared on this path.
		if (!MidGame.snapToGrid)
		{
			return false;
		}
		this.lastButton = button;
		bool grabResolved = false;
		// Drops an object that touchDown picked up. grabResolved records that the grab is resolved, so the
		// grab state is cleared at the end.
		if (MidGame.objToPlaceGrabbed != null && button == 0)
		{
			EditObj toThis = null;
			EditorLayerObj selectedLayer = null;
			// These initial values come from whatever projection scrapDrawVec1 last held. Because
			// snapping was already required above, the snapped drop cell computed below replaces
			// them.
			float x = (float)((int)PigGameObj.scrapDrawVec1.x);
			float y = (float)((int)PigGameObj.scrapDrawVec1.y);
			PigGameObj.scrapDrawVec1.set((float)screenX, (float)screenY);
			PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
			// A drop outside the level leaves the grab in place; grabResolved is set but the method
			// returns before it is used.
			if (!EditorToolNew.InsideLevelExtentsFinal())
			{
				grabResolved = true;
				return false;
			}
			// From here on, screenX and screenY hold truncated world coordinates, not screen
			// pixels.
			screenX = (int)PigGameObj.scrapDrawVec1.x;
			screenY = (int)PigGameObj.scrapDrawVec1.y;
			// Snapping uses objToPlace's own gridSize and gridSizeAdd offset, so a larger object
			// lands on its own grid. MidGame.gridSize with no offset is the fallback only when no
			// objToPlace exists.
			if (MidGame.snapToGrid)
			{
				float gridSize = MidGame.gridSize;
				float gridSizeAdd = 0f;
				if (MidGame.objToPlace != null)
				{
					gridSize = (float)MidGame.objToPlace.gridSize;
					gridSizeAdd = (float)MidGame.objToPlace.gridSizeAdd;
				}
				x = PigGameObj.FloatSnapToGrid((float)screenX, gridSize, gridSizeAdd);
				y = PigGameObj.FloatSnapToGrid((float)screenY, gridSize, gridSizeAdd);
			}
			bool isSelected = false;
			// The occupant is looked up only in the layer objToPlace belongs to. Objects on other
			// layers in the same cell do not block the drop; AddTheXs marks them as covered after
			// placement instead.
			selectedLayer = MidGame.editorLevelObj.layerArray[(int)MidGame.objToPlace.gameplayRefObj.layerType];
			toThis = selectedLayer.FindMatchInLayer(x, y);
			if (toThis != null)
			{
				MidGame.editorLevelObj.UnselectAllLayers();
				MidGame.editorLevelObj.layerArray[(int)MidGame.objToPlace.gameplayRefObj.layerType].setIsSelected(true);
				isSelected = true;
			}
			bool placeGrabbed = true;
			float worldX = PigGameObj.scrapDrawVec1.x;
			float worldY = PigGameObj.scrapDrawVec1.y;
			// The occupant of the drop cell decides what happens. If neither it nor the grabbed
			// object can be deleted, the drop is refused and the grab survives. If only the
			// occupant is undeletable, DropObjToPlaceGrabbed is called and nothing is placed. A
			// deletable occupant is made to fall and is removed, and the grabbed object is then
			// placed.
			if (isSelected && toThis != null)
			{
				if (!toThis.gameplayRefObj.canDeleteInEditor)
				{
					if (!MidGame.objToPlaceGrabbed.gameplayRefObj.canDeleteInEditor)
					{
						return false;
					}
					MidGame.staticMidGame.DropObjToPlaceGrabbed();
					placeGrabbed = false;
					grabResolved = true;
				}
				else
				{
					// The falling copy is created before DeleteObject. DeleteObject also re-frames
					// smart, tennis, farm-grass and screen neighbours and clears on-top marks, so
					// the cell's surroundings stay consistent after the swap.
					MidGame.staticMidGame.CreateEditorObjToFall(toThis);
					this.DeleteObject(toThis);
				}
			}
			if (placeGrabbed)
			{
				// For objects flagged editorDoNotPlaceOnWalls, layer 1 is checked at the drop
				// cell. An unbreakable wallBlockType object there makes objToPlace fall, and the
				// method returns true without reaching the clearing block at the end.
				if (MidGame.objToPlace.gameplayRefObj.editorDoNotPlaceOnWalls)
				{
					EditObj editObj = MidGame.editorLevelObj.layerArray[1].FindMatchInLayer(x, y);
					if (editObj != null && !editObj.gameplayRefObj.breakable && editObj.gameplayRefObj.wallBlockType)
					{
						MidGame.staticMidGame.CreateEditorObjToFall(MidGame.objToPlace);
						grabResolved = true;
						return true;
					}
				}
				// Placement uses the unsnapped world point, because ApplyToObjectsWorldSpace snaps
				// and clamps on its own. The call is subject to the same repeatTimer gate as any
				// other placement.
				this.ApplyToObjectsWorldSpace((int)worldX, (int)worldY, pointer, button);
				if (this.lastObj != null)
				{
					// The newly created lastObj takes the grabbed object's idLevel and objName,
					// replacing whatever AddObj gave it.
					this.lastObj.idLevel = MidGame.objToPlaceGrabbed.idLevel;
					this.lastObj.objName = MidGame.objToPlaceGrabbed.objName;
				}
				grabResolved = true;
			}
		}
		// lastObj is the last tile this stroke placed, whether by touchDown, a drag or the drop
		// above. The branch is chosen by currentGameplayClass, not by lastObj's own class.
		if (this.lastObj != null)
		{
			// Smart-new final framing. extendedCleanUp re-frames lastObj from the codes of its
			// four real neighbours. Then both chain tiles replay their recorded frames, and
			// objToPlace takes lastObj's frame so the preview matches the end of the chain.
			if (EditorToolNew.DoesSmartNew(MidGame.editorLevelObj.currentGameplayClass))
			{
				this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 0)), this.sideTracker(EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 1)), this.sideTracker(EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 2)), this.sideTracker(EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 3)), this.lastObj);
				if (this.lastObjSuper != null && this.lastObjSuper.gameplayRefObj != null)
				{
					this.lastObjSuper.gameplayRefObj.PlayAnim(this.lastObjSuper.recordAnimIndex, 0.1f);
				}
				if (this.lastObj != null && this.lastObj.gameplayRefObj != null)
				{
					this.lastObj.gameplayRefObj.PlayAnim(this.lastObj.recordAnimIndex, 0.1f);
				}
				MidGame.objToPlace.recordAnimIndex = this.lastObj.recordAnimIndex;
			}
			else if (MidGame.editorLevelObj.currentGameplayClass == 186)
			{
				// Class 186 end frames. A same-class neighbour only on side 0 gives frame 3. A
				// same-class neighbour only on side 2 gives frame 3 with the x scale made
				// negative. Neighbours on both sides or neither leave the tile as it is.
				// ApplyToObjectsWorldSpace applies the same rule to lastObjSuper while dragging;
				// this covers the final tile.
				EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 0);
				bool sameOnLeft = EditorToolNew.workingObj2 != null && EditorToolNew.workingObj2.gameplayRefObj.classType == 186;
				EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 2);
				bool sameOnRight = EditorToolNew.workingObj2 != null && EditorToolNew.workingObj2.gameplayRefObj.classType == 186;
				if (sameOnLeft && !sameOnRight)
				{
					this.lastObj.gameplayRefObj.PlayAnim(3, 0.1f);
				}
				else if (sameOnRight && !sameOnLeft)
				{
					this.lastObj.gameplayRefObj.PlayAnim(3, 0.1f);
					// Because of the sign test, running this twice on one tile leaves it mirrored
					// instead of toggling it back.
					if (this.lastObj.scale.x >= 0f)
					{
						this.lastObj.scale.x *= -1f;
					}
				}
			}
		}
		// Runs once a grab was resolved by a drop or a refusal-free swap. SwapToolsIfNeeded reads
		// objToPlace after ResetObjToPlace has replaced it. It runs in the simple editor, or
		// whenever the dropper was not used.
		if (grabResolved)
		{
			grabResolved = false;
			MidGame.staticMidGame.ClearObjToPlaceGrabbed();
			MidGame.staticMidGame.ResetObjToPlace();
			if (MidGame.staticMidGame.editorActiveSimple || !MidGame.editorUsedDropper)
			{
				MidGame.staticMidGame.editorMenuMainSimple.SwapToolsIfNeeded(MidGame.objToPlace.gameplayRefObj);
			}
		}
		// Clearing the chain makes the next stroke start fresh. With lastObj null,
		// ConnectTheBlocks does nothing until a placement sets it again.
		this.lastSubType = -1;
		this.lastObj = null;
		this.lastObjSuper = null;
		return false;
	}

	/// <summary>
	/// Tests only the lower bound of 32 on each axis, and reads the shared scrapDrawVec1, so the
	/// caller must project the cursor first. Example: (20, 100) gives false and (40, 40) gives
	/// true.
	/// </summary>
	public static bool InsideLevelMin()
	{
		return PigGameObj.scrapDrawVec1.x >= 32f && PigGameObj.scrapDrawVec1.y >= 32f;
	}

	/// <summary>
	/// Adds the upper bound from levelExtentsMaxFinal, but only while the simple editor is active;
	/// the full editor is bounded below only. Example: with extents (2048, 1024), the point (2100,
	/// 500) is rejected in the simple editor and accepted in the full editor.
	/// </summary>
	public static bool InsideLevelExtentsFinal()
	{
		return PigGameObj.scrapDrawVec1.x >= 32f && PigGameObj.scrapDrawVec1.y >= 32f && (!MidGame.staticMidGame.editorActiveSimple || (PigGameObj.scrapDrawVec1.x <= (float)EditorLevelObj.levelExtentsMaxFinal.x && PigGameObj.scrapDrawVec1.y <= (float)EditorLevelObj.levelExtentsMaxFinal.y));
	}

	/// <summary>
	/// Starts a stroke. It validates the point, records lastButton and the lock anchor, and then
	/// either picks with the dropper, grabs an occupant, places one tile, or erases, depending on
	/// the button and what occupies the cell.
	/// </summary>
	public override bool touchDown(int screenX, int screenY, int pointer, int button)
	{
		// With the eraser toggle active, any press is handled as the right button, and
		// touchDragged copies that choice into lastButton.
		if (EditorMenuToolsSimple.eraserButtonActive)
		{
			button = 1;
		}
		if (EditorSceneMenu.staticThis.HoverMenuHasFocus())
		{
			return false;
		}
		// This first projection serves only the bounds test. It is repeated below and stored in
		// lastScreen, the anchor that touchDragged's 60-unit lock test and
		// ApplyToObjectsWorldSpace's lock clamp measure from.
		PigGameObj.scrapDrawVec1.set((float)screenX, (float)screenY);
		PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
		if (!EditorToolNew.InsideLevelExtentsFinal())
		{
			return false;
		}
		MidGame.staticMidGame.HoldToLockMessage();
		this.lastButton = button;
		this.lockedDirection = -1;
		this.locked = false;
		this.inUse = true;
		PigGameObj.scrapDrawVec1.set((float)screenX, (float)screenY);
		PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
		this.lastScreen.set(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		if (button == 0)
		{
			if (EditorMenuToolsSimple.dropperButtonActive)
			{
				MidGame.staticMidGame.DropperPickNewObj();
				return true;
			}
			EditObj editObj = null;
			EditorLayerObj editorLayerObj = null;
			// x and y start as the truncated world point. They are replaced by the snapped cell
			// when snapping is on, and they are what every occupant lookup below uses.
			float x = (float)((int)PigGameObj.scrapDrawVec1.x);
			float y = (float)((int)PigGameObj.scrapDrawVec1.y);
			PigGameObj.scrapDrawVec1.set((float)screenX, (float)screenY);
			PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
			screenX = (int)PigGameObj.scrapDrawVec1.x;
			screenY = (int)PigGameObj.scrapDrawVec1.y;
			if (MidGame.snapToGrid)
			{
				float gridSize = MidGame.gridSize;
				float gridSizeAdd = 0f;
				if (MidGame.objToPlace != null)
				{
					gridSize = (float)MidGame.objToPlace.gridSize;
					gridSizeAdd = (float)MidGame.objToPlace.gridSizeAdd;
				}
				x = PigGameObj.FloatSnapToGrid((float)screenX, gridSize, gridSizeAdd);
				y = PigGameObj.FloatSnapToGrid((float)screenY, gridSize, gridSizeAdd);
			}
			// The layer objToPlace belongs to is selected here, so getSelectedLayer inside
			// ApplyToObjectsWorldSpace and ConnectTheBlocks returns it.
			editorLayerObj = MidGame.editorLevelObj.layerArray[(int)MidGame.objToPlace.gameplayRefObj.layerType];
			if (editorLayerObj != null)
			{
				MidGame.editorLevelObj.UnselectAllLayers();
				MidGame.editorLevelObj.layerArray[(int)MidGame.objToPlace.gameplayRefObj.layerType].setIsSelected(true);
			}
			// A single-placement object at the top layer in this cell counts as occupying it,
			// whatever its layer. Otherwise only an object in objToPlace's own layer counts.
			bool cellOccupied = false;
			editObj = MidGame.editorLevelObj.objList.RecurseFindMatchPosTopLayer(null, x, y);
			if (editObj != null && editObj.gameplayRefObj.editorSinglePlacement)
			{
				cellOccupied = true;
			}
			else
			{
				editObj = editorLayerObj.FindMatchInLayer(x, y);
				if (editObj != null)
				{
					cellOccupied = true;
				}
			}
			// While hoverObj is set, a press on an empty cell, or on a cell whose occupant is not
			// the hovered object, is consumed here. Only a press on the hovered object itself
			// continues and can pick it up.
			if (EditorSceneMenu.staticThis.hoverObj != null && button == 0 && (!cellOccupied || editObj != EditorSceneMenu.staticThis.hoverObj))
			{
				return true;
			}
			int worldX = (int)PigGameObj.scrapDrawVec1.x;
			int worldY = (int)PigGameObj.scrapDrawVec1.y;
			EditorSceneMenu.staticThis.ClearHoverObj();
			// While an object is carried, presses place nothing; the drop happens in touchUp.
			if (MidGame.objToPlaceGrabbed != null)
			{
				return false;
			}
			// Pick-up rule: the cell is occupied and either object is single-placement, or the
			// occupant's editorPriority is higher than objToPlace's. The occupant then becomes the
			// grabbed object and is deleted from the level. Example: occupant priority 3 against
			// objToPlace priority 1 picks it up; equal priorities and no single-placement flags go
			// to normal placement, which replaces the occupant.
			if (cellOccupied && (MidGame.objToPlace.gameplayRefObj.editorSinglePlacement || editObj.gameplayRefObj.editorSinglePlacement || editObj.gameplayRefObj.editorPriority > MidGame.objToPlace.gameplayRefObj.editorPriority))
			{
				if (cellOccupied && editObj != null)
				{
					MidGame.staticMidGame.GetNewObjToPlaceGrabbed(editObj);
					this.DeleteObject(editObj);
					return true;
				}
				EditorToolNew.workingObj = null;
				this.ApplyToObjectsWorldSpace(worldX, worldY, pointer, button);
				if (this.lastObj != null)
				{
					MidGame.staticMidGame.GetNewObjToPlaceGrabbed(this.lastObj);
					this.DeleteObject(this.lastObj);
				}
			}
			else if (MidGame.objToPlace.gameplayRefObj.editorSinglePlacement)
			{
				EditorToolNew.workingObj = null;
				this.ApplyToObjectsWorldSpace(worldX, worldY, pointer, button);
				if (this.lastObj != null)
				{
					MidGame.staticMidGame.GetNewObjToPlaceGrabbed(this.lastObj);
					this.DeleteObject(this.lastObj);
				}
			}
			else
			{
				// Normal press: one placement, then a short blip in the simple editor. The blip's
				// pitch is 0.6 to 0.8, and newPlaceSoundTimer limits how often it plays.
				this.ApplyToObjectsWorldSpace(worldX, worldY, pointer, button);
				if (MidGame.staticMidGame.editorActiveSimple && MidGame.staticMidGame.editorActiveSimple && this.newPlaceSoundTimer.isReady())
				{
					long soundId = PigGameObj.PlaySoundLevelEditor(MidGame.TALK_BIP_SOUND3);
					MidGame.soundManager.setSoundPitch(MidGame.TALK_BIP_SOUND3, soundId, 0.2f * (float)CalnoLioBase.Rand.NextDouble() + 0.6f);
					this.newPlaceSoundTimer.reset();
				}
			}
		}
		else if (button == 1)
		{
			PigGameObj.scrapDrawVec1.set((float)screenX, (float)screenY);
			PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
			// The layer of the topmost object under the press becomes workingLayerEraser for the
			// whole stroke, so dragging erases only that layer. A press on an empty spot leaves it
			// null, and touchDragged picks one when it first finds an object.
			int worldX = (int)PigGameObj.scrapDrawVec1.x;
			int worldY = (int)PigGameObj.scrapDrawVec1.y;
			this.workingLayerEraser = null;
			EditObj topObj = MidGame.editorLevelObj.objList.RecurseFindMatchPosTopLayer(null, worldX, worldY);
			if (topObj != null)
			{
				this.workingLayerEraser = MidGame.editorLevelObj.layerArray[(int)topObj.gameplayRefObj.layerType];
			}
			if (this.workingLayerEraser != null || !MidGame.staticMidGame.editorActiveSimple)
			{
				// In the simple editor erasing needs a layer; the full editor erases regardless.
				// DeleteObjectHere honours repeatTimer and returns true only when it removed
				// something, which is what triggers the pop sound.
				if (this.DeleteObjectHere(screenX, screenY))
				{
					if (MidGame.staticMidGame.editorActiveSimple)
					{
						PigGameObj.PlaySoundLevelEditor(MidGame.BUBBLE_BIG_POP_SOUND1);
					}
				}
				// If the deletion removed the object the info box was showing, the box is reset
				// and OutsideSetFirstSelected picks a replacement. The new-object box is shown
				// only if it found one.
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

		// Reaching the end reports the press as handled, whether or not anything was placed or
		// erased.
		return true;
	}

	/// <summary>
	/// Drag events carry no button, so lastButton from touchDown decides between painting and
	/// erasing. Painting and erasing happen only when the snapped cell under the cursor changes.
	/// </summary>
	public override bool touchDragged(int screenX, int screenY, int pointer)
	{
		// Mirrors touchUp: a left drag with an object hovered is consumed without painting.
		if (EditorSceneMenu.staticThis.hoverObj != null && this.lastButton == 0)
		{
			return true;
		}
		if (EditorSceneMenu.staticThis.HoverMenuHasFocus())
		{
			return false;
		}
		PigGameObj.scrapDrawVec1.set((float)screenX, (float)screenY);
		PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
		float gridSize = MidGame.gridSize;
		// lastOccupied holds the cell under the cursor, snapped to the global grid with no offset.
		// cellChanged becomes true only when that cell changes, so holding still in one cell does not
		// repaint. lastOccupied2 keeps the previous cell.
		this.lastOccupied2.set(this.lastOccupied);
		float x = PigGameObj.FloatSnapToGrid(PigGameObj.scrapDrawVec1.x, gridSize, 0f);
		float y = PigGameObj.FloatSnapToGrid(PigGameObj.scrapDrawVec1.y, gridSize, 0f);
		bool cellChanged = false;
		if (this.lastOccupied.x != x)
		{
			this.lastOccupied.x = x;
			cellChanged = true;
		}
		if (this.lastOccupied.y != y)
		{
			this.lastOccupied.y = y;
			cellChanged = true;
		}
		// lastOccupied is updated before this bounds test. Leaving the level and coming back in a
		// different cell therefore still counts as a cell change.
		if (!EditorToolNew.InsideLevelExtentsFinal())
		{
			return false;
		}
		// While an object is carried, drags paint nothing; touchUp drops it.
		if (MidGame.objToPlaceGrabbed != null)
		{
			return false;
		}
		// With shift held, the first move farther than 60 units from lastScreen on either axis
		// locks along the larger component. Example: lastScreen (100, 100) and cursor (170, 130)
		// give dx 70 and dy 30, so lockedDirection becomes 3. Equal components fall to the
		// vertical test. The lock lasts until shift is released or the stroke ends.
		if (MidGame.shiftDown)
		{
			if (!this.locked)
			{
				float dx = PigGameObj.scrapDrawVec1.x - this.lastScreen.x;
				float dy = PigGameObj.scrapDrawVec1.y - this.lastScreen.y;
				float lockDistance = 60f;
				if (Mathf.Abs(dx) > lockDistance || Mathf.Abs(dy) > lockDistance)
				{
					if (Mathf.Abs(dx) > Mathf.Abs(dy))
					{
						if (dx > 0f)
						{
							this.lockedDirection = 3;
							this.locked = true;
						}
						else
						{
							this.lockedDirection = 2;
							this.locked = true;
						}
					}
					else if (dy != 0f)
					{
						if (dy > 0f)
						{
							this.lockedDirection = 1;
							this.locked = true;
						}
						else
						{
							this.lockedDirection = 0;
							this.locked = true;
						}
					}
				}
			}
		}
		else
		{
			// Without shift, any lock is dropped and lastScreen follows the cursor on every drag.
			// Pressing shift later anchors the lock at the last unshifted position.
			if (this.locked)
			{
				this.lockedDirection = -1;
				this.locked = false;
			}
			PigGameObj.scrapDrawVec1.set((float)screenX, (float)screenY);
			PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
			this.lastScreen.set(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		}
		// In free mode drags only move the lock anchor; nothing is painted.
		if (!MidGame.snapToGrid)
		{
			return false;
		}
		// With the eraser toggle turned on mid-stroke, the rest of the drag erases even if it
		// began as painting.
		if (EditorMenuToolsSimple.eraserButtonActive)
		{
			this.lastButton = 1;
		}
		if (this.lastButton == 0 && cellChanged)
		{
			EditObj editObj = null;
			// Single-placement classes are never drag-painted; they reach the level only through
			// the grab and drop path.
			if (MidGame.objToPlace.gameplayRefObj.editorSinglePlacement)
			{
				return false;
			}
			if (EditorMenuToolsSimple.dropperButtonActive)
			{
				this.lastObj = null;
				MidGame.staticMidGame.DropperPickNewObj();
				return true;
			}
			// The world point is recomputed from the raw screen coordinates, because scrapDrawVec1
			// may have been overwritten by the shift handling above.
			int worldX = screenX;
			int worldY = screenY;
			PigGameObj.scrapDrawVec1.set((float)worldX, (float)worldY);
			PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
			worldX = (int)PigGameObj.scrapDrawVec1.x;
			worldY = (int)PigGameObj.scrapDrawVec1.y;
			float snappedX = (float)worldX;
			float snappedY = (float)worldY;
			gridSize = MidGame.gridSize;
			float gridSizeAdd = 0f;
			if (MidGame.objToPlace != null)
			{
				gridSize = (float)MidGame.objToPlace.gridSize;
				gridSizeAdd = (float)MidGame.objToPlace.gridSizeAdd;
			}
			// This snap uses objToPlace's grid with its gridSizeAdd offset and serves only the
			// occupant check below. ConnectTheBlocks and ApplyToObjectsWorldSpace snap on their
			// own.
			if (MidGame.snapToGrid)
			{
				snappedX = PigGameObj.FloatSnapToGrid((float)worldX, gridSize, gridSizeAdd);
				snappedY = PigGameObj.FloatSnapToGrid((float)worldY, gridSize, gridSizeAdd);
			}
			EditorLayerObj editorLayerObj = MidGame.editorLevelObj.layerArray[(int)MidGame.objToPlace.gameplayRefObj.layerType];
			if (editorLayerObj != null)
			{
				MidGame.editorLevelObj.UnselectAllLayers();
				MidGame.editorLevelObj.layerArray[(int)MidGame.objToPlace.gameplayRefObj.layerType].setIsSelected(true);
			}
			editObj = editorLayerObj.FindMatchInLayer(snappedX, snappedY);
			// A single-placement occupant in this layer stops painting at this cell. SmartCleanUp
			// with the deleted flag re-frames its smart-new neighbours, but the object itself
			// stays in the level. Clearing lastObj breaks the chain, so the next cell starts a new
			// one.
			if (editObj != null && editObj.gameplayRefObj.editorSinglePlacement)
			{
				this.SmartCleanUp(editObj, true, -1);
				this.lastObj = null;
				return true;
			}
			// Resetting connectReruns per drag event limits ConnectTheBlocks' recursion to 30
			// nested calls for this event.
			this.connectReruns = 0;
			if (EditorToolNew.DoesContinuousPlacement(MidGame.editorLevelObj.currentGameplayClass))
			{
				// Raw screen coordinates are passed on, because ConnectTheBlocks projects them
				// itself. The other branch passes the world point already in scrapDrawVec1.
				this.ConnectTheBlocks(screenX, screenY, pointer, 0);
			}
			else
			{
				this.ApplyToObjectsWorldSpace((int)PigGameObj.scrapDrawVec1.x, (int)PigGameObj.scrapDrawVec1.y, pointer, 0);
			}
			// The blip plays only when the cell did not already hold the same class with the same
			// editor frame, so repainting identical tiles stays silent. Its pitch here is 0.8 to
			// 1.0.
			if (MidGame.staticMidGame.editorActiveSimple && (editObj == null || editObj.gameplayClassType != MidGame.objToPlace.gameplayClassType || editObj.GetCurrentAnimIndexEditor() != MidGame.objToPlace.GetCurrentAnimIndexEditor()) && this.newPlaceSoundTimer.isReady())
			{
				long soundId = PigGameObj.PlaySoundLevelEditor(MidGame.TALK_BIP_SOUND3);
				MidGame.soundManager.setSoundPitch(MidGame.TALK_BIP_SOUND3, soundId, 0.2f * (float)CalnoLioBase.Rand.NextDouble() + 0.8f);
				this.newPlaceSoundTimer.reset();
			}
		}
		else if (this.lastButton == 1 && cellChanged)
		{
			PigGameObj.scrapDrawVec1.set((float)screenX, (float)screenY);
			PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
			int worldX = (int)PigGameObj.scrapDrawVec1.x;
			int worldY = (int)PigGameObj.scrapDrawVec1.y;
			// The eraser layer is chosen lazily when the stroke began on an empty spot: the first
			// object the drag passes over fixes it.
			if (this.workingLayerEraser == null)
			{
				EditObj topObj = MidGame.editorLevelObj.objList.RecurseFindMatchPosTopLayer(null, worldX, worldY);
				if (topObj != null)
				{
					this.workingLayerEraser = MidGame.editorLevelObj.layerArray[(int)topObj.gameplayRefObj.layerType];
				}
			}
			if (this.workingLayerEraser != null || !MidGame.staticMidGame.editorActiveSimple)
			{
				if (this.DeleteObjectHere(screenX, screenY) && MidGame.staticMidGame.editorActiveSimple)
				{
					PigGameObj.PlaySoundLevelEditor(MidGame.BUBBLE_BIG_POP_SOUND2);
				}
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

	/// <summary>
	/// Grows the chain from lastObj toward the cursor cell, one 64-unit step per call. It steps
	/// over or re-joins tiles already there, and recurses until the cursor cell is filled or 30
	/// calls have run. Each placement goes through ApplyToObjectsWorldSpace with connectCall set,
	/// which bypasses repeatTimer.
	/// </summary>
	public void ConnectTheBlocks(int screenX, int screenY, int pointer, int button)
	{
		this.connectReruns++;
		PigGameObj.scrapDrawVec1.set((float)screenX, (float)screenY);
		PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
		// The cursor is snapped in the selected layer's local space, using the global grid with no
		// offset: FloatSnapToGrid(cursor − layer.pos, gridSize, 0) + layer.pos.
		float cursorX = (float)((int)PigGameObj.scrapDrawVec1.x);
		float cursorY = (float)((int)PigGameObj.scrapDrawVec1.y);
		float gridSize = MidGame.gridSize;
		if (MidGame.snapToGrid && MidGame.editorLevelObj.objList.getSelectedLayer() != null)
		{
			cursorX = PigGameObj.FloatSnapToGrid(cursorX - MidGame.editorLevelObj.objList.getSelectedLayer().pos.x, gridSize, 0f) + MidGame.editorLevelObj.objList.getSelectedLayer().pos.x;
			cursorY = PigGameObj.FloatSnapToGrid(cursorY - MidGame.editorLevelObj.objList.getSelectedLayer().pos.y, gridSize, 0f) + MidGame.editorLevelObj.objList.getSelectedLayer().pos.y;
		}
		this.lastObjPosDiff.set(cursorX, cursorY);
		// Without lastObj the method places nothing, so a chain can only grow from a tile this
		// stroke already placed.
		if (this.lastObj != null)
		{
			this.lastObjPosDiff.subtract(this.lastObj.pos);
			bool stepped = false;
			// A step is taken when the cursor is more than 32 units, half a step, away from
			// lastObj on an axis, and x is tested first. Example: lastObj at (128, 128) and cursor
			// cell (320, 128) give a diff of 192, so a tile goes to (192, 128) with dirMoving 2.
			// Recursion then adds (256, 128) and (320, 128).
			if (this.lastObjPosDiff.x > 32f || this.lastObjPosDiff.x < -32f)
			{
				// A locked drag steps only in its own direction. A move against the lock leaves
				// stepped false, and the chain stops.
				if (this.lastObjPosDiff.x > 32f && (!this.locked || (this.locked && this.lockedDirection == 3)))
				{
					PigGameObj.scrapDrawVec1.set(this.lastObj.pos.x + 64f, this.lastObj.pos.y);
					this.connectCall = true;
					this.dirMoving = 2;
					this.ApplyToObjectsWorldSpace((int)PigGameObj.scrapDrawVec1.x, (int)PigGameObj.scrapDrawVec1.y, pointer, 0);
					stepped = true;
				}
				else if (this.lastObjPosDiff.x < -32f && (!this.locked || (this.locked && this.lockedDirection == 2)))
				{
					PigGameObj.scrapDrawVec1.set(this.lastObj.pos.x - 64f, this.lastObj.pos.y);
					this.connectCall = true;
					this.dirMoving = 0;
					this.ApplyToObjectsWorldSpace((int)PigGameObj.scrapDrawVec1.x, (int)PigGameObj.scrapDrawVec1.y, pointer, 0);
					stepped = true;
				}
			}
			else if (this.lastObjPosDiff.y > 32f || this.lastObjPosDiff.y < -32f)
			{
				// The vertical step is tried only when the horizontal diff is within ±32. A locked
				// drag steps only in its own direction here, as on the horizontal axis.
				if (this.lastObjPosDiff.y > 32f && (!this.locked || (this.locked && this.lockedDirection == 1)))
				{
					PigGameObj.scrapDrawVec1.set(this.lastObj.pos.x, this.lastObj.pos.y + 64f);
					this.connectCall = true;
					this.dirMoving = 1;
					this.ApplyToObjectsWorldSpace((int)PigGameObj.scrapDrawVec1.x, (int)PigGameObj.scrapDrawVec1.y, pointer, 0);
					stepped = true;
				}
				else if (this.lastObjPosDiff.y < -32f && (!this.locked || (this.locked && this.lockedDirection == 0)))
				{
					PigGameObj.scrapDrawVec1.set(this.lastObj.pos.x, this.lastObj.pos.y - 64f);
					this.connectCall = true;
					this.dirMoving = 3;
					this.ApplyToObjectsWorldSpace((int)PigGameObj.scrapDrawVec1.x, (int)PigGameObj.scrapDrawVec1.y, pointer, 0);
					stepped = true;
				}
			}
			else
			{
				// Within half a step on both axes, the cursor cell itself is placed.
				this.connectCall = true;
				PigGameObj.scrapDrawVec1.set(cursorX, cursorY);
				this.ApplyToObjectsWorldSpace((int)PigGameObj.scrapDrawVec1.x, (int)PigGameObj.scrapDrawVec1.y, pointer, 0);
			}
			if (stepped)
			{
				// After 30 nested calls, the tile goes straight to the cursor cell and the
				// recursion stops. The counter is incremented at the top of each call and reset by
				// touchDragged.
				if (this.connectReruns >= 30)
				{
					this.connectReruns = 0;
					this.connectCall = true;
					PigGameObj.scrapDrawVec1.set(cursorX, cursorY);
					this.ApplyToObjectsWorldSpace((int)PigGameObj.scrapDrawVec1.x, (int)PigGameObj.scrapDrawVec1.y, pointer, 0);
					return;
				}
				EditObj editObj = null;
				EditorLayerObj editorLayerObj = null;
				// Catch-up walk: before recursing, tiles that already lie ahead in dirMoving's
				// direction are passed over by re-applying at each of them.
				editorLayerObj = MidGame.editorLevelObj.objList.getSelectedLayer();
				if (editorLayerObj != null)
				{
					editObj = editorLayerObj.FindMatchInLayer(cursorX, cursorY);
					int stepCount = 0;
					// For each direction, while the next cell from lastObj holds a tile that is
					// not beyond the cursor, placement is re-applied there. stepCount ends the
					// walk after nine re-applications. A same-class smart tile hit this way, with
					// connectCall set, goes through ApplyToObjectsWorldSpace's join path.
					switch (this.dirMoving)
					{
					case 0:
						editObj = editorLayerObj.FindMatchInLayer(this.lastObj.pos.x - 64f, this.lastObj.pos.y);
						// Moving −x, tiles are walked while their x is at least the cursor's.
						// Example: lastObj at x 640 and cursor x 384 check 576, 512, 448 and 384
						// in turn.
						while (editObj != null && editObj.pos.x >= cursorX)
						{
							stepCount++;
							if (stepCount >= 10)
							{
								break;
							}
							PigGameObj.scrapDrawVec1.set(this.lastObj.pos.x - 64f, this.lastObj.pos.y);
							this.connectCall = true;
							this.ApplyToObjectsWorldSpace((int)PigGameObj.scrapDrawVec1.x, (int)PigGameObj.scrapDrawVec1.y, pointer, 0);
							editObj = editorLayerObj.FindMatchInLayer(this.lastObj.pos.x - 64f, this.lastObj.pos.y);
						}
						break;
					case 1:
						editObj = editorLayerObj.FindMatchInLayer(this.lastObj.pos.x, this.lastObj.pos.y + 64f);
						while (editObj != null && editObj.pos.y <= cursorY)
						{
							stepCount++;
							if (stepCount >= 10)
							{
								break;
							}
							PigGameObj.scrapDrawVec1.set(this.lastObj.pos.x, this.lastObj.pos.y + 64f);
							this.connectCall = true;
							this.ApplyToObjectsWorldSpace((int)PigGameObj.scrapDrawVec1.x, (int)PigGameObj.scrapDrawVec1.y, pointer, 0);
							editObj = editorLayerObj.FindMatchInLayer(this.lastObj.pos.x, this.lastObj.pos.y + 64f);
						}
						break;
					case 2:
						editObj = editorLayerObj.FindMatchInLayer(this.lastObj.pos.x + 64f, this.lastObj.pos.y);
						while (editObj != null && editObj.pos.x <= cursorX)
						{
							stepCount++;
							if (stepCount >= 10)
							{
								break;
							}
							PigGameObj.scrapDrawVec1.set(this.lastObj.pos.x + 64f, this.lastObj.pos.y);
							this.connectCall = true;
							this.ApplyToObjectsWorldSpace((int)PigGameObj.scrapDrawVec1.x, (int)PigGameObj.scrapDrawVec1.y, pointer, 0);
							editObj = editorLayerObj.FindMatchInLayer(this.lastObj.pos.x + 64f, this.lastObj.pos.y);
						}
						break;
					case 3:
						editObj = editorLayerObj.FindMatchInLayer(this.lastObj.pos.x, this.lastObj.pos.y - 64f);
						while (editObj != null && editObj.pos.y >= cursorY)
						{
							stepCount++;
							if (stepCount >= 10)
							{
								break;
							}
							PigGameObj.scrapDrawVec1.set(this.lastObj.pos.x, this.lastObj.pos.y - 64f);
							this.connectCall = true;
							this.ApplyToObjectsWorldSpace((int)PigGameObj.scrapDrawVec1.x, (int)PigGameObj.scrapDrawVec1.y, pointer, 0);
							editObj = editorLayerObj.FindMatchInLayer(this.lastObj.pos.x, this.lastObj.pos.y - 64f);
						}
						break;
					default:
						break;
					}
				}
				// The recursion continues only while the cursor cell in the selected layer is
				// still empty. Each call re-reads lastObj, which ApplyToObjectsWorldSpace
				// advanced.
				editObj = null;
				if (editorLayerObj != null)
				{
					editObj = editorLayerObj.FindMatchInLayer(cursorX, cursorY);
				}
				if (editObj == null)
				{
					this.ConnectTheBlocks(screenX, screenY, pointer, 0);
				}
			}
		}
	}

	/// <summary>
	/// The screen-space entry point projects to world coordinates and forwards the call. It applies
	/// the same repeatTimer and connectCall gate as ApplyToObjectsWorldSpace.
	/// </summary>
	public override void ApplyToObjects(int screenX, int screenY, int pointer, int button)
	{
		if (this.repeatTimer <= 0f || this.connectCall)
		{
			PigGameObj.scrapDrawVec1.set((float)screenX, (float)screenY);
			PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
			screenX = (int)PigGameObj.scrapDrawVec1.x;
			screenY = (int)PigGameObj.scrapDrawVec1.y;
			this.ApplyToObjectsWorldSpace(screenX, screenY, pointer, button);
		}
	}

	/// <summary>
	/// Creates an object of passedClassType at passedPos outside the touch flow. It copies objRef's
	/// state when one is given, selects the new object alone, and returns its gameplay object, or
	/// null when SetClassType rejects the class.
	/// </summary>
	public static PigGameObj OutsideSpawn(Vec2 passedPos, PigGameObj objRef, int passedClassType)
	{
		float gridSize = MidGame.gridSize;
		float gridSizeAdd = 0f;
		float x = passedPos.x;
		float y = passedPos.y;
		// Snapping happens only when a selected layer exists, and then uses the global grid with
		// no offset. The same selected layer receives the object through AddObj.
		if (MidGame.editorLevelObj.objList.getSelectedLayer() != null)
		{
			x = PigGameObj.FloatSnapToGrid(passedPos.x, gridSize, gridSizeAdd);
			y = PigGameObj.FloatSnapToGrid(passedPos.y, gridSize, gridSizeAdd);
		}
		EditorToolNew.workingObj = MidGame.editorLevelObj.objList.AddObj(MidGame.editorLevelObj.objList.getSelectedLayer());
		// A failed SetClassType removes the half-built object from the tree, so nothing empty is
		// left behind.
		if (!EditorToolNew.workingObj.SetClassType(passedClassType))
		{
			EditorToolNew.workingObj.DeleteFromTree();
			EditorToolNew.workingObj = null;
			return null;
		}
		EditorToolNew.workingObj.recordAnimIndex = 0;
		EditorToolNew.workingObj.gameplayRefObj.PlayAnim(EditorToolNew.workingObj.recordAnimIndex, 0.1f);
		// objRef is copied into the new gameplay object after frame 0 has been started.
		if (objRef != null)
		{
			EditorToolNew.workingObj.gameplayRefObj.Copy(objRef);
		}
		EditorToolNew.workingObj.Pos(x, y);
		EditorToolNew.workingObj.floatPos.set(x, y);
		MidGame.editorLevelObj.objList.RecurseUnselect(MidGame.editorLevelObj.objList.childInLine);
		EditorToolNew.workingObj.parentInLine.setIsSelected(true);
		EditorToolNew.workingObj.setIsSelected(true);
		MidGame.firstObjectSelected = EditorToolNew.workingObj;
		MidGame.staticMidGame.editorToolMenu.InfoBoxNewObj();
		// AddTheXs marks objects in other layers at this position as covered. The new object is
		// flagged too when any were found.
		if (EditorToolNew.AddTheXs(EditorToolNew.workingObj))
		{
			EditorToolNew.workingObj.isOnTopOfObject = true;
		}
		return EditorToolNew.workingObj.gameplayRefObj;
	}

	/// <summary>
	/// The single placement routine every path uses. It clamps the point to the shift-lock, snaps
	/// it to the selected layer, deletes or joins the cell's occupant, creates and positions the
	/// new object, links the chain, and finally re-frames the tiles around lastObj.
	/// </summary>
	public void ApplyToObjectsWorldSpace(int screenX, int screenY, int pointer, int button)
	{
		// connectCall lets ConnectTheBlocks place several tiles in one event despite repeatTimer.
		// It is cleared further down whether or not anything was placed.
		if (this.repeatTimer <= 0f || this.connectCall)
		{
			// DetectLayer receives objToPlace's layer type before getSelectedLayer is read below.
			MidGame.editorLevelObj.DetectLayer(MidGame.objToPlace.gameplayRefObj.layerType);
			float cellX = (float)screenX;
			float cellY = (float)screenY;
			float clampedX = (float)screenX;
			float clampedY = (float)screenY;
			// Lock clamp: the axis along the lock cannot fall behind lastScreen, and the other
			// axis is pinned to it. Example: with lockedDirection 3 and lastScreen (200, 300), the
			// input (150, 340) becomes (200, 300), and (260, 340) becomes (260, 300).
			if (this.locked)
			{
				if (this.lockedDirection == 3)
				{
					if (cellX < this.lastScreen.x)
					{
						cellX = this.lastScreen.x;
					}
					cellY = this.lastScreen.y;
				}
				else if (this.lockedDirection == 2)
				{
					if (cellX > this.lastScreen.x)
					{
						cellX = this.lastScreen.x;
					}
					cellY = this.lastScreen.y;
				}
				else if (this.lockedDirection == 1)
				{
					if (cellY < this.lastScreen.y)
					{
						cellY = this.lastScreen.y;
					}
					cellX = this.lastScreen.x;
				}
				else if (this.lockedDirection == 0)
				{
					if (cellY > this.lastScreen.y)
					{
						cellY = this.lastScreen.y;
					}
					cellX = this.lastScreen.x;
				}
			}
			// clampedX and clampedY keep the clamped but unsnapped point; the offset-aware snap further
			// down uses them.
			clampedX = cellX;
			clampedY = cellY;
			// cellX and cellY are snapped relative to the selected layer's position, using
			// objToPlace's gridSize but no offset. They are used for the occupant lookup and the
			// chain direction. The object's final position is snapped again further down, using
			// the offset.
			float gridSize = MidGame.gridSize;
			float gridSizeAdd = 0f;
			if (MidGame.objToPlace != null)
			{
				gridSize = (float)MidGame.objToPlace.gridSize;
				gridSizeAdd = (float)MidGame.objToPlace.gridSizeAdd;
			}
			if (MidGame.snapToGrid && MidGame.editorLevelObj.objList.getSelectedLayer() != null)
			{
				cellX = PigGameObj.FloatSnapToGrid(clampedX - MidGame.editorLevelObj.objList.getSelectedLayer().pos.x, gridSize, 0f) + MidGame.editorLevelObj.objList.getSelectedLayer().pos.x;
				cellY = PigGameObj.FloatSnapToGrid(clampedY - MidGame.editorLevelObj.objList.getSelectedLayer().pos.y, gridSize, 0f) + MidGame.editorLevelObj.objList.getSelectedLayer().pos.y;
			}
			EditObj editObj = null;
			EditorLayerObj editorLayerObj = null;
			editorLayerObj = MidGame.editorLevelObj.objList.getSelectedLayer();
			// The occupant is looked up only in the selected layer, which touchDown and
			// touchDragged set to objToPlace's layer.
			if (editorLayerObj != null)
			{
				editObj = editorLayerObj.FindMatchInLayer(cellX, cellY);
			}
			bool smartJoin = false;
			bool canPlace = false;
			// Occupants that are not single-placement are handled here. An empty cell, or one
			// whose occupant is single-placement, takes the final else: placement is allowed and
			// nothing is removed.
			if (editObj != null && !editObj.gameplayRefObj.editorSinglePlacement)
			{
				if (editObj.gameplayClassType == MidGame.editorLevelObj.currentGameplayClass && MidGame.objToPlace != null)
				{
					// Join path: a ConnectTheBlocks step landed on a tile of the same smart-new
					// class. That tile may be replaced by the chain's own tile, after its
					// neighbours give up their links to it.
					if (this.connectCall && EditorToolNew.DoesSmartNew(MidGame.editorLevelObj.currentGameplayClass))
					{
						smartJoin = true;
						EditorToolNew.workingObj2 = null;
						// Moving vertically, the tile behind the occupant is re-framed: side 3 for
						// dirMoving 1, side 1 for dirMoving 3. The argument facing the occupant is
						// forced to 1111. checkSideTracker(1111, side) is true for any side, so
						// that argument reads as linked.
						if (this.dirMoving == 1 || this.dirMoving == 3)
						{
							if (this.dirMoving == 1)
							{
								EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(editObj, editObj.pos, 3);
								if (EditorToolNew.workingObj2 != null && EditorToolNew.workingObj2.gameplayRefObj.GetAnimIndex() != 0)
								{
									this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 0)), 1111, this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 2)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 3)), EditorToolNew.workingObj2);
								}
								EditorToolNew.workingObj2 = null;
							}
							if (this.dirMoving == 3)
							{
								EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(editObj, editObj.pos, 1);
								if (EditorToolNew.workingObj2 != null && EditorToolNew.workingObj2.gameplayRefObj.GetAnimIndex() != 0)
								{
									this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 0)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 1)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 2)), 1111, EditorToolNew.workingObj2);
								}
								EditorToolNew.workingObj2 = null;
							}
							// The occupant stays only if it shows frame 5 (code 101) and is
							// lastObj or lastObjSuper. Otherwise its side-0 and side-2 neighbours
							// drop their links to it through checkNeighbors, and it is deleted so
							// the new tile can take the cell.
							if (editObj.gameplayRefObj.GetAnimIndex() != 5 || (editObj != this.lastObj && editObj != this.lastObjSuper))
							{
								this.checkNeighbors(EditorToolNew.getNeighbor(editObj, editObj.pos, 0), 0);
								this.checkNeighbors(EditorToolNew.getNeighbor(editObj, editObj.pos, 2), 2);
								if (this.lastObj == editObj)
								{
									this.lastObj = null;
								}
								if (this.lastObjSuper == editObj)
								{
									this.lastObjSuper = null;
								}
								// The chain references are cleared before DeleteFromTree, so
								// lastObj and lastObjSuper never point at a removed tile.
								editObj.DeleteFromTree();
								canPlace = true;
							}
						}
						else if (this.dirMoving == 0 || this.dirMoving == 2)
						{
							// Horizontal mirror of the vertical case. The tile behind is re-framed
							// with the argument facing the occupant forced to 1111, but only if it
							// does not show frame 5. The occupant is kept only if it shows frame 0
							// and belongs to the chain, and otherwise its side-1 and side-3
							// neighbours lose their links.
							if (this.dirMoving == 0)
							{
								EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(editObj, editObj.pos, 2);
								if (EditorToolNew.workingObj2 != null && EditorToolNew.workingObj2.gameplayRefObj.GetAnimIndex() != 5)
								{
									this.extendedCleanUp(1111, this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 1)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 2)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 3)), EditorToolNew.workingObj2);
								}
								EditorToolNew.workingObj2 = null;
							}
							if (this.dirMoving == 2)
							{
								EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(editObj, editObj.pos, 0);
								if (EditorToolNew.workingObj2 != null && EditorToolNew.workingObj2.gameplayRefObj.GetAnimIndex() != 5)
								{
									this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 0)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 1)), 1111, this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 3)), EditorToolNew.workingObj2);
								}
								EditorToolNew.workingObj2 = null;
							}
							if (editObj.gameplayRefObj.GetAnimIndex() != 0 || (editObj != this.lastObj && editObj != this.lastObjSuper))
							{
								this.checkNeighbors(EditorToolNew.getNeighbor(editObj, editObj.pos, 1), 1);
								this.checkNeighbors(EditorToolNew.getNeighbor(editObj, editObj.pos, 3), 3);
								if (this.lastObj == editObj)
								{
									this.lastObj = null;
								}
								if (this.lastObjSuper == editObj)
								{
									this.lastObjSuper = null;
								}
								editObj.DeleteFromTree();
								editObj = null;
								canPlace = true;
							}
						}
					}
					else if (this.lastObj == null || (this.lastObj != null && (this.lastObj.pos.x - cellX >= 32f || this.lastObj.pos.x - cellX <= -32f || this.lastObj.pos.y - cellY >= 32f || this.lastObj.pos.y - cellY <= -32f)))
					{
						// Same-class occupant outside the join path. It is replaced unless it lies
						// within 32 units of lastObj on both axes, so moving inside the cell just
						// placed does not delete and re-create it. With dirMoving still −1 a
						// connect call never reaches here: it matches neither join branch and
						// places nothing.
						if (this.lastObj == editObj)
						{
							this.lastObj = null;
						}
						if (this.lastObjSuper == editObj)
						{
							this.lastObjSuper = null;
						}
						editObj.DeleteFromTree();
						editObj = null;
						canPlace = true;
					}
				}
				else if (editObj.gameplayClassType != MidGame.editorLevelObj.currentGameplayClass || MidGame.objToPlace != null)
				{
					if (!canPlace && (this.lastObj == null || (this.lastObj != null && (this.lastObj.pos.x - cellX >= 32f || this.lastObj.pos.x - cellX <= -32f || this.lastObj.pos.y - cellY >= 32f || this.lastObj.pos.y - cellY <= -32f))))
					{
						// An occupant of a different class is replaced under the same distance
						// rule.
						if (this.lastObj == editObj)
						{
							this.lastObj = null;
						}
						if (this.lastObjSuper == editObj)
						{
							this.lastObjSuper = null;
						}
						editObj.DeleteFromTree();
						editObj = null;
						canPlace = true;
					}
				}
			}
			else
			{
				// An empty cell, or a single-placement occupant, needs no removal.
				canPlace = true;
			}
			// Cleared so the next call, unless ConnectTheBlocks sets it again, waits for
			// repeatTimer.
			this.connectCall = false;
			// turnKind records a turn at the chain end: turnToVertical (1) for a horizontal tile turning
			// vertical, turnToHorizontal (2) for a vertical one turning horizontal. After placement the tiles
			// beside lastObjSuper are then re-framed.
			int turnKind = -1;
			int turnToVertical = 1;
			int turnToHorizontal = 2;
			if (canPlace)
			{
				this.workingLayer = MidGame.editorLevelObj.objList.getSelectedLayer();
				EditorToolNew.workingObj = MidGame.editorLevelObj.objList.getSelectedObj(this.workingLayer);
				// A set flag in setBlock at index currentGameplayClass + 4 blocks further objects
				// of this class and calls TooManyTypeObjects instead.
				if (!MidGame.staticMidGame.editorToolMenu.setBlock[MidGame.editorLevelObj.currentGameplayClass + 4])
				{
					if (this.workingLayer != null)
					{
						// The new object is added next to the layer's selected object when there
						// is one, otherwise directly under the layer.
						if (EditorToolNew.workingObj == null)
						{
							EditorToolNew.workingObj = MidGame.editorLevelObj.objList.AddObj(this.workingLayer);
						}
						else
						{
							EditorToolNew.workingObj = MidGame.editorLevelObj.objList.AddObj(MidGame.editorLevelObj.objList.getSelectedObj(this.workingLayer));
						}
						// A class that SetClassType rejects is removed right away. workingObj
						// becomes null, and the rest of the placement is skipped.
						if (!EditorToolNew.workingObj.SetClassType(MidGame.editorLevelObj.currentGameplayClass))
						{
							EditorToolNew.workingObj.DeleteFromTree();
							EditorToolNew.workingObj = null;
						}
						else
						{
							int stepDirection = 0;
							bool isSmartNew = EditorToolNew.DoesSmartNew(MidGame.editorLevelObj.currentGameplayClass);
							bool isConveyor = MidGame.editorLevelObj.currentGameplayClass == 9;
							bool isBarTop = MidGame.editorLevelObj.currentGameplayClass == 186;
							// Chain step for smart-new tiles, class 9 (isConveyor) and class 186
							// (isBarTop). The step direction comes from the new cell minus
							// lastObj's position, with x tested first. A zero difference on both
							// axes lands in the final branch as stepDirection 0.
							if (this.lastObj != null && (isSmartNew || isConveyor || isBarTop))
							{
								this.lastObjPosDiff.set(cellX, cellY);
								this.lastObjPosDiff.subtract(this.lastObj.pos);
								if (this.lastObjPosDiff.x != 0f)
								{
									if (this.lastObjPosDiff.x > 0f)
									{
										stepDirection = 3;
										// With shift held but no lock yet, the first chain step
										// locks in its own direction, without waiting for
										// touchDragged's 60-unit threshold.
										if (!this.locked && MidGame.shiftDown)
										{
											this.lockedDirection = 3;
											this.locked = true;
										}
										if (isSmartNew)
										{
											// Second tile of a chain: lastObj is the only earlier
											// tile, and it is re-framed with the third argument
											// forced to 1111. If it showed frame 10 (code 0) and
											// none of its neighbours' tested digits were set,
											// extendedCleanUp's rebuild turns it into frame 9.
											if (this.lastObjSuper == null)
											{
												this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 0)), this.sideTracker(EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 1)), 1111, this.sideTracker(EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 3)), this.lastObj);
											}
											else if (this.lastObj.recordAnimIndex == 5)
											{
												turnKind = turnToHorizontal;
												if (this.lastObj.pos.y > this.lastObjSuper.pos.y)
												{
													this.lastObj.recordAnimIndex = 3;
												}
												else
												{
													this.lastObj.recordAnimIndex = 2;
												}
											}
										}
									}
									else
									{
										stepDirection = 2;
										if (!this.locked && MidGame.shiftDown)
										{
											this.lockedDirection = 2;
											this.locked = true;
										}
										if (isSmartNew)
										{
											if (this.lastObjSuper == null)
											{
												this.extendedCleanUp(1111, this.sideTracker(EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 1)), this.sideTracker(EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 2)), this.sideTracker(EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 3)), this.lastObj);
											}
											else if (this.lastObj.recordAnimIndex == 5)
											{
												// For the −x turn, the corner frames are 4 when
												// lastObj lies at a greater y than lastObjSuper, and
												// 1 otherwise.
												turnKind = turnToHorizontal;
												if (this.lastObj.pos.y > this.lastObjSuper.pos.y)
												{
													this.lastObj.recordAnimIndex = 4;
												}
												else
												{
													this.lastObj.recordAnimIndex = 1;
												}
											}
										}
									}
								}
								else if (this.lastObjPosDiff.y > 0f)
								{
									stepDirection = 1;
									if (!this.locked && MidGame.shiftDown)
									{
										this.lockedDirection = 1;
										this.locked = true;
									}
									if (isSmartNew)
									{
										// A second tile moving +y forces the second argument,
										// bottomTracker, to 1111 instead.
										if (this.lastObjSuper == null)
										{
											this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 0)), 1111, this.sideTracker(EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 2)), this.sideTracker(EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 3)), this.lastObj);
										}
										else if (this.lastObj.recordAnimIndex == 0)
										{
											turnKind = turnToVertical;
											if (this.lastObj.pos.x > this.lastObjSuper.pos.x)
											{
												this.lastObj.recordAnimIndex = 1;
											}
											else
											{
												this.lastObj.recordAnimIndex = 2;
											}
										}
									}
								}
								else
								{
									stepDirection = 0;
									if (!this.locked && MidGame.shiftDown)
									{
										this.lockedDirection = 0;
										this.locked = true;
									}
									if (isSmartNew)
									{
										if (this.lastObjSuper == null)
										{
											// A second tile moving −y forces the fourth argument,
											// topTracker.
											this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 0)), this.sideTracker(EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 1)), this.sideTracker(EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 2)), 1111, this.lastObj);
										}
										else if (this.lastObj.recordAnimIndex == 0)
										{
											turnKind = turnToVertical;
											if (this.lastObj.pos.x > this.lastObjSuper.pos.x)
											{
												this.lastObj.recordAnimIndex = 4;
											}
											else
											{
												this.lastObj.recordAnimIndex = 3;
											}
										}
									}
								}
								// The new tile of a smart-new chain gets frame 5 (code 101) for
								// vertical steps and frame 0 (code 1010) for horizontal ones.
								if (EditorToolNew.DoesSmartNew(MidGame.editorLevelObj.currentGameplayClass))
								{
									if (stepDirection == 0)
									{
										EditorToolNew.workingObj.recordAnimIndex = 5;
									}
									if (stepDirection == 1)
									{
										EditorToolNew.workingObj.recordAnimIndex = 5;
									}
									if (stepDirection == 2)
									{
										EditorToolNew.workingObj.recordAnimIndex = 0;
									}
									if (stepDirection == 3)
									{
										EditorToolNew.workingObj.recordAnimIndex = 0;
									}
								}
								else if (MidGame.editorLevelObj.currentGameplayClass == 9 && this.lastObj != null)
								{
									if (stepDirection == 0)
									{
										this.lastObj.angle = 270f;
										this.lastObj.gameplayRefObj.angle = this.lastObj.angle;
										EditorToolNew.workingObj.angle = 270f;
										EditorToolNew.workingObj.gameplayRefObj.angle = EditorToolNew.workingObj.angle;
									}
									if (stepDirection == 1)
									{
										this.lastObj.angle = 90f;
										this.lastObj.gameplayRefObj.angle = this.lastObj.angle;
										EditorToolNew.workingObj.angle = 90f;
										EditorToolNew.workingObj.gameplayRefObj.angle = EditorToolNew.workingObj.angle;
									}
									if (stepDirection == 2)
									{
										this.lastObj.angle = 180f;
										this.lastObj.gameplayRefObj.angle = this.lastObj.angle;
										EditorToolNew.workingObj.angle = 180f;
										EditorToolNew.workingObj.gameplayRefObj.angle = EditorToolNew.workingObj.angle;
									}
									if (stepDirection == 3)
									{
										this.lastObj.angle = 0f;
										this.lastObj.gameplayRefObj.angle = this.lastObj.angle;
										EditorToolNew.workingObj.angle = 0f;
										EditorToolNew.workingObj.gameplayRefObj.angle = EditorToolNew.workingObj.angle;
									}
								}
								// The three chain tiles replay their recorded frames. objToPlace
								// takes the new tile's frame, so the preview shows the chain's
								// current end.
								if (isSmartNew)
								{
									if (this.lastObjSuper != null)
									{
										this.lastObjSuper.gameplayRefObj.PlayAnim(this.lastObjSuper.recordAnimIndex, 0.1f);
									}
									if (this.lastObj != null)
									{
										this.lastObj.gameplayRefObj.PlayAnim(this.lastObj.recordAnimIndex, 0.1f);
									}
									EditorToolNew.workingObj.gameplayRefObj.PlayAnim(EditorToolNew.workingObj.recordAnimIndex, 0.1f);
								}
								if (isSmartNew)
								{
									MidGame.objToPlace.recordAnimIndex = EditorToolNew.workingObj.recordAnimIndex;
								}
							}
							else if (MidGame.objToPlace != null && MidGame.objToPlace.gameplayRefObj != null && MidGame.objToPlace.gameplayRefObj.currentAnim != null)
							{
								MidGame.objToPlace.recordAnimIndex = MidGame.objToPlace.GetCurrentAnimIndexEditor();
								EditorToolNew.workingObj.recordAnimIndex = MidGame.objToPlace.recordAnimIndex;
								EditorToolNew.workingObj.gameplayRefObj.PlayAnim(EditorToolNew.workingObj.recordAnimIndex, 0.1f);
							}
							// Consecutive straw tiles are linked both ways, by reference and by
							// idLevel, and the updated flags are set on both. tempStraw is a
							// static scratch reference that ends up pointing at the new tile.
							if (EditorToolNew.workingObj.gameplayRefObj is WallStrawBlock && this.lastObj != null && this.lastObj.gameplayRefObj is WallStrawBlock)
							{
								WallStrawBlock.tempStraw = (WallStrawBlock)this.lastObj.gameplayRefObj;
								WallStrawBlock.tempStraw.nextStraw = EditorToolNew.workingObj.gameplayRefObj;
								WallStrawBlock.tempStraw.nextIdLink = EditorToolNew.workingObj.idLevel;
								WallStrawBlock.tempStraw.nextidUpdated = true;
								WallStrawBlock.tempStraw = (WallStrawBlock)EditorToolNew.workingObj.gameplayRefObj;
								WallStrawBlock.tempStraw.prevStraw = this.lastObj.gameplayRefObj;
								WallStrawBlock.tempStraw.prevIdLink = this.lastObj.idLevel;
								WallStrawBlock.tempStraw.previdUpdated = true;
							}
							// The chain moves forward only on the grid: the previous lastObj
							// becomes lastObjSuper and the new tile becomes lastObj.
							if (MidGame.snapToGrid)
							{
								this.lastSubType = EditorToolNew.workingObj.recordAnimIndex;
								this.lastObjSuper = this.lastObj;
								this.lastObj = EditorToolNew.workingObj;
							}
							// posOffsetAmount is the parent layer's position. The object is placed
							// at the snapped local point plus that offset, while floatPos keeps
							// the local point. This snap uses the clamped point with objToPlace's
							// grid and gridSizeAdd.
							EditorToolNew.workingObj.posOffsetAmount.set(EditorToolNew.workingObj.parentInLine.pos);
							if (MidGame.snapToGrid)
							{
								float x = clampedX - EditorToolNew.workingObj.posOffsetAmount.x;
								float y = clampedY - EditorToolNew.workingObj.posOffsetAmount.y;
								cellX = PigGameObj.FloatSnapToGrid(x, gridSize, gridSizeAdd);
								cellY = PigGameObj.FloatSnapToGrid(y, gridSize, gridSizeAdd);
							}
							else
							{
								// In free mode the position comes from lastScreen rather than
								// screenX and screenY. lastScreen is set to the cursor by
								// touchDown and by every unshifted drag.
								cellX = this.lastScreen.x - EditorToolNew.workingObj.posOffsetAmount.x;
								cellY = this.lastScreen.y - EditorToolNew.workingObj.posOffsetAmount.y;
							}
							EditorToolNew.workingObj.Pos(cellX + EditorToolNew.workingObj.posOffsetAmount.x, cellY + EditorToolNew.workingObj.posOffsetAmount.y);
							EditorToolNew.workingObj.floatPos.set(cellX, cellY);
							// Non-smart objects copy scale, color and gameplay state from
							// objToPlace. Smart-new tiles keep what AddObj and SetClassType gave
							// them apart from their chain frame.
							if (!isSmartNew)
							{
								if (isBarTop)
								{
									EditorToolNew.workingObj.scale.set(MidGame.objToPlace.scale);
									EditorToolNew.workingObj.color = MidGame.objToPlace.color;
									EditorToolNew.workingObj.angle = MidGame.objToPlace.angle;
									EditorToolNew.workingObj.gameplayRefObj.Copy(MidGame.objToPlace.gameplayRefObj);
									// When the previous chain tile is also class 186, it gets its
									// end frame by the same left/right rule touchUp uses, and the
									// new tile starts at frame 0. The first tile of a row starts
									// at frame 3.
									if (this.lastObjSuper != null && this.lastObjSuper.gameplayRefObj.classType == 186)
									{
										EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(this.lastObjSuper, this.lastObjSuper.pos, 0);
										bool sameOnLeft = EditorToolNew.workingObj2 != null && EditorToolNew.workingObj2.gameplayRefObj.classType == 186;
										EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(this.lastObjSuper, this.lastObjSuper.pos, 2);
										bool sameOnRight = EditorToolNew.workingObj2 != null && EditorToolNew.workingObj2.gameplayRefObj.classType == 186;
										if (sameOnLeft && !sameOnRight)
										{
											this.lastObjSuper.gameplayRefObj.PlayAnim(3, 0.1f);
										}
										else if (sameOnRight && !sameOnLeft)
										{
											this.lastObjSuper.gameplayRefObj.PlayAnim(3, 0.1f);
											if (this.lastObjSuper.scale.x >= 0f)
											{
												this.lastObjSuper.scale.x *= -1f;
											}
										}
										EditorToolNew.workingObj.gameplayRefObj.PlayAnim(0, 0.1f);
										EditorToolNew.workingObj.recordAnimIndex = 0;
									}
									else
									{
										EditorToolNew.workingObj.gameplayRefObj.PlayAnim(3, 0.1f);
										EditorToolNew.workingObj.recordAnimIndex = 3;
									}
								}
								else
								{
									EditorToolNew.workingObj.scale.set(MidGame.objToPlace.scale);
									EditorToolNew.workingObj.color = MidGame.objToPlace.color;
									// A conveyor's angle was set from the step direction above and
									// is not copied here. The first conveyor of a stroke, which
									// has no lastObj, keeps its default angle.
									if (!isConveyor)
									{
										EditorToolNew.workingObj.angle = MidGame.objToPlace.angle;
									}
									EditorToolNew.workingObj.gameplayRefObj.Copy(MidGame.objToPlace.gameplayRefObj);
								}
							}
							// Only the new object is left selected, and it becomes
							// firstObjectSelected for the info box.
							MidGame.editorLevelObj.objList.RecurseUnselect(MidGame.editorLevelObj.objList.childInLine);
							EditorToolNew.workingObj.parentInLine.setIsSelected(true);
							EditorToolNew.workingObj.setIsSelected(true);
							MidGame.firstObjectSelected = EditorToolNew.workingObj;
							MidGame.staticMidGame.editorToolMenu.InfoBoxNewObj();
							if (EditorToolNew.AddTheXs(EditorToolNew.workingObj))
							{
								EditorToolNew.workingObj.isOnTopOfObject = true;
							}
							// FloorMatch and ScreenMatch reuse the static workingObj for their
							// neighbour scans. placedObj keeps the new object so it can be
							// restored before EditorCleanUp.
							EditObj placedObj = EditorToolNew.workingObj;
							if (EditorToolNew.DoesSmartFloor(MidGame.editorLevelObj.currentGameplayClass))
							{
								EditorToolNew.FloorMatch(EditorToolNew.workingObj);
							}
							else if (MidGame.editorLevelObj.currentGameplayClass == 3)
							{
								EditorToolNew.ScreenMatch(EditorToolNew.workingObj);
							}
							else if (EditorToolNew.RandomizeAnim(MidGame.editorLevelObj.currentGameplayClass))
							{
								// RandomizeAnim classes advance the preview's frame rather than
								// the placed object's, so the next tile differs.
								MidGame.objToPlace.gameplayRefObj.CycleAnim(1);
							}
							EditorToolNew.workingObj = placedObj;
							if (EditorToolNew.workingObj != null)
							{
								EditorToolNew.workingObj.gameplayRefObj.EditorCleanUp();
							}
						}
					}
				}
				else
				{
					MidGame.staticMidGame.TooManyTypeObjects();
				}
			}
			MidGame.staticMidGame.editorToolMenu.InfoBoxNewObj();
			// The timer resets on every call that passed the gate, even when nothing was placed.
			this.repeatTimer = 20f;
			// After a turn, the neighbours of lastObjSuper, which is now the corner, are re-framed
			// from their own four neighbours. A turn to vertical re-frames its side-0 and side-2
			// neighbours; a turn to horizontal re-frames sides 1 and 3.
			if (this.lastObjSuper != null && turnKind != -1)
			{
				if (turnKind == turnToVertical)
				{
					EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(this.lastObjSuper, this.lastObjSuper.pos, 0);
					if (EditorToolNew.workingObj2 != null)
					{
						this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 0)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 1)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 2)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 3)), EditorToolNew.workingObj2);
					}
					EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(this.lastObjSuper, this.lastObjSuper.pos, 2);
					if (EditorToolNew.workingObj2 != null)
					{
						this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 0)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 1)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 2)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 3)), EditorToolNew.workingObj2);
					}
				}
				else if (turnKind == turnToHorizontal)
				{
					EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(this.lastObjSuper, this.lastObjSuper.pos, 1);
					if (EditorToolNew.workingObj2 != null)
					{
						this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 0)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 1)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 2)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 3)), EditorToolNew.workingObj2);
					}
					EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(this.lastObjSuper, this.lastObjSuper.pos, 3);
					if (EditorToolNew.workingObj2 != null)
					{
						this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 0)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 1)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 2)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 3)), EditorToolNew.workingObj2);
					}
				}
			}
			turnKind = -1;
			// All four neighbours of lastObj, the new tile after a grid placement, are re-framed.
			// extendedCleanUp leaves non-smart ones alone. The three fix-mode cleanups then
			// re-match neighbours of class 22, 121 and 3 respectively, whatever lastObj's own
			// class.
			if (this.lastObj != null)
			{
				EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 0);
				if (EditorToolNew.workingObj2 != null)
				{
					this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 0)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 1)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 2)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 3)), EditorToolNew.workingObj2);
				}
				EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 1);
				if (EditorToolNew.workingObj2 != null)
				{
					this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 0)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 1)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 2)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 3)), EditorToolNew.workingObj2);
				}
				EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 2);
				if (EditorToolNew.workingObj2 != null)
				{
					this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 0)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 1)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 2)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 3)), EditorToolNew.workingObj2);
				}
				EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(this.lastObj, this.lastObj.pos, 3);
				if (EditorToolNew.workingObj2 != null)
				{
					this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 0)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 1)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 2)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 3)), EditorToolNew.workingObj2);
				}
				this.FloorMatchTennisCleanup(this.lastObj, 1);
				this.FloorMatchFarmGrassCleanup(this.lastObj, 1);
				this.ScreenMatchCleanup(this.lastObj, 1);
			}
			smartJoin = false;
		}
	}

	/// <summary>
	/// Erases one object under a screen point, subject to repeatTimer. Returns true only when
	/// something was deleted; touchDown and touchDragged use that to play the pop sound.
	/// </summary>
	public bool DeleteObjectHere(int screenX, int screenY)
	{
		bool result = false;
		if (this.repeatTimer <= 0f)
		{
			PigGameObj.scrapDrawVec1.set((float)screenX, (float)screenY);
			PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
			screenX = (int)PigGameObj.scrapDrawVec1.x;
			screenY = (int)PigGameObj.scrapDrawVec1.y;
			float x = (float)screenX;
			float y = (float)screenY;
			// The point is snapped with objToPlace's grid, not the target object's. An object on a
			// different grid may not match the snapped cell.
			if (MidGame.snapToGrid)
			{
				float gridSize = MidGame.gridSize;
				float gridSizeAdd = 0f;
				if (MidGame.objToPlace != null)
				{
					gridSize = (float)MidGame.objToPlace.gridSize;
					gridSizeAdd = (float)MidGame.objToPlace.gridSizeAdd;
				}
				x = PigGameObj.FloatSnapToGrid((float)screenX, gridSize, gridSizeAdd);
				y = PigGameObj.FloatSnapToGrid((float)screenY, gridSize, gridSizeAdd);
			}
			// The simple editor deletes only from the stroke's eraser layer, and only objects that
			// allow canDeleteInEditor. The full editor deletes the first match across all layers
			// that RecurseFindMatchPos returns, without that check.
			if (MidGame.staticMidGame.editorActiveSimple)
			{
				if (this.workingLayerEraser != null)
				{
					EditObj editObj = this.workingLayerEraser.FindMatchInLayer(x, y);
					if (editObj != null && editObj.gameplayRefObj.canDeleteInEditor)
					{
						this.DeleteObject(editObj);
						result = true;
					}
				}
			}
			else
			{
				EditObj matchingObj = MidGame.editorLevelObj.objList.RecurseFindMatchPos(null, x, y);
				if (matchingObj != null)
				{
					this.DeleteObject(matchingObj);
					result = true;
				}
			}
			// The timer resets even when nothing was found, so a drag over empty cells also paces
			// the eraser.
			this.repeatTimer = 20f;
		}
		return result;
	}

	/// <summary>
	/// Cleanup runs before DeleteFromTree, because the cleanups find neighbours through
	/// getNeighbor, which searches the live layer list. The remove-mode cleanups (argument 0)
	/// explicitly leave the dying object out of the neighbour flags.
	/// </summary>
	public void DeleteObject(EditObj matchingObj)
	{
		if (matchingObj != null)
		{
			bool wasObjDeleted = true;
			if (EditorToolNew.IsObjSmartNew(matchingObj))
			{
				this.SmartCleanUp(matchingObj, wasObjDeleted, -1);
			}
			else if (matchingObj.gameplayClassType == 22)
			{
				this.FloorMatchTennisCleanup(matchingObj, 0);
			}
			else if (matchingObj.gameplayClassType == 121)
			{
				this.FloorMatchFarmGrassCleanup(matchingObj, 0);
			}
			else if (matchingObj.gameplayClassType == 3)
			{
				this.ScreenMatchCleanup(matchingObj, 0);
			}
			// FixTheXs needs the object's pos and parentInLine, so it also runs before removal.
			EditorToolNew.FixTheXs(matchingObj);
			matchingObj.DeleteFromTree();
		}
	}

	/// <summary>
	/// Clears isOnTopOfObject on the first non-conflicting object found at the same position in
	/// another layer. The cleared flag stops after that one, so with three stacked layers only one
	/// remaining object loses its mark.
	/// </summary>
	public static void FixTheXs(EditObj objDeleted)
	{
		EditObj editObj = null;
		bool cleared = false;
		for (EditorLayerObj editorLayerObj = (EditorLayerObj)MidGame.editorLevelObj.objList.childInLine; editorLayerObj != null; editorLayerObj = (EditorLayerObj)editorLayerObj.nextInLine)
		{
			if (editorLayerObj != objDeleted.parentInLine)
			{
				editObj = editorLayerObj.FindMatchInLayer(objDeleted.pos.x, objDeleted.pos.y);
				if (editObj != null && !EditorToolNew.IsConflicted(objDeleted) && !EditorToolNew.IsConflicted(editObj) && !cleared)
				{
					editObj.isOnTopOfObject = false;
					cleared = true;
				}
			}
		}
	}

	/// <summary>
	/// Unlike FixTheXs, every matching object in other layers is marked. The result tells the
	/// caller to mark the new object as well. The layer comparison happens after the lookup, so the
	/// object's own layer is searched but never marked.
	/// </summary>
	public static bool AddTheXs(EditObj objToX)
	{
		bool result = false;
		
		for (EditorLayerObj editorLayerObj = (EditorLayerObj)MidGame.editorLevelObj.objList.childInLine; editorLayerObj != null; editorLayerObj = (EditorLayerObj)editorLayerObj.nextInLine)
		{
			EditObj editObj = editorLayerObj.FindMatchInLayer(objToX.pos.x, objToX.pos.y);
			if (editorLayerObj != objToX.parentInLine && editObj != null && !EditorToolNew.IsConflicted(editObj) && !EditorToolNew.IsConflicted(objToX))
			{
				editObj.isOnTopOfObject = true;
				result = true;
			}
			editObj = null;
		}
		return result;
	}

	/// <summary>
	/// Frames a newly placed tile against same-class neighbours. Each neighbour is updated at once
	/// through ScreenMatchNeighbors, and its side is recorded in the shared trueNeighbors buffer
	/// for the final table lookup.
	/// </summary>
	public static void ScreenMatch(EditObj screenObj)
	{
		int neighborCount = 0;
		EditorToolNew.trueNeighbors[0] = false;
		EditorToolNew.trueNeighbors[1] = false;
		EditorToolNew.trueNeighbors[2] = false;
		EditorToolNew.trueNeighbors[3] = false;
		for (int i = 0; i < EditorToolNew.trueNeighbors.Length; i++)
		{
			EditorToolNew.workingObj = EditorToolNew.getNeighbor(screenObj, screenObj.pos, i);
			if (EditorToolNew.workingObj != null && EditorToolNew.workingObj.gameplayRefObj != null && screenObj.gameplayRefObj != null && EditorToolNew.workingObj.gameplayClassType == screenObj.gameplayClassType)
			{
				neighborCount++;
				EditorToolNew.trueNeighbors[i] = true;
				EditorToolNew.ScreenMatchNeighbors(EditorToolNew.workingObj, screenObj, i);
			}
		}
		// An isolated class-3 tile gets frame 10. Any other isolated class copies the preview's
		// frame. A tile with neighbours whose class is not 3 keeps its frame.
		if (neighborCount == 0 && screenObj.gameplayRefObj != null)
		{
			if (screenObj.gameplayClassType == 3)
			{
				screenObj.recordAnimIndex = 10;
				screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
				return;
			}
			MidGame.objToPlace.recordAnimIndex = MidGame.objToPlace.GetCurrentAnimIndexEditor();
			screenObj.recordAnimIndex = MidGame.objToPlace.recordAnimIndex;
			screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
			return;
		}
		else if (screenObj.gameplayClassType == 3 && screenObj.gameplayRefObj != null)
		{
			EditorToolNew.ScreenMatch(screenObj, EditorToolNew.trueNeighbors);
		}
	}

	/// <summary>
	/// Chooses frame and angle from the four side flags. All four give ANIMS_MIDDLE. Three give
	/// ANIMS_EDGE_TOP, turned 0, 90, 180 or 270 when side 3, 2, 1 or 0 is missing. Adjacent pairs
	/// give frame 1 and opposite pairs frame 0. A single neighbour gives frame 9, and none gives
	/// frame 10. Example: sides 0 and 3 give frame 1 at 90.
	/// </summary>
	public static void ScreenMatch(EditObj screenObj, bool[] neighbors)
	{
		screenObj.gameplayRefObj.angle = 0f;
		screenObj.angle = screenObj.gameplayRefObj.angle;
		if (neighbors[0])
		{
			if (neighbors[1])
			{
				if (neighbors[2])
				{
					if (neighbors[3])
					{
						screenObj.recordAnimIndex = WallScreenBlock.ANIMS_MIDDLE;
						screenObj.angle = 0f;
						screenObj.gameplayRefObj.angle = screenObj.angle;
						screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
						return;
					}
					screenObj.recordAnimIndex = WallScreenBlock.ANIMS_EDGE_TOP;
					screenObj.angle = 0f;
					screenObj.gameplayRefObj.angle = screenObj.angle;
					screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
					return;
				}
				else
				{
					if (neighbors[3])
					{
						screenObj.recordAnimIndex = WallScreenBlock.ANIMS_EDGE_TOP;
						screenObj.angle = 90f;
						screenObj.gameplayRefObj.angle = screenObj.angle;
						screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
						return;
					}
					screenObj.recordAnimIndex = 1;
					screenObj.angle = 0f;
					screenObj.gameplayRefObj.angle = screenObj.angle;
					screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else if (neighbors[2])
			{
				if (neighbors[3])
				{
					screenObj.recordAnimIndex = WallScreenBlock.ANIMS_EDGE_TOP;
					screenObj.angle = 180f;
					screenObj.gameplayRefObj.angle = screenObj.angle;
					screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
					return;
				}
				screenObj.recordAnimIndex = 0;
				screenObj.angle = 0f;
				screenObj.gameplayRefObj.angle = screenObj.angle;
				screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
				return;
			}
			else
			{
				if (neighbors[3])
				{
					screenObj.recordAnimIndex = 1;
					screenObj.angle = 90f;
					screenObj.gameplayRefObj.angle = screenObj.angle;
					screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
					return;
				}
				screenObj.recordAnimIndex = 9;
				screenObj.angle = 180f;
				screenObj.gameplayRefObj.angle = screenObj.angle;
				screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
				return;
			}
		}
		else if (neighbors[1])
		{
			if (neighbors[2])
			{
				if (neighbors[3])
				{
					screenObj.recordAnimIndex = WallScreenBlock.ANIMS_EDGE_TOP;
					screenObj.angle = 270f;
					screenObj.gameplayRefObj.angle = screenObj.angle;
					screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
					return;
				}
				screenObj.recordAnimIndex = 1;
				screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
				screenObj.angle = 270f;
				screenObj.gameplayRefObj.angle = screenObj.angle;
				return;
			}
			else if (neighbors[3])
			{
				screenObj.recordAnimIndex = 0;
				screenObj.angle = 90f;
				screenObj.gameplayRefObj.angle = screenObj.angle;
				screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
				return;
			}
			else
			{
				screenObj.recordAnimIndex = 9;
				screenObj.angle = 90f;
				screenObj.gameplayRefObj.angle = screenObj.angle;
				screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
				return;
			}
		}
		else if (neighbors[2])
		{
			if (neighbors[3])
			{
				screenObj.recordAnimIndex = 1;
				screenObj.angle = 180f;
				screenObj.gameplayRefObj.angle = screenObj.angle;
				screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
				return;
			}
			screenObj.recordAnimIndex = 9;
			screenObj.angle = 0f;
			screenObj.gameplayRefObj.angle = screenObj.angle;
			screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
			return;
		}
		else
		{
			if (neighbors[3])
			{
				screenObj.recordAnimIndex = 9;
				screenObj.angle = 270f;
				screenObj.gameplayRefObj.angle = screenObj.angle;
				screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
				return;
			}
			screenObj.recordAnimIndex = 10;
			screenObj.angle = 0f;
			screenObj.gameplayRefObj.angle = screenObj.angle;
			screenObj.gameplayRefObj.PlayAnim(screenObj.recordAnimIndex, 0.1f);
			return;
		}
	}

	/// <summary>
	/// Adds a link to a neighbour found on side NEIGHBORS_SIDE of the new tile; the link is on the
	/// neighbour's opposite side. Example: an isolated frame-10 neighbour on side 0 becomes frame 9
	/// at 0, the frame and angle ScreenMatch gives a tile whose only neighbour is on side 2. Frames
	/// and angles not listed are left as they are.
	/// </summary>
	public static void ScreenMatchNeighbors(EditObj neighborObj, EditObj screenObj, int NEIGHBORS_SIDE)
	{
		switch (NEIGHBORS_SIDE)
		{
		case 0:
			if (neighborObj.gameplayRefObj.GetAnimIndex() == WallScreenBlock.ANIMS_EDGE_TOP)
			{
				if (neighborObj.gameplayRefObj.angle == 90f)
				{
					neighborObj.recordAnimIndex = WallScreenBlock.ANIMS_MIDDLE;
					neighborObj.gameplayRefObj.angle = 0f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else if (neighborObj.gameplayRefObj.GetAnimIndex() == 1)
			{
				if (neighborObj.gameplayRefObj.angle == 0f)
				{
					neighborObj.recordAnimIndex = WallScreenBlock.ANIMS_EDGE_TOP;
					neighborObj.gameplayRefObj.angle = 0f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.angle == 90f)
				{
					neighborObj.recordAnimIndex = WallScreenBlock.ANIMS_EDGE_TOP;
					neighborObj.gameplayRefObj.angle = 180f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else if (neighborObj.gameplayRefObj.GetAnimIndex() == 9)
			{
				if (neighborObj.gameplayRefObj.angle == 90f)
				{
					neighborObj.recordAnimIndex = 1;
					neighborObj.gameplayRefObj.angle = 270f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.angle == 180f)
				{
					neighborObj.recordAnimIndex = 0;
					neighborObj.gameplayRefObj.angle = 0f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.angle == 270f)
				{
					neighborObj.recordAnimIndex = 1;
					neighborObj.gameplayRefObj.angle = 180f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else if (neighborObj.gameplayRefObj.GetAnimIndex() == 0 && neighborObj.gameplayRefObj.angle == 90f)
			{
				neighborObj.recordAnimIndex = WallScreenBlock.ANIMS_EDGE_TOP;
				neighborObj.gameplayRefObj.angle = 90f;
				neighborObj.angle = neighborObj.gameplayRefObj.angle;
				neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
				return;
			}
			else if (neighborObj.gameplayRefObj.GetAnimIndex() == 10)
			{
				neighborObj.recordAnimIndex = 9;
				neighborObj.gameplayRefObj.angle = 0f;
				neighborObj.angle = neighborObj.gameplayRefObj.angle;
				neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
				return;
			}
			break;
		case 1:
			if (neighborObj.gameplayRefObj.GetAnimIndex() == WallScreenBlock.ANIMS_EDGE_TOP)
			{
				if (neighborObj.gameplayRefObj.angle == 0f)
				{
					neighborObj.recordAnimIndex = WallScreenBlock.ANIMS_MIDDLE;
					neighborObj.gameplayRefObj.angle = 0f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else if (neighborObj.gameplayRefObj.GetAnimIndex() == 1)
			{
				if (neighborObj.gameplayRefObj.angle == 0f)
				{
					neighborObj.recordAnimIndex = WallScreenBlock.ANIMS_EDGE_TOP;
					neighborObj.gameplayRefObj.angle = 90f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.angle == 270f)
				{
					neighborObj.recordAnimIndex = WallScreenBlock.ANIMS_EDGE_TOP;
					neighborObj.gameplayRefObj.angle = 270f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else if (neighborObj.gameplayRefObj.GetAnimIndex() == 9)
			{
				// Unlike the other cases, the frame-9 checks in this and the next two cases
				// compare the EditObj's own angle instead of the gameplay object's.
				if (neighborObj.angle == 0f)
				{
					neighborObj.recordAnimIndex = 1;
					neighborObj.gameplayRefObj.angle = 180f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.angle == 180f)
				{
					neighborObj.recordAnimIndex = 1;
					neighborObj.gameplayRefObj.angle = 90f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.angle == 90f)
				{
					neighborObj.recordAnimIndex = 0;
					neighborObj.gameplayRefObj.angle = 90f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else if (neighborObj.gameplayRefObj.GetAnimIndex() == 0 && neighborObj.gameplayRefObj.angle == 0f)
			{
				neighborObj.recordAnimIndex = WallScreenBlock.ANIMS_EDGE_TOP;
				neighborObj.gameplayRefObj.angle = 180f;
				neighborObj.angle = neighborObj.gameplayRefObj.angle;
				neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
				return;
			}
			else if (neighborObj.gameplayRefObj.GetAnimIndex() == 10)
			{
				neighborObj.recordAnimIndex = 9;
				neighborObj.gameplayRefObj.angle = 270f;
				neighborObj.angle = neighborObj.gameplayRefObj.angle;
				neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
				return;
			}
			break;
		case 2:
			if (neighborObj.gameplayRefObj.GetAnimIndex() == WallScreenBlock.ANIMS_EDGE_TOP)
			{
				if (neighborObj.gameplayRefObj.angle == 90f)
				{
					neighborObj.recordAnimIndex = WallScreenBlock.ANIMS_MIDDLE;
					neighborObj.gameplayRefObj.angle = 0f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else if (neighborObj.gameplayRefObj.GetAnimIndex() == 1)
			{
				if (neighborObj.gameplayRefObj.angle == 180f)
				{
					neighborObj.recordAnimIndex = WallScreenBlock.ANIMS_EDGE_TOP;
					neighborObj.gameplayRefObj.angle = 180f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.angle == 270f)
				{
					neighborObj.recordAnimIndex = WallScreenBlock.ANIMS_EDGE_TOP;
					neighborObj.gameplayRefObj.angle = 0f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else if (neighborObj.gameplayRefObj.GetAnimIndex() == 9)
			{
				if (neighborObj.angle == 0f)
				{
					neighborObj.recordAnimIndex = 0;
					neighborObj.gameplayRefObj.angle = 0f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.angle == 90f)
				{
					neighborObj.recordAnimIndex = 1;
					neighborObj.gameplayRefObj.angle = 0f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.angle == 270f)
				{
					neighborObj.recordAnimIndex = 1;
					neighborObj.gameplayRefObj.angle = 90f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else if (neighborObj.gameplayRefObj.GetAnimIndex() == 0 && neighborObj.gameplayRefObj.angle == 90f)
			{
				neighborObj.recordAnimIndex = WallScreenBlock.ANIMS_EDGE_TOP;
				neighborObj.gameplayRefObj.angle = 270f;
				neighborObj.angle = neighborObj.gameplayRefObj.angle;
				neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
				return;
			}
			else if (neighborObj.gameplayRefObj.GetAnimIndex() == 10)
			{
				neighborObj.recordAnimIndex = 9;
				neighborObj.gameplayRefObj.angle = 180f;
				neighborObj.angle = neighborObj.gameplayRefObj.angle;
				neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
				return;
			}
			break;
		case 3:
			if (neighborObj.gameplayRefObj.GetAnimIndex() == WallScreenBlock.ANIMS_EDGE_TOP)
			{
				if (neighborObj.gameplayRefObj.angle == 180f)
				{
					neighborObj.recordAnimIndex = WallScreenBlock.ANIMS_MIDDLE;
					neighborObj.gameplayRefObj.angle = 0f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else if (neighborObj.gameplayRefObj.GetAnimIndex() == 1)
			{
				if (neighborObj.gameplayRefObj.angle == 90f)
				{
					neighborObj.recordAnimIndex = WallScreenBlock.ANIMS_EDGE_TOP;
					neighborObj.gameplayRefObj.angle = 90f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.angle == 180f)
				{
					neighborObj.recordAnimIndex = WallScreenBlock.ANIMS_EDGE_TOP;
					neighborObj.gameplayRefObj.angle = 270f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else if (neighborObj.gameplayRefObj.GetAnimIndex() == 9)
			{
				if (neighborObj.angle == 0f)
				{
					neighborObj.recordAnimIndex = 1;
					neighborObj.gameplayRefObj.angle = 270f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.angle == 270f)
				{
					neighborObj.recordAnimIndex = 0;
					neighborObj.gameplayRefObj.angle = 90f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.angle == 180f)
				{
					neighborObj.recordAnimIndex = 1;
					neighborObj.gameplayRefObj.angle = 0f;
					neighborObj.angle = neighborObj.gameplayRefObj.angle;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else if (neighborObj.gameplayRefObj.GetAnimIndex() == 10)
			{
				neighborObj.recordAnimIndex = 9;
				neighborObj.gameplayRefObj.angle = 90f;
				neighborObj.angle = neighborObj.gameplayRefObj.angle;
				neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
				return;
			}
			else if (neighborObj.gameplayRefObj.GetAnimIndex() == 0 && neighborObj.gameplayRefObj.angle == 0f)
			{
				neighborObj.recordAnimIndex = WallScreenBlock.ANIMS_EDGE_TOP;
				neighborObj.gameplayRefObj.angle = 0f;
				neighborObj.angle = neighborObj.gameplayRefObj.angle;
				neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
			}
			break;
		default:
			return;
		}
	}

	/// <summary>
	/// Re-frames every class-3 tile around screenObj by rebuilding each one's side flags from its
	/// own four neighbours. REMOVE_OR_FIX 0 leaves screenObj out, because it is still in the tree
	/// while being deleted; 1 counts it.
	/// </summary>
	public void ScreenMatchCleanup(EditObj screenObj, int REMOVE_OR_FIX)
	{
		EditorToolNew.trueNeighbors[0] = false;
		EditorToolNew.trueNeighbors[1] = false;
		EditorToolNew.trueNeighbors[2] = false;
		EditorToolNew.trueNeighbors[3] = false;
		for (int i = 0; i < 4; i++)
		{
			EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(screenObj, screenObj.pos, i);
			if (EditorToolNew.workingObj2 != null && EditorToolNew.workingObj2.gameplayClassType == 3)
			{
				for (int j = 0; j < 4; j++)
				{
					EditorToolNew.workingObj = EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, j);
					if (EditorToolNew.workingObj != null && EditorToolNew.workingObj.gameplayClassType == 3)
					{
						if (REMOVE_OR_FIX == 0)
						{
							if (EditorToolNew.workingObj != screenObj)
							{
								EditorToolNew.trueNeighbors[j] = true;
							}
						}
						else
						{
							EditorToolNew.trueNeighbors[j] = true;
						}
					}
				}
				// The flags are cleared after each neighbour, so the next neighbour's table lookup
				// starts empty. The inner loop also overwrites workingObj.
				EditorToolNew.ScreenMatch(EditorToolNew.workingObj2, EditorToolNew.trueNeighbors);
				EditorToolNew.trueNeighbors[0] = false;
				EditorToolNew.trueNeighbors[1] = false;
				EditorToolNew.trueNeighbors[2] = false;
				EditorToolNew.trueNeighbors[3] = false;
			}
		}
	}

	/// <summary>
	/// Frames a newly placed smart-floor tile. Classes 21, 177, 185 and 178 take variants from the
	/// preview frame or random rolls and return. The other classes count same-class smart-floor
	/// neighbours and apply class-specific rules, some of which also re-frame those neighbours.
	/// </summary>
	public static void FloorMatch(EditObj floorObj)
	{
		int fossilSet = 0;
		int glassSet = 1;
		int tubeSet = -1;
		if (floorObj.gameplayClassType == 21)
		{
			if (floorObj.gameplayRefObj != null)
			{
				// Class 21 picks its set from the preview's frame: below 5 uses the random fossil
				// variants, 5 and above uses the position-based glass pattern. Example: a preview
				// frame of 6 selects glass.
				if (MidGame.objToPlace.GetCurrentAnimIndexEditor() < 5)
				{
					tubeSet = 0;
				}
				else
				{
					tubeSet = 1;
				}
				if (tubeSet == fossilSet)
				{
					EditorToolNew.FloorMatchTubeFossil(floorObj);
				}
				else if (tubeSet == glassSet)
				{
					EditorToolNew.FloorMatchTubeGlass(floorObj);
				}
				return;
			}
		}
		else
		{
			if (floorObj.gameplayClassType == 177)
			{
				if (floorObj.gameplayRefObj != null)
				{
					EditorToolNew.FloorMatchPearlMines(floorObj);
				}
				return;
			}
			if (floorObj.gameplayClassType == 185)
			{
				if (floorObj.gameplayRefObj != null)
				{
					EditorToolNew.FloorMatchBowling(floorObj);
				}
				return;
			}
			if (floorObj.gameplayClassType == 178)
			{
				if (floorObj.gameplayRefObj != null)
				{
					EditorToolNew.FloorMatchBilgeYard(floorObj);
				}
				return;
			}
		}
		int neighborCount = 0;
		EditorToolNew.trueNeighbors[0] = false;
		EditorToolNew.trueNeighbors[1] = false;
		EditorToolNew.trueNeighbors[2] = false;
		EditorToolNew.trueNeighbors[3] = false;
		for (int i = 0; i < 4; i++)
		{
			EditorToolNew.workingObj = EditorToolNew.getNeighbor(floorObj, floorObj.pos, i);
			if (EditorToolNew.workingObj != null && EditorToolNew.workingObj.gameplayRefObj != null && floorObj.gameplayRefObj != null && EditorToolNew.IsObjSmartFloor(EditorToolNew.workingObj) && EditorToolNew.workingObj.gameplayClassType == floorObj.gameplayClassType)
			{
				neighborCount++;
				EditorToolNew.trueNeighbors[i] = true;
				// Class 20 at a negative x or y cycles its frame from each neighbour through
				// FloorMatchCake. Otherwise FloorHardMatchCake sets it from position, giving the
				// same result once per neighbour.
				if (EditorToolNew.workingObj.gameplayClassType == 20)
				{
					if (floorObj.pos.x < 0f || floorObj.pos.y < 0f)
					{
						EditorToolNew.FloorMatchCake(EditorToolNew.workingObj, floorObj, i);
					}
					else
					{
						EditorToolNew.FloorHardMatchCake(floorObj);
					}
				}
				else if (EditorToolNew.workingObj.gameplayClassType == 76)
				{
					EditorToolNew.FloorMatchKitchen(EditorToolNew.workingObj, floorObj, i);
				}
				else if (EditorToolNew.workingObj.gameplayClassType == 22)
				{
					EditorToolNew.FloorMatchTennisNeighbors(EditorToolNew.workingObj, floorObj, i);
				}
				else if (EditorToolNew.workingObj.gameplayClassType == 121)
				{
					EditorToolNew.FloorMatchFarmGrassNeighbors(EditorToolNew.workingObj, floorObj, i);
				}
			}
		}
		// An isolated tile of class 22 or 121 gets frame 19. An isolated class-20 tile at
		// non-negative position uses the position pattern. Any other isolated tile copies the
		// preview's frame.
		if (neighborCount == 0 && floorObj.gameplayRefObj != null)
		{
			if (floorObj.gameplayClassType == 20 && floorObj.pos.x >= 0f && floorObj.pos.y >= 0f)
			{
				EditorToolNew.FloorHardMatchCake(floorObj);
				return;
			}
			if (floorObj.gameplayClassType == 22)
			{
				floorObj.recordAnimIndex = 19;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
			if (floorObj.gameplayClassType == 121)
			{
				floorObj.recordAnimIndex = 19;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
			MidGame.objToPlace.recordAnimIndex = MidGame.objToPlace.GetCurrentAnimIndexEditor();
			floorObj.recordAnimIndex = MidGame.objToPlace.recordAnimIndex;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			return;
		}
		else if (floorObj.gameplayClassType == 22 && floorObj.gameplayRefObj != null)
		{
			EditorToolNew.FloorMatchTennis(floorObj, EditorToolNew.trueNeighbors);
			return;
		}
		else if (floorObj.gameplayClassType == 121 && floorObj.gameplayRefObj != null)
		{
			EditorToolNew.FloorMatchFarmGrass(floorObj, EditorToolNew.trueNeighbors);
			return;
		}
	}

	/// <summary>
	/// The set comes from the preview's frame: 0 or 1 gives random frame 0 or 1 with a random
	/// quarter turn, 2 to 4 gives random frame 2, 3 or 4 at angle 0, and 5 or more gives random
	/// frame 5 or 6 with a quarter turn and alpha 0.7 on both color copies.
	/// </summary>
	public static void FloorMatchBilgeYard(EditObj floorObj)
	{
		int turnedSet = 0;
		int unturnedSet = 1;
		int fadedSet = 2;
		int frameSet = 0;
		if (MidGame.objToPlace.GetCurrentAnimIndexEditor() > 1 && MidGame.objToPlace.GetCurrentAnimIndexEditor() < 5)
		{
			frameSet = 1;
		}
		else if (MidGame.objToPlace.GetCurrentAnimIndexEditor() >= 5)
		{
			frameSet = 2;
		}
		if (frameSet == turnedSet)
		{
			switch (CalnoLioBase.Rand.Next(2))
			{
			case 0:
				floorObj.recordAnimIndex = 0;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				break;
			case 1:
				floorObj.recordAnimIndex = 1;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				break;
			}
			int quarterTurns = CalnoLioBase.Rand.Next(4);
			floorObj.angle = (float)(quarterTurns * 90);
			floorObj.gameplayRefObj.angle = floorObj.angle;
			return;
		}
		else if (frameSet == unturnedSet)
		{
			switch (CalnoLioBase.Rand.Next(3))
			{
			case 0:
				floorObj.recordAnimIndex = 2;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				break;
			case 1:
				floorObj.recordAnimIndex = 3;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				break;
			case 2:
				floorObj.recordAnimIndex = 4;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				break;
			}
			floorObj.angle = 0f;
			floorObj.gameplayRefObj.angle = floorObj.angle;
			return;
		}
		else if (frameSet == fadedSet)
		{
			switch (CalnoLioBase.Rand.Next(2))
			{
			case 0:
				floorObj.recordAnimIndex = 5;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				break;
			case 1:
				floorObj.recordAnimIndex = 6;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				break;
			}
			int quarterTurns = CalnoLioBase.Rand.Next(4);
			floorObj.angle = (float)(quarterTurns * 90);
			floorObj.gameplayRefObj.angle = floorObj.angle;
			floorObj.color.a = 0.7f;
			floorObj.gameplayRefObj.color.a = floorObj.color.a;
		}
	}

	/// <summary>
	/// Picks frame 0, 1 or 2 with equal odds and an angle of 0, 90, 180 or 270.
	/// </summary>
	public static void FloorMatchPearlMines(EditObj floorObj)
	{
		switch (CalnoLioBase.Rand.Next(3))
		{
		case 0:
			floorObj.recordAnimIndex = 0;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			break;
		case 1:
			floorObj.recordAnimIndex = 1;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			break;
		default:
			floorObj.recordAnimIndex = 2;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			break;
		}
		int quarterTurns = CalnoLioBase.Rand.Next(4);
		floorObj.angle = (float)(quarterTurns * 90);
		floorObj.gameplayRefObj.angle = floorObj.angle;
	}

	/// <summary>
	/// Next(5) gives frame 2 for a roll of 0, frame 0 for 1 or 2, and frame 1 for 3 or 4, so frames
	/// 0 and 1 each come up twice as often as frame 2. The angle is untouched.
	/// </summary>
	public static void FloorMatchBowling(EditObj floorObj)
	{
		switch (CalnoLioBase.Rand.Next(5))
		{
		case 0:
			floorObj.recordAnimIndex = 2;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			return;
		case 1:
		case 2:
			floorObj.recordAnimIndex = 0;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			return;
		default:
			floorObj.recordAnimIndex = 1;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			return;
		}
	}

	/// <summary>
	/// Same rebuild as ScreenMatchCleanup, for class-22 neighbours, using the FloorMatchTennis
	/// table. Mode 0 excludes floorObj from the flags.
	/// </summary>
	public void FloorMatchTennisCleanup(EditObj floorObj, int REMOVE_OR_FIX)
	{
		EditorToolNew.trueNeighbors[0] = false;
		EditorToolNew.trueNeighbors[1] = false;
		EditorToolNew.trueNeighbors[2] = false;
		EditorToolNew.trueNeighbors[3] = false;
		for (int i = 0; i < 4; i++)
		{
			EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(floorObj, floorObj.pos, i);
			if (EditorToolNew.workingObj2 != null && EditorToolNew.workingObj2.gameplayClassType == 22)
			{
				for (int j = 0; j < 4; j++)
				{
					EditorToolNew.workingObj = EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, j);
					if (EditorToolNew.workingObj != null && EditorToolNew.workingObj.gameplayClassType == 22)
					{
						if (REMOVE_OR_FIX == 0)
						{
							if (EditorToolNew.workingObj != floorObj)
							{
								EditorToolNew.trueNeighbors[j] = true;
							}
						}
						else
						{
							EditorToolNew.trueNeighbors[j] = true;
						}
					}
				}
				EditorToolNew.FloorMatchTennis(EditorToolNew.workingObj2, EditorToolNew.trueNeighbors);
				EditorToolNew.trueNeighbors[0] = false;
				EditorToolNew.trueNeighbors[1] = false;
				EditorToolNew.trueNeighbors[2] = false;
				EditorToolNew.trueNeighbors[3] = false;
			}
		}
	}

	/// <summary>
	/// Same rebuild for class-121 neighbours, using the FloorMatchFarmGrass table.
	/// </summary>
	public void FloorMatchFarmGrassCleanup(EditObj floorObj, int REMOVE_OR_FIX)
	{
		EditorToolNew.trueNeighbors[0] = false;
		EditorToolNew.trueNeighbors[1] = false;
		EditorToolNew.trueNeighbors[2] = false;
		EditorToolNew.trueNeighbors[3] = false;
		for (int i = 0; i < 4; i++)
		{
			EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(floorObj, floorObj.pos, i);
			if (EditorToolNew.workingObj2 != null && EditorToolNew.workingObj2.gameplayClassType == 121)
			{
				for (int j = 0; j < 4; j++)
				{
					EditorToolNew.workingObj = EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, j);
					if (EditorToolNew.workingObj != null && EditorToolNew.workingObj.gameplayClassType == 121)
					{
						if (REMOVE_OR_FIX == 0)
						{
							if (EditorToolNew.workingObj != floorObj)
							{
								EditorToolNew.trueNeighbors[j] = true;
							}
						}
						else
						{
							EditorToolNew.trueNeighbors[j] = true;
						}
					}
				}
				EditorToolNew.FloorMatchFarmGrass(EditorToolNew.workingObj2, EditorToolNew.trueNeighbors);
				EditorToolNew.trueNeighbors[0] = false;
				EditorToolNew.trueNeighbors[1] = false;
				EditorToolNew.trueNeighbors[2] = false;
				EditorToolNew.trueNeighbors[3] = false;
			}
		}
	}

	/// <summary>
	/// Position pattern in 64-unit tiles. (x mod 3) + (y mod 3) chooses 6, 8 or 7, then (x mod 21)
	/// + (y mod 21) can override it. Example: pos (448, 0) is tile (7, 0), giving 8 first and then
	/// accent sum 7, so the result is 9. Negative positions give negative remainders, which fall to
	/// the default frame 6.
	/// </summary>
	public static void FloorMatchTubeGlass(EditObj floorObj)
	{
		int accentX = (int)(floorObj.pos.x / 64f) % 21;
		int accentY = (int)(floorObj.pos.y / 64f) % 21;
		int patternX = (int)(floorObj.pos.x / 64f) % 3;
		int patternY = (int)(floorObj.pos.y / 64f) % 3;
		switch (patternX + patternY)
		{
		case 0:
		case 3:
			floorObj.recordAnimIndex = 6;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			break;
		case 1:
		case 4:
			floorObj.recordAnimIndex = 8;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			break;
		case 2:
			floorObj.recordAnimIndex = 7;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			break;
		default:
			floorObj.recordAnimIndex = 6;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			break;
		}
		switch (accentX + accentY)
		{
		case 7:
		case 28:
			floorObj.recordAnimIndex = 9;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			return;
		case 8:
		case 29:
			floorObj.recordAnimIndex = 8;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			return;
		case 14:
		case 35:
			floorObj.recordAnimIndex = 6;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			return;
		case 15:
		case 36:
			floorObj.recordAnimIndex = 9;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// Frames 0 and 1 each come up with a quarter chance and frame 2 with a half, with a random
	/// quarter turn.
	/// </summary>
	public static void FloorMatchKitchen(EditObj floorObj)
	{
		switch (CalnoLioBase.Rand.Next(4))
		{
		case 0:
			floorObj.recordAnimIndex = 0;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			break;
		case 1:
			floorObj.recordAnimIndex = 1;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			break;
		default:
			floorObj.recordAnimIndex = 2;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			break;
		}
		int quarterTurns = CalnoLioBase.Rand.Next(4);
		floorObj.angle = (float)(quarterTurns * 90);
		floorObj.gameplayRefObj.angle = floorObj.angle;
	}

	/// <summary>
	/// Next(11) gives frames 0 to 3 with one chance in 11 each and frame 4 otherwise. Only frames 0
	/// to 3 are rotated; frame 4 keeps its current angle.
	/// </summary>
	public static void FloorMatchTubeFossil(EditObj floorObj)
	{
		int frameRoll = CalnoLioBase.Rand.Next(11);
		int quarterTurns = CalnoLioBase.Rand.Next(4);
		switch (frameRoll)
		{
		case 0:
			floorObj.recordAnimIndex = 0;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			break;
		case 1:
			floorObj.recordAnimIndex = 1;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			break;
		case 2:
			floorObj.recordAnimIndex = 2;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			break;
		case 3:
			floorObj.recordAnimIndex = 3;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			break;
		default:
			floorObj.recordAnimIndex = 4;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			break;
		}
		if (frameRoll < 4)
		{
			floorObj.angle = (float)(quarterTurns * 90);
			floorObj.gameplayRefObj.angle = floorObj.angle;
		}
	}

	/// <summary>
	/// useAlt chooses frames 3 to 5 instead of 0 to 2. Rolls 2 and 3 share the last frame, so it
	/// comes up half the time.
	/// </summary>
	public static void FloorMatchBarn(EditObj floorObj, bool useAlt)
	{
		int frameRoll = CalnoLioBase.Rand.Next(4);
		int discardedRoll = CalnoLioBase.Rand.Next(4);
		if (useAlt)
		{
			switch (frameRoll)
			{
			case 0:
				floorObj.recordAnimIndex = 3;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			case 1:
				floorObj.recordAnimIndex = 4;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			case 2:
				floorObj.recordAnimIndex = 5;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			default:
				floorObj.recordAnimIndex = 5;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
		}
		else
		{
			switch (frameRoll)
			{
			case 0:
				floorObj.recordAnimIndex = 0;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			case 1:
				floorObj.recordAnimIndex = 1;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			case 2:
				floorObj.recordAnimIndex = 2;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			default:
				floorObj.recordAnimIndex = 2;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
		}
	}

	/// <summary>
	/// NEIGHBORS_SIDE is not used. A tile showing 10 or 11 takes the opposite of its neighbour
	/// within that pair, and so does a tile showing 12 or 13 within its pair. Example: own frame 10
	/// beside a neighbour on 10 becomes 11. A neighbour outside the pair only replays the tile's
	/// recorded frame.
	/// </summary>
	public static void FloorMatchKitchen(EditObj neighborObj, EditObj floorObj, int NEIGHBORS_SIDE)
	{
		int neighborFrame = neighborObj.gameplayRefObj.GetAnimIndex();
		int ownFrame = floorObj.gameplayRefObj.GetAnimIndex();
		if (ownFrame == 11 || ownFrame == 10)
		{
			if (neighborFrame == 11)
			{
				floorObj.recordAnimIndex = 10;
			}
			if (neighborFrame == 10)
			{
				floorObj.recordAnimIndex = 11;
			}
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			return;
		}
		if (ownFrame == 13 || ownFrame == 12)
		{
			if (neighborFrame == 13)
			{
				floorObj.recordAnimIndex = 12;
			}
			if (neighborFrame == 12)
			{
				floorObj.recordAnimIndex = 13;
			}
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			return;
		}
	}

	/// <summary>
	/// Cycles frames 0, 1 and 2 against one neighbour. For sides 0 and 3 the tile takes (neighbour
	/// + 2) mod 3; for sides 1 and 2 it takes (neighbour + 1) mod 3. Example: a neighbour on side 1
	/// showing 2 gives frame 0.
	/// </summary>
	public static void FloorMatchCake(EditObj neighborObj, EditObj floorObj, int NEIGHBORS_SIDE)
	{
		switch (NEIGHBORS_SIDE)
		{
		case 0:
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 2)
			{
				floorObj.recordAnimIndex = 1;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			}
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 1)
			{
				floorObj.recordAnimIndex = 0;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			}
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 0)
			{
				floorObj.recordAnimIndex = 2;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
			break;
		case 1:
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 0)
			{
				floorObj.recordAnimIndex = 1;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			}
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 1)
			{
				floorObj.recordAnimIndex = 2;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			}
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 2)
			{
				floorObj.recordAnimIndex = 0;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
			break;
		case 2:
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 0)
			{
				floorObj.recordAnimIndex = 1;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			}
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 1)
			{
				floorObj.recordAnimIndex = 2;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			}
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 2)
			{
				floorObj.recordAnimIndex = 0;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
			break;
		case 3:
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 2)
			{
				floorObj.recordAnimIndex = 1;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			}
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 1)
			{
				floorObj.recordAnimIndex = 0;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			}
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 0)
			{
				floorObj.recordAnimIndex = 2;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
			break;
		default:
			return;
		}
	}

	/// <summary>
	/// Frame is (−tileX − tileY) mod 3 with 64-unit tiles, so the frame is constant along one
	/// diagonal direction. Example: pos (64, 128) is tile (1, 2), which gives frame 0. Negative
	/// positions hit the default cases and change nothing; FloorMatch sends those tiles to
	/// FloorMatchCake instead.
	/// </summary>
	public static void FloorHardMatchCake(EditObj floorObj)
	{
		int patternX = (int)(floorObj.pos.x / 64f) % 3;
		int patternY = (int)(floorObj.pos.y / 64f) % 3;
		if (patternY == 0)
		{
			switch (patternX)
			{
			case 0:
				floorObj.recordAnimIndex = 0;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			case 1:
				floorObj.recordAnimIndex = 2;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			case 2:
				floorObj.recordAnimIndex = 1;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			default:
				return;
			}
		}
		else if (patternY == 1)
		{
			switch (patternX)
			{
			case 0:
				floorObj.recordAnimIndex = 2;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			case 1:
				floorObj.recordAnimIndex = 1;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			case 2:
				floorObj.recordAnimIndex = 0;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			default:
				return;
			}
		}
		else
		{
			switch (patternX)
			{
			case 0:
				floorObj.recordAnimIndex = 1;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			case 1:
				floorObj.recordAnimIndex = 0;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			case 2:
				floorObj.recordAnimIndex = 2;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			default:
				return;
			}
		}
	}

	/// <summary>
	/// Side flags to frame, with the angle reset to 0. All four give 0. Three give 8, 27, 6 or 9
	/// when side 3, 2, 1 or 0 is missing. Pairs 0+1, 0+2, 0+3, 1+2, 1+3 and 2+3 give 23, 12, 25,
	/// 24, 17 and 26. A single side 0, 1, 2 or 3 gives 20, 21, 18 or 22, and none gives 19.
	/// </summary>
	public static void FloorMatchTennis(EditObj floorObj, bool[] neighbors)
	{
		floorObj.gameplayRefObj.angle = 0f;
		floorObj.angle = floorObj.gameplayRefObj.angle;
		if (neighbors[0])
		{
			if (neighbors[1])
			{
				if (neighbors[2])
				{
					if (neighbors[3])
					{
						floorObj.recordAnimIndex = 0;
						floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
						return;
					}
					floorObj.recordAnimIndex = 8;
					floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
					return;
				}
				else
				{
					if (neighbors[3])
					{
						floorObj.recordAnimIndex = 27;
						floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
						return;
					}
					floorObj.recordAnimIndex = 23;
					floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else if (neighbors[2])
			{
				if (neighbors[3])
				{
					floorObj.recordAnimIndex = 6;
					floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
					return;
				}
				floorObj.recordAnimIndex = 12;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
			else
			{
				if (neighbors[3])
				{
					floorObj.recordAnimIndex = 25;
					floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
					return;
				}
				floorObj.recordAnimIndex = 20;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
		}
		else if (neighbors[1])
		{
			if (neighbors[2])
			{
				if (neighbors[3])
				{
					floorObj.recordAnimIndex = 9;
					floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
					return;
				}
				floorObj.recordAnimIndex = 24;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
			else if (neighbors[3])
			{
				floorObj.recordAnimIndex = 17;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
			else
			{
				floorObj.recordAnimIndex = 21;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
		}
		else if (neighbors[2])
		{
			if (neighbors[3])
			{
				floorObj.recordAnimIndex = 26;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
			floorObj.recordAnimIndex = 18;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			return;
		}
		else if (neighbors[3])
		{
			floorObj.recordAnimIndex = 22;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			return;
		}
		else
		{
			floorObj.recordAnimIndex = 19;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			return;
		}
	}

	/// <summary>
	/// Adds the opposite-side link to a neighbour of a newly placed tennis tile. Example for side
	/// 0: 19 becomes 18, 20 becomes 12 and 17 becomes 9, matching FloorMatchTennis for the added
	/// link. Frames 10, 13, 14, 15 and 16 are also mapped. Unlisted frames are left unchanged.
	/// </summary>
	public static void FloorMatchTennisNeighbors(EditObj neighborObj, EditObj floorObj, int NEIGHBORS_SIDE)
	{
		switch (NEIGHBORS_SIDE)
		{
		case 0:
			if ((neighborObj.gameplayRefObj.GetAnimIndex() == 9 && neighborObj.gameplayRefObj.angle == 180f) || neighborObj.gameplayRefObj.GetAnimIndex() == 27)
			{
				neighborObj.recordAnimIndex = 1;
				neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
				return;
			}
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 10)
			{
				if (neighborObj.gameplayRefObj.angle == 90f)
				{
					neighborObj.recordAnimIndex = 8;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.angle == 180f)
				{
					neighborObj.recordAnimIndex = 6;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else
			{
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 13 || neighborObj.gameplayRefObj.GetAnimIndex() == 23)
				{
					neighborObj.recordAnimIndex = 8;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 15 || neighborObj.gameplayRefObj.GetAnimIndex() == 25)
				{
					neighborObj.recordAnimIndex = 6;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 17)
				{
					neighborObj.recordAnimIndex = 9;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 19)
				{
					neighborObj.recordAnimIndex = 18;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 20)
				{
					neighborObj.recordAnimIndex = 12;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 21)
				{
					neighborObj.recordAnimIndex = 24;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 22)
				{
					neighborObj.recordAnimIndex = 26;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			break;
		case 1:
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 8)
			{
				neighborObj.recordAnimIndex = 1;
				neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
				return;
			}
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 10)
			{
				if (neighborObj.gameplayRefObj.angle == 180f)
				{
					neighborObj.recordAnimIndex = 27;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.angle == 270f)
				{
					neighborObj.recordAnimIndex = 9;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else
			{
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 13 || neighborObj.gameplayRefObj.GetAnimIndex() == 23)
				{
					neighborObj.recordAnimIndex = 27;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 14 || neighborObj.gameplayRefObj.GetAnimIndex() == 24)
				{
					neighborObj.recordAnimIndex = 9;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 12)
				{
					neighborObj.recordAnimIndex = 6;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 18)
				{
					neighborObj.recordAnimIndex = 26;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 19)
				{
					neighborObj.recordAnimIndex = 22;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 20)
				{
					neighborObj.recordAnimIndex = 25;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 21)
				{
					neighborObj.recordAnimIndex = 17;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			break;
		case 2:
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 9 && neighborObj.gameplayRefObj.angle == 0f)
			{
				neighborObj.recordAnimIndex = 1;
				neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
				return;
			}
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 10)
			{
				if (neighborObj.gameplayRefObj.angle == 0f)
				{
					neighborObj.recordAnimIndex = 8;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.angle == 270f)
				{
					neighborObj.recordAnimIndex = 6;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else
			{
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 14 || neighborObj.gameplayRefObj.GetAnimIndex() == 24)
				{
					neighborObj.recordAnimIndex = 8;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 16 || neighborObj.gameplayRefObj.GetAnimIndex() == 26)
				{
					neighborObj.recordAnimIndex = 6;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 17)
				{
					neighborObj.recordAnimIndex = 27;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 19)
				{
					neighborObj.recordAnimIndex = 20;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 18)
				{
					neighborObj.recordAnimIndex = 12;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 21)
				{
					neighborObj.recordAnimIndex = 23;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 22)
				{
					neighborObj.recordAnimIndex = 25;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			break;
		case 3:
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 6)
			{
				neighborObj.recordAnimIndex = 1;
				neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
				return;
			}
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 10)
			{
				if (neighborObj.gameplayRefObj.angle == 0f)
				{
					neighborObj.recordAnimIndex = 9;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.angle == 90f)
				{
					neighborObj.recordAnimIndex = 27;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else
			{
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 15 || neighborObj.gameplayRefObj.GetAnimIndex() == 25)
				{
					neighborObj.recordAnimIndex = 27;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 16 || neighborObj.gameplayRefObj.GetAnimIndex() == 26)
				{
					neighborObj.recordAnimIndex = 9;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 12)
				{
					neighborObj.recordAnimIndex = 8;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 18)
				{
					neighborObj.recordAnimIndex = 24;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 19)
				{
					neighborObj.recordAnimIndex = 21;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 20)
				{
					neighborObj.recordAnimIndex = 23;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 22)
				{
					neighborObj.recordAnimIndex = 17;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			break;
		default:
			return;
		}
	}

	/// <summary>
	/// Same flag-to-frame table as FloorMatchTennis, applied to farm grass.
	/// </summary>
	public static void FloorMatchFarmGrass(EditObj floorObj, bool[] neighbors)
	{
		floorObj.gameplayRefObj.angle = 0f;
		floorObj.angle = floorObj.gameplayRefObj.angle;
		if (neighbors[0])
		{
			if (neighbors[1])
			{
				if (neighbors[2])
				{
					if (neighbors[3])
					{
						floorObj.recordAnimIndex = 0;
						floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
						return;
					}
					floorObj.recordAnimIndex = 8;
					floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
					return;
				}
				else
				{
					if (neighbors[3])
					{
						floorObj.recordAnimIndex = 27;
						floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
						return;
					}
					floorObj.recordAnimIndex = 23;
					floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else if (neighbors[2])
			{
				if (neighbors[3])
				{
					floorObj.recordAnimIndex = 6;
					floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
					return;
				}
				floorObj.recordAnimIndex = 12;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
			else
			{
				if (neighbors[3])
				{
					floorObj.recordAnimIndex = 25;
					floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
					return;
				}
				floorObj.recordAnimIndex = 20;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
		}
		else if (neighbors[1])
		{
			if (neighbors[2])
			{
				if (neighbors[3])
				{
					floorObj.recordAnimIndex = 9;
					floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
					return;
				}
				floorObj.recordAnimIndex = 24;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
			else if (neighbors[3])
			{
				floorObj.recordAnimIndex = 17;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
			else
			{
				floorObj.recordAnimIndex = 21;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
		}
		else if (neighbors[2])
		{
			if (neighbors[3])
			{
				floorObj.recordAnimIndex = 26;
				floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
				return;
			}
			floorObj.recordAnimIndex = 18;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			return;
		}
		else if (neighbors[3])
		{
			floorObj.recordAnimIndex = 22;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			return;
		}
		else
		{
			floorObj.recordAnimIndex = 19;
			floorObj.gameplayRefObj.PlayAnim(floorObj.recordAnimIndex, 0.1f);
			return;
		}
	}

	/// <summary>
	/// Same neighbour-link mapping as FloorMatchTennisNeighbors, applied to farm-grass neighbours.
	/// </summary>
	public static void FloorMatchFarmGrassNeighbors(EditObj neighborObj, EditObj floorObj, int NEIGHBORS_SIDE)
	{
		switch (NEIGHBORS_SIDE)
		{
		case 0:
			if ((neighborObj.gameplayRefObj.GetAnimIndex() == 9 && neighborObj.gameplayRefObj.angle == 180f) || neighborObj.gameplayRefObj.GetAnimIndex() == 27)
			{
				neighborObj.recordAnimIndex = 1;
				neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
				return;
			}
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 10)
			{
				if (neighborObj.gameplayRefObj.angle == 90f)
				{
					neighborObj.recordAnimIndex = 8;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.angle == 180f)
				{
					neighborObj.recordAnimIndex = 6;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else
			{
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 13 || neighborObj.gameplayRefObj.GetAnimIndex() == 23)
				{
					neighborObj.recordAnimIndex = 8;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 15 || neighborObj.gameplayRefObj.GetAnimIndex() == 25)
				{
					neighborObj.recordAnimIndex = 6;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 17)
				{
					neighborObj.recordAnimIndex = 9;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 19)
				{
					neighborObj.recordAnimIndex = 18;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 20)
				{
					neighborObj.recordAnimIndex = 12;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 21)
				{
					neighborObj.recordAnimIndex = 24;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 22)
				{
					neighborObj.recordAnimIndex = 26;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			break;
		case 1:
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 8)
			{
				neighborObj.recordAnimIndex = 1;
				neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
				return;
			}
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 10)
			{
				if (neighborObj.gameplayRefObj.angle == 180f)
				{
					neighborObj.recordAnimIndex = 27;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.angle == 270f)
				{
					neighborObj.recordAnimIndex = 9;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else
			{
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 13 || neighborObj.gameplayRefObj.GetAnimIndex() == 23)
				{
					neighborObj.recordAnimIndex = 27;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 14 || neighborObj.gameplayRefObj.GetAnimIndex() == 24)
				{
					neighborObj.recordAnimIndex = 9;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 12)
				{
					neighborObj.recordAnimIndex = 6;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 18)
				{
					neighborObj.recordAnimIndex = 26;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 19)
				{
					neighborObj.recordAnimIndex = 22;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 20)
				{
					neighborObj.recordAnimIndex = 25;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 21)
				{
					neighborObj.recordAnimIndex = 17;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			break;
		case 2:
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 9 && neighborObj.gameplayRefObj.angle == 0f)
			{
				neighborObj.recordAnimIndex = 1;
				neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
				return;
			}
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 10)
			{
				if (neighborObj.gameplayRefObj.angle == 0f)
				{
					neighborObj.recordAnimIndex = 8;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.angle == 270f)
				{
					neighborObj.recordAnimIndex = 6;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else
			{
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 14 || neighborObj.gameplayRefObj.GetAnimIndex() == 24)
				{
					neighborObj.recordAnimIndex = 8;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 16 || neighborObj.gameplayRefObj.GetAnimIndex() == 26)
				{
					neighborObj.recordAnimIndex = 6;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 17)
				{
					neighborObj.recordAnimIndex = 27;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 19)
				{
					neighborObj.recordAnimIndex = 20;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 18)
				{
					neighborObj.recordAnimIndex = 12;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 21)
				{
					neighborObj.recordAnimIndex = 23;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 22)
				{
					neighborObj.recordAnimIndex = 25;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			break;
		case 3:
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 6)
			{
				neighborObj.recordAnimIndex = 1;
				neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
				return;
			}
			if (neighborObj.gameplayRefObj.GetAnimIndex() == 10)
			{
				if (neighborObj.gameplayRefObj.angle == 0f)
				{
					neighborObj.recordAnimIndex = 9;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.angle == 90f)
				{
					neighborObj.recordAnimIndex = 27;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			else
			{
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 15 || neighborObj.gameplayRefObj.GetAnimIndex() == 25)
				{
					neighborObj.recordAnimIndex = 27;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 16 || neighborObj.gameplayRefObj.GetAnimIndex() == 26)
				{
					neighborObj.recordAnimIndex = 9;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 12)
				{
					neighborObj.recordAnimIndex = 8;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 18)
				{
					neighborObj.recordAnimIndex = 24;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 19)
				{
					neighborObj.recordAnimIndex = 21;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 20)
				{
					neighborObj.recordAnimIndex = 23;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
				if (neighborObj.gameplayRefObj.GetAnimIndex() == 22)
				{
					neighborObj.recordAnimIndex = 17;
					neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
					return;
				}
			}
			break;
		default:
			return;
		}
	}

	/// <summary>
	/// Maps four side flags to a shadow frame from 0 to 11; the numbered locals hold 0 to 11 in
	/// order. Example: sides 0 and 3 give 3, side 2 alone gives 8, and no flags give 5. Sides 0, 1
	/// and 2 with or without side 3 give 0, as do sides 1, 2 and 3.
	/// </summary>
	public int ShadowMatchPlacement(bool[] neighbors)
	{
		int shadowFrame = 0;
		int num2 = 0;
		int num3 = 1;
		int num4 = 2;
		int num5 = 3;
		int num6 = 4;
		int num7 = 5;
		int num8 = 6;
		int num9 = 7;
		int num10 = 8;
		int num11 = 9;
		int num12 = 10;
		int num13 = 11;
		if (neighbors[0])
		{
			if (neighbors[1])
			{
				if (neighbors[2])
				{
					if (neighbors[3])
					{
						shadowFrame = num2;
					}
					else
					{
						shadowFrame = num2;
					}
				}
				else if (neighbors[3])
				{
					shadowFrame = num13;
				}
				else
				{
					shadowFrame = num3;
				}
			}
			else if (neighbors[2])
			{
				if (neighbors[3])
				{
					shadowFrame = num12;
				}
				else
				{
					shadowFrame = num12;
				}
			}
			else if (neighbors[3])
			{
				shadowFrame = num5;
			}
			else
			{
				shadowFrame = num4;
			}
		}
		else if (neighbors[1])
		{
			if (neighbors[2])
			{
				if (neighbors[3])
				{
					shadowFrame = num2;
				}
				else
				{
					shadowFrame = num9;
				}
			}
			else if (neighbors[3])
			{
				shadowFrame = num13;
			}
			else
			{
				shadowFrame = num6;
			}
		}
		else if (neighbors[2])
		{
			if (neighbors[3])
			{
				shadowFrame = num11;
			}
			else
			{
				shadowFrame = num10;
			}
		}
		else if (neighbors[3])
		{
			shadowFrame = num8;
		}
		else
		{
			shadowFrame = num7;
		}
		return shadowFrame;
	}

	/// <summary>
	/// With WAS_OBJ_DELETED set, each smart-new neighbour of the removed tile gets checkNeighbors
	/// on its side and one non-recursive call of this method. That call re-frames the neighbour
	/// through extendedCleanUp, with the argument on the side facing the removed tile forced to 0.
	/// </summary>
	public void SmartCleanUp(EditObj objDeleted, bool WAS_OBJ_DELETED, int SIDE_ON_DELETED)
	{
		bool wasObjDeleted = false;
		if (WAS_OBJ_DELETED)
		{
			EditorToolNew.workingObj = EditorToolNew.getNeighbor(objDeleted, objDeleted.pos, 0);
			if (EditorToolNew.workingObj != null && EditorToolNew.IsObjSmartNew(EditorToolNew.workingObj))
			{
				this.checkNeighbors(EditorToolNew.workingObj, 0);
				this.SmartCleanUp(EditorToolNew.workingObj, wasObjDeleted, 0);
			}
			EditorToolNew.workingObj = EditorToolNew.getNeighbor(objDeleted, objDeleted.pos, 1);
			if (EditorToolNew.workingObj != null && EditorToolNew.IsObjSmartNew(EditorToolNew.workingObj))
			{
				this.checkNeighbors(EditorToolNew.workingObj, 1);
				this.SmartCleanUp(EditorToolNew.workingObj, wasObjDeleted, 1);
			}
			EditorToolNew.workingObj = EditorToolNew.getNeighbor(objDeleted, objDeleted.pos, 2);
			if (EditorToolNew.workingObj != null && EditorToolNew.IsObjSmartNew(EditorToolNew.workingObj))
			{
				this.checkNeighbors(EditorToolNew.workingObj, 2);
				this.SmartCleanUp(EditorToolNew.workingObj, wasObjDeleted, 2);
			}
			EditorToolNew.workingObj = EditorToolNew.getNeighbor(objDeleted, objDeleted.pos, 3);
			if (EditorToolNew.workingObj != null && EditorToolNew.IsObjSmartNew(EditorToolNew.workingObj))
			{
				this.checkNeighbors(EditorToolNew.workingObj, 3);
				this.SmartCleanUp(EditorToolNew.workingObj, wasObjDeleted, 3);
				return;
			}
		}
		else
		{
			// Neighbours on sides 0, 1, 2 and 3 have the third, fourth, first and second argument
			// zeroed respectively, so checkSideTracker(0, side) reads false for the link toward
			// the removed tile.
			if (SIDE_ON_DELETED == 0)
			{
				this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(objDeleted, objDeleted.pos, 0)), this.sideTracker(EditorToolNew.getNeighbor(objDeleted, objDeleted.pos, 1)), 0, this.sideTracker(EditorToolNew.getNeighbor(objDeleted, objDeleted.pos, 3)), objDeleted);
			}
			if (SIDE_ON_DELETED == 1)
			{
				this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(objDeleted, objDeleted.pos, 0)), this.sideTracker(EditorToolNew.getNeighbor(objDeleted, objDeleted.pos, 1)), this.sideTracker(EditorToolNew.getNeighbor(objDeleted, objDeleted.pos, 2)), 0, objDeleted);
			}
			if (SIDE_ON_DELETED == 2)
			{
				this.extendedCleanUp(0, this.sideTracker(EditorToolNew.getNeighbor(objDeleted, objDeleted.pos, 1)), this.sideTracker(EditorToolNew.getNeighbor(objDeleted, objDeleted.pos, 2)), this.sideTracker(EditorToolNew.getNeighbor(objDeleted, objDeleted.pos, 3)), objDeleted);
			}
			if (SIDE_ON_DELETED == 3)
			{
				this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(objDeleted, objDeleted.pos, 0)), 0, this.sideTracker(EditorToolNew.getNeighbor(objDeleted, objDeleted.pos, 2)), this.sideTracker(EditorToolNew.getNeighbor(objDeleted, objDeleted.pos, 3)), objDeleted);
			}
		}
	}

	/// <summary>
	/// Finds the sibling in objDeleted's parent list at exactly one MidGame.gridSize step on the
	/// given side. The scan is linear over the list and returns the first match. Example: pos (128,
	/// 64), grid 64 and side 1 look for (128, 128). The float comparison is exact, so only tiles on
	/// exact grid multiples match. workingNeighbor is overwritten on every call.
	/// </summary>
	public static EditObj getNeighbor(EditObj objDeleted, Vec2 posToCheck, int SIDE_TO_CHECK)
	{
		EditorToolNew.workingNeighbor = objDeleted.parentInLine.childInLine;
		if (SIDE_TO_CHECK == 0)
		{
			while (EditorToolNew.workingNeighbor != null)
			{
				if (EditorToolNew.workingNeighbor.pos.x == posToCheck.x - (float)MidGame.gridSize && EditorToolNew.workingNeighbor.pos.y == posToCheck.y)
				{
					return EditorToolNew.workingNeighbor;
				}
				EditorToolNew.workingNeighbor = EditorToolNew.workingNeighbor.nextInLine;
			}
		}
		if (SIDE_TO_CHECK == 1)
		{
			while (EditorToolNew.workingNeighbor != null)
			{
				if (EditorToolNew.workingNeighbor.pos.x == posToCheck.x && EditorToolNew.workingNeighbor.pos.y == posToCheck.y + (float)MidGame.gridSize)
				{
					return EditorToolNew.workingNeighbor;
				}
				EditorToolNew.workingNeighbor = EditorToolNew.workingNeighbor.nextInLine;
			}
		}
		if (SIDE_TO_CHECK == 2)
		{
			while (EditorToolNew.workingNeighbor != null)
			{
				if (EditorToolNew.workingNeighbor.pos.x == posToCheck.x + (float)MidGame.gridSize && EditorToolNew.workingNeighbor.pos.y == posToCheck.y)
				{
					return EditorToolNew.workingNeighbor;
				}
				EditorToolNew.workingNeighbor = EditorToolNew.workingNeighbor.nextInLine;
			}
		}
		if (SIDE_TO_CHECK == 3)
		{
			while (EditorToolNew.workingNeighbor != null)
			{
				if (EditorToolNew.workingNeighbor.pos.x == posToCheck.x && EditorToolNew.workingNeighbor.pos.y == posToCheck.y - (float)MidGame.gridSize)
				{
					return EditorToolNew.workingNeighbor;
				}
				EditorToolNew.workingNeighbor = EditorToolNew.workingNeighbor.nextInLine;
			}
		}
		return null;
	}

	/// <summary>
	/// Array variant: reports whether any of the first wallListCurr entries casts a smart shadow
	/// (DoesSmartShadows) and sits one grid step away on the given side.
	/// </summary>
	public bool getNeighbor(PigGameObj[] testList, int wallListCurr, Vec2 posToCheck, int SIDE_TO_CHECK)
	{
		if (SIDE_TO_CHECK == 0)
		{
			for (int i = 0; i < wallListCurr; i++)
			{
				if (EditorToolNew.DoesSmartShadows(testList[i].classType) && testList[i].pos.x == posToCheck.x - (float)MidGame.gridSize && testList[i].pos.y == posToCheck.y)
				{
					return true;
				}
			}
		}
		if (SIDE_TO_CHECK == 1)
		{
			for (int j = 0; j < wallListCurr; j++)
			{
				if (EditorToolNew.DoesSmartShadows(testList[j].classType) && testList[j].pos.x == posToCheck.x && testList[j].pos.y == posToCheck.y + (float)MidGame.gridSize)
				{
					return true;
				}
			}
		}
		if (SIDE_TO_CHECK == 2)
		{
			for (int k = 0; k < wallListCurr; k++)
			{
				if (EditorToolNew.DoesSmartShadows(testList[k].classType) && testList[k].pos.x == posToCheck.x + (float)MidGame.gridSize && testList[k].pos.y == posToCheck.y)
				{
					return true;
				}
			}
		}
		if (SIDE_TO_CHECK == 3)
		{
			for (int l = 0; l < wallListCurr; l++)
			{
				if (EditorToolNew.DoesSmartShadows(testList[l].classType) && testList[l].pos.x == posToCheck.x && testList[l].pos.y == posToCheck.y - (float)MidGame.gridSize)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Drops the link on SIDE_ON_DELETED from a smart-new neighbour's current frame, keeping one
	/// other link. The recorded frame changes only when correctEditObjAnims returns a frame.
	/// </summary>
	public void checkNeighbors(EditObj neighborObj, int SIDE_ON_DELETED)
	{
		if (neighborObj != null && EditorToolNew.DoesSmartNew(neighborObj.gameplayClassType))
		{
			int newFrame = this.correctEditObjAnims(this.sideTracker(neighborObj), SIDE_ON_DELETED);
			if (newFrame != -1)
			{
				neighborObj.recordAnimIndex = newFrame;
				neighborObj.gameplayRefObj.PlayAnim(neighborObj.recordAnimIndex, 0.1f);
			}
		}
	}

	/// <summary>
	/// Packs a smart-new tile's current frame into decimal digits: 1000 left, 100 bottom, 10 right,
	/// 1 top. Frames 0 to 5 carry two links, for example 0 is 1010, 4 is 110 and 5 is 101. Frames
	/// 9, 13, 11 and 12 carry one each: 1000, 100, 10 and 1. Frame 10 and any other class or frame
	/// give 0.
	/// </summary>
	public int sideTracker(EditObj objToTrack)
	{
		int sideCode = 0;
		int leftDigit = 1000;
		int bottomDigit = 100;
		int rightDigit = 10;
		int topDigit = 1;
		if (objToTrack != null && objToTrack.gameplayRefObj != null && EditorToolNew.DoesSmartNew(objToTrack.gameplayClassType))
		{
			if (objToTrack.gameplayRefObj.GetAnimIndex() == 2 || objToTrack.gameplayRefObj.GetAnimIndex() == 9 || objToTrack.gameplayRefObj.GetAnimIndex() == 3 || objToTrack.gameplayRefObj.GetAnimIndex() == 0)
			{
				sideCode += leftDigit;
			}
			if (objToTrack.gameplayRefObj.GetAnimIndex() == 3 || objToTrack.gameplayRefObj.GetAnimIndex() == 13 || objToTrack.gameplayRefObj.GetAnimIndex() == 4 || objToTrack.gameplayRefObj.GetAnimIndex() == 5)
			{
				sideCode += bottomDigit;
			}
			if (objToTrack.gameplayRefObj.GetAnimIndex() == 1 || objToTrack.gameplayRefObj.GetAnimIndex() == 11 || objToTrack.gameplayRefObj.GetAnimIndex() == 4 || objToTrack.gameplayRefObj.GetAnimIndex() == 0)
			{
				sideCode += rightDigit;
			}
			if (objToTrack.gameplayRefObj.GetAnimIndex() == 2 || objToTrack.gameplayRefObj.GetAnimIndex() == 12 || objToTrack.gameplayRefObj.GetAnimIndex() == 1 || objToTrack.gameplayRefObj.GetAnimIndex() == 5)
			{
				sideCode += topDigit;
			}
		}
		return sideCode;
	}

	/// <summary>
	/// Peels the digits from the top down and returns the flag for SIDE_TO_CHECK. Example: 110
	/// reads bottom and right. 1111 reads all four sides, which is why callers pass it to force a
	/// link; 0 reads none.
	/// </summary>
	public bool checkSideTracker(int sideTracker, int SIDE_TO_CHECK)
	{
		bool linksLeft = false;
		bool linksBottom = false;
		bool linksRight = false;
		bool linksTop = false;
		if (sideTracker >= 1000)
		{
			sideTracker -= 1000;
			linksLeft = true;
		}
		if (sideTracker >= 100)
		{
			sideTracker -= 100;
			linksBottom = true;
		}
		if (sideTracker >= 10)
		{
			sideTracker -= 10;
			linksRight = true;
		}
		if (sideTracker >= 1)
		{
			sideTracker--;
			linksTop = true;
		}
		if (SIDE_TO_CHECK == 0)
		{
			return linksLeft;
		}
		if (SIDE_TO_CHECK == 1)
		{
			return linksBottom;
		}
		if (SIDE_TO_CHECK == 2)
		{
			return linksRight;
		}
		return SIDE_TO_CHECK == 3 && linksTop;
	}

	/// <summary>
	/// Returns a one-link frame when the code has a link on SIDE_ON_DELETED, and −1 otherwise. The
	/// remaining link is chosen in fixed order, and frame 10 results when none remains. Example:
	/// 1010 with side 0 gives 11 (code 10); 1100 with side 1 gives 9 (code 1000).
	/// </summary>
	public int correctEditObjAnims(int sideTracker, int SIDE_ON_DELETED)
	{
		bool linksLeft = this.checkSideTracker(sideTracker, 0);
		bool linksBottom = this.checkSideTracker(sideTracker, 1);
		bool linksRight = this.checkSideTracker(sideTracker, 2);
		bool linksTop = this.checkSideTracker(sideTracker, 3);
		int result = -1;
		if (linksLeft && SIDE_ON_DELETED == 0)
		{
			if (linksBottom)
			{
				result = 13;
			}
			else if (linksRight)
			{
				result = 11;
			}
			else if (linksTop)
			{
				result = 12;
			}
			else
			{
				result = 10;
			}
		}
		else if (linksBottom && SIDE_ON_DELETED == 1)
		{
			if (linksLeft)
			{
				result = 9;
			}
			else if (linksRight)
			{
				result = 11;
			}
			else if (linksTop)
			{
				result = 12;
			}
			else
			{
				result = 10;
			}
		}
		else if (linksRight && SIDE_ON_DELETED == 2)
		{
			if (linksLeft)
			{
				result = 9;
			}
			else if (linksBottom)
			{
				result = 13;
			}
			else if (linksTop)
			{
				result = 12;
			}
			else
			{
				result = 10;
			}
		}
		else if (linksTop && SIDE_ON_DELETED == 3)
		{
			if (linksLeft)
			{
				result = 9;
			}
			else if (linksBottom)
			{
				result = 13;
			}
			else if (linksRight)
			{
				result = 11;
			}
			else
			{
				result = 10;
			}
		}
		return result;
	}

	/// <summary>
	/// First, own links whose paired argument flag is false choose a reduced frame. The first
	/// argument pairs with own right, the second with top, the third with left and the fourth with
	/// bottom. Example: own frame 0 (1010) with first argument 0 and third 1111 becomes 9 (1000).
	/// </summary>
	public void extendedCleanUp(int leftTracker, int bottomTracker, int rightTracker, int topTracker, EditObj objToFix)
	{
		if (EditorToolNew.DoesSmartNew(objToFix.gameplayClassType))
		{
			bool leftLinked = this.checkSideTracker(leftTracker, 0);
			bool bottomLinked = this.checkSideTracker(bottomTracker, 1);
			bool rightLinked = this.checkSideTracker(rightTracker, 2);
			bool topLinked = this.checkSideTracker(topTracker, 3);
			int ownCode = this.sideTracker(objToFix);
			bool ownLeft = this.checkSideTracker(ownCode, 0);
			bool ownBottom = this.checkSideTracker(ownCode, 1);
			bool ownRight = this.checkSideTracker(ownCode, 2);
			bool ownTop = this.checkSideTracker(ownCode, 3);
			bool rightUnmatched = false;
			bool topUnmatched = false;
			bool leftUnmatched = false;
			bool bottomUnmatched = false;
			if (ownRight && !leftLinked)
			{
				rightUnmatched = true;
			}
			if (ownTop && !bottomLinked)
			{
				topUnmatched = true;
			}
			if (ownLeft && !rightLinked)
			{
				leftUnmatched = true;
			}
			if (ownBottom && !topLinked)
			{
				bottomUnmatched = true;
			}
			int newFrame = -1;
			if (rightUnmatched)
			{
				if (ownTop)
				{
					if (topUnmatched)
					{
						newFrame = 10;
					}
					else
					{
						newFrame = 12;
					}
				}
				else if (ownLeft)
				{
					if (leftUnmatched)
					{
						newFrame = 10;
					}
					else
					{
						newFrame = 9;
					}
				}
				else if (ownBottom)
				{
					if (bottomUnmatched)
					{
						newFrame = 10;
					}
					else
					{
						newFrame = 13;
					}
				}
				else
				{
					newFrame = 10;
				}
			}
			else if (topUnmatched)
			{
				if (ownRight)
				{
					newFrame = 11;
				}
				else if (ownLeft)
				{
					if (leftUnmatched)
					{
						newFrame = 10;
					}
					else
					{
						newFrame = 9;
					}
				}
				else if (ownBottom)
				{
					if (bottomUnmatched)
					{
						newFrame = 10;
					}
					else
					{
						newFrame = 13;
					}
				}
				else
				{
					newFrame = 10;
				}
			}
			else if (leftUnmatched)
			{
				if (ownRight)
				{
					newFrame = 11;
				}
				else if (ownTop)
				{
					newFrame = 12;
				}
				else if (ownBottom)
				{
					if (bottomUnmatched)
					{
						newFrame = 10;
					}
					else
					{
						newFrame = 13;
					}
				}
				else
				{
					newFrame = 10;
				}
			}
			else if (bottomUnmatched)
			{
				if (ownRight)
				{
					newFrame = 11;
				}
				else if (ownTop)
				{
					newFrame = 12;
				}
				else if (ownLeft)
				{
					newFrame = 9;
				}
				else
				{
					newFrame = 10;
				}
			}
			// A tile with no links (code 0) is rebuilt from the argument flags alone, with the
			// same pairing. Example: the first argument alone gives 11 (right). The first and
			// third give 0, and the second and fourth give 5. The priority order is left, bottom,
			// right, top.
			if (ownCode == 0)
			{
				if (leftLinked)
				{
					if (bottomLinked)
					{
						newFrame = 1;
					}
					else if (rightLinked)
					{
						newFrame = 0;
					}
					else if (topLinked)
					{
						newFrame = 4;
					}
					else
					{
						newFrame = 11;
					}
				}
				else if (bottomLinked)
				{
					if (rightLinked)
					{
						newFrame = 2;
					}
					else if (topLinked)
					{
						newFrame = 5;
					}
					else
					{
						newFrame = 12;
					}
				}
				else if (rightLinked)
				{
					if (topLinked)
					{
						newFrame = 3;
					}
					else
					{
						newFrame = 9;
					}
				}
				else if (topLinked)
				{
					newFrame = 13;
				}
			}
			if (newFrame != -1)
			{
				objToFix.recordAnimIndex = newFrame;
				if (objToFix.gameplayRefObj != null)
				{
					objToFix.gameplayRefObj.PlayAnim(objToFix.recordAnimIndex, 0.1f);
				}
			}
		}
	}

	/// <summary>
	/// Re-frames the tiles around baseObj as though it were gone. A class-22 object goes through
	/// the tennis cleanup in remove mode. Other classes re-frame each neighbour with the argument
	/// facing baseObj zeroed, the same pattern SmartCleanUp uses. Neighbours that are themselves
	/// selected are left alone.
	/// </summary>
	public void OutsideCleanup(EditObj baseObj)
	{
		if (baseObj != null)
		{
			if (baseObj.gameplayClassType == 22)
			{
				this.FloorMatchTennisCleanup(baseObj, 0);
				return;
			}
			EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(baseObj, baseObj.pos, 0);
			if (EditorToolNew.workingObj2 != null && !EditorToolNew.workingObj2.getIsSelected())
			{
				this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 0)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 1)), 0, this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 3)), EditorToolNew.workingObj2);
			}
			EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(baseObj, baseObj.pos, 1);
			if (EditorToolNew.workingObj2 != null && !EditorToolNew.workingObj2.getIsSelected())
			{
				this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 0)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 1)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 2)), 0, EditorToolNew.workingObj2);
			}
			EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(baseObj, baseObj.pos, 2);
			if (EditorToolNew.workingObj2 != null && !EditorToolNew.workingObj2.getIsSelected())
			{
				this.extendedCleanUp(0, this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 1)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 2)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 3)), EditorToolNew.workingObj2);
			}
			EditorToolNew.workingObj2 = EditorToolNew.getNeighbor(baseObj, baseObj.pos, 3);
			if (EditorToolNew.workingObj2 != null && !EditorToolNew.workingObj2.getIsSelected())
			{
				this.extendedCleanUp(this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 0)), 0, this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 2)), this.sideTracker(EditorToolNew.getNeighbor(EditorToolNew.workingObj2, EditorToolNew.workingObj2.pos, 3)), EditorToolNew.workingObj2);
			}
		}
	}

	/// <summary>
	/// Static scratch reference, reused by placement, OutsideSpawn, FloorMatch, ScreenMatch and the
	/// cleanups. Any call to those can overwrite it, which is why ApplyToObjectsWorldSpace saves
	/// the placed object in a local before matching.
	/// </summary>
	private static EditObj workingObj;

	/// <summary>
	/// Static scratch for the neighbour being re-framed. Each user sets it just before reading it.
	/// </summary>
	private static EditObj workingObj2;

	/// <summary>
	/// Cursor for the sibling scan in getNeighbor. Holds the last object examined, or null after a
	/// miss.
	/// </summary>
	private static EditObj workingNeighbor;

	/// <summary>
	/// The layer the latest placement was added to, taken from the selected layer.
	/// </summary>
	private EditorLayerObj workingLayer;

	/// <summary>
	/// Layer the current erase stroke is restricted to in the simple editor. It is set on the first
	/// object hit by touchDown or touchDragged.
	/// </summary>
	public EditorLayerObj workingLayerEraser;

	/// <summary>
	/// Counts down in Update, and gates placement and deletion unless connectCall is set.
	/// </summary>
	private float repeatTimer;

	private const float repeatTime = 20f;

	/// <summary>
	/// Last tile placed in the current stroke on the grid. Chain framing extends from it, and
	/// touchUp clears it.
	/// </summary>
	private EditObj lastObj;

	/// <summary>
	/// The tile placed before lastObj. Corners are chosen by comparing the two positions.
	/// </summary>
	private EditObj lastObjSuper;

	/// <summary>
	/// The POS_ values are the lockedDirection and stepDirection numbering; the code compares
	/// against the literals 0 to 3.
	/// </summary>
	private const int POS_UP = 0;

	private const int POS_DOWN = 1;

	private const int POS_LEFT = 2;

	private const int POS_RIGHT = 3;

	/// <summary>
	/// The side numbering of getNeighbor, trueNeighbors and the cleanup methods, matching
	/// sideTracker's digit names.
	/// </summary>
	private const int LEFT_SIDE = 0;

	private const int BOTTOM_SIDE = 1;

	private const int RIGHT_SIDE = 2;

	private const int TOP_SIDE = 3;

	/// <summary>
	/// The side count, the bound the neighbour loops use as the literal 4.
	/// </summary>
	private const int LOOP_END = 4;

	/// <summary>
	/// Same value as REMOVE_OR_FIX's remove mode, which excludes the deleted object from neighbour
	/// flags.
	/// </summary>
	private const int REMOVE_STATIC = 0;

	/// <summary>
	/// True once a shift-lock exists. Update shows Locked, and ApplyToObjectsWorldSpace clamps to
	/// lastScreen.
	/// </summary>
	public bool locked;

	/// <summary>
	/// True from touchDown until touchUp, and read by Update to choose the button label.
	/// </summary>
	public bool inUse;

	/// <summary>
	/// Set before each ConnectTheBlocks placement. It bypasses repeatTimer and routes same-class
	/// smart occupants to the join path.
	/// </summary>
	private bool connectCall;

	/// <summary>
	/// Nesting depth of ConnectTheBlocks for the current drag event; at 30 the chain jumps straight
	/// to the cursor.
	/// </summary>
	private int connectReruns;

	public static EditorToolNew staticThis;

	/// <summary>
	/// Button of the current stroke: 0 paints and 1 erases. The eraser toggle forces 1.
	/// </summary>
	public int lastButton = -1;

	private int lastSubType = -1;

	/// <summary>
	/// Reused buffer for the difference between the target cell and lastObj's position.
	/// </summary>
	private Vec2 lastObjPosDiff = new Vec2(0f);

	/// <summary>
	/// Locked axis and direction in the POS_ numbering, −1 when unlocked.
	/// </summary>
	public int lockedDirection = -1;

	/// <summary>
	/// World-space anchor: the press point, then the cursor on each unshifted drag. It is −1
	/// between strokes.
	/// </summary>
	public Vec2 lastScreen = new Vec2(-1f);

	/// <summary>
	/// Limits the placement blip to one per 50 units of step time. Update advances it.
	/// </summary>
	private DelayTimer newPlaceSoundTimer = new DelayTimer(50f);

	public Vec2 lastOccupied = new Vec2(-1f);

	public Vec2 lastOccupied2 = new Vec2(-1f);

	/// <summary>
	/// Step direction of the latest ConnectTheBlocks step in side numbering, −1 after touchUp.
	/// ApplyToObjectsWorldSpace's join path reads it.
	/// </summary>
	private int dirMoving = -1;
	
	/// <summary>
	/// Shared four-entry side-flag buffer. Each matcher clears it before filling it and again after
	/// each use.
	/// </summary>
	private static bool[] trueNeighbors = new bool[4];
}
