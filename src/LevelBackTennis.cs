/*
 * Background variant with no additions; both constructors simply forward to LevelBack.
 */
using UnityEngine;
public sealed class LevelBackTennis : LevelBack
{
	public LevelBackTennis(string resourceId)
		: base(resourceId)
	{
	}

	public LevelBackTennis(string resourceId, int startFrameX, int startFrameY, int frameWidth, int frameHeight)
		: base(resourceId, startFrameX, startFrameY, frameWidth, frameHeight)
	{
	}
}
