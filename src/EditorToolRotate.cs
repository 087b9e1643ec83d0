/*
 * Rotates selected level objects by horizontal pointer movement. touchDown records the x position,
 * each application turns objects by the change in x since the previous one, and release runs a
 * snap cleanup pass over the object list.
 */
using Rewired;
using UnityEngine;

public sealed class EditorToolRotate : EditorToolBase
{
	private int oldAngle;

	public override void ApplyToObj(EditObj editObj, int screenX, int screenY, int pointer)
	{
		// Rotation is relative: x moving from 100 to 130 turns by 30, then oldAngle becomes 130 so
		// the next step starts there.
		MidGame.editorLevelObj.objList.RecurseRotate(MidGame.editorLevelObj.objList.childInLine, screenX - oldAngle, layerRot: false);
		if (MidGame.firstObjectSelected == null || !MidGame.firstObjectSelected.getIsSelected())
		{
			MidGame.objToPlace.SelectRotateTest(screenX - oldAngle, layerRot: true);
		}
		oldAngle = screenX;
	}

	public override bool touchDown(int screenX, int screenY, int pointer, int button)
	{
		oldAngle = screenX;
		ApplyToObjects(screenX, screenY, pointer, button);
		return true;
	}

	public override bool touchDragged(int screenX, int screenY, int pointer)
	{
		ApplyToObjects(screenX, screenY, pointer);
		return false;
	}

	public override bool touchUp(int screenX, int screenY, int pointer, int button)
	{
		MidGame.editorLevelObj.objList.RecurseSnapCleanup(MidGame.editorLevelObj.objList.childInLine);
		return true;
	}
}
