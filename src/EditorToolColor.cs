/*
 * Colours objects under a drag with thisColor. The mouse position has x zeroed unless the left
 * button is held and y zeroed unless the right button is held. It is passed with oldPos to the
 * level's colour recursion and, when no first object is selected, to the object being placed.
 */
using UnityEngine;

public sealed class EditorToolColor : EditorToolBase
{
  public int thisColor;
  private const int SCREEN_OFFSET = 200;

  public EditorToolColor(int newColor) => this.thisColor = newColor;

  public override void ApplyToObj(EditObj editObj, int screenX, int screenY, int pointer)
  {
    this.mouseDownHere = new Vec2((float) screenX, (float) screenY);
    if (!Input.GetMouseButton(0))
      this.mouseDownHere.x = 0.0f;
    if (!Input.GetMouseButton(1))
      this.mouseDownHere.y = 0.0f;
    MidGame.editorLevelObj.objList.RecurseColor(MidGame.editorLevelObj.objList.childInLine, this.mouseDownHere, this.oldPos, this.thisColor, false);
    if (MidGame.firstObjectSelected == null || !MidGame.firstObjectSelected.getIsSelected())
      MidGame.objToPlace.SelectColorTest(this.mouseDownHere, this.oldPos, this.thisColor, true);
    // Stores the masked position, so the next drag compares against it.
    this.oldPos.set(this.mouseDownHere.x, this.mouseDownHere.y);
  }

  public override bool touchDown(int screenX, int screenY, int pointer, int button)
  {
    this.oldPos.set((float) screenX, (float) screenY);
    this.ApplyToObjects(screenX, screenY, pointer, button);
    return true;
  }

  public override bool touchDragged(int screenX, int screenY, int pointer)
  {
    this.ApplyToObjects(screenX, screenY, pointer);
    return true;
  }
}
