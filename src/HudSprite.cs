/*
 * HUD icon quad whose constructors forward the resource id and an optional sheet cell rectangle to
 * QuadGameObj.
 */
using UnityEngine;

public class HudSprite : QuadGameObj
{
	protected static SpriteSheet sheetBack1 = null;

	public HudSprite(string resourceId) : base(resourceId)
	{
	}

	public HudSprite(string resourceId, int startFrameX, int startFrameY, int frameWidth, int frameHeight) : base(resourceId, startFrameX, startFrameY, frameWidth, frameHeight)
	{
	}
}
