/// <summary>
/// Slots of EditorToolMenu.infoButton: slot 0 is the "Info" toggle that opens the panel which
/// InfoBoxNewObj fills for a newly selected object.
/// </summary>
public static class EditorInfoBox
{
	public const int NEW_OBJ_BOX = 0;
}
