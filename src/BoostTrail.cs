/// <summary>
/// Pooled, short-lived trail sprites tied to a player. StaticLoad builds a 64-slot pool and must
/// run before LaunchObj, which takes the first free instance. Launch sizes the sprite from the
/// parent player's scale. Each Update then shrinks it and fades its alpha linearly until its
/// lifetime passes and it deletes itself back into the pool.
/// </summary>
public sealed class BoostTrail : FxDecalsGeneral
{
    public const int            STATE_IDLE  = 0;
    public const int            STATE_DELETED = 10;
    public const int            ANIMS_IDLE  = 0;
    public const int            ANIMS_MAX   = 1;
    private static SpriteSheet  spriteSheet;
    private static SpriteAnimShared[] spriteAnimShared;
    public const int            objMax = 64;
    public static BoostTrail[]  objList;
    private static int          nextAnimFrame;
    private Vec2                oldPos;
    private Player              parentPlayer;
    private static float        spinSpeed       = 0.01f;
    public float                playSpeed       = 1f;
    private Vec2                forwardVec;
    private static float        lifetimeMax     = 1000f;
    private float               lifetime        = 1000f;
    private static float        startAlpha      = 0.5f;
    private static float        endAlpha;
    private static float        scaleMod        = 0.25f;
    /// <summary>
    /// Per-step scale change, recomputed in Launch from the starting scale and lifetime.
    /// </summary>
    private float               scaleSpeed      = -0.0005f;

    public BoostTrail()
    {
        oldPos      = new Vec2(0f);
        forwardVec  = new Vec2(0f);
        anims       = new SpriteAnim[1];
        spriteAnimShared = new SpriteAnimShared[1];
        cellWidth   = 128;
        cellHeight  = cellWidth;
        currentState= STATE_IDLE;
    }

    public override void SetState(int newState)
    {
        currentState        = newState;
        currentStateTime    = 0f;
        PlayAnim(0, playSpeed);
    }

    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/playerbody.png");
        }
        // The pool is built once, but every call marks all 64 instances deleted, freeing any live
        // trails.
        if (objList == null)
        {
            objList = new BoostTrail[objMax];
            for (int i = 0; i < objList.Length; i++)
            {
                objList[i] = new BoostTrail();
                objList[i].LoadContent();
            }
        }
        for (int j = 0; j < objList.Length; j++)
        {
            objList[j].SetDeleted();
        }
    }

    public override void LoadContent()
    {
        CollOn(false);
        int     gridEnd         = 4;
        InitAnim(0, true, gridEnd, gridEnd, new Point(0, 0), 1);
        PlayAnim(0, playSpeed);
        pos.x   = 600f;
        pos.y   = 600f;
        scale.set(Player.minScale);
        origin.set(0.5f);
    }

    /// <summary>
    /// Uses lifetimeMax of 1000. Both overloads return null when all 64 instances are in use.
    /// </summary>
    public static BoostTrail LaunchObj(float spawnPosX, float spawnPosY, float newAngle, Player newParentPig)
    {
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted())
            {
                objList[i].Launch(spawnPosX, spawnPosY, newAngle, newParentPig, lifetimeMax);
                return objList[i];
            }
        }
        return null;
    }

    public static BoostTrail LaunchObj(float spawnPosX, float spawnPosY, float newAngle, Player newParentPig, float newLifetime)
    {
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted())
            {
                objList[i].Launch(spawnPosX, spawnPosY, newAngle, newParentPig, newLifetime);
                return objList[i];
            }
        }
        return null;
    }

    public void Launch(float spawnPosX, float spawnPosY, float newAngle, Player newParentPig, float newLifetime)
    {
        // newParentPig must be non-null, since its scale sizes the trail.
        Spawn();
        pos.set(spawnPosX, spawnPosY);
        oldPos.set(pos);
        angle       = newAngle;
        lifetime    = newLifetime;
        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;
        if (nextAnimFrame >= currentAnim.NumFrames())
        {
            nextAnimFrame = 0;
        }
        parentPlayer    = newParentPig;
        scale.set(parentPlayer.scale);
        // Starts at a quarter of the parent's scale and shrinks to zero over its lifetime. A
        // parent scale of 2 gives 0.5 and, over 1000, a scaleSpeed of -0.0005; both axes use the x
        // rate.
        scale.multiply(scaleMod);
        scaleSpeed      = -(scale.x / lifetime);
        SetState(STATE_IDLE);
    }

    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        anims[newAnimIndex]     = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
    }

    /// <summary>
    /// Deletion also switches to STATE_DELETED, which stops both drawing and the fade.
    /// </summary>
    public override void SetDeleted()
    {
        base.SetDeleted();
        SetState(STATE_DELETED);
    }

    public override void Draw()
    {
        if (currentState == STATE_IDLE)
        {
            DrawSpriteAnimCamera(currentAnim, 1);
        }
    }

    public override void Update(FrameTime frameTime)
    {
        float   step = frameTime.GetStep() * lm;
        currentStateTime    += step;
        angle               += step * spinSpeed;
        oldPos.set(pos);
        if (currentState == STATE_IDLE)
        {
            scale.add(scaleSpeed * step, scaleSpeed * step);
            // Alpha falls linearly from 0.5 at launch to 0 at the end of the lifetime; at 250 of
            // 1000 it is 0.375.
            Alpha(startAlpha * (lifetime - currentStateTime) / lifetime);
            if (currentStateTime > lifetime)
            {
                SetDeleted();
            }
        }
        base.Update(frameTime);
    }
}
