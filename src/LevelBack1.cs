/*
 * Background variant that adds nothing: both constructors forward unchanged to LevelBack.
 */
using UnityEngine;
public sealed class LevelBack1 : LevelBack
{
	public LevelBack1(string resourceId)
		: base(resourceId)
	{
	}

	public LevelBack1(string resourceId, int startFrameX, int startFrameY, int frameWidth, int frameHeight)
		: base(resourceId, startFrameX, startFrameY, frameWidth, frameHeight)
	{
	}
}
