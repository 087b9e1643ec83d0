/// <summary>
/// A pooled, suckable, spittable beer ball that shatters into a glass decal and foam particles when
/// it hits most objects faster than flySpeed, or takes damage of one type, and dies after a
/// lifetime or idle timeout. StaticLoad builds 200 loaded but deleted instances. LaunchObj hands
/// out the first deleted one the level accepts, and Launch reinitializes it. Update moves it by the
/// lm-scaled step, picks a direction animation, runs its states (spit speed cap, idle deceleration,
/// spawn scale-in, bar sliding), counts down lifeTime, and rebuilds its collision rect before
/// base.Update. Every deletion goes through SetDeleted, which releases any connected BeerTap.
/// </summary>
public sealed class BeerBall : BallGrabObj
{
    private static SpriteSheet spriteSheet;

    private static SpriteAnimShared[] spriteAnimShared;

    /// <summary>
    /// Own state ids, handled in SetState and Update alongside the inherited STATE_IDLE,
    /// STATE_SPIT, STATE_CAPTURED and STATE_JUMPING.
    /// </summary>
    public const int STATE_SPAWNING = 11;

    public const int STATE_ON_BAR = 12;

    public const int STATE_DYING = 13;

    private const int ANIMS_IDLE = 0;

    private const int ANIMS_MOVING_RIGHT = 1;

    private const int ANIMS_MOVING_LEFT = 2;

    private const int ANIMS_BARF = 3;

    private const int ANIMS_EMPTY = 4;

    private const int ANIMS_MAX = 5;

    public const int objMax = 200;

    /// <summary>
    /// Fixed pool. Entries are never replaced after StaticLoad and are reused once Deleted() is
    /// true.
    /// </summary>
    public static BeerBall[] objList;

    /// <summary>
    /// Shared across launches, so successive balls start on different frames. It wraps to 0 at the
    /// current animation's frame count.
    /// </summary>
    private static int nextAnimFrame;

    /// <summary>
    /// After this much spit-state time, lastSpitterObj is cleared.
    /// </summary>
    private static float lastSpitterTime = 500f;

    /// <summary>
    /// Counts down only while positive and not captured, so a value of zero or less never expires
    /// the ball.
    /// </summary>
    private float lifeTime;

    /// <summary>
    /// Copied into lifeTime on Launch and again on every SpitBall, so each spit restarts the
    /// countdown.
    /// </summary>
    private static float beerBallLifetime;

    /// <summary>
    /// Duration of the spawning scale-in. At 1000 of 2000 units the scale is half of
    /// GetMyBallScale.
    /// </summary>
    private static float waitTime = 2000f;

    /// <summary>
    /// The spit state ends after this much state time.
    /// </summary>
    private static float spitFlyFastTime = 800f;

    /// <summary>
    /// After this much time in STATE_ON_BAR, the ball returns to idle.
    /// </summary>
    private static float barFallTime = 100f;

    private Vec2 forwardVec = new Vec2(0f);

    private Vec2 originalPos = new Vec2();

    private Vec2 originalVel = new Vec2(0f);

    /// <summary>
    /// Set by BarfedOn and cleared by each Launch. It holds the barf animation and selects the
    /// barfy foam effect.
    /// </summary>
    private bool isBarfy;

    private static float spinSpeed = 0.1f;

    /// <summary>
    /// A ball idle for longer than this goes to STATE_DYING.
    /// </summary>
    private static float idleWaitTime = 30000f;

    /// <summary>
    /// Limits the foam trail to one burst per 40 scaled units while moving fast or sliding on a
    /// bar.
    /// </summary>
    private DelayTimer hitTimer = new DelayTimer(40f);

    private bool respawnerVersion = true;

    /// <summary>
    /// Changes only when vel.x is nonzero, so it keeps the last horizontal direction for restarting
    /// a bar slide.
    /// </summary>
    private bool movingRight = true;

    /// <summary>
    /// Idle deceleration rate. Bar sliding uses twice this value.
    /// </summary>
    protected float barMag = 0.0009f;

    /// <summary>
    /// Static, so the tablet adjustment made in the constructor applies to every ball.
    /// </summary>
    private static float ballScale = 2f;

    /// <summary>
    /// The tap that produced this ball. It is released when the ball is deleted.
    /// </summary>
    private BeerTap beerTap;

    public float playSpeed = 1f;

    public BeerBall()
    {
        suckableBall = true;
        suckInSpeedMax = 0.2f;
        // 0.2 squared gives 0.04.
        suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
        if (MidGame.IsTablet())
        {
            // Assigning this static on each construction changes the scale for all balls.
            ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
        }
        anims = new SpriteAnim[5];
        spriteAnimShared = new SpriteAnimShared[5];
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 30f;
        hitHeightHalf = hitWidthHalf;
        flySpeed = 0.4f;
        spitSpeed = 0.8f;
        suctionBallMag = 0.5f;
        classType = 821;
        doesFastDamage = true;
        doesAnySpeedDamage = true;
        bounceEnergy = 1f;
        matchPlayerAngle = false;
    }

    /// <summary>
    /// A ball that is captured and held by a special owner is scaled down or up by
    /// capturedScaleMod. Otherwise it uses the plain ballScale.
    /// </summary>
    public override float GetMyBallScale()
    {
        if (currentState == STATE_CAPTURED && specialOwnerObj != null)
        {
            return ballScale * capturedScaleMod;
        }
        return ballScale;
    }

    /// <summary>
    /// The sheet is loaded first because LoadContent's InitAnim reads it. Each instance is fully
    /// loaded and then marked deleted, so the whole pool starts available.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/levelobjs.png");
        }
        if (objList == null)
        {
            objList = new BeerBall[200];
            for (int i = 0; i < objList.Length; i++)
            {
                objList[i] = new BeerBall();
                objList[i].LoadContent();
            }
            for (int j = 0; j < objList.Length; j++)
            {
                objList[j].SetDeleted();
            }
        }
    }

    /// <summary>
    /// Explodes only on positive damage carrying flag 60, and reports whether it did. Other damage
    /// is ignored.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo)
    {
        if (damageInfo.damageAmount > 0 && damageInfo.HasDamage(60))
        {
            Explode();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds five single-frame animations from fixed sheet cells, with 64 as both the row and the
    /// column bound, and then sizes the ball.
    /// </summary>
    public override void LoadContent()
    {
        int gridEnd = 64;
        InitAnim(0, true, gridEnd, gridEnd, new Point(25, 8), 1);
        InitAnim(1, true, gridEnd, gridEnd, new Point(24, 8), 1);
        InitAnim(2, true, gridEnd, gridEnd, new Point(26, 8), 1);
        InitAnim(3, true, gridEnd, gridEnd, new Point(37, 17), 1);
        InitAnim(4, true, gridEnd, gridEnd, new Point(37, 16), 1);
        PlayAnim(0, playSpeed);
        pos.x = 600f;
        pos.y = 600f;
        scale.set(GetMyBallScale());
        origin.set(0.5f);
    }

    /// <summary>
    /// Base handling runs first, then the ball's own effects. Dying and spawning switch collision
    /// off and idle switches it back on. Spawning starts at scale 0 for Update to grow it, and
    /// being on a bar removes vertical speed so the ball slides.
    /// </summary>
    public override void SetState(int newState)
    {
        base.SetState(newState);
        switch (currentState)
        {
            case STATE_DYING:
                CollOn(false);
                break;
            case STATE_IDLE:
                CollOn(true);
                break;
            case STATE_SPAWNING:
                scale.set(0f);
                CollOn(false);
                break;
            case STATE_ON_BAR:
                vel.y = 0f;
                break;
        }
    }

    /// <summary>
    /// Linear scan for the first deleted entry the level accepts (index &gt;= 0). A rejected entry
    /// is skipped, and null means nothing was launched.
    /// </summary>
    public static BeerBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
    {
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
    /// Resets all per-flight state on a pooled instance. The direction is normalized and then
    /// scaled. For example, (3, 4) becomes (0.6, 0.8), and with spitSpeed 0.8 that gives (0.48,
    /// 0.64).
    /// </summary>
    public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
    {
        respawnerVersion = false;
        partType = -1;
        specialAttribute = 29;
        pos.set(spawnPosX, spawnPosY);
        Spawn();
        Scale(GetMyBallScale());
        // kh starts equal to pos, so the first frame has a matching previous position.
        kh.set(pos);
        originalPos.set(pos);
        angle = (float)CalnoLioBase.Rand.NextDouble() * 360f;
        collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
        isBarfy = false;
        UpdateCollExtents();
        vel.x = newDirX;
        vel.y = newDirY;
        vel.normalize();
        // Spit launches use spitSpeed and the spit state, while other launches use flySpeed and
        // idle.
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
        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;
        if (nextAnimFrame >= currentAnim.NumFrames())
        {
            nextAnimFrame = 0;
        }
        lifeTime = beerBallLifetime;
        lastSpitterObj = newSpitterObj;
        originalSpitterObj = newSpitterObj;
        eaterPlayer = null;
        lastEaterPlayer = null;
        PlayAnim(0, playSpeed);
    }

    /// <summary>
    /// Reuses any shared data already stored for this index, then stores the new anim's shared data
    /// back for later builds.
    /// </summary>
    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    public override bool EatenByPig(Player newEaterPlayer)
    {
        if (base.EatenByPig(newEaterPlayer))
        {
            return true;
        }
        return false;
    }

    public override bool IsBarfedOn()
    {
        return isBarfy;
    }

    /// <summary>
    /// Switches to the barf animation, which Update keeps because it skips direction animations
    /// while isBarfy is set.
    /// </summary>
    public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
    {
        isBarfy = true;
        PlayAnim(3, 1f);
    }

    /// <summary>
    /// Lifetime restarts after the base spit logic.
    /// </summary>
    public override void SpitBall(float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked)
    {
        base.SpitBall(newDirX, newDirY, spitterObj, spitFromAttacked);
        lifeTime = beerBallLifetime;
    }

    /// <summary>
    /// Only objects with classType 186 can be shot into.
    /// </summary>
    public override bool CanShootInsideObj(PigGameObj hitBlock)
    {
        if (hitBlock.classType == 186)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ignored while dying. Otherwise the ball sits 17 above the bar top, so a bar top at 400 gives
    /// pos.y 383.
    /// </summary>
    public void HitBarTop(float barTopY)
    {
        if (currentState != STATE_DYING)
        {
            SetState(STATE_ON_BAR);
            pos.y = barTopY - 17f;
        }
    }

    /// <summary>
    /// Explodes when faster than flySpeed against a non-null object that is not a MobGopherObj and
    /// lacks collFlags bit 0x200. Otherwise it bounces normally. A dying ball does neither.
    /// </summary>
    public override void HitWallBounce(CollHit collHit)
    {
        if (currentState != STATE_DYING)
        {
            PigGameObj pigGameObj = (PigGameObj)collHit.gameObj;
            if (currSpeed > flySpeed && pigGameObj != null && !(pigGameObj is MobGopherObj) && (pigGameObj.collFlags & 0x200) == 0)
            {
                Explode();
            }
            else
            {
                base.HitWallBounce(collHit);
            }
        }
    }

    public void SetToDying()
    {
        SetState(STATE_DYING);
    }

    /// <summary>
    /// The deleted check makes a second call return false with no effects. The eating player
    /// releases the ball before deletion, and SetDeleted also frees any beer tap.
    /// </summary>
    private bool Explode()
    {
        if (!deleted)
        {
            if (eaterPlayer != null)
            {
                eaterPlayer.DisconnectCapturedBall();
                eaterPlayer = null;
            }
            PigGameObj.PlaySoundRand(MidGame.GLASS_BREAK1_SOUND, 4);
            LaunchBeerGlassBreak(pos);
            // Five foam bursts are requested, which become six at high particle settings and two
            // at middle ones.
            LaunchBeerFoamBreak(5, pos, kl, isBarfy);
            SetDeleted();
            vel.set(0f);
            return true;
        }
        return false;
    }

    public void ConnectToBeerTap(BeerTap newTap)
    {
        beerTap = newTap;
    }

    /// <summary>
    /// The tap reference is cleared before base deletion, so a repeated deletion does not release
    /// the tap twice.
    /// </summary>
    public override void SetDeleted()
    {
        if (beerTap != null)
        {
            beerTap.ReleaseMyBeer();
            beerTap = null;
        }
        base.SetDeleted();
    }

    /// <summary>
    /// Does nothing at PARTICLE_OPTION_LEAST or below. The start point is raised by jumpPosZ, and
    /// zPercentJump is set only when that height is positive. Above PARTICLE_OPTION_SOME it
    /// launches launchCount + 1 chunks, and otherwise a fixed 2.
    /// </summary>
    private static void LaunchBeerFoamBreak(int launchCount, Vec2 passPos, float jumpPosZ, bool barfy)
    {
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
        {
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(passPos);
            FxInfoPack.staticPack.startPos.y -= jumpPosZ;
            FxInfoPack.staticPack.acc.set(0f, 0.00015f);
            FxInfoPack.staticPack.playSpeed = 0.6f;
            FxInfoPack.staticPack.speedAdd = 0.12f;
            FxInfoPack.staticPack.speedMin = 0.02f;
            FxInfoPack.staticPack.spawnRangeX = 20f;
            FxInfoPack.staticPack.spawnRangeY = 20f;
            FxInfoPack.staticPack.launchAngleRange = 360f;
            if (!barfy)
            {
                FxInfoPack.staticPack.newIdleAnimIndex = 20;
            }
            else
            {
                FxInfoPack.staticPack.newIdleAnimIndex = 11;
            }
            FxInfoPack.staticPack.launchAngleIsVel = true;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = false;
            FxInfoPack.staticPack.startScale = 3f;
            FxInfoPack.staticPack.endScale = 3f;
            FxInfoPack.staticPack.lifetime = 800f;
            if ((double)jumpPosZ > 0.0)
            {
                FxInfoPack.staticPack.zPercentJump = 1f;
            }
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
            {
                FxChunksGeneral.LaunchGroupSpread(launchCount + 1);
            }
            else
            {
                FxChunksGeneral.LaunchGroupSpread(2);
            }
        }
    }

    /// <summary>
    /// Above PARTICLE_OPTION_SOME only, it places one glass decal with a random rotation and a
    /// 20000 lifetime.
    /// </summary>
    private static void LaunchBeerGlassBreak(Vec2 passPos)
    {
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
        {
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(passPos);
            FxInfoPack.staticPack.launchAngle = CalnoLioBase.Rand.Next(360);
            FxInfoPack.staticPack.newIdleAnimIndex = 15;
            FxInfoPack.staticPack.startScale = 2f;
            FxInfoPack.staticPack.fxType = 3;
            FxInfoPack.staticPack.endScale = 2f;
            FxInfoPack.staticPack.lifetime = 20000f;
            FxDecalsGeneral.LaunchNew();
        }
    }

    public override void Update(FrameTime frameTime)
    {
        float amt = frameTime.GetStep() * lm;
        currentStateTime += amt;
        // The angle is forced to 0 every frame, so the random angle set in Launch does not
        // persist.
        angle = 0f;
        oldVel.set(vel);
        // Movement, states and lifetime run only during gameplay or the menu, while base.Update
        // still runs every frame.
        if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU)
        {
            // kh keeps the pre-move position before pos advances by amt times vel.
            kh.set(pos);
            pos.add(amt * vel.x, amt * vel.y);
            if (vel.x > 0f)
            {
                movingRight = true;
            }
            else if (vel.x < 0f)
            {
                movingRight = false;
            }
            currSpeed = vel.length();
            if (eaterPlayer == null)
            {
                // Any positive component picks this branch. So vel (-0.2, 0.1), moving left and
                // down, still plays animation 1.
                if (vel.x > 0f || vel.y > 0f)
                {
                    if (!isBarfy)
                    {
                        PlayAnim(1, playSpeed);
                    }
                    if (currSpeed > flySpeed)
                    {
                        hitTimer.update(amt);
                        if (hitTimer.isReady())
                        {
                            hitTimer.reset();
                            LaunchBeerFoamBreak(3, pos, kl, isBarfy);
                            if (isBarfy)
                            {
                                LaunchBeerFoamBreak(1, pos, kl, false);
                            }
                        }
                    }
                }
                else if (vel.x < 0f || vel.y < 0f)
                {
                    if (!isBarfy)
                    {
                        PlayAnim(2, playSpeed);
                    }
                    if (currSpeed > flySpeed)
                    {
                        hitTimer.update(amt);
                        if (hitTimer.isReady())
                        {
                            hitTimer.reset();
                            LaunchBeerFoamBreak(3, pos, kl, isBarfy);
                            if (isBarfy)
                            {
                                LaunchBeerFoamBreak(1, pos, kl, false);
                            }
                        }
                    }
                }
                else if (!isBarfy)
                {
                    PlayAnim(0, playSpeed);
                }
                else
                {
                    PlayAnim(3, playSpeed);
                }
            }
            switch (currentState)
            {
                // A dying ball is deleted on its next Update and flashes.
                case STATE_DYING:
                    SetDeleted();
                    MakeFlash();
                    break;
                case STATE_SPIT:
                    if (currentStateTime > lastSpitterTime)
                    {
                        lastSpitterObj = null;
                    }
                    if (currentStateTime > spitFlyFastTime)
                    {
                        SetState(STATE_IDLE);
                    }
                    // Caps spit speed at bigSpitSpeed + spitterSpeed while keeping the direction.
                    if (currSpeed > BallObj.bigSpitSpeed + spitterSpeed)
                    {
                        currSpeed = BallObj.bigSpitSpeed + spitterSpeed;
                        vel.normalize();
                        vel.multiply(currSpeed);
                    }
                    break;
                case STATE_IDLE:
                    // Decelerates toward 0 at barMag, then dies once idle exceeds idleWaitTime.
                    if (currSpeed > 0f)
                    {
                        currSpeed = MathHelp.DecelLimit(0f, currSpeed, amt, barMag);
                        vel.normalize();
                        vel.multiply(currSpeed);
                    }
                    if (currentStateTime > idleWaitTime)
                    {
                        SetToDying();
                    }
                    WatchBounds();
                    break;
                case STATE_SPAWNING:
                    // Grows linearly from 0 to full scale over waitTime, then becomes idle at full
                    // size.
                    if (currentStateTime < waitTime)
                    {
                        scale.set(MathHelp.Lerp(0f, GetMyBallScale(), currentStateTime / waitTime));
                    }
                    else
                    {
                        scale.set(GetMyBallScale());
                        SetState(STATE_IDLE);
                    }
                    break;
                case STATE_ON_BAR:
                    // A stopped ball restarts at 10% of flySpeed in its last direction, which is
                    // 0.04 when flySpeed is 0.4.
                    if (vel.isZero())
                    {
                        if (movingRight)
                        {
                            vel.set(flySpeed * 0.1f, 0f);
                        }
                        else
                        {
                            vel.set((0f - flySpeed) * 0.1f, 0f);
                        }
                    }
                    // Speed is then pulled toward flySpeed from either side at 2 * barMag.
                    if (currSpeed > flySpeed)
                    {
                        currSpeed = MathHelp.DecelLimit(flySpeed, currSpeed, amt, 2f * barMag);
                        vel.normalize();
                        vel.multiply(currSpeed);
                    }
                    else if (currSpeed < flySpeed)
                    {
                        currSpeed = MathHelp.AccLimit(flySpeed, currSpeed, amt, 2f * barMag);
                        vel.normalize();
                        vel.multiply(currSpeed);
                    }
                    hitTimer.update(amt);
                    if (hitTimer.isReady())
                    {
                        hitTimer.reset();
                        LaunchBeerFoamBreak(2, pos, kl, isBarfy);
                        if (isBarfy)
                        {
                            LaunchBeerFoamBreak(1, pos, kl, false);
                        }
                    }
                    if (currentStateTime > barFallTime)
                    {
                        SetState(STATE_IDLE);
                    }
                    break;
            }
            // Skipped for captured or already deleted balls. Reaching zero sends the ball to
            // STATE_DYING.
            if (!deleted && currentState != STATE_CAPTURED && lifeTime > 0f)
            {
                lifeTime -= amt;
                if (lifeTime <= 0f)
                {
                    SetToDying();
                }
            }
            // Rebuilt after movement and state changes, without angle, since the angle is always 0
            // here.
            collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
            UpdateCollExtentsNoAngle();
        }
        base.Update(frameTime);
    }

    /// <summary>
    /// No shadow while dying, while the eater is warping out, or while captured by a special owner
    /// that is not drawing it.
    /// </summary>
    public override void DrawShadow()
    {
        if (currentState == STATE_DYING)
        {
            return;
        }
        if (eaterPlayer != null && eaterPlayer.IsWarpingOut())
        {
            return;
        }
        if (currentState != STATE_CAPTURED || specialOwnerObj == null || specialOwnerDraw)
        {
            currentAnim.ClampFrameNum();
            DrawSpriteAnimCameraShadow(currentAnim, 0, PigGameObj.shadowOfsHigh, PigGameObj.shadowAlphaBall, cellWidth, cellHeight);
        }
    }

    public override bool NeedsJumpingDraw()
    {
        return true;
    }

    /// <summary>
    /// Dying balls are not drawn. A jumping ball is drawn raised by kl, and if its camera position
    /// lies within one cell of the screen, frame 0 is also drawn at jumpTargetPos. With cellWidth
    /// 32, x must lie between -32 and GameWidth + 32.
    /// </summary>
    public override void Draw()
    {
        if (currentState == STATE_DYING)
        {
            return;
        }
        if (currentState == STATE_JUMPING)
        {
            PigGameObj.PrepScrapDrawVecsCamera(pos, kl, scale, kl);
            currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color);
            PigGameObj.PrepScrapDrawVecsCamera(pos, scale);
            if (PigGameObj.drawEverything || (PigGameObj.scrapDrawVecCam.x > (float)(-cellWidth) && PigGameObj.scrapDrawVecCam.x < (float)CalnoLioBase.GameWidth + cellWidth && PigGameObj.scrapDrawVecCam.y > (float)(-cellHeight) && PigGameObj.scrapDrawVecCam.y < (float)CalnoLioBase.GameHeight + cellHeight))
            {
                anims[0].Draw(jumpTargetPos, angle, jumpTargetPos, scale, 0f, 0f, 0f, 0.5f);
            }
        }
        else
        {
            base.Draw();
        }
    }
}
