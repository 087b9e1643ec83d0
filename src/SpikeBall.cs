/*
 * Pooled spike balls, up to 200 per pool, with one pool for the game and one for the editor.
 * LaunchObj takes the first free instance the level accepts and returns null when none is free.
 * Launch picks the speed by source: a spitter of classType 11 gives a flySpeed spit, a spit flag
 * gives a bigSpitSpeed spit, and anything else gives an idle ball at initialFlySpeed. Update spins
 * and moves the ball, leaves trail decals, holds spit speed constant, then slows it in two stages
 * while idle. A player at the same height takes damage, unless that player can damage spikes, in
 * which case the ball shatters; damage for which HasDamage(32) holds also shatters it.
 */
using Rewired;

public sealed class SpikeBall : BallObj
{
    private const int STATE_IDLE = 0;
    private const int STATE_SPIT = 1;
    private const int STATE_DELETED = 10;

    static SpriteSheet spriteSheet;
    static SpriteAnimShared[] spriteAnimShared;

    public const int objMax = 200;
    // the special attribute every launch gives a plain spike ball
    public const int OBJ_SPIKEBALL_NORMAL = 8;

    static SpikeBall[] objList;
    static SpikeBall[] objListGame;
    static SpikeBall[] objListEditor;

    DelayTimer trailChunkTimer = new DelayTimer(50);
    public float playSpeed = 1;
    static float spitSpeed = 0.4f;
    float decelMag = 0.0003F;
    float decelSlowMag = 0.00001F;
    Vec2 forwardVec = new Vec2(0);
    static int nextAnimFrame;
    /// <summary>
    /// Time in the spit state after which the spitter reference is dropped and collision comes back
    /// on.
    /// </summary>
    static float lastSpitterTime = 100;
    static float spitFlyFastTime = 800;
    /// <summary>
    /// Rotation added per step unit; a step of 16 adds 1.6 to angle.
    /// </summary>
    static float spinSpeed = 0.1f;
    static float ballScale = 2;
    /// <summary>
    /// Idle time after which the second, gentler slow-down starts, unless movingFromSpawn is still
    /// set.
    /// </summary>
    static float slowDownTime = 2000;

    /// <summary>
    /// The hit radius is 19 (squared 361); the suck-in speed limit is derived from suctionBallMag,
    /// and attackDamageType is the damage type dealt to players.
    /// </summary>
    public SpikeBall()
    {
        suckableBall = true;

        if (MidGame.IsTablet())
        {
            // ballScale is static, so this sets the scale of every instance.
            ballScale = ballScaleOrig + Player.tabletExtraScale;
        }

        anims = new SpriteAnim[13];
        spriteAnimShared = new SpriteAnimShared[13];
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 19;
        hitHeightHalf = hitWidthHalf;
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
        suctionBallMag = 0.5F;
        getSuckInSpeedMax(suctionBallMag);
        classType = 804;
        attackDamageType = 1;
    }

    public override float GetMyBallScale()
    {
        // A captured ball that has an owner is drawn at ballScale times capturedScaleMod.
        if (currentState == STATE_CAPTURED && specialOwnerObj != null)
        {
            return ballScale * capturedScaleMod;
        }

        return ballScale;
    }

    /// <summary>
    /// Collision is switched on and the spitter cleared before the base change, so Launch assigns
    /// the spitter after calling this.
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
    }

    /// <summary>
    /// The pools are built on the first call only; every call marks all instances in both pools
    /// deleted.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/playeranims.png");
        }

        if (objListGame == null)
        {
            objListGame = new SpikeBall[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new SpikeBall();
                objListGame[i].LoadContent();
            }

            objListEditor = new SpikeBall[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new SpikeBall();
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
    /// 600) with a centred origin.
    /// </summary>
    public override void LoadContent()
    {
        int cw = 16;
        InitAnim(0, true, cw, cw, new Point(1, 14), 1);
        PlayAnim(0, playSpeed);

        pos.x = 600;
        pos.y = 600;
        scale.set(GetMyBallScale());
        origin.set(0.5F);
    }

    /// <summary>
    /// Returns the first deleted instance the level accepts, launched; unlike some pools, no busy
    /// ball is ever recycled, so null comes back when the pool is full or the level refuses every
    /// free slot.
    /// </summary>
    public static SpikeBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
    {
        if (editorActive)
        {
            objList = objListEditor;
        }
        else
        {
            objList = objListGame;
        }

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
        // Every launch resets the special attribute and suction values, so nothing carries over
        // from the slot's previous use.
        specialAttribute = 8;
        pos.set(spawnPosX, spawnPosY);
        Spawn();
        partType = -1;
        angle = WallSpaceBreakBlock.spawnAngle;
        WallSpaceBreakBlock.spawnAngle += WallSpaceBreakBlock.spawnAngleAddBall;
        collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        stuckInsideSameCount = 0;
        hadPlayerCollision = false;
        suctionBallMag = 0.5F;
        getSuckInSpeedMax(suctionBallMag);

        // With a zero direction the ball stays still and idle. Otherwise the direction is
        // normalized and scaled by newMaxSpeed: (0, -5) becomes (0, -1) and then (0,
        // -bigSpitSpeed) for a spit.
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
            // The spitter-class test comes before the spit flag, so it wins when both hold.
            if (newSpitterObj != null && newSpitterObj.classType == 11)
            {
                newMaxSpeed = flySpeed;
                SetState(STATE_SPIT);
                // movingFromSpawn blocks the idle slow-down until the ball hits another ball or a
                // player.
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
            // newMaxSpeed is kept, because the spit state in Update re-applies it every frame.
            vel.multiply(newMaxSpeed);
        }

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

    void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping,
            spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    public override bool EatenByPig(Player newEaterPlayer)
    {
        // A spike ball is deleted outright when eaten and does not respawn.
        SetDeleted();
        return true;
    }
    
    public override bool DamageHit(DamageInfo damageInfo)
    {
        // Only damage for which HasDamage(32) holds shatters the ball; the result tells the caller
        // whether it did.
        if (damageInfo.HasDamage(32))
        {
            return Explode(damageInfo);
        }

        return false;
    }

    bool Explode(DamageInfo damageInfo)
    {
        // The deleted check makes a second hit in the same frame do nothing and return false.
        // Deletion comes first so the pool slot is freed before the effects play.
        if (!deleted)
        {
            SetDeleted();
            MakeFlash();

            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
            {
                // staticPack is shared, so it is cleared before filling to drop any settings left
                // from an earlier effect.
                FxInfoPack.staticPack.Clear();
                FxInfoPack.staticPack.startPos.set(pos);
                FxInfoPack.staticPack.speedAdd = 0.3f;
                FxInfoPack.staticPack.speedMin = 0.1f;

                FxInfoPack.staticPack.decelSpeed = 0.0004f;
                FxInfoPack.staticPack.launchAngleRange = 360;

                FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
                FxInfoPack.staticPack.spinSpeedMin = 0.4f;
                FxInfoPack.staticPack.decelSpeedSpin = 0.0005f;

                FxInfoPack.staticPack.speedAddZ = 0.6f;
                FxInfoPack.staticPack.speedMinZ = 0.6f;
                FxInfoPack.staticPack.zPercentJump = 0.35f;

                FxInfoPack.staticPack.newIdleAnimIndex = 79;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.randomizeFrame = true;
                FxInfoPack.staticPack.startScale = scale.x;
                FxInfoPack.staticPack.endScale = scale.x;
                FxInfoPack.staticPack.lifetime = 1500;

                // Four chunks spread over 360 degrees at the ball's scale, each living 1500 time
                // units, are spawned only above the lowest particle option.
                FxChunksGeneral.LaunchGroupSpread(4);
            }

            PlaySoundRand(MidGame.GLASS_BREAK1_SOUND, 4);
            return true;
        }
        return false;
    }

    public override void BallHit(BallObj otherBallObj)
    {
        base.BallHit(otherBallObj);
        // Touching another ball ends movingFromSpawn, which lets the idle slow-down begin.
        movingFromSpawn = false;
    }

    public override bool PlayerCollisionTest(Player player)
    {
        // A jumping player only meets a ball with positive kl: the hit is handled here and false
        // is returned, so no solid collision follows. When the player is on the ground and kl is
        // zero, the circle overlap result is returned for normal collision; any mixed case gives
        // no contact.
        if (player.jumpPosZ > 0 && kl > 0)
        {
            if (CollHelp.CircleCircleHit(player.pos, player.hitWidthHalf, pos, hitWidthHalf, true))
            {
                HitPlayerCheck(player);
            }
            return false;
        }

        if (player.jumpPosZ == 0 && kl == 0)
        {
            return CollHelp.CircleCircleHit(player.pos, player.hitWidthHalf, pos, hitWidthHalf, true);
        }

        return false;
    }

    /// <summary>
    /// Always returns false. A deleted ball does nothing.
    /// </summary>
    public override bool HitPlayerCheck(Player player)
    {
        if (Deleted())
        {
            return false;
        }

        // A player who can damage spikes shatters the ball with damage built from the player's own
        // movement and position, and is told it destroyed one.
        if (player != null && player.CanDamageSpikes())
        {
            DamageInfo.staticDamage.Clear();
            DamageInfo.staticDamage.instigator = player;
            DamageInfo.staticDamage.damager = player;
            DamageInfo.staticDamage.attackDir.set(player.mainVel);
            DamageInfo.staticDamage.attackPos.set(player.pos);
            DamageInfo.staticDamage.damageAmount = 1;
            DamageInfo.staticDamage.damageType = 34;
            Explode(DamageInfo.staticDamage);

            player.BumpDestroyedSpikeBall();
            return false;
        }

        // Otherwise the ball deals 1 damage of attackDamageType along its velocity; with a null
        // player, as from HitWallBounce, no one is hurt, but movingFromSpawn is still cleared.
        DamageInfo.staticDamage.Clear();
        DamageInfo.staticDamage.instigator = this;
        DamageInfo.staticDamage.damager = this;
        DamageInfo.staticDamage.attackDir.set(vel);
        DamageInfo.staticDamage.attackPos.set(pos);
        DamageInfo.staticDamage.damageAmount = 1;
        DamageInfo.staticDamage.damageType = attackDamageType;
        if (player != null)
            player.DamageHit(DamageInfo.staticDamage);

        movingFromSpawn = false;

        return false;
    }

    /// <summary>
    /// Only the first wall hit per frame is resolved: a ball stuck inside a wall is put back at kh
    /// and reflected once, then on a retry it is put back with its old velocity. Otherwise it is
    /// pushed back to the hit point, reflected and moved one normal length out.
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
            // This path sends the ball through HitPlayerCheck(null), which clears movingFromSpawn.
            HitPlayerCheck(null);
        }

        UpdateCollExtents();
        hadWallCollision = true;
    }

    public override void SetDeleted()
    {
        // Switching to STATE_DELETED as well runs SetState, which turns collision on and clears
        // the spitter for the next launch.
        base.SetDeleted();
        SetState(STATE_DELETED);
    }

    public override void BallGoesInTarget(PigGameObj targetObj, bool finalPoint)
    {
        SetDeleted();
    }

    public override void Update(FrameTime frameTime)
    {
        float step = frameTime.GetStep() * lm;
        // The spin runs even while gameplay is paused, whereas movement and currentStateTime
        // advance only while it runs.
        angle += step * spinSpeed;
        currSpeed = 0;

        if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU)
        {
            currSpeed = vel.length();
            currentStateTime += step;
            // The stuck counter resets after a frame with no wall hit, and kh is saved only then,
            // so kh stays the last wall-free position.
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

            // While the ball moves faster than 0.01 and kl is zero, a decal is dropped every 50
            // step units, if the particle option is above SOME, facing along the velocity and
            // shrinking from full to half scale over 400.
            if (currSpeed > 0.01F && kl == 0)
            {
                trailChunkTimer.update(step);
                if (trailChunkTimer.isReady())
                {
                    trailChunkTimer.reset();

                    if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
                    {
                        FxInfoPack.staticPack.Clear();
                        FxInfoPack.staticPack.startPos.set(pos);
                        FxInfoPack.staticPack.speedAdd = 0.01f;
                        FxInfoPack.staticPack.speedMin = 0.005f;
                        FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(vel));
                        FxInfoPack.staticPack.launchAngle = angle;
                        FxInfoPack.staticPack.newIdleAnimIndex = 5;
                        FxInfoPack.staticPack.fxType = 6;
                        FxInfoPack.staticPack.newAlpha = 0.35f;
                        FxInfoPack.staticPack.startScale = scale.x;
                        FxInfoPack.staticPack.endScale = 0.5f * scale.x;
                        FxInfoPack.staticPack.lifetime = 400;
                        FxDecalsGeneral.LaunchNew();
                    }
                }
            }
        }

        switch (currentState)
        {
            case STATE_SPIT:
                // Spit speed is forced back to newMaxSpeed every frame, so bounces that would slow
                // the ball have no lasting effect; a zero velocity is left alone to avoid
                // normalizing it.
                if (!vel.isZero())
                {
                    vel.normalize();
                    vel.multiply(newMaxSpeed);
                    currSpeed = newMaxSpeed;
                }
                // After lastSpitterTime the spitter may be hit again; after spitFlyFastTime the
                // ball becomes idle.
                if (lastSpitterObj != null && currentStateTime > lastSpitterTime)
                {
                    lastSpitterObj = null;
                    CollOn(true);
                }

                if (currentStateTime > spitFlyFastTime)
                {
                    SetState(STATE_IDLE);
                }
                break;
            // normal state
            case STATE_IDLE:
                // Above flySpeed the speed decays by decelMag and is capped at bigSpitSpeed.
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

                // Once slowDownTime has passed and the ball is no longer moving from spawn, a
                // gentler decelSlowMag decay keeps slowing it towards a stop.
                if (currentStateTime > slowDownTime && !movingFromSpawn && currSpeed > 0)
                {
                    currSpeed = MathHelp.Decel(currSpeed, step, decelSlowMag);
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

        // The collision rectangle is rebuilt at the final position before the base update.
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();

        base.Update(frameTime);
    }

}
