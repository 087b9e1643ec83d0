using System;

/// <summary>
/// Gamepad button numbers that menus receive in controllerButtonDown.
/// </summary>
public class GameInput
{
	public enum buttonType
	{
		A,
		B,
		X,
		Y,
		L1,
		R1,
		L2,
		R2,
		L3,
		R3,
		ST,
		SEL
	}
}
