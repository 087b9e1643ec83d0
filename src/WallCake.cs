/*
 * Builds a cake-textured wall tile. StaticLoad fills a shared sprite set with top pieces and four
 * side pieces, and LaunchObj registers a tile in the level's wall list before Launch gives it a
 * shape. The shape number is used directly as the animation index, and a switch maps it to one of
 * the side pieces, which DrawUnder draws under the tile. A static frame counter gives tiles
 * launched one after another different starting frames.
 */
using UnityEngine;

public sealed class WallCake : WallBlock
{
    static SpriteAnimationSet spriteAnimSet = null;
    // the cake set holds the wall anims at WallBlock's own indices
    const int ANIMINDEX_WALL_CAKE = ANIMS_HORIZ;
    public float playSpeed = 1f/24;
    /// <summary>
    /// Shared by all cakes: each Launch takes the next frame, and the counter wraps to 0 at the
    /// frame count of the animation just launched.
    /// </summary>
    static int nextAnimFrame = 0;

    int shapeType;

    public WallCake() : base()
    {
        useStaticRendering = true;
        animEditorCycleMax = animUpMax;

        cellWidth = 32;
        cellHeight = 32;
        cellHeightUnder = 64;

        hitWidthHalf = 16;
        hitHeightHalf = 16;

        worldType = 3;

        collFlags = 7;
    }

    public static void StaticLoad()
    {
        if(spriteAnimSet == null)
        {
            // 24 slots of 32-pixel cells from the level-object sheet. All the pieces sit on row 0,
            // at source positions 16 through 30, one frame each.
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);

            int dataWidth = 32;
            int dataHeight = 32;
            int y = 0;
            
            spriteAnimSet.InitAnimData(ANIMINDEX_WALL_CAKE, true, dataWidth, dataHeight, new Point(16, y), 1);
            spriteAnimSet.InitAnimData(ANIMINDEX_WALL_CAKE + 1, true, dataWidth, dataHeight, new Point(17, y), 1);
            spriteAnimSet.InitAnimData(ANIMINDEX_WALL_CAKE + 2, true, dataWidth, dataHeight, new Point(18, y), 1);
            // Offsets 4 and 3 are loaded in swapped order, so +4 takes position 19 and +3 takes
            // position 20.
            spriteAnimSet.InitAnimData(ANIMINDEX_WALL_CAKE + 4, true, dataWidth, dataHeight, new Point(19, y), 1);
            spriteAnimSet.InitAnimData(ANIMINDEX_WALL_CAKE + 3, true, dataWidth, dataHeight, new Point(20, y), 1);
            spriteAnimSet.InitAnimData(ANIMINDEX_WALL_CAKE + 5, true, dataWidth, dataHeight, new Point(21, y), 1);

            spriteAnimSet.InitAnimData(ANIMINDEX_WALL_CAKE + 9, true, dataWidth, dataHeight, new Point(22, y), 1);
            spriteAnimSet.InitAnimData(ANIMINDEX_WALL_CAKE + 10, true, dataWidth, dataHeight, new Point(23, y), 1);
            spriteAnimSet.InitAnimData(ANIMINDEX_WALL_CAKE + 11, true, dataWidth, dataHeight, new Point(24, y), 1);
            spriteAnimSet.InitAnimData(ANIMINDEX_WALL_CAKE + 12, true, dataWidth, dataHeight, new Point(25, y), 1);
            spriteAnimSet.InitAnimData(ANIMINDEX_WALL_CAKE + 13, true, dataWidth, dataHeight, new Point(26, y), 1);

            //cake sides!!
            spriteAnimSet.InitAnimData(ANIMINDEX_WALL_CAKE + 20, true, dataWidth, dataHeight, new Point(27, y), 1);
            spriteAnimSet.InitAnimData(ANIMINDEX_WALL_CAKE + 21, true, dataWidth, dataHeight, new Point(28, y), 1);
            spriteAnimSet.InitAnimData(ANIMINDEX_WALL_CAKE + 22, true, dataWidth, dataHeight, new Point(29, y), 1);
            spriteAnimSet.InitAnimData(ANIMINDEX_WALL_CAKE + 23, true, dataWidth, dataHeight, new Point(30, y), 1);
        }
    }

	public override void LoadContent()
	{
        pos.x = 32 * 25;
        pos.y = 32 * 25;

        // Scale 2 doubles the 16-unit hit half-size to 32.
        scale.set(2, 2);

        origin.set(.5f,.5f);

		hitWidthHalf = 16;
		hitHeightHalf = 16;

		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

    public void Launch( Vec2 spawnPos, float newAngle, int newShapeType)
    {
        Spawn(); //get an index in WallController arrays...

        // shapeType must be a slot the set holds, because it is passed straight to NewAnimation.
        shapeType = newShapeType;

        currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);

        pos.set(spawnPos);
        angle = newAngle;

        // Set before the sprites are created. With a frame count of n, cakes launched one after
        // another start on frames 0, 1, ... n-1 and then 0 again.
        SetAnimFrame(nextAnimFrame);
        nextAnimFrame ++;

        if(nextAnimFrame >= currentAnimation.NumFrames())
        {
            nextAnimFrame = 0;
        }

        currentAnimation.CreateSprites(2);
        currentAnimation.SetupSprite(INACTIVE_SPRITE, false, origin, 0, pos, angle, scale, color);
        currentAnimation.SetupSprite(ACTIVE_SPRITE, false, origin, 0, pos, angle, scale, color);

        // Picks the side piece drawn under the tile: shapes 2, 3 and 9 use +21, shapes 1, 4 and 11
        // use +22, shapes 5, 10 and 13 use +23, and every other shape uses +20.
        switch(shapeType)
        {
            case 2:
            case 3:
            case 9:
                currentAnimationUnder = spriteAnimSet.NewAnimation(ANIMINDEX_WALL_CAKE + 21, animTimePerFrame, playSpeed);
                break;

            case 1:
            case 4:
            case 11:
                currentAnimationUnder = spriteAnimSet.NewAnimation(ANIMINDEX_WALL_CAKE + 22, animTimePerFrame, playSpeed);
                break;

            case 5:
            case 10:
            case 13:
                currentAnimationUnder = spriteAnimSet.NewAnimation(ANIMINDEX_WALL_CAKE + 23, animTimePerFrame, playSpeed);
                break;

            default:
                currentAnimationUnder = spriteAnimSet.NewAnimation(ANIMINDEX_WALL_CAKE + 20, animTimePerFrame, playSpeed);
                break;
        }
        SetupAnimUnder();

        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);

        //find extents (for quad comparison) after any changes to collRect!
        UpdateCollExtents();
    }
    
    /// <summary>
    /// Loads pos, angle and loadAnimIndex from the saved data, then launches with them; it returns
    /// null if the level has no wall slot.
    /// </summary>
    public static WallCake LaunchObj( System.IO.StringReader scanner, bool verbose )
    {
        WallCake remoteDraw = new WallCake();

        remoteDraw.LoadContent();

        if(MidGame.CurrentLevel().GetNewWallObj(remoteDraw) >= 0)
        {
            remoteDraw.LoadLevelData(scanner, verbose);

            remoteDraw.Launch(remoteDraw.pos, remoteDraw.angle, remoteDraw.loadAnimIndex);

            return remoteDraw;
        }

        return null;
    }

    public static WallCake LaunchObj( Vec2 spawnPos, float newAngle, int newShapeType)
    {
        WallCake remoteDraw = new WallCake();

        remoteDraw.LoadContent();

        if(MidGame.CurrentLevel().GetNewWallObj(remoteDraw) >= 0)
        {
            remoteDraw.Launch(spawnPos, newAngle, newShapeType);

            return remoteDraw;
        }

        return null;
    }
    
    /// <summary>
    /// Steps through indices 0..13 in direction dir, skipping empty slots, and plays the first
    /// filled one at the current speed. With a step of ±1 and no filled slot, the 14 tries end back
    /// at the starting index without playing anything.
    /// </summary>
    public override int CycleAnim(int dir)
    {
        int newIndex = currentAnimation.AnimIndex();
        int doEscape = 0;

        while(doEscape++ < 14)
        {
            newIndex += dir;

            if(newIndex >= 14)
            {
                newIndex = 0;
            }
            else if(newIndex < 0)
            {
                newIndex = 13;
            }

            if(spriteAnimSet.animations[newIndex] != null)
            {
                doEscape = 9999;
                PlayAnim(newIndex, currentAnimation.GetPlaySpeed());
            }
        }
        return newIndex;
    }

    public override void DrawUnder()
    {
        DoDrawUnder();
    }
}
