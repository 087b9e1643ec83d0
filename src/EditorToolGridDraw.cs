/// <summary>
/// Clears showsOnCursor; touch handling is inherited unchanged.
/// </summary>
public sealed class EditorToolGridDraw : EditorToolBase
{
  public EditorToolGridDraw() => this.showsOnCursor = false;
}
