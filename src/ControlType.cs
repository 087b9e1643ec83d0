/// <summary>
/// Control type ids held in MidGame.controlTypePlayer and MenuBase.lastControlType, under the
/// names the menus and the control code use; the values are MenuBase's CONTROL_TYPE_* ids.
/// </summary>
public static class ControlType
{
	public const int Touch = MenuBase.CONTROL_TYPE_MOUSE_TOUCH;
	public const int Keyboard = MenuBase.CONTROL_TYPE_KEYBOARD;
	public const int KEYBOARD = MenuBase.CONTROL_TYPE_KEYBOARD;
	public const int Mouse = MenuBase.CONTROL_TYPE_KEYBOARD_AND_MOUSE;
	public const int Joystick = MenuBase.CONTROL_TYPE_PAD1;
	public const int CONTROLLER_0 = MenuBase.CONTROL_TYPE_PAD1;
	public const int CONTROLLER_7 = MenuBase.CONTROL_TYPE_PAD8;
}
