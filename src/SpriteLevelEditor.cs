/// <summary>
/// Object kinds of the level editor, as the special attribute that editor-placed objects carry.
/// </summary>
public static class SpriteLevelEditor
{
	public enum eObjTypes
	{
		// Held by the pig and never eaten, like the other capture-only balls (Player.EatThisBall).
		BOARD_PUZZLE_BALLS = 43
	}
}
