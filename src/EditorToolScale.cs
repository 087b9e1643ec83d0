/*
 * Scales selected level objects from the pointer position, with the left and right mouse buttons
 * choosing whether x and y take part. touchDown seeds oldPos, and each application passes the new
 * and previous positions.
 */
using UnityEngine;

public sealed class EditorToolScale : EditorToolBase
{
	public override void ApplyToObj(EditObj editObj, int screenX, int screenY, int pointer)
	{
		base.mouseDownHere = new Vec2(screenX, screenY);
		// Axes of buttons not held are zeroed: with only left held at (200,150), (200,0) is
		// passed, and that masked value becomes oldPos.
		if (!Input.GetMouseButton(0))
		{
			base.mouseDownHere.x = 0f;
		}
		if (!Input.GetMouseButton(1))
		{
			base.mouseDownHere.y = 0f;
		}
		MidGame.editorLevelObj.objList.RecurseScale(MidGame.editorLevelObj.objList.childInLine, base.mouseDownHere, oldPos, layerScale: false);
		if (MidGame.firstObjectSelected == null || !MidGame.firstObjectSelected.getIsSelected())
		{
			MidGame.objToPlace.SelectScaleTest(base.mouseDownHere, oldPos, layerScale: true);
		}
		oldPos.set(base.mouseDownHere.x, base.mouseDownHere.y);
	}

	public override bool touchDown(int screenX, int screenY, int pointer, int button)
	{
		oldPos.set(screenX, screenY);
		ApplyToObjects(screenX, screenY, pointer, button);
		return true;
	}

	public override bool touchDragged(int screenX, int screenY, int pointer)
	{
		ApplyToObjects(screenX, screenY, pointer);
		return true;
	}
}
