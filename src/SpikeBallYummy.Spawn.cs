/*
 * Pools and launches SpikeBallYummy objects using the same scheme as the big spike ball, but with
 * 200 balls per pool, a 32-pixel cell taken from the player sprite sheet, and a 19-unit hit
 * radius. Every ball carries the remove-on-map-reset class flag. Launch chooses between three
 * starting speeds, and gives a ball spat by a BALLS_TO_EAT_CLASS object the ordinary fly speed.
 * ActiveCount reports how many balls in the currently selected pool are live in the current level,
 * and each ball counts as one ball.
 */
using UnityEngine;

public sealed partial class SpikeBallYummy : BallObj
{
    const int STATE_IDLE = 0;
    const int STATE_SPIT = 1;
    const int STATE_DELETED = 20;
    // class flag bit (above EditObj's CLASS_FLAG_ ones) marking balls a map reset removes
    const int CLASS_FLAG_REMOVE_ON_RESET_MAP = 1 << 19;

    static SpriteSheet spriteSheet;
    static SpriteAnimShared[] spriteAnimShared;
    const int objMax = 200;
    static SpikeBallYummy[] objList;
    static SpikeBallYummy[] objListGame;
    static SpikeBallYummy[] objListEditor;
    static int nextAnimFrame;
    private DelayTimer trailChunkTimer = new DelayTimer(50f);

    public float playSpeed = 1f;
    private float decelMag = 0.0003f;
    private float decelSlowMag = 0.00001f;
    private Vec2 forwardVec = new Vec2(0);

    public SpikeBallYummy()
    {
        suckableBall = true;
        flashBackgroundAlpha = flashBackgroundAlphaBright;
        if (MidGame.IsTablet())
            ballScale = ballScaleOrig + Player.tabletExtraScale;

        anims = new SpriteAnim[13];
        spriteAnimShared = new SpriteAnimShared[13];

        cellWidth = 32;
        cellHeight = 32;

        hitWidthHalf = 19f;

        hitHeightHalf = hitWidthHalf;
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
        suctionBallMag = 0.5f;
        suckInSpeedMax = 0.2f;
        suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
        classType = EditObj.SPIKE_BALL_YUMMY_CLASS;

        attackDamageType = DamageInfo.DAMAGE_TYPE_SPIKES;
        // OR-ing the bit in keeps any flags the base class has already set.
        classFlags |= CLASS_FLAG_REMOVE_ON_RESET_MAP;
    }


    public override float GetMyBallScale()
    {
        if (currentState == STATE_CAPTURED && specialOwnerObj != null)
            return ballScale * capturedScaleMod;
        else
            return ballScale;
    }

    /// <summary>
    /// Declared without override, this method only runs when called through a SpikeBallYummy
    /// reference, such as this class's own calls. Calls made through a BallObj reference reach the
    /// base method directly.
    /// </summary>
    public void SetState(int newState)
    {
        CollOn(true);
        lastSpitterObj = null;
        base.SetState(newState);
        if (specialAttribute == 0)
            PlayAnim(0, playSpeed);
    }

    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/playeranims.png");
        }

        if (objListGame == null)
        {
            objListGame = new SpikeBallYummy[objMax];

            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new SpikeBallYummy();
                objListGame[i].LoadContent();
            }

            objListEditor = new SpikeBallYummy[objMax];

            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new SpikeBallYummy();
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

    public override void LoadContent()
    {
        const int SPIN_FPS = 64;
        // Sets up one looping, single-frame animation at cell (0, 20), running at 64 for both
        // rowEnd and columnEnd.
        InitAnim(0, true, SPIN_FPS, SPIN_FPS, new Point(0, 20), 1);
        PlayAnim(0, playSpeed);

        pos.x = 600;
        pos.y = 600;

        scale.set(GetMyBallScale());
        origin.set(0.5f);
    }
    public static SpikeBallYummy LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
    {
        if (PigGameBase.editorActive)
            objList = objListEditor;
        else
            objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
        {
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
        specialAttribute = 38;
        pos.set(spawnPosX, spawnPosY);
        Spawn();
        partType = -1;

        angle = WallSpaceBreakBlock.spawnAngle;
        WallSpaceBreakBlock.spawnAngle += WallSpaceBreakBlock.spawnAngleAddBall;

        collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);

        UpdateCollExtents();
        stuckInsideSameCount = 0;
        hadPlayerCollision = false;
        if (newDirX == 0 && newDirY == 0)
        {
            vel.set(0);
            SetState(STATE_IDLE);
        }
        else
        {
            vel.x = (float)newDirX;
            vel.y = (float)newDirY;
            vel.normalize();
            // The spitter's class is checked before the spit flag. A ball spat by a
            // BALLS_TO_EAT_CLASS object gets flySpeed even if spit is false.
            if (newSpitterObj != null && newSpitterObj.classType == EditObj.BALLS_TO_EAT_CLASS)
            {
                newMaxSpeed = flySpeed;
                SetState(STATE_SPIT);
                movingFromSpawn = true;
            }
            else if (spit)
            {
                newMaxSpeed = bigSpitSpeed;
                SetState(STATE_SPIT);
                movingFromSpawn = true;
            }
            else
            {
                newMaxSpeed = initialFlySpeed;
                SetState(STATE_IDLE);
            }

            // A single scaling step covers all three cases. For example, a direction of (0, 2)
            // becomes (0, 1) and then (0, newMaxSpeed).
            vel.multiply(newMaxSpeed);
        }
        kh.set(pos);
        lastSpawnPos.set(pos);
        oldVel.set(vel);

        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;
        if (nextAnimFrame >= currentAnim.NumFrames())
            nextAnimFrame = 0;

        // Assigned after SetState, which clears lastSpitterObj.
        lastSpitterObj = newSpitterObj;
        originalSpitterObj = newSpitterObj;
    }

    /// <summary>
    /// Counts over objList, which is whichever pool LaunchObj or StaticLoad selected last. A ball
    /// counts only when it is not deleted and belongs to the current level. The cast to object
    /// forces a plain reference comparison.
    /// </summary>
    public static int ActiveCount()
    {
        int count = 0;

        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted() && (object)objList[i].currentLevel == (object)MidGame.CurrentLevel())
            {
                count++;
            }
        }

        return count;
    }

    public override int GetBallCount()
    {
        return 1;
    }
}
