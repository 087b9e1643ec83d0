/*
 * Timed bomb ball built on BallGrabObj, kept in a static pool of 200 that StaticLoad fills and
 * marks deleted and LaunchObj reuses. Launch resets an instance and puts it in the idle or spit
 * state. Damage, fire, spitting, pill-bug launches or SetAsBarfBomb then light a fuse through
 * StartExplodeTimer, and Update counts it down, emits sparks, speeds up the blink and finally
 * calls Explode. Explode launches an Explosion and then deletes the ball, parks a respawner
 * version in a wait state that Update later regrows at originalPos, or scatters TennisBall objects
 * for a barf version before deleting it. SetState reapplies scale and collision per state, and
 * Draw varies with state and fuse progress.
 */
using UnityEngine;

public sealed class BombBall : BallGrabObj
{
    /// <summary>
    /// Shared by all instances. StaticLoad loads it before building the pool because the InitAnim
    /// calls in LoadContent read it.
    /// </summary>
    public static SpriteSheet spriteSheet;
    /// <summary>
    /// Each constructor allocates a fresh array, and InitAnim writes each built animation's
    /// sharedData back into its slot.
    /// </summary>
    private static SpriteAnimShared[] spriteAnimShared;
    private const int ANIMS_FLASHING          = 1;
    private const int ANIMS_STAR              = 2;
    private const int ANIMS_STAR_FLASHING     = 3;
    private const int ANIMS_TARGET            = 4;
    private const int ANIMS_BARF_BOMB         = 5;
    private const int ANIMS_IDLE_BARF         = 6;
    private const int ANIMS_FLASHING_BARF     = 7;
    /// <summary>
    /// Set by SetAsRespawning. It makes Explode and TrashCanCallFunction park the ball in
    /// STATE_RESPAWN_WAIT instead of deleting it. Launch clears it, so it must be set after Launch.
    /// </summary>
    public bool respawnerVersion;
    /// <summary>
    /// Set by SetAsBarfBomb. Explode clears it only after BarfBallSpawn has read barfBallCount.
    /// </summary>
    public bool barfVersion;
    /// <summary>
    /// Number of TennisBall objects BarfBallSpawn scatters. GetBallCount and ActiveBallCount also
    /// report it.
    /// </summary>
    private int barfBallCount;
    public float playSpeed = 1f;
    private DelayTimer trailChunkTimer;
    private Vec2 forwardVec;
    public const int objMax = 200;
    public static BombBall[] objList;
    /// <summary>
    /// Captured at the end of Launch together with originalVel. The respawn cycle returns the ball
    /// here and, if originalVel is non-zero, relaunches it along that direction at spitSpeed.
    /// </summary>
    public Vec2 originalPos;
    public Vec2 originalVel;
    /// <summary>
    /// Static, so consecutive launches across all instances start on successive animation frames.
    /// </summary>
    private static int nextAnimFrame;
    /// <summary>
    /// Time in idle after which a non-barf ball drops its lastSpitterObj.
    /// </summary>
    private static float lastSpitterTime    = 500f;
    /// <summary>
    /// Time after which a spit ball falls back to idle.
    /// </summary>
    private static float spitFlyFastTime    = 800f;
    private static float spinSpeed          = 0.1f;
    /// <summary>
    /// Static, so the tablet adjustment in any constructor changes the scale of every instance.
    /// </summary>
    private static float ballScale          = 2f;
    private static float bombBallLifetime;
    /// <summary>
    /// Counts down in Update only while positive and outside the captured, jumping and respawn
    /// states. Reaching zero deletes the ball with a flash.
    /// </summary>
    private float lifeTime;
    private DelayTimer explodeTimer;
    /// <summary>
    /// Fuse time since lighting, used for the blink play speed. Unlike explodeTimer, it keeps
    /// advancing while the ball is jumping.
    /// </summary>
    private float explodeStateTime;
    /// <summary>
    /// True while the fuse is lit. StartExplodeTimer ignores further calls while it is set, and
    /// several hit paths only explode when it is set.
    /// </summary>
    public bool explodeOn;
    /// <summary>
    /// The animation play speed rises linearly from startBlinkPlaySpeed to endBlinkPlaySpeed over
    /// the fuse.
    /// </summary>
    private static float startBlinkPlaySpeed= 0.25f;
    private static float endBlinkPlaySpeed  = 2f;
    private DelayTimer blinkTimer;
    private bool blinkOn;
    /// <summary>
    /// Makes the fall whistle play only once per launch; Launch clears it.
    /// </summary>
    private bool fallDownSound;
    /// <summary>
    /// Separate target-marker animation, advanced only in JumpingState and drawn at jumpTargetPos.
    /// </summary>
    private SpriteAnim targetAnim;
    private DelayTimer sparkTimer;

    public BombBall()
    {
        // Trail puffs come every 50 and the fuse lasts 3000. The blink toggles every 300 and
        // sparks come every 30, all in the step units Update feeds these timers.
        trailChunkTimer         = new DelayTimer(50f);
        forwardVec              = new Vec2(0f);
        originalPos             = new Vec2(0f);
        originalVel             = new Vec2(0f);
        explodeTimer            = new DelayTimer(3000f);
        blinkTimer              = new DelayTimer(300f);
        blinkOn                 = true;
        sparkTimer              = new DelayTimer(30f);
        suckableBall            = true;
        suckInSpeedMax          = 0.4f;
        // Kept in step with suckInSpeedMax; change both together.
        suckInSpeedMaxSquared   = suckInSpeedMax * suckInSpeedMax;
        if (MidGame.IsTablet())
        {
            ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
        }
        anims               = new SpriteAnim[13];
        spriteAnimShared    = new SpriteAnimShared[13];
        cellWidth           = 32;
        cellHeight          = 32;
        hitWidthHalf        = 30f;
        hitHeightHalf       = hitWidthHalf;
        flySpeed            = 0.25f;
        spitSpeed           = 0.8f;
        classType           = 809;
        doesFastDamage      = true;
        doesAnySpeedDamage  = true;
        bounceEnergy        = 1f;
        attackDamageType    = 32;
    }

    public override float GetMyBallScale()
    {
        // A captured ball with an owner is drawn at ballScale times capturedScaleMod. For example,
        // ballScale 2 with a modifier of 0.5 gives 1.
        if (currentState == STATE_CAPTURED && specialOwnerObj != null)
        {
            return ballScale * capturedScaleMod;
        }
        return ballScale;
    }

    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/playeranims.png");
        }
        // An existing pool is left as is, and its instances are not re-marked deleted on later
        // calls.
        if (objList != null)
        {
            return;
        }
        objList = new BombBall[objMax];
        for (int i = 0; i < objList.Length; i++)
        {
            objList[i] = new BombBall();
            objList[i].LoadContent();
        }
        // Instances are marked deleted only after all are created and loaded, leaving the whole
        // pool free for LaunchObj.
        for (int j = 0; j < objList.Length; j++)
        {
            objList[j].SetDeleted();
        }
    }

    public override bool DamageHit(DamageInfo damageInfo)
    {
        // Respawning balls ignore all damage.
        if (currentState == STATE_RESPAWN)
        {
            return false;
        }
        // This reads DamageInfo.staticDamage rather than the damageInfo argument. A live damager
        // with classType 2 detonates the ball at once, but only while the ball is spit or jumping.
        if (DamageInfo.staticDamage.damager != null && DamageInfo.staticDamage.damager.classType == 2 && !deleted && !DamageInfo.staticDamage.damager.Deleted() && (currentState == STATE_SPIT || isJumping()))
        {
            Explode(null);
            return true;
        }
        // Everything else needs a positive amount and flag 316. Flag 260 then detonates a lit ball
        // and credits the damager, and flag 56 only lights the fuse. Because 260 is tested first,
        // a lit ball hit with both flags explodes.
        if (damageInfo.damageAmount <= 0 || !damageInfo.HasDamage(316))
        {
            return false;
        }
        if (damageInfo.HasDamage(260) && explodeOn)
        {
            Explode(damageInfo.damager);
            return true;
        }
        if (damageInfo.HasDamage(56))
        {
            StartExplodeTimer();
            return true;
        }
        return false;
    }

    public override void LoadContent()
    {
        int gridEnd = 64;
        // Slots 0 to 3 are the plain, flashing, respawner and respawner-flashing looks used by
        // Launch, StartExplodeTimer and SetAsRespawning. Slots 6 and 7 are the barf idle and barf
        // flashing looks.
        InitAnim(0, true,  gridEnd, gridEnd, new Point(11, 16), 1);
        InitAnim(1, true,  gridEnd, gridEnd, new Point(12, 16), 2);
        InitAnim(2, true,  gridEnd, gridEnd, new Point(14, 16), 1);
        InitAnim(3, true,  gridEnd, gridEnd, new Point(15, 16), 2);
        InitAnim(4, true,  gridEnd, gridEnd, new Point(0, 21),  2);
        InitAnim(6, true,  gridEnd, gridEnd, new Point(11, 33), 1);
        InitAnim(7, true,  gridEnd, gridEnd, new Point(11, 33), 2);
        PlayAnim(0, playSpeed);
        // Slot 4 runs outside the current-animation slot as the jump target marker.
        targetAnim  = PlayAnimExternal(4, 1f);
        // Parks the pooled instance at a fixed position until Launch moves it.
        pos.x       = 600f;
        pos.y       = 600f;
        scale.set(GetMyBallScale());
        origin.set(0.5f);
    }

    /// <summary>
    /// Call after Launch, which overwrites originalVel and clears respawnerVersion.
    /// </summary>
    public void SetAsRespawningWithVel(Vec2 scrapVecb)
    {
        SetAsRespawning();
        originalVel.set(scrapVecb);
    }

    public void SetAsRespawning()
    {
        specialAttribute = 30;
        respawnerVersion = true;
        PlayAnim(2, playSpeed);
    }

    public void SetAsBarfBomb(int passedBallCount)
    {
        // Also lights the fuse at once. Call after Launch, since Launch clears barfVersion and
        // resets the fuse.
        specialAttribute    = 30;
        barfVersion         = true;
        barfBallCount = passedBallCount;
        StartExplodeTimer();
        PlayAnim(6, playSpeed);
    }

    public override void SetState(int newState)
    {
        // Leaving the jumping state for any other state resets kl to 0, turns collision on and
        // restores flySpeed to BallObj.initialFlySpeed.
        if (currentState == STATE_JUMPING)
        {
            if (newState != currentState)
            {
                kl = 0f;
                CollOn(true);
                flySpeed = BallObj.initialFlySpeed;
            }
        }
        currentStateTime    = 0f;
        currentState        = newState;
        // Scale is recomputed on every transition because GetMyBallScale differs for a captured
        // ball.
        scale.set(GetMyBallScale());
        switch (currentState)
        {
            case STATE_IDLE:
                CollOn(true);
                break;
            case STATE_SPIT:
                CollOn(true);
                // When the ball can't be spat forward, it is placed on the eater and kh is synced
                // to that position. Velocity is then reversed and cut to a tenth, so (0.8, 0)
                // becomes (-0.08, 0).
                if (!canSpitForward)
                {
                    if (eaterPlayer != null)
                    {
                        pos.set(eaterPlayer.pos);
                    }
                    kh.set(pos);
                    float backFactor   = -0.1f;
                    vel.multiply(backFactor);
                }
                break;
            case STATE_CAPTURED:
                if (eaterPlayer == null)
                {
                    CollOn(false);
                }
                lastSpitterObj  = null;
                currSpeed       = 0f;
                vel.set(0f);
                if (eaterPlayer == null)
                {
                    CollOn(false);
                }
                break;
            case STATE_JUMPING:
                // Jump setup: kj starts at BallObj.jumpSpeedZStart, CalculateJumpInfo runs, and kl
                // is clamped to at least 0. The sprite is mirrored to match the sign of vel.x.
                angleTarget = 0f;
                kj          = BallObj.jumpSpeedZStart;
                CalculateJumpInfo();
                if (kl < 0f)
                {
                    kl = 0f;
                }
                if (vel.x < 0f)
                {
                    scale.x = -Mathf.Abs(scale.x);
                }
                else if (vel.x >= 0f)
                {
                    scale.x = Mathf.Abs(scale.x);
                }
                break;
            case STATE_RESPAWN_WAIT:
                // A waiting respawner drops its spitter, loses a lit fuse and stops colliding
                // until STATE_RESPAWN.
                lastSpitterObj  = null;
                explodeOn       = false;
                CollOn(false);
                break;
            case STATE_RESPAWN:
                // Respawning restores the lifetime, resets the fuse to unlit and shows the
                // respawner look.
                lifeTime = bombBallLifetime;
                ResetExplodeTimer();
                PlayAnim(2, 1f);
                CollOn(true);
                break;
        }
    }

    public static BombBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
    {
        // Takes the first deleted pool slot that the current level also accepts through
        // GetNewBallObj. It returns null if none qualifies, so callers must handle null.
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

    /// <summary>
    /// Scans from currIndex for the next live barf bomb in the current level and returns its index,
    /// or -1 if there is none. Passing the last result plus one walks through all of them.
    /// </summary>
    public static int GetFirstBalls(int currIndex)
    {
        for (int i = currIndex; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel() && objList[i].barfVersion)
            {
                return i;
            }
        }
        return -1;
    }

    public override int GetBallCount()
    {
        // Only barf bombs carry balls; a plain bomb reports 0.
        int ballCount = 0;
        if (barfVersion)
        {
            ballCount += barfBallCount;
        }
        return ballCount;
    }

    /// <summary>
    /// Sums GetBallCountForArrow over every live ball in the current level, barf or not.
    /// </summary>
    public static int ActiveYellowBallCount()
    {
        int ballCount = 0;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel())
            {
                ballCount += objList[i].GetBallCountForArrow();
            }
        }
        return ballCount;
    }

    /// <summary>
    /// Unlike ActiveYellowBallCount, this counts only the balls carried by barf bombs.
    /// </summary>
    public static int ActiveBallCount()
    {
        int ballCount = 0;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel() && objList[i].barfVersion)
            {
                ballCount += objList[i].barfBallCount;
            }
        }
        return ballCount;
    }

    public override void WarpReset()
    {
        // A warp also puts out a lit fuse.
        base.WarpReset();
        ResetExplodeTimer();
    }

    private void ResetExplodeTimer()
    {
        // Clears the lit flag, the fuse timer and the fuse progress together, so StartExplodeTimer
        // relights from zero.
        explodeOn       = false;
        explodeTimer.reset();
        explodeStateTime = 0f;
    }

    public override void BallHit(BallObj otherBallObj)
    {
        // Contact with a ball on fire lights the fuse; nothing changes if it is already lit.
        if (otherBallObj.IsOnFire())
        {
            StartExplodeTimer();
        }
    }

    public override void LaunchByPillbug(Vec2 newJumpTarget)
    {
        jumpTargetPos.set(newJumpTarget);
        SetState(STATE_JUMPING);
        // Lights the fuse, but Update counts it down only once the ball stops jumping.
        // madeByPillBug lets Update restart an expired fuse while kl is above 0 instead of
        // exploding.
        StartExplodeTimer();
        madeByPillBug = true;
    }

    public void LaunchByOctopus(Vec2 newJumpTarget)
    {
        // Unlike LaunchByPillbug, this leaves the fuse as it was.
        jumpTargetPos.set(newJumpTarget);
        SetState(STATE_JUMPING);
    }

    public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
    {
        // Full reset for reuse from the pool. Variant flags, fuse, blink, whistle flag and
        // carried-ball count are all cleared before spawning.
        respawnerVersion    = false;
        barfVersion         = false;
        ResetExplodeTimer();
        blinkTimer.reset();
        blinkOn                 = false;
        explodeStateTime        = 0f;
        fallDownSound           = false;
        barfBallCount   = 0;
        partType                = -1;
        specialAttribute        = 12;
        pos.set(spawnPosX, spawnPosY);
        Spawn();
        Scale(GetMyBallScale());
        kh.set(pos);
        angle = (float)CalnoLioBase.Rand.NextDouble() * 360f;
        collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        vel.x = newDirX;
        vel.y = newDirY;
        // The direction is normalised and then scaled. A spit ball moves at spitSpeed 0.8 in
        // STATE_SPIT; otherwise it moves at flySpeed in STATE_IDLE.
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
        // Each launch starts one frame after the previous one, wrapping to 0 at the current
        // animation's frame count.
        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;
        if (nextAnimFrame >= currentAnim.NumFrames())
        {
            nextAnimFrame = 0;
        }
        lifeTime            = bombBallLifetime;
        lastSpitterObj      = newSpitterObj;
        originalSpitterObj  = newSpitterObj;
        eaterPlayer         = null;
        lastEaterPlayer     = null;
        // Recorded after the velocity is set, so the respawn cycle reproduces this launch.
        originalPos.set(pos);
        originalVel.set(vel);
        PlayAnim(0, playSpeed);
    }

    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        anims[newAnimIndex]         = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    public override bool FavoriteGoalTypeInUse(Player playerObj)
    {
        return MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_EIGHT_BALL;
    }

    public override bool EatenByPig(Player newEaterPlayer)
    {
        // A barf bomb explodes when eaten, with the eater as the ignored hit object, and reports
        // that it was not eaten. Otherwise a successful eat copies the eater's playerNum.
        if (barfVersion)
        {
            Explode(newEaterPlayer);
        }
        else if (base.EatenByPig(newEaterPlayer))
        {
            playerNum = eaterPlayer.playerNum;
            return true;
        }
        return false;
    }

    public override void SpitBall(float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked)
    {
        base.SpitBall(newDirX, newDirY, spitterObj, spitFromAttacked);
        // Spitting restores the lifetime and lights the fuse, or leaves a running fuse going.
        lifeTime = bombBallLifetime;
        StartExplodeTimer();
        // If the fuse was already more than 0.8 done (for example past 2400 of a 3000 fuse), a
        // single-player game outside the editor fires SpitBombLastSec.
        if (explodeTimer.percentDone() > 0.8f && MidGame.staticMidGame.SinglePlayerNotEditor())
        {
            EventsManager.TriggerEvent(EventName.SpitBombLastSec);
        }
    }

    public override bool CanShootInsideObj(PigGameObj hitBlock)
    {
        // Balls may pass into blocks of classType 2 or 147, or into any breakable block.
        return hitBlock.classType == 2 || hitBlock.classType == 147 || hitBlock.breakable;
    }

    public override bool DamageWall(PigGameObj hitBlock, Vec2 hitNormal)
    {
        // With a block, this always returns true. If the fuse is lit, a barf bomb explodes on any
        // such hit and a plain bomb explodes only when base.DamageWall returns true. Without a
        // block, a barf bomb reports false and a plain bomb defers to the base.
        if (hitBlock != null)
        {
            if (explodeOn)
            {
                if (barfVersion)
                {
                    Explode(hitBlock);
                }
                else if (base.DamageWall(hitBlock, hitNormal))
                {
                    Explode(hitBlock);
                }
            }
            return true;
        }
        if (barfVersion)
        {
            return false;
        }
        return base.DamageWall(hitBlock, hitNormal);
    }

    public void StartExplodeTimer()
    {
        // If already lit, the fuse keeps its progress.
        if (explodeOn)
        {
            return;
        }
        explodeOn   = true;
        explodeTimer.reset();
        blinkTimer.reset();
        blinkOn                 = true;
        explodeStateTime        = 0f;
        // The flashing look is chosen in this order: barf first, then respawner, otherwise plain.
        if (barfVersion)
        {
            PlayAnim(7, playSpeed);
            return;
        }
        if (respawnerVersion)
        {
            PlayAnim(3, playSpeed);
            return;
        }
        PlayAnim(1, playSpeed);
    }

    public override bool Explode(PigGameObj hitObj)
    {
        // A deleted ball can't explode again and returns false.
        if (deleted)
        {
            return false;
        }
        if (OnScreen())
        {
            PlaySoundRand(MidGame.ASTEROID_HIT1_SOUND, 2);
        }
        // The eater lets go before the ball is removed.
        if (eaterPlayer != null)
        {
            eaterPlayer.DisconnectCapturedBall();
        }
        Explosion   explosion;
        if (barfVersion)
        {
            explosion = Explosion.LaunchObj(lastSpitterObj, pos, 6f, 5, false);
        }
        else
        {
            explosion = Explosion.LaunchObj(lastSpitterObj, pos, 6f);
        }
        // LaunchObj may return null. Both the bomb and the hit object are excluded from the blast.
        if (explosion != null)
        {
            explosion.AddIgnoreObj(this);
            explosion.AddIgnoreObj(hitObj);
        }
        // Respawners wait and leave the moving list. Barf bombs scatter their balls before the
        // flag and count are cleared, since BarfBallSpawn reads barfBallCount. All other balls are
        // deleted.
        if (respawnerVersion)
        {
            SetState(STATE_RESPAWN_WAIT);
            RemoveFromMovingList();
        }
        else if (barfVersion)
        {
            BarfBallSpawn();
            barfVersion     = false;
            barfBallCount   = 0;
            SetDeleted();
        }
        else
        {
            SetDeleted();
        }
        return true;
    }

    public void BarfBallSpawn()
    {
        // Needs lastSpitterObj to be set. The spawn centre sits 2 units from the bomb toward the
        // spitter; VectorToAng gives radians, which are turned into degrees and back for
        // RotateVector.
        scrapDrawVec1.set(lastSpitterObj.pos);
        scrapDrawVec1.subtract(pos);
        float spitAngleDeg           = MathHelp.VectorToAng(scrapDrawVec1) * 57.29578f;
        scrapDrawVec1.set(2f, 0f);
        MathHelp.RotateVector(scrapDrawVec1, MathHelp.toRadians(spitAngleDeg));
        scrapDrawVec1.add(pos);
        // One ball is spat along the bomb's velocity. Two or more are launched unspat, evenly
        // spaced 2 units out and moving outward: with 4 balls, angleStep is 90 and they leave at
        // 0, 90, 180 and 270 degrees. A count of 0 spawns none.
        if (barfBallCount == 1)
        {
            TennisBall.LaunchObj(scrapDrawVec1.x, scrapDrawVec1.y, 0f, vel.x, vel.y, true, 1, lastSpitterObj);
        }
        else if (barfBallCount > 1)
        {
            float   angleStep    = 360f / barfBallCount;
            for (int i = 0; i < barfBallCount; i++)
            {
                scrapVec1.set(2f, 0f);
                MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angleStep * i));
                scrapVec2.set(scrapVec1);
                scrapVec2.normalize();
                scrapVec1.add(scrapDrawVec1);
                TennisBall.LaunchObj(scrapVec1.x, scrapVec1.y, 0f, scrapVec2.x, scrapVec2.y, false, 1, lastSpitterObj);
            }
        }
    }

    private void MakeSparks()
    {
        // Sparks are emitted only while kl is exactly 0.
        if (kl == 0f)
        {
            FxInfoPack.staticPack.Clear();
            // Sparks start 30 units from the centre along the spinning angle, so the emission
            // point circles with the ball. Barf bombs use a different spark animation, and
            // LaunchGroupSpread is given 2.
            float fuseTipDist       = 30f;
            scrapVec1.set(fuseTipDist, 0f);
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
            scrapVec1.add(pos);
            FxInfoPack.staticPack.startPos.set(scrapVec1);
            if (barfVersion)
            {
                FxInfoPack.staticPack.newIdleAnimIndex = 75;
            }
            else
            {
                FxInfoPack.staticPack.newIdleAnimIndex = 28;
            }
            FxInfoPack.staticPack.newLoopingAnim    = true;
            FxInfoPack.staticPack.randomizeFrame    = true;
            FxInfoPack.staticPack.startScale        = 1.6f * scale.x;
            FxInfoPack.staticPack.spinSpeedAdd      = 0.1f;
            FxInfoPack.staticPack.spinSpeedMin      = 0.05f;
            FxInfoPack.staticPack.endScale          = 0.3f * scale.x;
            FxInfoPack.staticPack.lifetime          = 350f;
            FxChunksGeneral.LaunchGroupSpread(2);
        }
    }

    public override void JumpingState(FrameTime frameTime)
    {
        float   step = frameTime.GetStep();
        targetAnim.Update(frameTime);
        // kj changes by kk each step and kl changes by kj. The whistle sounds once when kj drops
        // below -0.05, and the jump ends when kl goes below 0.
        kj  += kk * step;
        kl  += kj * step;
        if (kj < -0.05f && !fallDownSound)
        {
            fallDownSound = true;
            PlaySoundRand(MidGame.FALL_WHISTLE1_SOUND, 2);
        }
        if (kl < 0f)
        {
            EndJumping();
        }
    }

    public override bool TrashCanCallFunction()
    {
        // Refused while jumping with kl above 0. A non-respawner is released from its eater,
        // flashed and deleted. A respawner is released and parked in the wait state, and one
        // already waiting is refused.
        if (kl > 0f && currentState == STATE_JUMPING)
        {
            return false;
        }
        if (!respawnerVersion)
        {
            if (eaterPlayer != null)
            {
                eaterPlayer.DisconnectCapturedBall();
                eaterPlayer = null;
            }
            MakeFlash();
            SetDeleted();
            return true;
        }
        if (currentState != STATE_RESPAWN_WAIT)
        {
            if (eaterPlayer != null)
            {
                eaterPlayer.DisconnectCapturedBall();
                eaterPlayer = null;
            }
            SetState(STATE_RESPAWN_WAIT);
            RemoveFromMovingList();
            return true;
        }
        return false;
    }

    public override void Update(FrameTime frameTime)
    {
        // The step is scaled by lm, and every timer and move below uses it.
        float step  = frameTime.GetStep() * lm;
        currentStateTime    += step;
        angle               += step * spinSpeed;
        // Gameplay logic runs only while the level is running or in menu mode; base.Update runs
        // regardless.
        if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU)
        {
            if (explodeOn)
            {
                // Sparks are skipped while waiting to respawn, but the blink still toggles.
                sparkTimer.update(step);
                if (sparkTimer.isReady() && currentState != STATE_RESPAWN_WAIT)
                {
                    sparkTimer.reset();
                    MakeSparks();
                }
                blinkTimer.update(step);
                if (blinkTimer.isReady())
                {
                    blinkTimer.reset();
                    blinkOn = !blinkOn;
                }
                // The fuse pauses while jumping. When it runs out, a pill-bug ball with kl still
                // above 0 restarts it. Otherwise the ball explodes and Update returns at once,
                // skipping motion and base.Update for this frame.
                if (!isJumping())
                {
                    explodeTimer.update(step);
                    if (explodeTimer.isReady())
                    {
                        if (madeByPillBug && kl > 0f)
                        {
                            explodeTimer.reset();
                        }
                        else
                        {
                            Explode(null);
                            return;
                        }
                    }
                }
                explodeStateTime    += step;
                // Halfway through a 3000 fuse, fuseProgress is 0.5 and the play speed Lerp(0.25,
                // 2, 0.5) is 1.125.
                float   fuseProgress         = explodeStateTime / explodeTimer.Delay();
                float   newPlaySpeed= MathHelp.Lerp(startBlinkPlaySpeed, endBlinkPlaySpeed, fuseProgress);
                SetPlaySpeed(newPlaySpeed);
            }
            // kh holds the position from before this step's move.
            kh.set(pos);
            pos.add(step * vel.x, step * vel.y);
            currSpeed = vel.length();
            // Trail puffs come every 50 while the ball moves faster than 0.01 with kl at 0, except
            // when waiting or captured. Each puff starts at the ball's scale and shrinks to half
            // over 400.
            if (currSpeed > 0.01f && kl == 0f)
            {
                trailChunkTimer.update(step);
                if (trailChunkTimer.isReady() && currentState != STATE_RESPAWN_WAIT && currentState != STATE_CAPTURED)
                {
                    trailChunkTimer.reset();
                    FxInfoPack.staticPack.Clear();
                    FxInfoPack.staticPack.startPos.set(pos);
                    FxInfoPack.staticPack.speedAdd      = 0.01f;
                    FxInfoPack.staticPack.speedMin      = 0.005f;
                    FxInfoPack.staticPack.velLaunchAngle= MathHelp.toDegrees(MathHelp.VectorToAng(vel));
                    FxInfoPack.staticPack.launchAngle   = angle;
                    FxInfoPack.staticPack.newIdleAnimIndex = 11;
                    FxInfoPack.staticPack.fxType        = 6;
                    FxInfoPack.staticPack.newAlpha      = 0.35f;
                    FxInfoPack.staticPack.startScale    = scale.x;
                    FxInfoPack.staticPack.endScale      = 0.5f * scale.x;
                    FxInfoPack.staticPack.lifetime      = 400f;
                    FxDecalsGeneral.LaunchNew();
                }
            }
            switch (currentState)
            {
                case STATE_SPIT:
                    // Spit flight lasts spitFlyFastTime. Speed is capped at BallObj.bigSpitSpeed
                    // plus spitterSpeed, keeping the direction.
                    if (currentStateTime > spitFlyFastTime)
                    {
                        SetState(STATE_IDLE);
                    }
                    if (currSpeed > BallObj.bigSpitSpeed + spitterSpeed)
                    {
                        currSpeed = BallObj.bigSpitSpeed + spitterSpeed;
                        vel.normalize();
                        vel.multiply(currSpeed);
                    }
                    break;
                case STATE_JUMPING:
                    // Each axis is clamped so the ball stops at jumpTargetPos instead of passing
                    // it in its direction of travel.
                    if (vel.x > 0f && pos.x > jumpTargetPos.x)
                    {
                        pos.x           = jumpTargetPos.x;
                    }
                    else if (vel.x < 0f && pos.x < jumpTargetPos.x)
                    {
                        pos.x           = jumpTargetPos.x;
                    }
                    if (vel.y > 0f && pos.y > jumpTargetPos.y)
                    {
                        pos.y           = jumpTargetPos.y;
                    }
                    else if (vel.y < 0f && pos.y < jumpTargetPos.y)
                    {
                        pos.y           = jumpTargetPos.y;
                    }
                    break;
                case STATE_IDLE:
                    // Barf bombs keep their spitter, which BarfBallSpawn reads. Above flySpeed,
                    // speed decelerates with kf and is capped at BallObj.bigSpitSpeed.
                    if (currentStateTime > lastSpitterTime && !barfVersion)
                    {
                        lastSpitterObj  = null;
                    }
                    if (currSpeed > flySpeed)
                    {
                        currSpeed = MathHelp.Decel(currSpeed, step, kf);
                        if (currSpeed > BallObj.bigSpitSpeed)
                        {
                            currSpeed   = BallObj.bigSpitSpeed;
                        }
                        vel.normalize();
                        vel.multiply(currSpeed);
                    }
                    WatchBounds();
                    break;
                case STATE_RESPAWN_WAIT:
                    // After 2000 the ball returns to originalPos, motionless and scaled almost to
                    // nothing, and begins respawning.
                    if (currentStateTime > 2000f)
                    {
                        vel.set(0f);
                        pos.set(originalPos);
                        kh.set(pos);
                        scale.set(0.001f);
                        SetState(STATE_RESPAWN);
                    }
                    break;
                case STATE_RESPAWN:
                    float   growTime    = 1000f;
                    // Grows linearly, so at 500 of the 1000 it is half size. It then goes idle, or
                    // to STATE_SPIT along originalVel at spitSpeed if that vector is non-zero.
                    float   growFraction    = currentStateTime / growTime;
                    scale.set(GetMyBallScale() * growFraction);
                    if (currentStateTime > growTime)
                    {
                        scale.set(GetMyBallScale());
                        SetState(STATE_IDLE);
                        if (!originalVel.isZero())
                        {
                            vel.x   = originalVel.x;
                            vel.y   = originalVel.y;
                            vel.normalize();
                            vel.multiply(spitSpeed);
                            SetState(STATE_SPIT);
                        }
                        CollOn(true);
                    }
                    break;
            }
            // Lifetime runs only in the free states, and deletion here adds a flash.
            if (!deleted && currentState != STATE_CAPTURED && currentState != STATE_JUMPING && currentState != STATE_RESPAWN_WAIT && currentState != STATE_RESPAWN && lifeTime > 0f)
            {
                lifeTime    -= step;
                if (lifeTime <= 0f)
                {
                    SetDeleted();
                    MakeFlash();
                }
            }
            // The collision box follows pos every frame, without angle.
            collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
            UpdateCollExtentsNoAngle();
        }
        base.Update(frameTime);
    }

    public override void DrawShadow()
    {
        // No ground shadow is drawn while waiting or jumping.
        if (currentState != STATE_RESPAWN_WAIT && currentState != STATE_JUMPING)
        {
            base.DrawShadow();
        }
    }

    public override void Draw()
    {
        if (currentState != STATE_RESPAWN_WAIT)
        {
            // While jumping, the target marker is drawn twice at jumpTargetPos, turning against
            // and then with the spin; the second copy is at double scale with 0.5 as its last
            // colour argument. The ball is then drawn at pos with colour arguments 0, 0, 0, 0.5,
            // and again where PrepScrapDrawVecsCamera places it from kl.
            if (currentState == STATE_JUMPING)
            {
                scrapDrawVec2.set(scale);
                targetAnim.Draw(jumpTargetPos, -0.2f * angle, origin, scrapDrawVec2, 1f, 1f, 1f, 1f);
                scrapDrawVec2.multiply(2f);
                targetAnim.Draw(jumpTargetPos, 0.5f * angle, origin, scrapDrawVec2, 1f, 1f, 1f, 0.5f);
                currentAnim.Draw(pos, angle, origin, scale, 0f, 0f, 0f, 0.5f);
                PrepScrapDrawVecsCamera(pos, kl, scale, kl);
                currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);
            }
            else
            {
                float   scaleX  = scale.x;
                float   scaleY  = scale.y;
                // Past 0.66 of the fuse, the ball is drawn at ballScale + 1 (3 instead of 2). The
                // saved scale is then restored, so the swell affects drawing only.
                if (explodeTimer.percentDone() > 0.66f)
                {
                    Scale(ballScale + 1f);
                }
                base.Draw();
                Scale(scaleX, scaleY);
            }
        }
    }
}
