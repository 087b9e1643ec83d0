/*
 * A 32-unit collision block that can be tied to another game object. Barf hits on the block are
 * passed to ownerObj, and when followOwnerPos is set, Update moves the block onto the owner each
 * frame and rebuilds its collision shape. LaunchObj registers a new block with the current level
 * and launches it only if the level takes it. Launch clears any owner, so callers set ownerObj and
 * followOwnerPos after it returns. StaticLoad must run first, because Launch builds its animation
 * from the shared sprite set.
 */
using System;
using System.IO;

public sealed class WallCollisionBlockAttach : WallCollisionBlock
{
    private static SpriteAnimationSet spriteAnimSet = null;
    public PigGameObj ownerObj;
    public bool followOwnerPos=false;

    public WallCollisionBlockAttach()
        : base()
    {
        useStaticRendering = true;
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 16;
        hitHeightHalf = 16;
        classType = EditObj.COLLISION_BLOCK_ATTACH_CLASS;
        worldType = WORLD_TYPE_GENERAL;
        collFlags = EditObj.COLLIDES | EditObj.COLLIDES_BALL | EditObj.COLLIDES_ENVIRO;
        classType = EditObj.COLLISION_BLOCK_CLASS;
    }

    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, 32, 32);

            int size = 32;

            spriteAnimSet.InitAnimData(ANIMS_HORIZ, true, new Point(800, 10 * size), 4, size, size);
        }
    }

    public override void LoadContent()
    {
        base.LoadContent();
    }

    public void Launch(Vec2 spawnPos, float newAngle)
    {
        Spawn();

        currentAnimation = spriteAnimSet.NewAnimation(ANIMS_HORIZ, animTimePerFrame, playSpeed);
        RandomizeAnimFrame();

        pos.set(spawnPos);
        angle = newAngle;
        // Negative scale is made positive so the half extents computed in FindCollAtPos are never
        // negative.
        scale.x = (float)Math.Abs(scale.x);
        scale.y = (float)Math.Abs(scale.y);

        followOwnerPos = false;
        ownerObj = null;

        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(
            0,
            false,
            origin,
            0,
            pos,
            angle,
            scale,
            color);

        FindCollAtPos();
    }

    /// <summary>
    /// Puts the collision rect and its extent points around pos, at the block's scale and angle.
    /// </summary>
    private void FindCollAtPos()
    {
        // Each half extent is half of hitWidthHalf times scale: at scale 2 and hitWidthHalf 16
        // this gives 0.5 * 2 * 16 = 16. The rect here takes no angle; only the extent points below
        // are rotated.
        collRect.FindCollRect(
            pos.x,
            pos.y,
            0.5f * scale.x * hitWidthHalf,
            0.5f * scale.y * hitHeightHalf);

        CollHelp.GetRectPoints(
            pos,
            0.5f * scale.x * hitWidthHalf,
            0.5f * scale.y * hitHeightHalf,
            MathHelp.toRadians(angle),
            collRect.extentPts);
    }

    public static WallCollisionBlockAttach LaunchObj(Vec2 spawnPos, float newAngle)
    {
        WallCollisionBlockAttach collBlock = new WallCollisionBlockAttach();
        collBlock.LoadContent();

        // A negative result from GetNewWallObj means the level did not take the block, so it is
        // never launched and null is returned.
        if (MidGame.CurrentLevel().GetNewWallObj(collBlock) >= 0)
        {
            collBlock.Launch(spawnPos, newAngle);
            return collBlock;
        }
        return null;
    }
    public static WallCollisionBlockAttach LaunchObj(StringReader scanner, bool verbose)
    {
        WallCollisionBlockAttach collBlock = new WallCollisionBlockAttach();
        collBlock.LoadContent();

        if (MidGame.CurrentLevel().GetNewWallObj(collBlock) >= 0)
        {
            // LoadLevelData fills pos and angle, which Launch then reuses as its spawn values.
            collBlock.LoadLevelData(scanner, verbose);
            collBlock.Launch(collBlock.pos, collBlock.angle);
            return collBlock;
        }
        return null;
    }

    public override void SetDeleted()
    {
        // Dropping the owner link stops BarfedOn forwarding and Update following before the base
        // deletion runs.
        if (ownerObj != null)
        {
            ownerObj = null;
        }
        base.SetDeleted();
    }

    /// <summary>
    /// Passes barf hits to ownerObj; a block with no owner ignores them.
    /// </summary>
    public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
    {
        if (ownerObj != null)
        {
            ownerObj.BarfedOn(hitNormal, hitPos, barfingObj, playerBarfer);
        }
    }

    public override void Update(FrameTime frameTime)
    {
        // Only position is copied from the owner; angle and scale stay as launched.
        if ((ownerObj != null) && (followOwnerPos))
        {
            pos.set(ownerObj.pos);
            FindCollAtPos();
        }
    }
}
