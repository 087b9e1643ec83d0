/*
 * Places a fixed wall tile that draws one chosen shape sprite over a matching underlay sprite and
 * gets a box collision rectangle. StaticLoad must have filled the shared sprite set before any
 * Launch, because Launch pulls both animations from it. Either LaunchObj builds the block,
 * registers it with the current level and, for the level-file overload, reads its saved data. It
 * then calls Launch, which applies the shape, frame, underlay and collision box.
 */
using UnityEngine;

public sealed class WallTubeStation : WallBlock
{
    public WallTubeStation()
    {
        useStaticRendering = true;
        animEditorCycleMax = animUpMax;
        cellWidth = 32;
        cellHeight = 32;
        cellHeightUnder = 64.0f;

        hitWidthHalf = 16.0f;
        hitHeightHalf = 16.0f;

        worldType = 2;
        collFlags = 7;
    }

    /// <summary>
    /// Shared by every tube station. Each Launch takes the current value as its start frame and
    /// then advances it, wrapping at the animation's frame count, so that successive blocks start
    /// on different frames.
    /// </summary>
    private static int nextAnimFrame = 0;
    private int shapeType;

    private static SpriteAnimationSet spriteAnimSet = null;

    public static void StaticLoad()
    {
        // The guard makes repeated calls do nothing once the sheet is built.
        if(spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
            int w = 32;
            int h = 32;
            int row = 2;
            spriteAnimSet.InitAnimData(0, true, w, h, new Point(16, row), 1);
            spriteAnimSet.InitAnimData(1, true, w, h, new Point(17, row), 1);
            spriteAnimSet.InitAnimData(2, true, w, h, new Point(18, row), 1);

            // Shape indices map to cells on row 2, columns 16 to 26. Indices 20 to 23 (columns 27
            // to 30) are the underlay animations that Launch picks from.
            spriteAnimSet.InitAnimData(4, true, w, h, new Point(19, row), 1);
            spriteAnimSet.InitAnimData(3, true, w, h, new Point(20, row), 1);
            spriteAnimSet.InitAnimData(5, true, w, h, new Point(21, row), 1);

            spriteAnimSet.InitAnimData(9, true, w, h, new Point(22, row), 1);
            spriteAnimSet.InitAnimData(10, true, w, h, new Point(23, row), 1);
            spriteAnimSet.InitAnimData(11, true, w, h, new Point(24, row), 1);
            spriteAnimSet.InitAnimData(12, true, w, h, new Point(25, row), 1);
            spriteAnimSet.InitAnimData(13, true, w, h, new Point(26, row), 1);

            spriteAnimSet.InitAnimData(20, true, w, h, new Point(27, row), 1);
            spriteAnimSet.InitAnimData(21, true, w, h, new Point(28, row), 1);
            spriteAnimSet.InitAnimData(22, true, w, h, new Point(29, row), 1);
            spriteAnimSet.InitAnimData(23, true, w, h, new Point(30, row), 1);
        }
    }

    public override void LoadContent()
    {
        pos.x = 800.0f;
        pos.y = 800.0f;

        scale.set(2.0f);
        origin.set(0.5f);

        // The half-sizes are rescaled from the base 16 by scale.x (2), giving 32, so the hit box
        // is 64 by 64. Both axes use scale.x.
        hitWidthHalf = 16.0f;
        hitHeightHalf = 16.0f;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    public float playSpeed = 1.0f / 24.0f;

    public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        Spawn();

        shapeType = newShapeType;
        // The shape type is used directly as the animation index, so it must be one of the indices
        // StaticLoad set up.
        currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);

        pos.set(spawnPos);
        angle = newAngle;

        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;
        if (nextAnimFrame >= currentAnimation.NumFrames())
            nextAnimFrame = 0;

        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);

        // Groups shapes by underlay. Shapes 2, 3 and 9 use 21; shapes 1, 4 and 11 use 22; shapes
        // 5, 10 and 13 use 23; anything else, such as 0 or 12, uses 20. For example, shape 10 gets
        // underlay 23.
        switch (shapeType)
        {
            case 2:
            case 3:
            case 9:
                currentAnimationUnder = spriteAnimSet.NewAnimation(21, animTimePerFrame, playSpeed);
                break;

            case 1:
            case 4:
            case 11:
                currentAnimationUnder = spriteAnimSet.NewAnimation(22, animTimePerFrame, playSpeed);
                break;

            case 5:
            case 10:
            case 13:
                currentAnimationUnder = spriteAnimSet.NewAnimation(23, animTimePerFrame, playSpeed);
                break;

            default:
                currentAnimationUnder = spriteAnimSet.NewAnimation(20, animTimePerFrame, playSpeed);
                break;
        }
        SetupAnimUnder();

        // Centers the box on the spawn point with the scaled half-sizes. A spawn at (800, 800)
        // spans 768 to 832 on both axes.
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();

    }
    public static WallTubeStation LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        WallTubeStation newBlock = new WallTubeStation();
        newBlock.LoadContent();
        // Returns null when the level has no free wall slot, before any level data is read.
        if (MidGame.CurrentLevel().GetNewWallObj(newBlock) < 0)
            return null;
        newBlock.LoadLevelData(scanner, verbose);

        // The shape comes from loadAnimIndex after LoadLevelData has run.
        newBlock.Launch(newBlock.pos, newBlock.angle, newBlock.loadAnimIndex);
        return newBlock;
    }
    public static WallTubeStation LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        WallTubeStation newBlock = new WallTubeStation();
        newBlock.LoadContent();
        if (MidGame.CurrentLevel().GetNewWallObj(newBlock) < 0)
            return null;

        newBlock.Launch(spawnPos, newAngle, newShapeType);
        return newBlock;
    }

    public override void DrawUnder()
    {
        DoDrawUnder();
    }

}
