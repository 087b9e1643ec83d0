/*
 * Solid metal wall tile whose shape index picks both its top sprite and a taller 32x64 under
 * sprite drawn by DrawUnder. Unlike the pooled walls, each LaunchObj builds a new instance, runs
 * LoadContent and registers it with the current level before Launch; when the level refuses it,
 * null is returned. StaticLoad builds the shared sprite set once, and the static nextAnimFrame
 * staggers starting frames across launches.
 */
using System.IO;

public sealed class WallMetal : WallBlock
{
    /// <summary>
    /// Hit half-extents start at 16, and LoadContent doubles them to 32 once scale is 2;
    /// cellHeightUnder is 96.
    /// </summary>
    public WallMetal()
    {
        useStaticRendering = true;
        cellWidth = 32;
        cellHeight = 32;
        cellHeightUnder = 96f;
        hitWidthHalf = 16f;
        hitHeightHalf = 16f;
        worldType = 1;
        collFlags = 7;
    }

    public static void StaticLoad()
    {
        // Animations 0 and 6 span four frames, and 1-5 and 9-13 one frame each. Indices 20-23 take
        // an extra 32x64 size and serve as the under sprites chosen in Launch. CycleAnim skips any
        // index whose entry is null.
        if (spriteAnimSet == null)
        {
            int wid = 32;
            int hei = 32;
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, wid, hei);
            spriteAnimSet.InitAnimData(ANIMS_SPIKES, false, wid, hei, new Point(0, 0), 4);
            spriteAnimSet.InitAnimData(1, true, wid, hei, new Point(4, 0), 1);
            spriteAnimSet.InitAnimData(2, true, wid, hei, new Point(5, 0), 1);
            spriteAnimSet.InitAnimData(3, true, wid, hei, new Point(6, 0), 1);
            spriteAnimSet.InitAnimData(4, true, wid, hei, new Point(7, 0), 1);
            spriteAnimSet.InitAnimData(5, true, wid, hei, new Point(8, 0), 1);
            spriteAnimSet.InitAnimData(ANIMS_ALL_SPIKES, true, wid, hei, new Point(0, 1), 4);
            spriteAnimSet.InitAnimData(9, true, wid, hei, new Point(0, 9), 1);
            spriteAnimSet.InitAnimData(10, true, wid, hei, new Point(1, 9), 1);
            spriteAnimSet.InitAnimData(11, true, wid, hei, new Point(2, 9), 1);
            spriteAnimSet.InitAnimData(12, true, wid, hei, new Point(3, 9), 1);
            spriteAnimSet.InitAnimData(13, true, wid, hei, new Point(4, 9), 1);
            spriteAnimSet.InitAnimData(20, true, wid, hei, 32, 64, new Point(6, 9), 1);
            spriteAnimSet.InitAnimData(21, true, wid, hei, 32, 64, new Point(7, 9), 1);
            spriteAnimSet.InitAnimData(22, true, wid, hei, 32, 64, new Point(8, 9), 1);
            spriteAnimSet.InitAnimData(23, true, wid, hei, 32, 64, new Point(9, 9), 1);
        }
    }

    public override void LoadContent()
    {
        pos.x = 800f;
        pos.y = 800f;
        scale.set(2f);
        origin.set(0.5f);
        hitHeightHalf = 16f;
        hitWidthHalf = 16f;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    /// <summary>
    /// The shared frame counter wraps before it is used, so it stays in range even after a shape
    /// with more frames. After three launches of shape 0 (4 frames) it is 3, and a shape-1 launch
    /// (1 frame) resets it to 0.
    /// </summary>
    public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        Spawn();
        shapeType = newShapeType;
        pos.set(spawnPos);
        angle = newAngle;
        currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
        if (nextAnimFrame >= currentAnimation.NumFrames())
        {
            nextAnimFrame = 0;
        }
        SetAnimFrame(nextAnimFrame);
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
        nextAnimFrame++;
        // Each shape maps to one of the under animations 20-23. Shapes 6, 7, 8, 12 and any
        // unlisted value fall to the default, 20.
        switch (shapeType)
        {
            case 0:
                currentAnimationUnder = spriteAnimSet.NewAnimation(20, animTimePerFrame, playSpeed);
                break;
            case 1:
                currentAnimationUnder = spriteAnimSet.NewAnimation(22, animTimePerFrame, playSpeed);
                break;
            case 2:
                currentAnimationUnder = spriteAnimSet.NewAnimation(21, animTimePerFrame, playSpeed);
                break;
            case 3:
                currentAnimationUnder = spriteAnimSet.NewAnimation(21, animTimePerFrame, playSpeed);
                break;
            case 4:
                currentAnimationUnder = spriteAnimSet.NewAnimation(22, animTimePerFrame, playSpeed);
                break;
            case 5:
                currentAnimationUnder = spriteAnimSet.NewAnimation(23, animTimePerFrame, playSpeed);
                break;
            case 6:
            case 7:
            case 8:
            default:
                currentAnimationUnder = spriteAnimSet.NewAnimation(20, animTimePerFrame, playSpeed);
                break;
            case 9:
                currentAnimationUnder = spriteAnimSet.NewAnimation(21, animTimePerFrame, playSpeed);
                break;
            case 10:
                currentAnimationUnder = spriteAnimSet.NewAnimation(23, animTimePerFrame, playSpeed);
                break;
            case 11:
                currentAnimationUnder = spriteAnimSet.NewAnimation(22, animTimePerFrame, playSpeed);
                break;
            case 13:
                currentAnimationUnder = spriteAnimSet.NewAnimation(23, animTimePerFrame, playSpeed);
                break;
        }
        // The under animation must exist before SetupAnimUnder runs. Collision is a 64x64 box
        // around spawnPos.
        SetupAnimUnder();
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }

    /// <summary>
    /// The shape comes from the loadAnimIndex read by LoadLevelData, and Launch receives the loaded
    /// position and angle.
    /// </summary>
    public static WallMetal LaunchObj(StringReader scanner, bool verbose)
    {
        WallMetal wallMetalNew = new WallMetal();
        wallMetalNew.LoadContent();
        if (MidGame.CurrentLevel().GetNewWallObj(wallMetalNew) >= 0)
        {
            wallMetalNew.LoadLevelData(scanner, verbose);
            wallMetalNew.Launch(wallMetalNew.pos, wallMetalNew.angle, wallMetalNew.loadAnimIndex);
            return wallMetalNew;
        }
        return null;
    }

    /// <summary>
    /// Same as the loading variant, but takes the position, angle and shape directly. Failure only
    /// returns null, with no CouldntGetNewObj report.
    /// </summary>
    public static WallMetal LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        WallMetal theSpring = new WallMetal();
        theSpring.LoadContent();
        if (MidGame.CurrentLevel().GetNewWallObj(theSpring) >= 0)
        {
            theSpring.Launch(spawnPos, newAngle, newShapeType);
            return theSpring;
        }
        return null;
    }

    /// <summary>
    /// Steps dir through indices 0..13 with wraparound, skipping null entries, and gives up after
    /// 14 tries. From 5 with dir 1 the next is 6; from 13 it wraps to 0, and from 0 with dir -1 it
    /// wraps to 13. The returned index is the last one examined, even when nothing was found.
    /// </summary>
    public override int CycleAnim(int dir)
    {
        int curAnimIndex = currentAnimation.AnimIndex();
        int animCount = 0;
        bool spriteFound = false;
        while (!spriteFound && animCount < 14)
        {
            curAnimIndex += dir;
            if (curAnimIndex >= 14)
            {
                curAnimIndex = 0;
            }
            else if (curAnimIndex < 0)
            {
                curAnimIndex = 13;
            }
            if (spriteAnimSet.animations[curAnimIndex] != null)
            {
                spriteFound = true;
                PlayAnim(curAnimIndex, currentAnimation.GetPlaySpeed());
            }
            animCount++;
        }
        return curAnimIndex;
    }

    public override void DrawUnder()
    {
        DoDrawUnder();
    }

    private const int ANIMS_SPIKES = 0;

    private const int ANIMS_ALL_SPIKES = 6;

    /// <summary>
    /// Starting-frame counter shared across all WallMetal launches.
    /// </summary>
    private static int nextAnimFrame;

    private int shapeType;

    public float playSpeed = 0.5f;

    private static SpriteAnimationSet spriteAnimSet = null;
}
