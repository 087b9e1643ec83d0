/*
 * Holds the editor's object tree: this root's child line is the layers, and each layer's child
 * line is the placed objects, linked through childInLine, prevInLine/nextInLine and parentInLine.
 * The AddObj and AddLayerObj overloads splice nodes into these lines and give them editor buttons
 * whose parents mirror the tree. The Recurse methods walk a subtree in post-order (first the child
 * line, then later siblings, then the node itself) to apply selection, transform, delete, hide,
 * duplicate, count and lookup actions. Move, rotate, colour, scale, delete, hide and cycle act on
 * an object only when its parent layer is selected. getSelectedLayer and
 * getSelectedLayerWithSelectedObj start from the global MidGame.editorLevelObj.objList rather than
 * from this instance.
 */
using System.IO;
using UnityEngine;

public sealed class EditObjList : EditObj
{

	#region fields

	/// <summary>
	/// Insert modes compared against the insertType argument of AddObj and AddLayerObj. This one is
	/// 0 by default, and a value matching none of the three returns newObj without linking it.
	/// </summary>
	public int INSERT_AT_END;

	public int INSERT_AFTER_OBJ = 1;

	public int INSERT_BEFORE_OBJ = 2;

	/// <summary>
	/// Reset to 0 together with lastLoadedObj at the start of each LoadEditorData.
	/// </summary>
	public static int lastLoadedCount;

	/// <summary>
	/// Gameplay class types that RecurseChangeTileSetInternal may swap; entries of -1 are skipped.
	/// </summary>
	public static int[] classRangeList;

	/// <summary>
	/// Set true for the duration of RecurseChangeTileSet and false after its pass returns.
	/// </summary>
	public static bool tileSetChangeInProgressSoHoldThePhone;

	public EditObj objToPlace = new EditObj();

	private Color scrapColor = new Color();

	#endregion

	#region constructors

	/// <summary>
	/// Names the list after its idLevel, so idLevel 5 gives "EditObjList__5", then applies its
	/// current gameplayClassType.
	/// </summary>
	public EditObjList()
	{
		int levelId = base.idLevel;
		this.objName = "EditObjList__" + levelId.ToString();
		this.SetClassType(this.gameplayClassType);
	}

	#endregion

	#region puclic methods

	/// <summary>
	/// Adds a blank object. Given a layer, the object goes at the end of that layer's child line,
	/// or becomes its first child when the line is empty. Given any other object, it goes straight
	/// after it.
	/// </summary>
	public EditObj AddObj(EditObj referenceObj)
	{
		if (referenceObj is EditorLayerObj)
		{
			if (referenceObj.childInLine == null)
			{
				return this.AddObj(new EditObj(), referenceObj, this.INSERT_AT_END);
			}
			return this.AddObj(new EditObj(), referenceObj.childInLine, this.INSERT_AT_END);
		}
		else
		{
			return this.AddObj(new EditObj(), referenceObj, this.INSERT_AFTER_OBJ);
		}
	}

	/// <summary>
	/// Links newObj into the tree relative to referenceObj and returns the linked node. The node
	/// gets the reference's parent and a button whose parent matches the reference button's parent.
	/// </summary>
	public EditObj AddObj(EditObj newObj, EditObj referenceObj, int insertType)
	{
		if (insertType == this.INSERT_AT_END)
		{
			// With a layer as reference, newObj becomes the layer's first child and replaces any
			// existing childInLine, so callers pass a layer only when its line is empty.
			if (referenceObj is EditorLayerObj)
			{
				referenceObj.childInLine = newObj;
				newObj.parentInLine = referenceObj;
				newObj.createChildButton(referenceObj);
			}
			else
			{
				// The node returned by RecurseSetLast replaces newObj, and its prevInLine is the
				// anchor for the new button.
				newObj = referenceObj.RecurseSetLast(newObj);
				newObj.parentInLine = referenceObj.parentInLine;
				newObj.createButton(newObj.prevInLine);
				newObj.editObjButton.parentInLine = referenceObj.editObjButton.parentInLine;
			}
		}
		else if (insertType == this.INSERT_AFTER_OBJ)
		{
			if (referenceObj.nextInLine == null)
			{
				referenceObj.nextInLine = newObj;
				newObj.prevInLine = referenceObj;
				newObj.parentInLine = referenceObj.parentInLine;
				newObj.createButton(newObj.prevInLine);
				newObj.editObjButton.parentInLine = referenceObj.editObjButton.parentInLine;
			}
			else
			{
				// Order matters: the old next node is linked back to newObj before
				// referenceObj.nextInLine is overwritten, so A<->B becomes A<->new<->B.
				referenceObj.nextInLine.prevInLine = newObj;
				newObj.nextInLine = referenceObj.nextInLine;
				referenceObj.nextInLine = newObj;
				newObj.prevInLine = referenceObj;
				newObj.parentInLine = referenceObj.parentInLine;
				newObj.createButton(newObj.prevInLine);
				newObj.editObjButton.parentInLine = referenceObj.editObjButton.parentInLine;
			}
		}
		else if (insertType == this.INSERT_BEFORE_OBJ)
		{
			// referenceObj must have a previous sibling, because its prevInLine is dereferenced
			// here.
			newObj.prevInLine = referenceObj.prevInLine;
			referenceObj.prevInLine.nextInLine = newObj;
			referenceObj.prevInLine = newObj;
			newObj.nextInLine = referenceObj;
			newObj.parentInLine = referenceObj.parentInLine;
			newObj.createButton(newObj.prevInLine);
			newObj.editObjButton.parentInLine = referenceObj.editObjButton.parentInLine;
		}
		return newObj;
	}

	/// <summary>
	/// Appends a new layer to this list's child line, or makes it the first layer when there are
	/// none.
	/// </summary>
	public EditObj AddLayerObj()
	{
		EditObj listObj = this;
		if (listObj.childInLine == null)
		{
			return this.AddLayerObj(new EditorLayerObj(), listObj, this.INSERT_AT_END);
		}
		return this.AddLayerObj(new EditorLayerObj(), listObj.childInLine, this.INSERT_AT_END);
	}

	/// <summary>
	/// Links layers the same way AddObj links objects. Only the at-end branch creates a button and
	/// names it "Layer_" plus the idLevel; the after and before branches link the tree and create
	/// no button.
	/// </summary>
	public EditObj AddLayerObj(EditObj newObj, EditObj referenceObj, int insertType)
	{
		if (insertType == this.INSERT_AT_END)
		{	
			// With the list itself as reference, the layer becomes its first child.
			if (referenceObj is EditObjList)
			{
				referenceObj.childInLine = newObj;
				newObj.parentInLine = referenceObj;
				newObj.createChildButton(referenceObj);
				newObj.editObjButton.setName("Layer_" + newObj.idLevel);	
			}
			else
			{
				newObj = referenceObj.RecurseSetLast(newObj);
				newObj.createButton(newObj.prevInLine);
				newObj.editObjButton.setName("Layer_" + newObj.idLevel);
				newObj.parentInLine = referenceObj.parentInLine;
				newObj.editObjButton.parentInLine = referenceObj.editObjButton.parentInLine;
			}
		}
		else if (insertType == this.INSERT_AFTER_OBJ)
		{
			if (referenceObj.nextInLine == null)
			{
				referenceObj.nextInLine = newObj;
				newObj.prevInLine = referenceObj;
				newObj.parentInLine = referenceObj.parentInLine;
			}
			else
			{
				referenceObj.nextInLine.prevInLine = newObj;
				newObj.nextInLine = referenceObj.nextInLine;
				referenceObj.nextInLine = newObj;
				newObj.prevInLine = referenceObj;
				newObj.parentInLine = referenceObj.parentInLine;
			}
		}
		else if (insertType == this.INSERT_BEFORE_OBJ)
		{
			newObj.prevInLine = referenceObj.prevInLine;
			referenceObj.prevInLine.nextInLine = newObj;
			referenceObj.prevInLine = newObj;
			newObj.nextInLine = referenceObj;
			newObj.parentInLine = referenceObj.parentInLine;
		}
		return newObj;
	}

	/// <summary>
	/// Walks every layer of the global object list and returns the last one that is visible and
	/// selected, or null when none is. Example: layers A selected, B hidden and selected, and C
	/// unselected give A.
	/// </summary>
	public EditorLayerObj getSelectedLayer()
	{
		EditorLayerObj editorLayerObj = (EditorLayerObj)MidGame.editorLevelObj.objList.childInLine;
		EditorLayerObj editorLayerObj2 = null;
		if (editorLayerObj == null)
		{
			editorLayerObj2 = editorLayerObj;
		}
		else
		{
			while (editorLayerObj != null)
			{
				if (!editorLayerObj.isHidden && editorLayerObj.getIsSelected())
				{
					editorLayerObj2 = editorLayerObj;
				}
				editorLayerObj = (EditorLayerObj)editorLayerObj.nextInLine;
			}
		}
		return editorLayerObj2;
	}

	/// <summary>
	/// Returns the first visible layer that holds a selected object. Failing that, it returns the
	/// first visible selected layer, and failing that, the last layer in the line.
	/// </summary>
	public EditorLayerObj getSelectedLayerWithSelectedObj()
	{
		EditorLayerObj editorLayerObj = (EditorLayerObj)MidGame.editorLevelObj.objList.childInLine;
		if (editorLayerObj == null)
		{
			return editorLayerObj;
		}
		while (editorLayerObj != null)
		{
			if (!editorLayerObj.isHidden && MidGame.editorLevelObj.objList.getSelectedObj(editorLayerObj) != null)
			{
				return editorLayerObj;
			}
			editorLayerObj = (EditorLayerObj)editorLayerObj.nextInLine;
		}
		// This second walk stops at the last layer without testing it, so that layer is returned
		// whether or not it is visible or selected. Example: two unselected layers A and B give B.
		editorLayerObj = (EditorLayerObj)MidGame.editorLevelObj.objList.childInLine;
		while (editorLayerObj.nextInLine != null)
		{
			if (!editorLayerObj.isHidden && editorLayerObj.getIsSelected())
			{
				return editorLayerObj;
			}
			editorLayerObj = (EditorLayerObj)editorLayerObj.nextInLine;
		}
		return editorLayerObj;
	}

	/// <summary>
	/// Returns the first selected child of the layer. The result is null when the layer is null or
	/// no child is selected, because the loop leaves editObj null after the last child.
	/// </summary>
	public EditObj getSelectedObj(EditObj selectedLayer)
	{
		if (selectedLayer == null)
		{
			return null;
		}
		EditObj editObj = selectedLayer.childInLine;
		while (editObj != null)
		{
			if (editObj.getIsSelected())
			{
				break;
			}
			editObj = editObj.nextInLine;
		}
		return editObj;
	}

	#endregion

	#region recursiveActions

	/// <summary>
	/// Hands the whole tree to RecurseUpdate on the first child; the root itself does no updating.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		if (this.childInLine != null)
		{
			this.childInLine.RecurseUpdate(this.childInLine, frameTime);
		}
	}

	public override void Draw()
	{
		if (this.childInLine != null)
		{
			this.childInLine.RecurseDraw(this.childInLine);
		}
	}

	/// <summary>
	/// Left empty so that the root node passed to RecurseSelect takes no part in hit testing.
	/// </summary>
	public override void SelectCollTest(Vec2 mouseDownHere, Vec2 halfVect, bool shiftDownPass, bool wasSelected)
	{
	}

	/// <summary>
	/// Hit-tests the subtree in post-order. Without shift, each non-layer object is cleared first
	/// and its previous selection is passed on as wasSelected. With shift, or for layers,
	/// wasSelected stays true and selection is left as it is.
	/// </summary>
	public void RecurseSelect(EditObj editObj, Vec2 mouseDownHere, Vec2 halfVect, bool shiftDownPass)
	{
		bool wasSelected = true;
		if (editObj.childInLine != null)
		{
			this.RecurseSelect(editObj.childInLine, mouseDownHere, halfVect, shiftDownPass);
		}
		if (editObj.nextInLine != null)
		{
			this.RecurseSelect(editObj.nextInLine, mouseDownHere, halfVect, shiftDownPass);
		}
		if (!shiftDownPass && !editObj.isLayerObj)
		{
			wasSelected = editObj.getIsSelected();
			editObj.setIsSelected(false);
		}
		editObj.SelectCollTest(mouseDownHere, halfVect, shiftDownPass, wasSelected);
	}

	/// <summary>
	/// Descends only through child and sibling links that lead to layer objects. Every layer whose
	/// layerNum equals checkType is selected and every other layer is cleared.
	/// </summary>
	public void RecurseSelectLayerByType(EditObj editObj, PigGameObj.LAYER_TYPE checkType)
	{
		if (editObj.childInLine != null && editObj.childInLine.isLayerObj)
		{
			this.RecurseSelectLayerByType(editObj.childInLine, checkType);
		}
		if (editObj.nextInLine != null && editObj.nextInLine.isLayerObj)
		{
			this.RecurseSelectLayerByType(editObj.nextInLine, checkType);
		}
		if (editObj.isLayerObj)
		{
			if (editObj.layerNum == checkType)
			{
				editObj.setIsSelected(true);
			}
			else
			{
				editObj.setIsSelected(false);
			}
		}
	}

	/// <summary>
	/// For each layer whose objName compares equal to an entry of layerNamesBasic, sets layerNum to
	/// that entry's index and stores the layer in loadingLevel.layerArray. Layers with other names
	/// keep their layerNum.
	/// </summary>
	public void RecurseLayersAssignTypeByName(EditObj editObj)
	{
		if (editObj.childInLine != null)
		{
			this.RecurseLayersAssignTypeByName(editObj.childInLine);
		}
		if (editObj.nextInLine != null)
		{
			this.RecurseLayersAssignTypeByName(editObj.nextInLine);
		}
		if (editObj.isLayerObj)
		{
			var isClassType = false;
			for (int i = 0; i < EditorLevelObj.layerNamesBasic.Length; i++)
			{
				if (string.Compare(editObj.objName, EditorLevelObj.layerNamesBasic[i]) == 0)
				{
					editObj.layerNum = (PigGameObj.LAYER_TYPE)i;
					isClassType = true;
					break;
				}
			}
			if (isClassType)
			{
				// Post-order visits later siblings first. So when two layers share a name, the one
				// earlier in the line is written last and keeps the slot.
				EditorLevelObj.loadingLevel.layerArray[(int)editObj.layerNum] = (EditorLayerObj)editObj;
			}
		}
	}

	/// <summary>
	/// Clears selection on layer objects only, following layer links the same way
	/// RecurseSelectLayerByType does.
	/// </summary>
	public void RecurseUnselectLayers(EditObj editObj)
	{
		if (editObj.childInLine != null && editObj.childInLine.isLayerObj)
		{
			this.RecurseUnselectLayers(editObj.childInLine);
		}
		if (editObj.nextInLine != null && editObj.nextInLine.isLayerObj)
		{
			this.RecurseUnselectLayers(editObj.nextInLine);
		}
		if (editObj.isLayerObj)
		{
			editObj.setIsSelected(false);
		}
	}

	/// <summary>
	/// Clears selection on every node of the subtree, including editObj itself.
	/// </summary>
	public void RecurseUnselect(EditObj editObj)
	{
		if (editObj.childInLine != null)
		{
			this.RecurseUnselect(editObj.childInLine);
		}
		if (editObj.nextInLine != null)
		{
			this.RecurseUnselect(editObj.nextInLine);
		}
		editObj.setIsSelected(false);
	}

	public void RecurseChangeTileSet(EditObj editObj, int newClassType, bool floorType)
	{
		tileSetChangeInProgressSoHoldThePhone = true;
		RecurseChangeTileSetInternal(editObj, newClassType, floorType);
		tileSetChangeInProgressSoHoldThePhone = false;
	}

	/// <summary>
	/// Switches non-layer objects that have a gameplay object and a class type listed in
	/// classRangeList to newClassType, and resets their angle and colour. Objects already of
	/// newClassType are skipped. After the switch, floors are matched through
	/// EditorToolNew.FloorMatch, while other objects take over the old gameplay object's state.
	/// </summary>
	private void RecurseChangeTileSetInternal(EditObj editObj, int newClassType, bool floorType)
	{
		bool matched = true;
		if (editObj.childInLine != null)
		{
			this.RecurseChangeTileSetInternal(editObj.childInLine, newClassType, floorType);
		}
		if (editObj.nextInLine != null)
		{
			this.RecurseChangeTileSetInternal(editObj.nextInLine, newClassType, floorType);
		}
		if (!editObj.isLayerObj && editObj.gameplayRefObj != null && editObj.gameplayClassType != newClassType)
		{
			bool inClassRange = false;
			for (int i = 0; i < EditObjList.classRangeList.Length; i++)
			{
				// matched is always true here, so inClassRange ends true as soon as any entry
				// other than -1 equals the object's class type.
				if (EditObjList.classRangeList[i] != -1 && editObj.gameplayClassType == EditObjList.classRangeList[i])
				{
					inClassRange |= matched;
				}
			}
			if (inClassRange)
			{
				// Holds the old gameplay object, because SetClassType replaces gameplayRefObj. A wall's
				// state is copied into the new one before it is marked deleted; a floor is only deleted.
				PigGameObj gameplayRefObj = editObj.gameplayRefObj;
				editObj.angle = 0f;
				editObj.SetColor(1f, 1f, 1f, 1f);
				editObj.SetClassType(newClassType);
				if (floorType)
				{
					EditorToolNew.FloorMatch(editObj);
					gameplayRefObj.SetDeleted();
				}
				else if (editObj != null && editObj.gameplayRefObj != null)
				{
					// Reads the animation index after the class change and sets it again on the
					// new type.
					int currentAnimIndexEditor = editObj.GetCurrentAnimIndexEditor();
					editObj.SetCurrentAnimIndexEditor(currentAnimIndexEditor);
					editObj.gameplayRefObj.Copy(gameplayRefObj);
					gameplayRefObj.SetDeleted();
					gameplayRefObj = null;
				}
			}
		}
	}

	/// <summary>
	/// Counts non-deleted nodes of editObjClassType in the subtree, editObj included, carrying the
	/// running total through countSoFar; pass 0 to start. Example: two live matches and one deleted
	/// match give 2.
	/// </summary>
	public int RecurseGetCountByTypeNotDeleted(EditObj editObj, int editObjClassType, int countSoFar)
	{
		if (editObj.childInLine != null)
		{
			countSoFar = this.RecurseGetCountByTypeNotDeleted(editObj.childInLine, editObjClassType, countSoFar);
		}
		if (editObj.nextInLine != null)
		{
			countSoFar = this.RecurseGetCountByTypeNotDeleted(editObj.nextInLine, editObjClassType, countSoFar);
		}
		if (editObj != null && !editObj.Deleted() && editObj.gameplayClassType == editObjClassType)
		{
			countSoFar++;
		}
		return countSoFar;
	}

	/// <summary>
	/// Checks only the first match that RecurseGetByType finds. If that node is deleted, the result
	/// is null even when another live match exists.
	/// </summary>
	public EditObj RecurseGetByTypeNotDeleted(EditObj editObj, int editClassType)
	{
		var rtn = this.RecurseGetByType(editObj, editClassType);
		if (rtn != null && !rtn.Deleted())
		{
			return rtn;
		}
		return null;
	}

	/// <summary>
	/// Returns the first match in post-order: the child subtree, then later siblings, then the node
	/// itself. Example: if siblings a1 and a2 under one layer both match, the result is a2, because
	/// a1 searches a2 before it tests itself.
	/// </summary>
	public EditObj RecurseGetByType(EditObj editObj, int editClassType)
	{
		EditObj result = null;
		if (editObj.childInLine != null)
		{
			result = this.RecurseGetByType(editObj.childInLine, editClassType);
			if (result != null)
			{
				return result;
			}
		}
		if (editObj.nextInLine != null)
		{
			result = this.RecurseGetByType(editObj.nextInLine, editClassType);
			if (result != null)
			{
				return result;
			}
		}
		if (editObj.gameplayClassType == editClassType)
		{
			return editObj;
		}
		return result;
	}

	public EditObj RecurseGetByIdLevelNotDeleted(EditObj editObj, int idLevelCheck)
	{
		EditObj editObj2 = this.RecurseGetByIdLevel(editObj, idLevelCheck);
		if (editObj2 != null && !editObj2.Deleted())
		{
			return editObj2;
		}
		return null;
	}

	/// <summary>
	/// Finds a node by idLevel with the same post-order search as RecurseGetByType, returning null
	/// when there is none.
	/// </summary>
	public EditObj RecurseGetByIdLevel(EditObj editObj, int idLevelCheck)
	{
		EditObj editObj2 = null;
		if (editObj.childInLine != null)
		{
			editObj2 = this.RecurseGetByIdLevel(editObj.childInLine, idLevelCheck);
			if (editObj2 != null)
			{
				return editObj2;
			}
		}
		if (editObj.nextInLine != null)
		{
			editObj2 = this.RecurseGetByIdLevel(editObj.nextInLine, idLevelCheck);
			if (editObj2 != null)
			{
				return editObj2;
			}
		}
		if (editObj.idLevel == idLevelCheck)
		{
			return editObj;
		}
		return editObj2;
	}

	/// <summary>
	/// Visits the whole subtree and returns true when any object inside a selected layer reports
	/// true from SelectCycleVariableTest. That test is called only for such objects.
	/// </summary>
	public bool RecurseCycleVariable(EditObj editObj, int dir)
	{
		bool wasSelected = false;
		if (editObj.childInLine != null && this.RecurseCycleVariable(editObj.childInLine, dir))
		{
			wasSelected = true;
		}
		if (editObj.nextInLine != null && this.RecurseCycleVariable(editObj.nextInLine, dir))
		{
			wasSelected = true;
		}
		if (editObj.parentInLine != null && editObj.parentInLine.isLayerObj && editObj.parentInLine.getIsSelected() && editObj.SelectCycleVariableTest(dir))
		{
			wasSelected = true;
		}
		return wasSelected;
	}

	/// <summary>
	/// Area form of RecurseSelect with the same clearing rules, except each node is tested against
	/// the passVect array.
	/// </summary>
	public void RecurseSelect(EditObj editObj, Vec2[] passVect, bool shiftDownPass)
	{
		bool wasSelected = true;
		if (editObj.childInLine != null)
		{
			this.RecurseSelect(editObj.childInLine, passVect, shiftDownPass);
		}
		if (editObj.nextInLine != null)
		{
			this.RecurseSelect(editObj.nextInLine, passVect, shiftDownPass);
		}
		if (!shiftDownPass && !editObj.isLayerObj)
		{
			wasSelected = editObj.getIsSelected();
			editObj.setIsSelected(false);
		}
		editObj.SelectCollTest(passVect, shiftDownPass, wasSelected);
	}

	/// <summary>
	/// Children always receive layerMove false, while siblings keep the caller's value. Objects
	/// move when their parent layer is selected; otherwise, layer objects themselves are passed to
	/// SelectMoveTest.
	/// </summary>
	public void RecurseMove(EditObj editObj, Vec2 mouseDownHere, Vec2 oldPosVect, bool layerMove)
	{
		if (editObj.childInLine != null)
		{
			this.RecurseMove(editObj.childInLine, mouseDownHere, oldPosVect, false);
		}
		if (editObj.nextInLine != null)
		{
			this.RecurseMove(editObj.nextInLine, mouseDownHere, oldPosVect, layerMove);
		}
		if (editObj.parentInLine != null && editObj.parentInLine.isLayerObj && editObj.parentInLine.getIsSelected())
		{
			editObj.SelectMoveTest(mouseDownHere, oldPosVect, layerMove);
		}
		else if (editObj.isLayerObj)
		{
			editObj.SelectMoveTest(mouseDownHere, oldPosVect, layerMove);
		}
	}

	/// <summary>
	/// Runs MoveCleanup on every node of the subtree, with children and later siblings done first.
	/// </summary>
	public void RecurseMoveCleanup(EditObj editObj)
	{
		if (editObj.childInLine != null)
		{
			this.RecurseMoveCleanup(editObj.childInLine);
		}
		if (editObj.nextInLine != null)
		{
			this.RecurseMoveCleanup(editObj.nextInLine);
		}
		editObj.MoveCleanup();
	}

	/// <summary>
	/// Runs SnapCleanup on every node of the subtree, in the same order as RecurseMoveCleanup.
	/// </summary>
	public void RecurseSnapCleanup(EditObj editObj)
	{
		if (editObj.childInLine != null)
		{
			this.RecurseSnapCleanup(editObj.childInLine);
		}
		if (editObj.nextInLine != null)
		{
			this.RecurseSnapCleanup(editObj.nextInLine);
		}
		editObj.SnapCleanup();
	}

	/// <summary>
	/// Below a selected layer, children get MidGame.shiftDown as layerRot; elsewhere the caller's
	/// value passes through. Only objects in a selected layer call SelectRotateTest.
	/// </summary>
	public void RecurseRotate(EditObj editObj, float angleChange, bool layerRot)
	{
		if (editObj.childInLine != null)
		{
			if (editObj is EditorLayerObj && editObj.getIsSelected())
			{
				this.RecurseRotate(editObj.childInLine, angleChange, MidGame.shiftDown);
			}
			else
			{
				this.RecurseRotate(editObj.childInLine, angleChange, layerRot);
			}
		}
		if (editObj.nextInLine != null)
		{
			this.RecurseRotate(editObj.nextInLine, angleChange, layerRot);
		}
		if (editObj.parentInLine != null && editObj.parentInLine.isLayerObj && editObj.parentInLine.getIsSelected())
		{
			editObj.SelectRotateTest(angleChange, layerRot);
		}
	}

	public void RecurseColor(EditObj editObj, Vec2 mouseDownHere, Vec2 oldPosVect, int newColor, bool layerColor)
	{
		if (editObj.childInLine != null)
		{
			// This is parsed as (selected layer) || layerColor. Children get MidGame.shiftDown
			// when this node is a selected layer or the flag is already set, and false otherwise,
			// whereas RecurseRotate passes its flag through unchanged.
			if (editObj is EditorLayerObj && editObj.getIsSelected() || layerColor)
			{
				this.RecurseColor(editObj.childInLine, mouseDownHere, oldPosVect, newColor, MidGame.shiftDown);
			}
			else
			{
				this.RecurseColor(editObj.childInLine, mouseDownHere, oldPosVect, newColor, false);
			}
		}
		if (editObj.nextInLine != null)
		{
			this.RecurseColor(editObj.nextInLine, mouseDownHere, oldPosVect, newColor, layerColor);
		}
		if (editObj.parentInLine != null && editObj.parentInLine.isLayerObj && editObj.parentInLine.getIsSelected())
		{
			editObj.SelectColorTest(mouseDownHere, oldPosVect, newColor, layerColor);
		}
	}

	/// <summary>
	/// Uses the same flag rules as RecurseColor, applied to SelectScaleTest.
	/// </summary>
	public void RecurseScale(EditObj editObj, Vec2 mouseDownHere, Vec2 oldPosVect, bool layerScale)
	{
		if (editObj.childInLine != null)
		{
			if (editObj is EditorLayerObj && editObj.getIsSelected() || layerScale)
			{
				this.RecurseScale(editObj.childInLine, mouseDownHere, oldPosVect, MidGame.shiftDown);
			}
			else
			{
				this.RecurseScale(editObj.childInLine, mouseDownHere, oldPosVect, false);
			}
		}
		if (editObj.nextInLine != null)
		{
			this.RecurseScale(editObj.nextInLine, mouseDownHere, oldPosVect, layerScale);
		}
		if (editObj.parentInLine != null && editObj.parentInLine.isLayerObj && editObj.parentInLine.getIsSelected())
		{
			editObj.SelectScaleTest(mouseDownHere, oldPosVect, layerScale);
		}
	}

	/// <summary>
	/// Post-order means the next sibling has been visited before this node is removed. A selected
	/// layer is deleted only while shift is held; otherwise a warning naming its button is queued.
	/// A selected object is deleted only when its parent layer is also selected, after
	/// easyNewTool.OutsideCleanup runs.
	/// </summary>
	public void RecurseDelete(EditObj editObj)
	{
		if (editObj.childInLine != null)
		{
			this.RecurseDelete(editObj.childInLine);
		}
		if (editObj.nextInLine != null)
		{
			this.RecurseDelete(editObj.nextInLine);
		}
		if (editObj.getIsSelected())
		{
			if (editObj.isLayerObj)
			{
				if (!MidGame.shiftDown)
				{
					MidGame.staticMidGame.LayerWarningMessageAdd(editObj.editObjButton.getName());
				}
				else
				{
                    editObj.DeleteFromTree();
				}
			}
			else if (editObj.parentInLine != null && editObj.parentInLine.isLayerObj && editObj.parentInLine.getIsSelected())
			{
				MidGame.staticMidGame.easyNewTool.OutsideCleanup(editObj);
				editObj.DeleteFromTree();
			}
		}
	}

	/// <summary>
	/// Follows the same rules as RecurseDelete, but calls HideFromTree and does no tool cleanup.
	/// </summary>
	public void RecurseHide(EditObj editObj)
	{
		if (editObj.childInLine != null)
		{
			this.RecurseHide(editObj.childInLine);
		}
		if (editObj.nextInLine != null)
		{
			this.RecurseHide(editObj.nextInLine);
		}
		if (editObj.getIsSelected())
		{
			if (editObj.isLayerObj)
			{
				if (!MidGame.shiftDown)
				{
					MidGame.staticMidGame.LayerWarningMessageAdd(editObj.editObjButton.getName());
				}
				else
				{
					editObj.HideFromTree();
				}
			}
			else if (editObj.parentInLine != null && editObj.parentInLine.isLayerObj && editObj.parentInLine.getIsSelected())
			{
				editObj.HideFromTree();
			}
		}
	}

	/// <summary>
	/// Duplicates each selected object that is neither a layer nor the list; children and later
	/// siblings are visited before the node itself.
	/// </summary>
	public void RecurseDuplicate(EditObj editObj)
	{
		if (editObj.childInLine != null)
		{
			this.RecurseDuplicate(editObj.childInLine);
		}
		if (editObj.nextInLine != null)
		{
			this.RecurseDuplicate(editObj.nextInLine);
		}
		if (editObj.getIsSelected() && !(editObj is EditorLayerObj) && !(editObj is EditObjList))
		{
			editObj.duplicateThis();
		}
	}

	public int RecurseSelectCount()
	{
		return this.RecurseSelectCount(this, 0);
	}

	/// <summary>
	/// Counts selected nodes that are neither layers nor the list, carrying the total through
	/// counts.
	/// </summary>
	public int RecurseSelectCount(EditObj editObj, int counts)
	{
		if (editObj.childInLine != null)
		{
			counts = this.RecurseSelectCount(editObj.childInLine, counts);
		}
		if (editObj.nextInLine != null)
		{
			counts = this.RecurseSelectCount(editObj.nextInLine, counts);
		}
		if (editObj.getIsSelected() && !(editObj is EditorLayerObj) && !(editObj is EditObjList))
		{
			counts++;
		}
		return counts;
	}

	#endregion

	/// <summary>
	/// Creates the root button on the main editor menu and registers it with that menu. The button
	/// is bound to Tab as a toggle and points back at this list.
	/// </summary>
	public void InitButton()
	{
		this.editObjButton = new EditorButtonBase(PigGameBase.mainSpriteImage, MidGame.staticMidGame.editorMenuMain, "EditObjList", new FontDrawer(MidGame.spriteFontEditor), new EditorButtonActioner(0, 0), 0, KeyCode.None, -1);
		this.editObjButton.getParentMenu().addButton(this.editObjButton);
		this.editObjButton.setHotKey("Tab");
		this.editObjButton.toggleAvailable = true;
		this.editObjButton.isNewButton = true;
		this.editObjButton.parentObj = this;
	}

	public override void SaveEditorData(StreamWriter handle, bool verbose)
	{
		base.SaveEditorData(handle, verbose);
	}

	/// <summary>
	/// Static load state is reset before the base load reads the tree. The button is created first
	/// so that this node already has one while loading.
	/// </summary>
	public override void LoadEditorData(StringReader scanner, bool verbose)
	{
		EditObjList.lastLoadedObj = null;
		EditObjList.lastLoadedCount = 0;
		this.InitButton();
		base.LoadEditorData(scanner, verbose);
		this.editObjButton.setName("EditObjList");
		// At least one layer must exist after loading, since base.childInLine is dereferenced
		// here. The first object of the first layer becomes firstObjectSelected, or the first
		// layer itself when it has no objects.
		if (base.childInLine.childInLine != null)
		{
			MidGame.firstObjectSelected = base.childInLine.childInLine;
		}
		else
		{
			MidGame.firstObjectSelected = base.childInLine;
		}
	}

	/// <summary>
	/// Cleared at the start of each LoadEditorData.
	/// </summary>
	public static EditObj lastLoadedObj = null;

}
