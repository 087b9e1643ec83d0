using System;

/// <summary>
/// Render state names used by the button drawing code.
/// </summary>
public static class StateManager
{
	public static class BlendMode
	{
		// Ordinary alpha blending, the same render mode as Blending.NORMAL.
		public const int MIX = Blending.NORMAL;
	}
}
