/*
 * Handles the big spike ball's behaviour in play: it is deleted when eaten or when it reaches a
 * target, damages players on contact, and bounces off walls. Update and HitWallBounce share state
 * through hadWallCollision, stuckInsideSameCount, the last free position kh and oldVel. Update
 * records kh and oldVel only after a frame with no wall hit, and HitWallBounce restores them when
 * the ball ends up inside a wall. Each update spins the ball, moves it by velocity times timestep,
 * and emits trail effects on a 50 ms timer. It then applies the speed rules for the spit or idle
 * state, rebuilds the collision rectangle and hands off to the base update.
 */
using UnityEngine;

public sealed partial class SpikeBallBig : BallObj
{

    public override bool EatenByPig(Player newEaterPlayer)
    {
        SetDeleted();
        return true;
    }

    /// <summary>
    /// Passes the stored shared data, or null for a new ball so that SpriteAnim builds it, and then
    /// stores the result back for this slot.
    /// </summary>
    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }
    public override void BallHit(BallObj otherBallObj)
    {
        base.BallHit(otherBallObj);
        movingFromSpawn = false;
    }

    /// <summary>
    /// Contact is checked with a circle against circle test on the two hit radii. When the player
    /// is jumping and kl is positive, an overlap deals damage directly but the method still returns
    /// false. When jumpPosZ and kl are both zero, the overlap result is returned. Any other mix
    /// returns false.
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
    /// Fills the single static DamageInfo shared across the game, clearing whatever it held: one
    /// point of spike damage, aimed along the current velocity. With a null player, the only effect
    /// is clearing movingFromSpawn. The method always returns false.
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

        // When specialAttribute is 4 there is no bounce at all; the ball only clears
        // movingFromSpawn through HitPlayerCheck(null).
        if (specialAttribute != 4)
        {
            // Only the first wall hit in a frame is resolved. Later hits in the same frame just
            // snap the ball back to kh.
            if (!hadWallCollision)
            {
                if (collHit.startInside)
                {
                    // The first frame spent inside a wall reflects the velocity. Update resets the
                    // count only after a frame with no wall hit, so a second frame in a row, or a
                    // frame with a player hit, restores the old velocity instead.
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
                    // Shifts the ball by the gap between the hit point and lineEndPos, reflects
                    // the velocity off the wall normal, and then nudges the ball along the normal
                    // away from the wall.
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
        // Set last so the next Update keeps the old kh and does not reset stuckInsideSameCount.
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

    public override void Update(FrameTime frameTime)
    {
        // The timestep is scaled by lm, which affects spin, movement, state timers and the trail
        // timer alike.
        float timestep = frameTime.GetStep() * lm;
        angle += timestep * spinSpeed;
        currSpeed = 0;

        // While gameplay is stopped and no menu goal is active, the ball neither moves nor ages,
        // and currSpeed stays 0, so the idle deceleration does not run.
        if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU)
        {
            currSpeed = vel.length();
            currentStateTime += timestep;
            // kh is refreshed only after a frame with no wall hit, so it always holds a position
            // outside walls.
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
            // Moves the ball by velocity times timestep. For example, a velocity of (0.2, 0) over
            // a 16 ms step moves it 3.2 units.
            pos.add(timestep * vel.x, timestep * vel.y);
            trailChunkTimer.update(timestep);
            if (trailChunkTimer.isReady())
            {
                trailChunkTimer.reset();

                FxInfoPack.staticPack.Clear();
                // Adding 180 degrees points the effect backwards, opposite the direction of
                // travel.
                FxInfoPack.staticPack.velLaunchAngle = 180 + MathHelp.toDegrees(MathHelp.VectorToAng(vel));
                scrapVec1.set(vel);
                // For a moving ball, the offset becomes 40 units behind it; for a still ball, the
                // offset stays zero and the chunks spawn at its centre.
                if (!scrapVec1.isZero())
                {
                    scrapVec1.set(40, 0);
                    MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(FxInfoPack.staticPack.velLaunchAngle));
                }

                FxInfoPack.staticPack.spawnRangeX = 60;
                FxInfoPack.staticPack.spawnRangeY = 60;
                FxInfoPack.staticPack.startPos.set(pos);
                FxInfoPack.staticPack.startPos.add(scrapVec1);
                FxInfoPack.staticPack.speedAdd = 0.001f;
                FxInfoPack.staticPack.speedMin = 0.001f;
                FxInfoPack.staticPack.launchAngleIsVel = true;
                FxInfoPack.staticPack.launchAngleRange = 20;
                FxInfoPack.staticPack.newIdleAnimIndex = 1;
                FxInfoPack.staticPack.fxType = FxInfoPack.FX_TYPE_GAMEPLAY;
                FxInfoPack.staticPack.startScale = 2.5f;
                FxInfoPack.staticPack.endScale = 0.0f;
                FxInfoPack.staticPack.spinSpeedAdd = 0.03f;
                FxInfoPack.staticPack.spinSpeedMin = 0.01f;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.lifetime = 1000;
                FxChunksGeneralBig.LaunchGroupSpread(2);

                // The second group reuses the pack without clearing it, so speed, effect type,
                // spin and animation index carry over from the first group.
                FxInfoPack.staticPack.startPos.set(pos);
                FxInfoPack.staticPack.spawnRangeX = 45;
                FxInfoPack.staticPack.spawnRangeY = 45;
                FxInfoPack.staticPack.newLoopingAnim = true;
                FxInfoPack.staticPack.launchAngleRange = 50;
                FxInfoPack.staticPack.newAlpha = 0.7f;
                FxInfoPack.staticPack.startScale = 2f;
                FxInfoPack.staticPack.endScale = 2f;
                FxInfoPack.staticPack.lifetime = 2000;
                FxChunksGeneralBig.LaunchGroupSpread(1);
            }
        }

        switch (currentState)
        {
            case STATE_SPIT:
                // Holds the speed at newMaxSpeed every frame, which restores full speed after a
                // bounce has changed the length of the velocity.
                if (!vel.isZero())
                {
                    vel.normalize();
                    vel.multiply(newMaxSpeed);
                    currSpeed = newMaxSpeed;
                }

                // After lastSpitterTime (100) in this state, the spitter is forgotten and
                // collision is turned on again.
                if (lastSpitterObj != null && currentStateTime > lastSpitterTime)
                {
                    lastSpitterObj = null;
                    CollOn(true);
                }

                // After spitFlyFastTime (800) the ball drops to idle, and SetState clears the
                // spitter as well.
                if (currentStateTime > spitFlyFastTime)
                    SetState(STATE_IDLE);
                break;
            case STATE_IDLE:
                // A ball faster than flySpeed slows by decelMag and is capped at bigSpitSpeed,
                // keeping its heading.
                if (currSpeed > flySpeed)
                {
                    currSpeed = MathHelp.Decel(currSpeed, timestep, decelMag);
                    if (currSpeed > bigSpitSpeed)
                        currSpeed = bigSpitSpeed;

                    vel.normalize();
                    vel.multiply(currSpeed);
                }

                // After slowDownTime (2000) in the state, a ball that is no longer marked as
                // moving from spawn slows further by the smaller decelSlowMag.
                if (currentStateTime > SpikeBallBig.slowDownTime && !movingFromSpawn && currSpeed > 0)
                {
                    currSpeed = MathHelp.Decel(currSpeed, timestep, decelSlowMag);
                    if (currSpeed > bigSpitSpeed)
                        currSpeed = bigSpitSpeed;

                    vel.normalize();
                    vel.multiply(currSpeed);
                }

                WatchBounds();
                break;
        }

        // The collision rectangle is rebuilt from the final position, before the base update runs.
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);

        UpdateCollExtents();

        base.Update(frameTime);
    }

    /// <summary>
    /// These are static tuning values, shared by every ball. Times use the same units as the scaled
    /// timestep.
    /// </summary>
    private static float spitSpeed = 0.2f;
    private static float lastSpitterTime = 100f;
    private static float spitFlyFastTime = 800f;
    private static float spinSpeed = 0.1f;
    private static float ballScale = 2f;
    private static float slowDownTime = 2000f;
}
