/*
 * Places a collision-only wall block. It registers in the level's wall list and sets a collision
 * rectangle rotated by its angle and sized from its scale. Its update, shadow and under-draw steps
 * are empty, and its single sprite appears only in the editor or while debug drawing is on.
 */
using UnityEngine;

public class WallCollisionBlock : WallBlock
{
    static SpriteAnimationSet spriteAnimSet = null;

	public static int STATE_IDLE = 0;

	const float bouncedTime = 1000;

	const float bouncedPlaySpeed = 2;

	bool tempBool;

    public float playSpeed = 1f/24;
    float alphaMod = 1;

    static int nextAnimFrame =0;
    /// <summary>
    /// Launch counter shared by all blocks: each Launch starts the block's state time 80 later than
    /// the one before, so blocks get 0, 80, 160 and so on.
    /// </summary>
    static float cStateTimeStart = 0;

    static float defaultScale = 2;
    
    public WallCollisionBlock() : base()
    {
        useStaticRendering = true;
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 16;
        hitHeightHalf = 16;

        collFlags = 7;

        classType = 204;

        layerType = PigGameObj.LAYER_TYPE.FLOOR_NEAR;
    }

    public static void StaticLoad()
    {
        if(spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);

            // Slot 10 holds one 32 by 32 frame taken from point (0, 64).
            spriteAnimSet.InitAnimData(10, true, new Point(0, 64), 1, 32, 32);
        }
    }

	
	public override void LoadContent()
	{
        pos.x = 32 * 25;
        pos.y = 32 * 25;

        scale.set(defaultScale, defaultScale);

        origin.set(.5f,.5f);

		hitWidthHalf = 16;
		hitHeightHalf = 16;

		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

    public void Launch( Vec2 spawnPos, float newAngle)
    {
        Spawn(); //get an index in WallController arrays...

        currentAnimation = spriteAnimSet.NewAnimation(10, animTimePerFrame, playSpeed);
        RandomizeAnimFrame();

        pos.set(spawnPos);
        angle = newAngle;

        // A negative scale from loaded data is made positive, so the collision box cannot get
        // negative extents.
        scale.set(Mathf.Abs(scale.x), Mathf.Abs(scale.y));

        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(INACTIVE_SPRITE, false, origin, 0, pos, angle, scale, color);
        
        // The collision half-size is half of scale times hitWidthHalf: with the default scale of 2
        // and hitWidthHalf of 32 it is 32, and a loaded scale of 4 makes it 64. The extent points
        // describe the same rectangle rotated by angle.
        collRect.FindCollRect(spawnPos.x, spawnPos.y, .5f * scale.x * hitWidthHalf, .5f * scale.y * hitHeightHalf);
        CollHelp.GetRectPoints(pos, .5f * scale.x * hitWidthHalf, .5f * scale.y * hitHeightHalf, MathHelp.toRadians(angle), collRect.extentPts);

        currentStateTime = cStateTimeStart;
        cStateTimeStart += 80;
    }
    
    public static WallCollisionBlock LaunchObj( Vec2 spawnPos, float newAngle )
    {
        WallCollisionBlock remoteDraw = new WallCollisionBlock();

        remoteDraw.LoadContent();

        if(MidGame.CurrentLevel().GetNewWallObj(remoteDraw) >= 0)
        {
            remoteDraw.Launch(spawnPos, newAngle);

            return remoteDraw;
        }

        return null;
    }

    /// <summary>
    /// Reads the saved position and angle before launching; it returns null if the level has no
    /// wall slot.
    /// </summary>
    public static WallCollisionBlock LaunchObj( System.IO.StringReader scanner, bool verbose )
    {
        WallCollisionBlock remoteDraw = new WallCollisionBlock();

        remoteDraw.LoadContent();

        if(MidGame.CurrentLevel().GetNewWallObj(remoteDraw) >= 0)
        {
            remoteDraw.LoadLevelData(scanner, verbose);

            remoteDraw.Launch(remoteDraw.pos, remoteDraw.angle);

            return remoteDraw;
        }

        return null;
    }

	public override void Update(FrameTime frameTime)
	{
	}

    public override void DrawUnder()
    {
    }

    public override void DrawShadow()
    {
    }

    /// <summary>
    /// Not drawn in normal play, only while debug drawing is active.
    /// </summary>
    public override void Draw()
    {
        if(MidGame.staticMidGame.debugDrawActive)
        {
            DrawSpriteAnimationCamera(INACTIVE_SPRITE, currentAnimation);
        }
    }

	public override void EditorDraw()
	{
        DrawSpriteAnimationCamera(INACTIVE_SPRITE, currentAnimation);
	}
}
