using System;

namespace JamTemplate
{
	/// <summary>
	/// Tile grid of the sprite sheets: one tile is half of PigGameObj.blockSizeDouble.
	/// </summary>
	public static class TileMapHelp
	{
		public const int TILE_SIZE = 32;
	}
}
