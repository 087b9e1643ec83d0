using UnityEngine;

/// <summary>
/// Shared base type for level map objects.
/// </summary>
public class MapGameObj : AnimSpriteObj
{
	//states of the map icons, following the state numbers of the clam or guard they belong to
	public const int STATE_HIDDEN = 0; //sleeping
	public const int STATE_APPEARING = 1; //waking up
	public const int STATE_RETURN = 2; //waiting
	public const int STATE_LIT = 3; //confront starting
	public const int STATE_GLOW = 5; //confronted
	public const int STATE_DISAPPEAR = 6; //confront finished

	public MapGameObj()
	{
	}
}
