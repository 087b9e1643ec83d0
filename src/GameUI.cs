using System;

/// <summary>
/// Layout and timing values shared by the menus (positions relative to a menu's button manager,
/// times in the menus' state-clock units).
/// </summary>
public static class GameUI
{
	// State time a menu waits after a state change before it reads the gamepads.
	public const float SplitCamTransTime = 250f;

	public const float EditorScrollSliderOffsetX = 600f;

	public const float EditorScrollSliderStopY = 400f;

	public const float EditorScrollQuitY = 450f;
}
