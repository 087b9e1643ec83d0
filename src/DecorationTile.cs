/*
 * Serves as the base for tile-style decorations, and the shared animation is stored in
 * currentAnimation. CycleAnim steps through that animation's indices in either direction, wrapping
 * at both ends and skipping indices that do not exist. Draw renders currentAnimation through the
 * camera.
 */
using UnityEngine;

public class DecorationTile : PigGameObj
{
    public const int ANIMS_IDLE1 = 0;

    public const int ANIMS_IDLE2 = 1;

    public const int ANIMS_IDLE3 = 2;

    public const int ANIMS_IDLE4 = 3;

    public const int ANIMS_IDLE5 = 4;

    public const int ANIMS_MAX = 21;

    protected int kq;

    public DecorationTile()
    {
    }

    /// <summary>
    /// The search tries at most AnimationCount indices. For example, with a count of 2, current
    /// index 1 and dir +1, the index wraps to 0 and is played if it exists. If no index exists,
    /// nothing is played and the last index tried is returned.
    /// </summary>
    public override int CycleAnim(int dir)
    {
        int animIndex = currentAnimation.AnimIndex();
        int tries = 0;
        for (bool found = false; !found && tries < currentAnimation.AnimationCount(); tries++)
        {
            animIndex += dir;
            if (animIndex >= currentAnimation.AnimationCount())
            {
                animIndex = 0;
            }
            else if (animIndex < 0)
            {
                animIndex = currentAnimation.AnimationCount() - 1;
            }
            if (currentAnimation.AnimationExists(animIndex))
            {
                found = true;
                PlayAnim(animIndex, currentAnimation.GetPlaySpeed());
            }
        }
        return animIndex;
    }

    public override void Draw()
    {
        DrawSpriteAnimationCamera(0, currentAnimation);
    }
}
