/// <summary>
/// A static 32x32 wall tile drawn from row 2 of the shared level-object sheet, with a separate
/// "under" animation picked by shape. StaticLoad fills the animation set shared by all instances
/// and must run before any Launch, which reads it. Each LaunchObj overload builds an instance, lets
/// LoadContent scale it, and claims a wall slot in the current level. Only if the slot is granted
/// does it call Launch, optionally after reading position, angle and shape from level data. Launch
/// picks the shape's animation, staggers its start frame with a static counter, chooses the
/// matching under-layer animation and builds an unrotated collision box.
/// </summary>
public sealed class WallAirport : WallBlock
{
    private static SpriteAnimationSet spriteAnimSet = null;
    /// <summary>
    /// Shared start-frame counter: each Launch starts its animation on this frame and then advances
    /// it, wrapping to 0 at the frame count, so a 3-frame animation gives launches frames 0, 1, 2,
    /// 0.
    /// </summary>
    private static int nextAnimFrame = 0;
    private int shapeType = 0;
    /// <summary>
    /// Equals 1/24.
    /// </summary>
    public float playSpeed = 0.041666668F;

    public WallAirport()
    {
        useStaticRendering = true;
        animEditorCycleMax = animUpMax;
        cellWidth = 32;
        cellHeight = 32;
        cellHeightUnder = 32;
        hitWidthHalf = 16F;
        hitHeightHalf = 16F;
        collFlags = (3 | 4);
    }

    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            int cw = 32;
            int ch = 32;
            spriteAnimSet = new SpriteAnimationSet(DataBank.DATA_PATH + "levelobjs.png", 24, cw, ch);
            int row = 2;
            // Each shape index maps to one column of row 2. Indices 4 and 3 sit at columns 19 and
            // 20, so index order and column order differ there. Indices 20 to 23 are the
            // under-layer animations that Launch chooses between.
            spriteAnimSet.InitAnimData(0, true, cw, ch, new Point(16, row));
            spriteAnimSet.InitAnimData(1, true, cw, ch, new Point(17, row));
            spriteAnimSet.InitAnimData(2, true, cw, ch, new Point(18, row));
            spriteAnimSet.InitAnimData(4, true, cw, ch, new Point(19, row));
            spriteAnimSet.InitAnimData(3, true, cw, ch, new Point(20, row));
            spriteAnimSet.InitAnimData(5, true, cw, ch, new Point(21, row));
            spriteAnimSet.InitAnimData(9, true, cw, ch, new Point(22, row));
            spriteAnimSet.InitAnimData(10, true, cw, ch, new Point(23, row));
            spriteAnimSet.InitAnimData(11, true, cw, ch, new Point(24, row));
            spriteAnimSet.InitAnimData(12, true, cw, ch, new Point(25, row));
            spriteAnimSet.InitAnimData(13, true, cw, ch, new Point(26, row));
            spriteAnimSet.InitAnimData(20, true, cw, ch, new Point(27, row));
            spriteAnimSet.InitAnimData(21, true, cw, ch, new Point(28, row));
            spriteAnimSet.InitAnimData(22, true, cw, ch, new Point(29, row));
            spriteAnimSet.InitAnimData(23, true, cw, ch, new Point(30, row));
        }
    }

    public override void LoadContent()
    {
        // Placeholder position, overwritten by Launch.
        pos.x = 800F;
        pos.y = 800F;
        scale.set(2F);
        origin.set(0.5F);
        hitWidthHalf = 16F;
        hitHeightHalf = 16F;
        // Both half-sizes are multiplied by scale.x, so with scale 2 each becomes 32. A different
        // scale.y would not change the height.
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        Spawn();
        shapeType = newShapeType;
        PlayAnim(shapeType, playSpeed);
        pos.set(spawnPos);
        angle = newAngle;
        // Replaces the animation that PlayAnim set on the line above, then sets its frame from the
        // shared counter before the counter moves on.
        currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;
        if (nextAnimFrame >= currentAnimation.NumFrames())
        {
            nextAnimFrame = 0;
        }
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
        // Groups shapes by under-layer animation. Shapes 2, 3 and 9 use 21; 1, 4 and 11 use 22; 5,
        // 10 and 13 use 23. Every other value, such as 0 or 12, falls to 20.
        switch (shapeType)
        {
            case 2: case 3: case 9:
                currentAnimationUnder = spriteAnimSet.NewAnimation(21, animTimePerFrame, playSpeed);
                break;
            case 1: case 4: case 11:
                currentAnimationUnder = spriteAnimSet.NewAnimation(22, animTimePerFrame, playSpeed);
                break;
            case 5: case 10: case 13:
                currentAnimationUnder = spriteAnimSet.NewAnimation(23, animTimePerFrame, playSpeed);
                break;
            default:
                currentAnimationUnder = spriteAnimSet.NewAnimation(20, animTimePerFrame, playSpeed);
                break;
        }
        // Must come after currentAnimationUnder is assigned.
        SetupAnimUnder();
        // No angle is passed, so the collision box stays axis-aligned whatever the tile's angle.
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }

    public override void DrawUnder()
    {
        DoDrawUnder();
    }

    /// <summary>
    /// Level-load path. LoadLevelData fills pos, angle and loadAnimIndex, which Launch then takes
    /// as its arguments. If no wall slot is granted, null is returned and nothing is read from the
    /// scanner.
    /// </summary>
    public static WallAirport LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        WallAirport wbObj = new WallAirport();
        wbObj.LoadContent();
        if (MidGame.CurrentLevel().GetNewWallObj(wbObj) >= 0)
        {
            wbObj.LoadLevelData(scanner, verbose);
            wbObj.Launch(wbObj.pos, wbObj.angle, wbObj.loadAnimIndex);
            return wbObj;
        }
        return null;
    }

    /// <summary>
    /// Runtime path. Returns null when the level has no free wall slot.
    /// </summary>
    public static WallAirport LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        WallAirport wbObj = new WallAirport();
        wbObj.LoadContent();
        if (MidGame.CurrentLevel().GetNewWallObj(wbObj) >= 0)
        {
            wbObj.Launch(spawnPos, newAngle, newShapeType);
            return wbObj;
        }
        return null;
    }
}
