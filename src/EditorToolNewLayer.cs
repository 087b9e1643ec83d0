/*
 * Adds a new layer object to the level's object list when applied.
 */
using UnityEngine;

public sealed class EditorToolNewLayer : EditorToolBase
{
	private EditObj workingObj;

	public override void ApplyToObjects(int screenX, int screenY, int pointer, int button)
	{
		workingObj = MidGame.editorLevelObj.objList.AddLayerObj();
	}
}
