/*
 * Keeps two fixed pools of SpikeBallBig objects, one for gameplay and one for the level editor,
 * and launches balls from them. StaticLoad must run before any launch: it allocates both pools of
 * objMax balls once, loads each ball's sprite animation, and marks every ball deleted on each
 * call. LaunchObj points the shared static objList at the pool matching editorActive, takes the
 * first deleted ball the current level accepts, and calls Launch on it. Launch resets position,
 * collision data, velocity and state from the given direction. Two static counters are advanced on
 * each launch so that balls launched one after another start with different rotations and
 * animation frames.
 */
using UnityEngine;

public sealed partial class SpikeBallBig : BallObj
{
    const int STATE_IDLE = 0;
    const int STATE_SPIT = 1;
    const int STATE_DELETED = 10;

    static SpriteSheet spriteSheet;
    static SpriteAnimShared[] spriteAnimShared;
    public const int objMax = 100;
    static SpikeBallBig[] objList;
    static SpikeBallBig[] objListGame;
    static SpikeBallBig[] objListEditor;
    static int nextAnimFrame;
    private DelayTimer trailChunkTimer = new DelayTimer(50f);

    public float playSpeed = 1f;
    private float decelMag = 0.0003f;
    private float decelSlowMag = 0.00001f;
    private Vec2 forwardVec = new Vec2(0);

    /// <summary>
    /// On tablets the hit radius stays 50, so hitHeightHalf is 50 and hitWidthSquared is 2500. Only
    /// the drawn scale changes.
    /// </summary>
    public SpikeBallBig()
    {
        suckableBall = true;
        if (MidGame.IsTablet())
            ballScale = ballScaleOrig + Player.tabletExtraScale;

        anims = new SpriteAnim[13];
        // The static array is recreated by each constructor, so the slot InitAnim reads in
        // LoadContent is null for a freshly built ball. Each ball therefore builds its own
        // SpriteAnimShared.
        spriteAnimShared = new SpriteAnimShared[13];

        cellWidth = 64;
        cellHeight = 64;

        hitWidthHalf = 50f;

        hitHeightHalf = hitWidthHalf;
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
        suctionBallMag = 0.2f;
        suckInSpeedMax = 0.05f;
        suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
        classType = EditObj.SPIKE_BALL_BIG_CLASS;

        attackDamageType = DamageInfo.DAMAGE_TYPE_SPIKES;
    }


    /// <summary>
    /// Returns the scale used for drawing. A captured ball that has an owner is drawn at ballScale
    /// times capturedScaleMod; otherwise the static ballScale is used.
    /// </summary>
    public override float GetMyBallScale()
    {
        if (currentState == STATE_CAPTURED && specialOwnerObj != null)
            return ballScale * capturedScaleMod;
        else
            return ballScale;
    }

    /// <summary>
    /// Each state change turns collision back on and clears lastSpitterObj before the base class
    /// runs. Callers that need a spitter must assign it after calling this. Animation 0 restarts
    /// only when specialAttribute is 0.
    /// </summary>
    public override void SetState(int newState)
    {
        CollOn(true);
        lastSpitterObj = null;
        base.SetState(newState);
        if (specialAttribute == 0)
            PlayAnim(0, playSpeed);
    }

    /// <summary>
    /// Calling this again only resets the existing balls to deleted; nothing is reallocated. When
    /// it returns, objList refers to the editor pool until LaunchObj selects a pool again.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/levelobjs.png");
        }

        if (objListGame == null)
        {
            objListGame = new SpikeBallBig[objMax];

            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new SpikeBallBig();
                objListGame[i].LoadContent();
            }

            objListEditor = new SpikeBallBig[objMax];

            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new SpikeBallBig();
                objListEditor[i].LoadContent();
            }

        }
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            objList[i].SetDeleted();
        }

        objList = objListEditor;
        for (int i = 0; i < objList.Length; i++)
        {
            objList[i].SetDeleted();
        }
    }

    /// <summary>
    /// Sets up one looping animation that starts at cell (0, 9) with one frame, running at 32 for
    /// both rowEnd and columnEnd. The position set here is replaced by Launch.
    /// </summary>
    public override void LoadContent()
    {
        const int SPIN_FPS = 32;
        InitAnim(0, true, SPIN_FPS, SPIN_FPS, new Point(0, 9), 1);
        PlayAnim(0, playSpeed);

        pos.x = 600;
        pos.y = 600;

        scale.set(GetMyBallScale());
        origin.set(0.5f);
    }
    /// <summary>
    /// Returns null when every ball in the chosen pool is in use, or when the level refuses each
    /// free ball.
    /// </summary>
    public static SpikeBallBig LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
    {
        if (PigGameBase.editorActive)
            objList = objListEditor;
        else
            objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
        {
            // Because of short-circuit evaluation, GetNewBallObj is only asked about balls that
            // are already deleted.
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0)
            {
                objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
                return objList[i];
            }
        }
        return null;
    }
    public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
    {
        // Setting this before SetState means the animation restart inside SetState is skipped for
        // launched balls.
        specialAttribute = 8;
        pos.set(spawnPosX, spawnPosY);
        Spawn();
        partType = -1;

        // Takes a spawn angle shared with WallSpaceBreakBlock and then advances it, so the next
        // ball spawns turned by spawnAngleAddBall.
        angle = WallSpaceBreakBlock.spawnAngle;
        WallSpaceBreakBlock.spawnAngle += WallSpaceBreakBlock.spawnAngleAddBall;

        collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);

        UpdateCollExtents();
        stuckInsideSameCount = 0;
        hadPlayerCollision = false;
        // A zero direction leaves the ball at rest in the idle state.
        if (newDirX == 0 && newDirY == 0)
        {
            vel.set(0);
            SetState(STATE_IDLE);
        }
        else
        {
            // The direction is normalized and then scaled, so only its heading matters. For
            // example, (3, 4) becomes (0.6, 0.8) and is then multiplied by bigSpitSpeed or
            // initialFlySpeed.
            vel.x = (float)newDirX;
            vel.y = (float)newDirY;
            vel.normalize();
            if (spit)
            {
                newMaxSpeed = bigSpitSpeed;
                vel.multiply(newMaxSpeed);

                SetState(STATE_SPIT);
                // Spit balls are marked as moving from spawn. This blocks the slow idle
                // deceleration until a ball or player hit clears the mark.
                movingFromSpawn = true;
            }
            else
            {
                newMaxSpeed = initialFlySpeed;
                vel.multiply(newMaxSpeed);
                SetState(STATE_IDLE);
            }
        }
        // Seeds the last free position and the last velocity, so a wall hit on the very first
        // frame has valid values to restore.
        kh.set(pos);
        lastSpawnPos.set(pos);
        oldVel.set(vel);

        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;
        // Wraps the shared counter at the current animation's frame count, so successive balls
        // cycle through its frames.
        if (nextAnimFrame >= currentAnim.NumFrames())
            nextAnimFrame = 0;

        // Assigned after SetState, because SetState clears lastSpitterObj.
        lastSpitterObj = newSpitterObj;
        originalSpitterObj = newSpitterObj;
    }
}
