/// <summary>
/// Base for editor tools. Touch handlers route input to ApplyToObjects, which passes the level's
/// objList.childInLine to an ApplyToObj overload that subclasses override. The default overloads do
/// nothing, touchUp and touchDown return false, and touchDragged applies without a button argument.
/// </summary>
public class EditorToolBase
{
  protected Vec2 mouseDownHere;
  public EditorButtonBase toolButton;
  /// <summary>
  /// Last screen position seen; subclasses compare against it to work out movement between events.
  /// </summary>
  public Vec2 oldPos = new Vec2(0.0f);
  public bool prevToggle = true;
  public bool showsOnCursor = true;

  public virtual void Update(FrameTime frameTime)
  {
  }

  public virtual void ApplyToObj(
    EditObj editObj,
    int screenX,
    int screenY,
    int pointer,
    int button)
  {
  }

  public virtual void ApplyToObj(EditObj editObj, int screenX, int screenY, int pointer)
  {
  }

  public virtual void ApplyToObjects(int screenX, int screenY, int pointer, int button)
  {
    // With no childInLine there is nothing to apply to, so the tool does nothing.
    if (MidGame.editorLevelObj.objList.childInLine == null)
      return;
    this.ApplyToObj(MidGame.editorLevelObj.objList.childInLine, screenX, screenY, pointer, button);
  }

  public virtual void ApplyToObjects(int screenX, int screenY, int pointer)
  {
    if (MidGame.editorLevelObj.objList.childInLine == null)
      return;
    this.ApplyToObj(MidGame.editorLevelObj.objList.childInLine, screenX, screenY, pointer);
  }

  public virtual bool touchUp(int screenX, int screenY, int pointer, int button) => false;

  public virtual bool touchDown(int screenX, int screenY, int pointer, int button) => false;

  public virtual bool touchDragged(int screenX, int screenY, int pointer)
  {
    this.ApplyToObjects(screenX, screenY, pointer);
    return false;
  }
}
