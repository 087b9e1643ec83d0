using UnityEngine;

/// <summary>
/// Shared base type for level map objects.
/// </summary>
public class MapGameObj : AnimSpriteObj
{
	public MapGameObj()
	{
	}
}
