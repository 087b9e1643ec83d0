/*
 * Handles the yummy spike ball's behaviour in play, which mostly matches the big spike ball.
 * Explosion damage is routed to Explode, and walls are resolved with the same kh, oldVel and
 * stuck-count handshake with Update. Trail decals are emitted only while the ball moves faster
 * than 0.01 and kl is 0. Idle movement lives in IdleUpdate, which the idle state and
 * STATE_CONVERTED share. A converted ball returns to idle after TennisBall.convertedTime.
 */
using UnityEngine;

public sealed partial class SpikeBallYummy : BallObj
{
    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    public override bool EatenByPig(Player newEaterPlayer)
    {
        SetDeleted();
        return true;
    }

    /// <summary>
    /// Every path returns false, since Explode returns false without touching the ball, so damage
    /// never removes a yummy ball.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo)
    {
        if (damageInfo.HasDamage(DamageInfo.DAMAGE_TYPE_EXPLOSION))
        {
            return Explode(damageInfo);
        }

        return false;
    }

    private bool Explode(DamageInfo damageInfo)
    {

        return false;
    }

    public override void BallHit(BallObj otherBallObj)
    {
        base.BallHit(otherBallObj);
        movingFromSpawn = false;
    }

    /// <summary>
    /// Returns an overlap only when the player and the ball are both at ground level (jumpPosZ and
    /// kl are 0). A jumping player over a raised ball takes damage, but the method returns false.
    /// </summary>
    public override bool PlayerCollisionTest(Player player)
    {
        if (player.jumpPosZ > 0 && kl > 0)
        {
            if (CollHelp.CircleCircleHit(player.pos, player.hitWidthHalf, pos, hitWidthHalf, true))
            {
                HitPlayerCheck(player);
            }
            return false;
        }
        else if (player.jumpPosZ == 0 && kl == 0)
        {
            return CollHelp.CircleCircleHit(player.pos, player.hitWidthHalf, pos, hitWidthHalf, true);
        }

        return false;
    }
    /// <summary>
    /// Writes into the shared static DamageInfo: one point of spike damage along the velocity. A
    /// null player only clears movingFromSpawn.
    /// </summary>
    public override bool HitPlayerCheck(Player player)
    {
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
    public override void HitWallBounce(CollHit collHit)
    {

        if (specialAttribute != 4)
        {
            if (!hadWallCollision)
            {
                if (collHit.startInside)
                {
                    // The first frame stuck inside a wall bounces the ball. A repeat frame, or a
                    // frame with a player hit, restores kh and oldVel instead.
                    if (stuckInsideSameCount == 0 && !hadPlayerCollision)
                    {
                        stuckInsideSameCount++;	//this lets us get stuck for one frame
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
                    // Pushes the ball back by the gap between the hit point and lineEndPos, then
                    // reflects the velocity, and finally steps the ball along the normal away from
                    // the wall.
                    pushVec.set(collHit.pos);
                    pushVec.subtract(PigGameObj.lineEndPos);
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
        // Tells the next Update that this frame hit a wall, so kh is kept and the stuck count is
        // not reset.
        hadWallCollision = true;
    }

    //set this object to STATE_DELETED
    public override void SetDeleted()
    {
        base.SetDeleted();
        SetState(STATE_DELETED);
    }

    public override void BallGoesInTarget(PigGameObj targetObj, bool finalPoint)
    {
        SetDeleted();
    }

    private void IdleUpdate(float timestep)
    {
        // Speeds above flySpeed decay by decelMag and are capped at bigSpitSpeed. After
        // slowDownTime, a ball no longer marked as moving from spawn decays further by
        // decelSlowMag.
        if (currSpeed > flySpeed)
        {
            currSpeed = MathHelp.Decel(currSpeed, timestep, decelMag);
            if (currSpeed > bigSpitSpeed)
                currSpeed = bigSpitSpeed;

            vel.normalize();
            vel.multiply(currSpeed);
        }

        if (currentStateTime > SpikeBallYummy.slowDownTime && !movingFromSpawn && currSpeed > 0)
        {
            currSpeed = MathHelp.Decel(currSpeed, timestep, decelSlowMag);
            if (currSpeed > bigSpitSpeed)
                currSpeed = bigSpitSpeed;

            vel.normalize();
            vel.multiply(currSpeed);
        }

        WatchBounds();
    }
    public override void Update(FrameTime frameTime)
    {
        float timestep = frameTime.GetStep() * lm;
        angle += timestep * spinSpeed;
        currSpeed = 0;

        if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU)
        {
            currSpeed = vel.length();
            currentStateTime += timestep;
            if (!hadWallCollision)
                stuckInsideSameCount = 0;
            if (stuckInsideSameCount == 0)
            {
                if (!hadWallCollision)
                    kh.set(pos);
                oldVel.set(vel);
            }
            hadWallCollision = false;
            hadPlayerCollision = false;
            pos.add(timestep * vel.x, timestep * vel.y);
            // No trail is laid while the ball is nearly still or kl is non-zero, and the trail
            // timer only advances while the ball is moving.
            if (currSpeed > 0.01f && kl == 0)
            {
                trailChunkTimer.update(timestep);
                if (trailChunkTimer.isReady())
                {
                    trailChunkTimer.reset();
                    FxInfoPack.staticPack.Clear();
                    FxInfoPack.staticPack.startPos.set(pos);
                    FxInfoPack.staticPack.speedAdd = 0.01f;
                    FxInfoPack.staticPack.speedMin = 0.005f;

                    FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(vel));
                    // The decal uses the ball's current spin angle, so it matches the ball's
                    // rotation.
                    FxInfoPack.staticPack.launchAngle = angle;

                    FxInfoPack.staticPack.newIdleAnimIndex = FxDecalsGeneral.ANIMS_SPIKEY_YUMMY_BALL;
                    FxInfoPack.staticPack.fxType = FxInfoPack.FX_TYPE_DECAL_OVER_WALL;
                    FxInfoPack.staticPack.newAlpha = 0.35f;
                    // Each decal starts at the ball's drawn scale and shrinks to half of it over
                    // 400.
                    FxInfoPack.staticPack.startScale = scale.x;
                    FxInfoPack.staticPack.endScale = 0.5f * scale.x;
                    FxInfoPack.staticPack.lifetime = 400;
                    FxDecalsGeneral.LaunchNew();
                }
            }
        }

        switch (currentState)
        {
            case STATE_SPIT:
                if (!vel.isZero())
                {
                    vel.normalize();
                    vel.multiply(newMaxSpeed);
                    // Holds the spit speed constant every frame, even after a bounce.
                    currSpeed = newMaxSpeed;
                }

                if (lastSpitterObj != null && currentStateTime > lastSpitterTime)
                {
                    lastSpitterObj = null;
                    CollOn(true);
                }

                if (currentStateTime > spitFlyFastTime)
                    SetState(STATE_IDLE);
                break;
            case STATE_IDLE:
                IdleUpdate(timestep);
                break;
            // A converted ball moves like an idle one, then returns to idle once
            // TennisBall.convertedTime has passed.
            case STATE_CONVERTED:
                IdleUpdate(timestep);
                if (currentStateTime > TennisBall.convertedTime)
                {
                    SetState(STATE_IDLE);
                }
                break;
        }

        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);

        UpdateCollExtents();

        base.Update(frameTime);
    }

    /// <summary>
    /// These tuning values are static, so they are shared by every yummy ball.
    /// </summary>
    private static float spitSpeed = 0.4f;
    private static float lastSpitterTime = 100f;
    private static float spitFlyFastTime = 800f;
    private static float spinSpeed = 0.7f;
    private static float ballScale = 2f;
    private static float slowDownTime = 2000f;
}
