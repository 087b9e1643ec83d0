// Stands in for the 2D sprite toolkit's tile map runtime namespace, which the game names in a using
// directive only.
namespace tk2dRuntime.TileMap
{
	public static class BuilderUtil
	{
	}
}
