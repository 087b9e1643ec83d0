/*
 * Declares a HudSprite subclass whose two constructors pass the resource id and optional frame
 * layout to the base.
 */
using UnityEngine;

public class SpriteButtonObj : HudSprite
{
    public SpriteButtonObj(string resourceId) 
        : base(resourceId)
    {
    }

    public SpriteButtonObj(string resourceId, int startFrameX, int startFrameY, int frameWidth, int frameHeight)
        : base(resourceId, startFrameX, startFrameY, frameWidth, frameHeight)
    {
    }
}
