/// <summary>
/// A layer node in the editor tree. It finds the first child object, walked from `childInLine`
/// through `nextInLine`, whose grid cell contains a point, optionally skipping one object. Its
/// selection hit test does nothing.
/// </summary>
public sealed class EditorLayerObj : EditObj
{
	public EditorLayerObj()
	{
		int levelId = this.idLevel;
		this.objName = "EditorLayer__" + levelId.ToString();
		this.SetClassType(this.gameplayClassType);
		this.isLayerObj = true;
	}

	public EditObj FindMatchInLayerExclusive(EditObj ignoreObj, float matchX, float matchY)
	{
		EditObj editObj = this.childInLine;
		EditObj result = null;
		while (editObj != null && result == null)
		{
			// The match box spans half a grid cell less one unit on each side. For example,
			// `gridSize` 32 gives 15, so an object at x 100 matches x from 85 up to but not
			// including 115.
			float halfCell = (float)this.gridSize * 0.5f - 1f;
			if (matchX >= editObj.pos.x - halfCell && matchX < editObj.pos.x + halfCell && matchY >= editObj.pos.y - halfCell && matchY < editObj.pos.y + halfCell && editObj != ignoreObj)
			{
				result = editObj;
			}
			else
			{
				editObj = editObj.nextInLine;
			}
		}
		return result;
	}

	public EditObj FindMatchInLayer(float matchX, float matchY)
	{
		return this.FindMatchInLayerExclusive(null, matchX, matchY);
	}

	public override void SelectCollTest(Vec2 mouseDownHere, Vec2 halfVect, bool shiftDownPass, bool wasSelected)
	{
	}
}
