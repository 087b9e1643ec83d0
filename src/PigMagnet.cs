/*
 * Drives a magnet that trails its owner player, scales in and out by state, and pulls or pushes
 * nearby metal balls. ResetMagnet sets full health, zero scale and the start state. Each Update
 * then advances the timers, eases the magnet toward a point behind its owner and calls
 * AttractBalls. It finally grows the scale over START and shrinks it over DYING. The static
 * AttractBalls and LaunchAttractParticles can also be used with any PigGameObj as the target, and
 * both share the scratch vector scrapVec1.
 */
using UnityEngine;

/// <summary>
/// @brief Shield and attract that is attached to metal donkey and helps to fight against balls with magenetics.
/// </summary>
public sealed class PigMagnet : PigPart
{
    /// <summary>
    /// Shared starting health that ResetMagnet copies into each magnet.
    /// </summary>
    private static int healthMax = 2;
    private int health;
    private float pieceAngle;
    
    /// <summary>
    /// STATE_START
    /// </summary>
    public const int STATE_START = 0;    
    /// <summary>
    /// STATE_ACTIVE
    /// </summary>
    public const int STATE_ACTIVE = 1;
    /// <summary>
    /// STATE_DYING
    /// </summary>
    public const int STATE_DYING = 2;
    /// <summary>
    /// STATE_DEAD
    /// </summary>
    public const int STATE_DEAD = 3;
    
    /// <summary>
    /// While this 1000-unit timer is not ready, flashCount is randomized; once it is ready,
    /// flashCount stays at 1.
    /// </summary>
    private DelayTimer damageTimerWait = new DelayTimer(1000);
    private float rotateSpeed = 0.01f;
    private float shieldScale = 2.0f;
    private int flashCount = 1;
    private DelayTimer flashCountChangeTimer = new DelayTimer(30);
    /// <summary>
    /// Fraction of the remaining distance to the follow point covered on each Update call.
    /// </summary>
    private float lerpTarget = 0.05f;
    /// <summary>
    /// Distance behind the owner at which the magnet settles.
    /// </summary>
    private float lockDist = 100;

    /// <summary>
    /// BASE_EFFECT_DIST
    /// </summary>
    public static float BASE_EFFECT_DIST = 300;
    /// <summary>
    /// Base pull strength, multiplied by each ball's own suctionBallMag.
    /// </summary>
    private static float suctionBallMag = 0.02f;
    
    private Vec2 targetPos = new Vec2(0);
    /// <summary>
    /// attractFxTimer
    /// </summary>
    public DelayTimer attractFxTimer = new DelayTimer(50);

    /// <summary>
    /// SetState
    /// </summary>
    /// <param name="newState">state to set</param>
    public override void SetState(int newState)
    {
        // Resetting the state time makes the START growth and the DYING shrink measure from the
        // moment the state is entered.
        this.currentState = newState;
        this.currentStateTime = 0;
    }

    /// <summary>
    /// ResetMagnet
    /// </summary>
    /// <param name="newLevel">level to use</param>
    public void ResetMagnet(LevelObj newLevel)
    {
        this.currentLevel = newLevel;
        this.health = healthMax;
        // Zero scale lets the START state grow the magnet from nothing.
        this.Scale(0);
        this.flashCount = 1;
        this.SetState(STATE_START);
    }

    /// <summary>
    /// Returns the death state of the magnet to make sure WorldControl knows to reset it
    /// </summary>
    /// <returns></returns>
    public bool MagnetIsDead()
    {
        // Dead only when health is used up, the damage wait is over and the state has reached
        // DEAD; any other combination returns false.
        if (this.health <= 0)
            return this.damageTimerWait.isReady() && this.currentState == STATE_DEAD;
        else
            return false;
    }

    /// <summary>
    /// Load magnet content
    /// </summary>
    public override void LoadContent()
    {
        base.LoadContent();

        int w = 32;
        int h = 32;
        // Slot 50 holds the single idle animation used by this part.
        this.idleAnimIndex = 50;
        this.InitAnim(this.idleAnimIndex, true, w, h, new Point(2, 16), 1);
        this.respondsToBarf = false;

    }

    /// <summary>
    /// Spawns a particle fx at the range of the magnet's bite
    /// </summary>
    /// <param name="targetObj">target object going attracted</param>
    /// <param name="launchObj">ball causing attraction</param>
    /// <param name="passedTimer">time between spawns</param>
    /// <param name="attract">true if attracting</param>
    public static void LaunchAttractParticles(PigGameObj targetObj, PigGameObj launchObj, DelayTimer passedTimer, bool attract)
    {
        // When attracting, the vector points from the ball to the target, so particles head toward
        // the magnet. When repelling, it points from the target out to the ball.
        if (attract)
        {
            scrapVec1.set(targetObj.pos);
            scrapVec1.subtract(launchObj.pos);
        }
        else
        {
            scrapVec1.set(launchObj.pos);
            scrapVec1.subtract(targetObj.pos);
        }
        
        float angle = MathHelp.toDegrees(MathHelp.VectorToAng(scrapVec1));
        // The angle is in degrees, and the length is the distance between the two objects.
        PigMagnet.LaunchAttractParticles(targetObj, launchObj, passedTimer, attract, angle, scrapVec1.length());
    }

    /// <summary>
    /// Spawns a particle fx at the range of the magnet's bite
    /// </summary>
    /// <param name="targetObj">target object going attracted</param>
    /// <param name="launchObj">ball causing attraction</param>
    /// <param name="passedTimer">time between spawns</param>
    /// <param name="attract">true if attracting</param>
    /// <param name="lAngle">angle the fx is launched</param>
    /// <param name="distPassed">distance between the objects</param>
    public static void LaunchAttractParticles(PigGameObj targetObj, PigGameObj launchObj, DelayTimer passedTimer, bool attract, float lAngle, float distPassed)
    {
        // The timer limits spawns; a call before it is ready does nothing, and a successful spawn
        // restarts it.
        if (!passedTimer.isReady())
        {
            return;
        }
        passedTimer.reset();
        float fxLifeDivider = 0.003125f;
        float fxLifeAdder = 1;
        // Beyond 128 units, lifetime grows with distance. At 448 units, fxLifeAdder = 1 + 0.003125
        // × 320 = 2, so the lifetime ranges from 200 to 400.
        if (distPassed >= 128f)
        {
            fxLifeAdder = 1f + (fxLifeDivider) * (distPassed - 128f);
        }
        else
        {
            fxLifeAdder = 1f;
        }
        // staticPack is one shared object, so it must be cleared and fully filled right before
        // Launch reads it.
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(launchObj.pos);
        if (attract)
        {
            FxInfoPack.staticPack.newIdleAnimIndex = FxAttractParticles.ANIMS_SPARK_IDLE;
        }
        else
        {
            FxInfoPack.staticPack.newIdleAnimIndex = FxAttractParticles.ANIMS_PUSH_WAVE;
        }
        FxInfoPack.staticPack.newLoopingAnim = false;

        // Random start scale in the range 4 to 6, shrinking to 1.5.
        FxInfoPack.staticPack.startScale = (float)(CalnoLioBase.Rand.NextDouble()) * 2f + 4f;
        FxInfoPack.staticPack.endScale = 1.5f;
        FxInfoPack.staticPack.speedAdd = 0.2f;
        FxInfoPack.staticPack.speedMin = 0.05f;
        FxInfoPack.staticPack.accAdd = 0;
        FxInfoPack.staticPack.accMin = 0.005f;
        FxInfoPack.staticPack.velLaunchAngle = lAngle;
        FxInfoPack.staticPack.launchAngle = lAngle;

        FxInfoPack.staticPack.lifetime = (float)(CalnoLioBase.Rand.NextDouble()) * 200f + 100 * fxLifeAdder;
        FxInfoPack.staticPack.newOwner = targetObj;
        FxAttractParticles.Launch();
    }

    private void AttractBalls()
    {
        // With distMod 3 the reach is 3 × 300 = 900 units. The magnet is a positive, non-spike
        // one, so it pulls metal balls in.
        PigMagnet.AttractBalls(3, this, this.attractFxTimer, true, false);
    }

    /// <summary>
    /// AttractBalls to the magnet
    /// </summary>
    /// <param name="distMod">sets up the attraction range</param>
    /// <param name="targetObj">donkey that is attracting balls</param>
    /// <param name="passedTimer">spawn rate for magnet particle fx</param>
    /// <param name="isPositive">is the magnet negative or positive</param>
    /// <param name="isSpike">is the magnet for spikes</param>
    public static void AttractBalls(float distMod, PigGameObj targetObj, DelayTimer passedTimer, bool isPositive, bool isSpike)
    {
        LevelObj world = MidGame.CurrentLevel();
        if (world.ballListCurr > 0) //If there are balls, start attraction
        {
            // Up to three random ball indices get particles on this call; picks can repeat, so
            // fewer than three balls may be chosen.
            int fxApply1 = CalnoLioBase.Rand.Next(world.ballListCurr);
            int fxApply2 = CalnoLioBase.Rand.Next(world.ballListCurr);
            int fxApply3 = CalnoLioBase.Rand.Next(world.ballListCurr);
            
            //Start Attraction between ball and donkey
            for (int i = 0; i < world.ballListCurr; i++)
            {
                BallObj currBall = world.ballList[i];

                // Skips balls that cannot currently respond: missing, with collision off, on
                // another level, deleted, spitting or jumping.
                if (currBall == null
                    || !currBall.CollOn()
                    || currBall.currentLevel != targetObj.currentLevel
                    || currBall.Deleted()
                    || currBall.IsSpitting()
                    || currBall.isJumping()
                    )
                {
                    continue;
                }
                
                // Non-spike magnets act only on negative or positive metal balls, and spike
                // magnets act only on spike balls.
                if ((currBall.classType != CLS.BALL_METAL_NEG 
                    && currBall.classType != CLS.BALL_METAL_POS 
                    && !isSpike)
                    || (currBall.classType != CLS.BALL_METAL_SPIKE 
                    && isSpike
                    )
                    )
                {
                    continue;
                }
                                
                float effectDist = BASE_EFFECT_DIST * distMod;
                float effectDistSquared = effectDist * effectDist;

                // Compares squared distances to avoid a square root. With a reach of 900, the
                // threshold is 810000.
                if (currBall.pos.distanceSquared(targetObj.pos) < effectDistSquared)
                {
                    if (fxApply1 == i 
                        || fxApply2 == i 
                        || fxApply3 == i
                        )
                    {
                        // This call overwrites scrapVec1, so the force direction must be computed
                        // afterwards, as below.
                        PigMagnet.LaunchAttractParticles(targetObj, currBall, passedTimer, isPositive);
                    }

                    // Positive magnets pull the ball toward the target; otherwise the vector
                    // points away from it and pushes the ball off.
                    if (isPositive)
                    {
                        scrapVec1.set(targetObj.pos);
                        scrapVec1.subtract(currBall.pos);
                    }
                    else
                    {
                        scrapVec1.set(currBall.pos);
                        scrapVec1.subtract(targetObj.pos);
                    }
                                      
                    // A ball exactly on the target has no direction and gets no force.
                    if (!scrapVec1.isZero())
                    {
                        scrapVec1.normalize();
                        // The step size is 0.02 times the ball's own factor. For example, a factor
                        // of 5 adds 0.1 along the unit direction.
                        scrapVec1.multiply(PigMagnet.suctionBallMag * currBall.suctionBallMag);
                        currBall.vel.add(scrapVec1);
                        if (!currBall.vel.isZero())
                        {
                            float len = (float)currBall.vel.length2();
                            // The squared speed is compared with the squared cap; above it, the
                            // velocity keeps its direction and is rescaled to exactly
                            // suckInSpeedMax.
                            if (len > currBall.suckInSpeedMaxSquared)
                            {
                                currBall.vel.normalize();
                                currBall.vel.multiply(currBall.suckInSpeedMax);
                            }
                        }
                        currBall.VelocityAdded();
                    }
                }
            }
        }
    }

    /// <summary>
    /// update
    /// </summary>
    /// <param name="frameTime">frame time</param>
    public override void Update(FrameTime frameTime)
    {
        // The frame step is scaled by lm, and every timer and state clock below uses this scaled
        // time.
        float elapsed = frameTime.GetStep() * this.lm;
        this.attractFxTimer.update(elapsed);

        this.damageTimerWait.update(elapsed);
        if (!this.damageTimerWait.isReady())
        {
            this.flashCountChangeTimer.update(elapsed);
            if (this.flashCountChangeTimer.isReady())
            {
                this.flashCountChangeTimer.reset();
                // Picks a flash count from 2 to 5 each time the 30-unit timer fires.
                this.flashCount = CalnoLioBase.Rand.Next(4) + 2;
            }
        }
        else
            this.flashCount = 1;

        if (this.ownerPlayer != null)
        {
            // The target point lies 100 units from the owner, rotated to the owner's angle plus
            // 180 degrees, which puts it on the opposite side from the owner's facing.
            scrapVec1.set(lockDist, 0);
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(this.ownerPlayer.angle + 180));
            scrapVec1.add(this.ownerPlayer.pos);
            targetPos.set(scrapVec1);

            this.angle += this.rotateSpeed * elapsed;
            // Moves 5% of the remaining gap on each call; for example, a gap of 100 becomes 95.
            pos.set(MathHelp.Lerp(pos.x, targetPos.x, this.lerpTarget),
                   MathHelp.Lerp(pos.y, targetPos.y, this.lerpTarget));
        }

        if (this.currentAnim != null)
        {
            this.currentAnim.Update(frameTime);
        }
        // Balls are pulled on every update, whatever the current state.
        this.AttractBalls();

        this.currentStateTime += elapsed;

        switch (this.currentState)
        {
            case STATE_START:
                float startTime = 300;
                // Scale grows linearly from 0 to 2 over 300 units; halfway, at 150, it is 1. On
                // finishing it snaps to exactly 2.
                this.Scale(this.shieldScale * this.currentStateTime / startTime);
                if (this.currentStateTime >= startTime)
                {
                    this.Scale(this.shieldScale);
                    this.SetState(STATE_ACTIVE);
                }
                break;
            // Scale shrinks from 2 to 0 over 1000 units, then the state becomes DEAD. ACTIVE and
            // DEAD have no per-frame logic here.
            case STATE_DYING:
                float stateReset = 1000;
                if (this.currentStateTime >= stateReset)
                {
                    this.SetState(STATE_DEAD);
                }
                else
                {
                    this.Scale(this.shieldScale * (stateReset - this.currentStateTime) / stateReset);
                }
                break;
        }
    }

    /// <summary>
    /// draw shield and pieces
    /// </summary>
    public override void Draw()
    {
        // Requires currentAnim to be set. The frame number is clamped before the animation is
        // drawn twice, with 0 and then 1 as the last argument.
        this.currentAnim.ClampFrameNum();
        base.currentAnim.Draw(this.pos, 0f, this.origin, scale, color, 0);
        base.currentAnim.Draw(this.pos, 0f, this.origin, scale, color, 1);
    }
}
