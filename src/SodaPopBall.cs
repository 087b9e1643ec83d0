/*
 * Pooled soda-pop balls: StaticLoad builds one fixed set of instances for the game and one for the
 * editor, and it must run before LaunchObj. LaunchObj takes a free instance from the active set,
 * or recycles the one longest in its state, and Launch resets it with a position, direction and
 * state. Each frame, Update moves the ball while gameplay runs, keeps the last wall-free position
 * and velocity for HitWallBounce to fall back on, and steps the state machine: spit turns to idle
 * after a set time, and idle slows down towards flySpeed. When eaten, a ball marked by
 * SetRespawnVersion hides instead of being deleted, reappears at its spawn point growing from
 * almost zero scale, and is spit again if it was given a direction.
 */
using Rewired;

public sealed class SodaPopBall : BallObj
{
    /// <summary>
    /// These state ids drive the SetState and Update switches together with the inherited respawn
    /// and captured states.
    /// </summary>
    private const int STATE_IDLE = 0;
    private const int STATE_SPIT = 1;
    private const int STATE_DELETED = 10;

    static SpriteSheet spriteSheet;
    static SpriteAnimShared[] spriteAnimShared;

    /// <summary>
    /// Only SetRespawnVersion sets this, and every Launch clears it; GetEaten reads it to choose
    /// between respawning and deletion.
    /// </summary>
    bool respawnerVersion = false;

    public const int objMax = 50;

    /// <summary>
    /// objList points at either objListGame or objListEditor, and LaunchObj repoints it on each
    /// call according to editorActive.
    /// </summary>
    static SodaPopBall[] objList;
    static SodaPopBall[] objListGame;
    static SodaPopBall[] objListEditor;

    DelayTimer smokeTimer = new DelayTimer(100);
    DelayTimer trailChunkTimer = new DelayTimer(50);
    public float playSpeed = 1;
    /// <summary>
    /// Speed given to spit launches and to respawn re-spits, applied after the direction is
    /// normalized.
    /// </summary>
    float spitSpeed = .6F;
    float decelMag = 0.0003F;
    float decelSlowMag = 0.00001F;
    Vec2 forwardVec = new Vec2(0);
    /// <summary>
    /// Direction stored by SetRespawnVersion; when it is zero, a respawned ball stays idle where it
    /// appears.
    /// </summary>
    Vec2 originalVel = new Vec2();
    /// <summary>
    /// Shared by all instances, so successive launches start on staggered animation frames,
    /// wrapping at the frame count.
    /// </summary>
    static int nextAnimFrame;
    /// <summary>
    /// Time in the spit state after which the spitter reference is dropped and collision comes back
    /// on.
    /// </summary>
    static float lastSpitterTime = 10;
    static float spitFlyFastTime = 800;
    /// <summary>
    /// Time spent hidden in the respawn-wait state before the ball reappears.
    /// </summary>
    float respawnTime = 15000;
    static float ballScale = 2;
    static float spinSpeed;
    static float slowDownTime = 2000;

    /// <summary>
    /// The hit radius is 21, so hitWidthSquared is 441.
    /// </summary>
    public SodaPopBall()
    {
        suckableBall = true;

        if (MidGame.IsTablet())
        {
            // ballScale is static, so this sets the scale of every instance, not only the one
            // being built.
            ballScale = ballScaleOrig + Player.tabletExtraScale;
        }

        anims = new SpriteAnim[13];
        spriteAnimShared = new SpriteAnimShared[13];
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 21;
        hitHeightHalf = hitWidthHalf;
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
        suctionBallMag = 0.5F;
        suckInSpeedMax = 0.2F;
        suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
        classType = 819;
    }

    public override float GetMyBallScale()
    {
        // A captured ball that has an owner is drawn at ballScale times capturedScaleMod;
        // otherwise at plain ballScale.
        if (currentState == STATE_CAPTURED && specialOwnerObj != null)
        {
            return ballScale * capturedScaleMod;
        }

        return ballScale;
    }

    /// <summary>
    /// Collision is switched on and the spitter cleared before the base change, then spit and
    /// respawn-wait switch collision off again; Launch therefore assigns the spitter after calling
    /// this.
    /// </summary>
    public override void SetState(int newState)
    {
        CollOn(true);
        lastSpitterObj = null;

        base.SetState(newState);
        if (specialAttribute == 0)
        {
            PlayAnim(0, playSpeed);
        }

        switch (currentState)
        {
            case STATE_IDLE:
                CollOn(true);
                break;
            case STATE_RESPAWN_WAIT:
                CollOn(false);
                break;
            case STATE_SPIT:
                CollOn(false);
                break;
        }
    }

    /// <summary>
    /// The pools are built only on the first call, but every call marks all instances in both pools
    /// deleted, so each load starts with empty pools.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/playeranims.png");
        }

        if (objListGame == null)
        {
            objListGame = new SodaPopBall[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new SodaPopBall();
                objListGame[i].LoadContent();
            }

            objListEditor = new SodaPopBall[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new SodaPopBall();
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
    /// Sets up one looping single-frame animation from the shared sheet and parks the ball at (600,
    /// 600) with its scale and a centred origin.
    /// </summary>
    public override void LoadContent()
    {
        int cw = 32;
        InitAnim(0, true, cw, cw, new Point(18, 10), 1);
        PlayAnim(0, playSpeed);

        pos.x = 600;
        pos.y = 600;
        scale.set(GetMyBallScale());
        origin.set(0.5F);
    }

    /// <summary>
    /// In a single pass this tracks the instance with the largest currentStateTime and launches the
    /// first deleted instance the level accepts. Only when no instance is deleted is the
    /// longest-lived one flashed, deleted and relaunched. Because longestTime starts at 0, a pool
    /// whose state times are all 0 has nothing to recycle, and null is returned.
    /// </summary>
    public static SodaPopBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
    {
        if (editorActive)
        {
            objList = objListEditor;
        }
        else
        {
            objList = objListGame;
        }

        bool foundOpen = false;
        float longestTime = 0;
        int longestTimeIndex = -1;

        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].currentStateTime > longestTime)
            {
                longestTime = objList[i].currentStateTime;
                longestTimeIndex = i;
            }

            if (objList[i].Deleted())
            {
                foundOpen = true;

                // A deleted slot that the level refuses (negative result) still sets foundOpen,
                // which blocks recycling, so null can come back while balls are free.
                if (MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0)
                {
                    objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);                    
                    return objList[i];
                }
            }
        }

        if (!foundOpen && longestTimeIndex > -1)
        {
            objList[longestTimeIndex].MakeFlash();
            objList[longestTimeIndex].SetDeleted();
            if (MidGame.CurrentLevel().GetNewBallObj(objList[longestTimeIndex]) >= 0)
            {
                objList[longestTimeIndex].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
                return objList[longestTimeIndex];
            }
        }

        return null;
    }

    /// <summary>
    /// A zero direction leaves the ball still and idle. Otherwise the direction is normalized and
    /// scaled: (3, 4) becomes (0.6, 0.8), and as a spit with spitSpeed 0.6 it becomes (0.36, 0.48).
    /// </summary>
    public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
    {
        respawnerVersion = false;
        specialAttribute = 18;
        pos.set(spawnPosX, spawnPosY);
        Spawn();
        partType = -1;
        // Each launch takes the shared spawn angle and then advances it, so consecutive balls
        // start at different rotations.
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
            vel.x = newDirX;
            vel.y = newDirY;
            vel.normalize();
            if (spit)
            {
                vel.multiply(spitSpeed);
                SetState(STATE_SPIT);
            }
            else
            {
                vel.multiply(flySpeed);
                SetState(STATE_IDLE);
            }
        }

        // kh, lastSpawnPos and oldVel are seeded here, so the first wall hit falls back to the
        // spawn point and a respawn returns to it.
        kh.set(pos);
        lastSpawnPos.set(pos);
        oldVel.set(vel);

        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;
        if (nextAnimFrame >= currentAnim.NumFrames())
            nextAnimFrame = 0;

        // This is assigned after SetState, because SetState clears lastSpitterObj.
        lastSpitterObj = newSpitterObj;
        originalSpitterObj = newSpitterObj;
    }

    /// <summary>
    /// Launch clears respawnerVersion and overwrites specialAttribute, so this must be called after
    /// Launch.
    /// </summary>
    public void SetRespawnVersion(Vec2 scrapVecB)
    {
        originalVel.set(scrapVecB);
        respawnerVersion = true;
        specialAttribute = 37;
    }

    void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping,
            spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    public override bool EatenByPig(Player newEaterPlayer)
    {
        // Always reports the ball as eaten; GetEaten decides whether it respawns or is deleted.
        GetEaten();
        return true;
    }

    public override bool HitPlayerCheck(Player player)
    {
        // Soda-pop balls never damage a player or react to one.
        return false;
    }

    /// <summary>
    /// Only the first wall hit in a frame is resolved, since Update clears hadWallCollision. A ball
    /// that starts inside a wall is put back at kh and reflected once; if it was already retried,
    /// or it touched a player this frame, it is put back with its previous velocity instead.
    /// Otherwise it is pushed back by the gap between the hit point and lineEndPos, reflected, and
    /// moved one normal length off the wall.
    /// </summary>
    public override void HitWallBounce(CollHit collHit)
    {
        if (specialAttribute != 4)
        {
            if (!hadWallCollision)
            {
                if (collHit.startInside)
                {
                    if (stuckInsideSameCount == 0 && !hadPlayerCollision)
                    {
                        stuckInsideSameCount++;
                        pos.set(kh);
                        MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
                    }
                    else
                    {
                        pos.set(kh);
                        vel.set(oldVel);
                    }
                }
                else
                {
                    // Reflected off the wall and went past half the block, need to move it back to the correct side
                    pushVec.set(collHit.pos);
                    pushVec.subtract(lineEndPos);
                    pos.add(pushVec);
                    MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
                    pos.add(collHit.normal);
                }
            }
            else
            {
                pos.set(kh);
            }
        }
        else
        {
            HitPlayerCheck(null);
        }

        UpdateCollExtents();
        hadWallCollision = true;
    }

    void GetEaten()
    {
        // A respawner hides and leaves the moving list until its respawn timer runs out; any other
        // ball is deleted and its pool slot freed.
        if (respawnerVersion)
        {
            SetState(STATE_RESPAWN_WAIT);
            RemoveFromMovingList();
        }
        else
        {
            SetDeleted();
        }
    }

    public override void BallGoesInTarget(PigGameObj targetObj, bool finalPoint)
    {
        SetDeleted();
    }

    public override void Update(FrameTime frameTime)
    {
        // Movement and currentStateTime only advance while gameplay runs or a menu goal is active,
        // so every state timer below pauses otherwise, and currSpeed stays 0.
        float step = frameTime.GetStep() * lm;
        currSpeed = 0;

        if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU)
        {
            currSpeed = vel.length();
            currentStateTime += step;

            // The stuck counter resets after a frame with no wall hit, and kh is saved only then,
            // so kh stays the last position that did not touch a wall.
            if (!hadWallCollision)
            {
                stuckInsideSameCount = 0;
            }

            if (stuckInsideSameCount == 0)
            {
                if (!hadWallCollision)
                {
                    kh.set(pos);
                }
                oldVel.set(vel);
            }

            hadWallCollision = false;
            hadPlayerCollision = false;

            pos.add(step * vel.x, step * vel.y);
        }                

        angle = (step) * spinSpeed;


        switch (currentState)
        {
            case STATE_RESPAWN_WAIT:
                // After respawnTime the ball stops, goes back to lastSpawnPos and shrinks to 0.001
                // before growing in the respawn state.
                if (currentStateTime > respawnTime)
                {
                    vel.set(0);
                    pos.set(lastSpawnPos);
                    kh.set(pos);
                    scale.set(0.001f);
                    SetState(STATE_RESPAWN);
                }
                break;
            case STATE_RESPAWN:
                vel.set(0);
                // The scale grows linearly over 1000 time units: at 250, with ballScale 2, it is 2
                // × 0.25 = 0.5.
                float big = 1000;
                float scaleMag = currentStateTime / big;
                scale.set(GetMyBallScale() * scaleMag);

                if (currentStateTime > big)
                {
                    scale.set(GetMyBallScale());
                    SetState(STATE_IDLE);
                    if (!originalVel.isZero())
                    {
                        vel.x = originalVel.x;
                        vel.y = originalVel.y;
                        vel.normalize();
                        vel.multiply(spitSpeed);
                        SetState(STATE_SPIT);
                    }

                    // This comes after the possible switch to STATE_SPIT, overriding the
                    // collision-off that SetState applies to spit.
                    CollOn(true);
                }
                break;
            case STATE_SPIT:
                // Once lastSpitterTime passes, the spitter may be hit again and collision returns;
                // after spitFlyFastTime the ball becomes idle.
                if (currentStateTime > lastSpitterTime)
                {
                    lastSpitterObj = null;
                    CollOn(true);
                }

                if (currentStateTime > spitFlyFastTime)
                {
                    SetState(STATE_IDLE);
                }

                // Spit speed is capped at BallObj.bigSpitSpeed, keeping the direction.
                if (currSpeed > BallObj.bigSpitSpeed)
                {
                    currSpeed = BallObj.bigSpitSpeed;
                    vel.normalize();
                    vel.multiply(currSpeed);
                }
                break;
            // normal state
            case STATE_IDLE:
                // Above flySpeed the speed decays by decelMag through MathHelp.Decel and is capped
                // at bigSpitSpeed, keeping the direction.
                if (currSpeed > flySpeed)
                {
                    currSpeed = MathHelp.Decel(currSpeed, step, decelMag);
                    if (currSpeed > BallObj.bigSpitSpeed)
                    {
                        currSpeed = BallObj.bigSpitSpeed;
                    }
                    vel.normalize();
                    vel.multiply(currSpeed);
                }

                WatchBounds();
                break;

        }

        // The collision rectangle is rebuilt at the final position before the base update uses it.
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        

        base.Update(frameTime);
    }

    

    public override void DrawShadow()
    {
        // A ball waiting to respawn draws neither its shadow nor its sprite.
        if (currentState == STATE_RESPAWN_WAIT)
        {
            return;
        }
        base.DrawShadow();
    }

    public override void Draw()
    {
        if (currentState == STATE_RESPAWN_WAIT)
        {
            return;
        }

        base.Draw();
    }
}
