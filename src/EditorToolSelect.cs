/*
 * Selects level objects by click or by dragging a box in converted coordinates. touchDown stores
 * the start point, and touchDragged stores the current one and sets draggingSelectionActive.
 * touchUp turns the two points into four rectangle corners, selects through RecurseSelect, then
 * refreshes the first selected object and the info box. Both static flags are reset on release.
 */
using UnityEngine;

public sealed class EditorToolSelect : EditorToolBase
{
	public static bool draggingSelectionActive;

	private Vec2 downVect = new Vec2(0f);

	private Vec2 upVect = new Vec2(0f);

	public static bool selectionInProgress;

	/// <summary>
	/// Corner points passed to RecurseSelect; the constructor fills them so later code can call set
	/// on every entry.
	/// </summary>
	private Vec2[] passVect = new Vec2[4];

	public EditorToolSelect()
	{
		for (int i = 0; i < passVect.Length; i++)
		{
			passVect[i] = new Vec2(0f);
		}
	}

	public override bool touchUp(int screenX, int screenY, int pointer, int button)
	{
		if (draggingSelectionActive)
		{
			// Corners are ordered from the two points. Example: down (50,80) and up (10,120) give
			// x 10 to 50 and y 80 to 120, so passVect runs (50,80), (50,120), (10,120), (10,80).
			float minX;
			float maxX;
			if (upVect.x >= downVect.x)
			{
				minX = downVect.x;
				maxX = upVect.x;
			}
			else
			{
				minX = upVect.x;
				maxX = downVect.x;
			}
			float minY;
			float maxY;
			if (upVect.y >= downVect.y)
			{
				minY = downVect.y;
				maxY = upVect.y;
			}
			else
			{
				minY = upVect.y;
				maxY = downVect.y;
			}
			passVect[0].set(maxX, minY);
			passVect[1].set(maxX, maxY);
			passVect[2].set(minX, maxY);
			passVect[3].set(minX, minY);
		}
		// Shift on either side is passed as select_ to RecurseSelect. Without a drag, passVect
		// keeps its earlier contents, such as the single point SelectStart writes into all four
		// entries.
		bool select_ = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
		MidGame.editorLevelObj.objList.RecurseSelect(MidGame.editorLevelObj.objList.childInLine, passVect, select_);
		EditObj firstObjectSelected = MidGame.firstObjectSelected;
		EditObj currentFirstExcludeOld = null;
		MidGame.firstObjectSelected = MidGame.editorLevelObj.objList.RecurseFirstSelectedObj(currentFirstExcludeOld);
		// The info box only changes for a new non-null first selection, or resets when nothing is
		// selected.
		if (firstObjectSelected != MidGame.firstObjectSelected && MidGame.firstObjectSelected != null)
		{
			MidGame.staticMidGame.editorToolMenu.InfoBoxNewObj();
		}
		if (MidGame.firstObjectSelected == null)
		{
			MidGame.staticMidGame.editorToolMenu.InfoBoxDefault();
		}
		draggingSelectionActive = false;
		selectionInProgress = false;
		return false;
	}

	public override bool touchDown(int screenX, int screenY, int pointer, int button)
	{
		PigGameObj.scrapDrawVec1.set(screenX, screenY);
		PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
		screenX = (int)PigGameObj.scrapDrawVec1.x;
		screenY = (int)PigGameObj.scrapDrawVec1.y;
		downVect.set(screenX, screenY);
		ApplyToObjects(screenX, screenY, pointer, button);
		selectionInProgress = true;
		return true;
	}

	public override bool touchDragged(int screenX, int screenY, int pointer)
	{
		PigGameObj.scrapDrawVec1.set(screenX, screenY);
		PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
		screenX = (int)PigGameObj.scrapDrawVec1.x;
		screenY = (int)PigGameObj.scrapDrawVec1.y;
		draggingSelectionActive = true;
		upVect.set(screenX, screenY);
		return false;
	}

	public void SelectStart(int screenX, int screenY)
	{
		mouseDownHere = new Vec2(screenX, screenY);
		for (int i = 0; i < passVect.Length; i++)
		{
			passVect[i].set(screenX, screenY);
		}
	}

	public override void ApplyToObj(EditObj editObj, int screenX, int screenY, int pointer, int button)
	{
		SelectStart(screenX, screenY);
	}

	public void selectDragDraw()
	{
		if (draggingSelectionActive)
		{
			PigGameBase.debugDraw.DrawRect(downVect, upVect, 0.5f, 1f, 0.5f);
		}
	}
}
