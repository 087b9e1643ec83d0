using System;

/// <summary>
/// Look settings passed as the colour argument of a game button.
/// </summary>
public static class ButtonLayoutBox
{
	public static class GameButtonSetting
	{
		// A plain text link button.
		public const int LINK = 1;
	}
}
