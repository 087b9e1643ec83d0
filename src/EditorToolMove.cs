/*
 * Drags level-editor objects with the mouse. touchDown stores the press point in oldPos and then
 * applies the tool. Each drag passes the new and previous positions to RecurseMove over the layer
 * tree, then saves the new position as oldPos. Releasing runs move cleanup and then snap cleanup
 * over the tree. MoveCleanupTest walks every layer and deletes another object found at the tested
 * object's position when both are floor blocks or both are wall blocks.
 */
using UnityEngine;

public sealed class EditorToolMove : EditorToolBase
{
	public EditorToolMove()
	{
	}

	public override void ApplyToObj(EditObj editObj, int screenX, int screenY, int pointer)
	{
		this.mouseDownHere = new Vec2((float)screenX, (float)screenY);
		// Only held buttons keep an axis: left (0) keeps x and right (1) keeps y, so holding left
		// alone at (120, 80) gives (120, 0).
		if (!Input.GetMouseButton(0))
		{
			this.mouseDownHere.x = 0f;
		}
		if (!Input.GetMouseButton(1))
		{
			this.mouseDownHere.y = 0f;
		}
		MidGame.editorLevelObj.objList.RecurseMove(MidGame.editorLevelObj.objList.childInLine, this.mouseDownHere, this.oldPos, false);
		// Stores the masked position, so the next drag's RecurseMove gets it as the previous
		// point.
		this.oldPos.@set(this.mouseDownHere.x, this.mouseDownHere.y);
	}

	public static void MoveCleanupTest(EditObj objToTest)
	{
		EditorLayerObj editorLayerObj = (EditorLayerObj)MidGame.editorLevelObj.objList.childInLine;
		while (editorLayerObj != null)
		{
			EditObj editObj = editorLayerObj.FindMatchInLayerExclusive(objToTest, objToTest.pos.x, objToTest.pos.y);
			if (editObj != null && editObj != objToTest && (BothFloorTest(objToTest, editObj) || BothWallTest(objToTest, editObj)))
			{
				editObj.DeleteFromTree();
			}
			editObj = null;
			editorLayerObj = (EditorLayerObj)editorLayerObj.nextInLine;
		}
	}

	public static bool BothFloorTest(EditObj objToTest, EditObj otherObj)
	{
		return EditorToolNew.IsFloorBlock(objToTest) && EditorToolNew.IsFloorBlock(otherObj);
	}

	public static bool BothWallTest(EditObj objToTest, EditObj otherObj)
	{
		return EditorToolNew.IsWallBlock(objToTest) && EditorToolNew.IsWallBlock(otherObj);
	}

	public override bool touchDown(int screenX, int screenY, int pointer, int button)
	{
		// Seeds oldPos with the unmasked press point before ApplyToObj first runs.
		this.oldPos.@set((float)screenX, (float)screenY);
		base.ApplyToObjects(screenX, screenY, pointer, button);
		return true;
	}

	public override bool touchDragged(int screenX, int screenY, int pointer)
	{
		base.ApplyToObjects(screenX, screenY, pointer);
		return true;
	}

	public override bool touchUp(int screenX, int screenY, int pointer, int button)
	{
		MidGame.editorLevelObj.objList.RecurseMoveCleanup(MidGame.editorLevelObj.objList.childInLine);
		MidGame.editorLevelObj.objList.RecurseSnapCleanup(MidGame.editorLevelObj.objList.childInLine);
		return true;
	}
}
