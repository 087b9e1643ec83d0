/// <summary>
/// Clears showsOnCursor; every touch handler is inherited unchanged.
/// </summary>
public sealed class EditorToolDrawMenus : EditorToolBase
{
  public EditorToolDrawMenus() => this.showsOnCursor = false;
}
