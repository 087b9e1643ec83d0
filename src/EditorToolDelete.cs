/// <summary>
/// Inherits every base behaviour, so touches alone do nothing.
/// </summary>
public sealed class EditorToolDelete : EditorToolBase
{
}
