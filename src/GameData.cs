/// <summary>
/// Empty sealed class with no fields or methods.
/// </summary>
public sealed class GameData
{
}
