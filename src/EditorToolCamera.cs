/*
 * Pans and zooms the 2D camera from mouse drags while LeftControl is held. Each touch event turns
 * the screen movement since oldPos into a delta. The left button pans by that delta scaled by
 * zoom, and the right button zooms unless simple editor mode is active.
 */
using UnityEngine;

public sealed class EditorToolCamera : EditorToolBase
{
  public EditorToolCamera()
  {
    this.mouseDownHere = new Vec2(0.0f, 0.0f);
    this.showsOnCursor = false;
  }

  public override void ApplyToObj(EditObj editObj, int screenX, int screenY, int pointer, int button)
  {
    // The delta is negated so the view follows the drag; moving from x 100 to 110 gives -10.
    this.mouseDownHere.set(-(screenX - this.oldPos.x), -(screenY - this.oldPos.y));
    if (Input.GetKey(KeyCode.LeftControl))
    {
      if (Input.GetMouseButton(0))
      {
        PigGameObj.scrapVec1.set(this.mouseDownHere);
        // Dividing by zoom keeps the pan in world units: at zoom 2, a 10-pixel drag moves the
        // camera 5.
        PigGameObj.scrapVec1.multiply(1f / PigGameBase.camera2D.zoom);
        PigGameObj.scrapVec1.add(PigGameBase.camera2D.pos);
        PigGameBase.camera2D.Pos(PigGameObj.scrapVec1);
      }
      if (Input.GetMouseButton(1) && !MidGame.staticMidGame.editorActiveSimple)
        PigGameBase.camera2D.ZoomForce(0.001f * (-this.mouseDownHere.x + this.mouseDownHere.y) + PigGameBase.camera2D.zoom);
    }
    this.oldPos.set((float) screenX, (float) screenY);
  }

  public override bool touchDown(int screenX, int screenY, int pointer, int button)
  {
    // Setting oldPos first makes the press itself yield a zero delta.
    this.oldPos.set((float) screenX, (float) screenY);
    this.ApplyToObjects(screenX, screenY, pointer, button);
    return true;
  }

  public override bool touchDragged(int screenX, int screenY, int pointer)
  {
    this.ApplyToObjects(screenX, screenY, pointer, 0);
    return true;
  }
}
