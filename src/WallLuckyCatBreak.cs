/*
 * Breakable glass block that may hold a cluster of balls. Instances come from two fixed pools of
 * 1800, one for gameplay and one for the editor, and the shared static objList selects between
 * them. StaticLoad builds the sprites and pools once and marks every pooled object deleted.
 * LaunchObj then claims a deleted slot, registers it with the current level and calls Launch,
 * which sets up animations, collision and the hidden inside-ball particle. Damage either explodes
 * the block at once or arms a timer that Update counts down; Explode removes the block, emits
 * effects and spits out ballCountLaunch balls. The editor save, load and info-box methods share
 * one field order: hasBalls, ballType, ballCountLaunch.
 */
using System;
using System.IO;

public sealed class WallLuckyCatBreak : WallBreakableBlock
{
    /// <summary>
    /// Sets the grid cell size and the unscaled hit half-extents; LoadContent later doubles the
    /// half-extents to 32 once scale is 2. animUpMax is one past ANIMS_ARM, so 23.
    /// </summary>
    public WallLuckyCatBreak()
    {
        animUpMax = (ANIMS_ARM + 1);
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 16f;
        hitHeightHalf = 16f;
        worldType = 4;
        breakable = true;
        cancelsBoostOnTouch = false;
        collFlags = 71;
    }

    /// <summary>
    /// Sprite data and both pools are built only on the first call, but every call marks all 3600
    /// pooled objects deleted, so later launches start from empty pools. objList is left pointing
    /// at the editor pool; LaunchObj reselects the pool it needs.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
            int wid = 32;
            int hei = 48;
            int iwid = 32;
            // Sprite offsets are a tile column and row times the tile size, e.g. 22 * 32 = 704 and
            // 8 * 32 = 256. Animations 7 and 8 use 32x48 frames.
            spriteAnimSet.InitAnimData(7, true, new Point(22 * iwid, 8 * iwid), 1, wid, hei);
            spriteAnimSet.InitAnimData(8, true, new Point(22 * iwid, 8 * iwid), 1, wid, hei);
            // From here on the tile size is 16, so ANIMS_ARM starts at (416, 192) and spans 6
            // frames, and all remaining frames are 16x16.
            iwid = 16;
            wid = iwid;
            hei = iwid;
            spriteAnimSet.InitAnimData(20, true, new Point(26 * iwid, 2 * iwid), 1, wid, hei);
            spriteAnimSet.InitAnimData(22, true, new Point(30 * iwid, 8 * iwid), 1, wid, hei);
            spriteAnimSet.InitAnimData(21, true, new Point(31 * iwid, 8 * iwid), 1, wid, hei);
            spriteAnimSet.InitAnimData(ANIMS_ARM, true, new Point(26 * iwid, 12 * iwid), 6, wid, hei);
            spriteAnimSet.InitAnimData(ANIMS_HOT, true, new Point(992, 192), 1, wid, hei);
        }
        if (objListGame == null)
        {
            // Each pooled object runs LoadContent once here, so scale, origin and hit size are
            // already set before any launch.
            objListGame = new WallLuckyCatBreak[1800];
            for (int j = 0; j < objListGame.Length; j++)
            {
                objListGame[j] = new WallLuckyCatBreak();
                objListGame[j].LoadContent();
            }
            objListEditor = new WallLuckyCatBreak[1800];
            for (int j2 = 0; j2 < objListEditor.Length; j2++)
            {
                objListEditor[j2] = new WallLuckyCatBreak();
                objListEditor[j2].LoadContent();
            }
        }
        objList = objListGame;
        for (int j3 = 0; j3 < objList.Length; j3++)
        {
            objList[j3].SetDeleted();
        }
        objList = objListEditor;
        for (int j4 = 0; j4 < objList.Length; j4++)
        {
            objList[j4].SetDeleted();
        }
    }

    /// <summary>
    /// Only ball types 0 and 1 count. Spike balls (type 2) and blocks without balls return zero, so
    /// a type-2 block holding 4 balls returns 0.
    /// </summary>
    public override int GetBallCount()
    {
        if (hasBalls)
        {
            if (ballType == 0 || ballType == 1)
            {
                return ballCountLaunch;
            }
        }
        return 0;
    }

    /// <summary>
    /// Collapses the count to a 0/1 flag, so ActiveYellowBallCount counts blocks rather than balls:
    /// three blocks holding 4 balls each give 3.
    /// </summary>
    public override int GetBallCountForArrow()
    {
        if (GetBallCount() >= 1)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Linear scan of whichever pool objList currently names, starting at currIndex inclusive.
    /// Passing the previous result plus one walks every ball-holding block of the current level; -1
    /// means none remain.
    /// </summary>
    public static int GetFirstBalls(int currIndex)
    {
        for (int i = currIndex; i < objList.Length; i++)
        {
            if (objList[i] != null
                && !objList[i].Deleted()
                && objList[i].currentLevel == MidGame.CurrentLevel()
                && objList[i].shapeType == ANIMS_BALLS)
            {
                if (objList[i].ballType == 0 || objList[i].ballType == 1)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Iterates the pool objList points at, so the result depends on whether StaticLoad or
    /// LaunchObj set it last.
    /// </summary>
    public static int ActiveYellowBallCount()
    {
        int currCount = 0;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel())
            {
                currCount += objList[i].GetBallCountForArrow();
            }
        }
        return currCount;
    }

    /// <summary>
    /// Unlike ActiveYellowBallCount, this sums the real ball counts and tests shapeType instead of
    /// hasBalls. Two type-0 blocks holding 4 and 2 balls give 6.
    /// </summary>
    public static int ActiveBallCount()
    {
        int currCount = 0;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null
                && !objList[i].Deleted()
                && objList[i].currentLevel == MidGame.CurrentLevel()
                && objList[i].shapeType == ANIMS_BALLS)
            {
                if (objList[i].ballType == 0 || objList[i].ballType == 1)
                {
                    currCount += objList[i].ballCountLaunch;
                }
            }
        }
        return currCount;
    }

    public override void LoadContent()
    {
        // Hit half-extents are reset to 16 before being multiplied by the scale, giving 32, so
        // repeated calls never compound.
        pos.x = 800f;
        pos.y = 800f;
        scale.set(2f);
        origin.set(0.5f);
        hitWidthHalf = 16f;
        hitHeightHalf = 16f;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        // Spawn comes first so the object is live before its animations and collision are rebuilt.
        Spawn();
        shapeType = newShapeType;
        currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
        pos.set(spawnPos);
        angle = newAngle;
        // nextAnimFrame is static and shared by all instances, so consecutive launches start on
        // successive frames. It is used before the wrap check, then wraps to 0 once it reaches the
        // frame count.
        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;
        if (nextAnimFrame >= currentAnimation.NumFrames())
        {
            nextAnimFrame = 0;
        }
        // Both sprites get the same origin, position, angle, scale and colour.
        currentAnimation.CreateSprites(2);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
        currentAnimation.SetupSprite(1, false, origin, 0, pos, angle, scale, color);
        armAnim = NewAnimationFull(spriteAnimSet, ANIMS_ARM, animTimePerFrame, playSpeed);
        armAnim.reverseAtEnd = true;
        hotAnim = NewAnimationFull(spriteAnimSet, ANIMS_HOT, animTimePerFrame, 1f);
        ballInsideAnim = NewAnimationFull(spriteAnimSet, ANIMS_GLOW_BALL, animTimePerFrame, playSpeed);
        // Collision uses the scaled half-extents from LoadContent, so the box is 64x64 around
        // spawnPos.
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        // A reused pooled object may still carry a pending delayed explosion. Clearing the flag
        // and resetting the timer to 280 keeps the new block from exploding on its own.
        needsToExplode = false;
        explodeWaitTimer.reset(BOMB_START_WAIT_TIME);
        ClearYellowBall();
        // FxInfoPack.staticPack is a shared settings object, so it is cleared and fully filled
        // just before LaunchGroupSpread reads it.
        if (shapeType == ANIMS_BALLS && insideYellowBall == null)
        {
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pos);
            FxInfoPack.staticPack.speedAdd = 0.03f;
            FxInfoPack.staticPack.speedMin = 0.02f;
            FxInfoPack.staticPack.launchAngleRange = 360f;
            // The particle's idle animation follows ballType: 0 gives 1, 1 gives 15 and 2 gives
            // 14. Any other value, including 3, falls back to 1.
            switch (ballType)
            {
                case 0:
                    FxInfoPack.staticPack.newIdleAnimIndex = 1;
                    break;
                case 1:
                    FxInfoPack.staticPack.newIdleAnimIndex = 15;
                    break;
                case 2:
                    FxInfoPack.staticPack.newIdleAnimIndex = 14;
                    break;
                default:
                    FxInfoPack.staticPack.newIdleAnimIndex = 1;
                    break;
            }
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = true;
            FxInfoPack.staticPack.startScale = scale.x;
            FxInfoPack.staticPack.endScale = scale.x;
            FxInfoPack.staticPack.spinSpeedAdd = 0.1f;
            FxInfoPack.staticPack.spinSpeedMin = 0.02f;
            FxInfoPack.staticPack.lifetime = -1f;
            insideYellowBall = (FxChunksGeneral)FxChunksGeneral.LaunchGroupSpread(1);
            if (insideYellowBall != null)
            {
                // drawOn is switched off on this particle; Update keeps steering it through
                // UpdateYellowBall.
                insideYellowBall.drawOn = false;
            }
        }
    }

    /// <summary>
    /// Picks the editor or game pool from PigGameBase.editorActive and claims the first deleted
    /// slot the level accepts. A slot the level rejects is skipped and the scan continues. When no
    /// slot is accepted, CouldntGetNewObj is called and null is returned.
    /// </summary>
    public static WallLuckyCatBreak LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        if (PigGameBase.editorActive)
        {
            objList = objListEditor;
        }
        else
        {
            objList = objListGame;
        }
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted())
            {
                if (MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
                {
                    objList[i].Launch(spawnPos, newAngle, newShapeType);
                    return objList[i];
                }
            }
        }
        PigGameObj.CouldntGetNewObj();
        return null;
    }

    public static WallLuckyCatBreak LaunchObj(StringReader scanner, bool verbose)
    {
        // Level loading always draws from the game pool, whatever the editor state.
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted())
            {
                if (MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
                {
                    // Defaults are set before loading, so files older than format 14 or 31, which
                    // lack some of these values, fall back to ballType 0 and a count of 4.
                    objList[i].hasBalls = false;
                    objList[i].ballType = 0;
                    objList[i].ballCountLaunch = ballsLaunchedMax;
                    objList[i].LoadLevelData(scanner, verbose);
                    // The animation is chosen from the loaded hasBalls, not from the loaded
                    // animation index.
                    int animToUse = ANIMS_NO_BALLS;
                    if (objList[i].hasBalls)
                    {
                        animToUse = ANIMS_BALLS;
                    }
                    objList[i].Launch(objList[i].pos, objList[i].angle, animToUse);
                    return objList[i];
                }
            }
        }
        PigGameObj.CouldntGetNewObj();
        return null;
    }

    /// <summary>
    /// Ignores damage type 8, non-positive amounts and hits with no instigator, returning false. A
    /// damager with class flag bit 1 explodes the block at once. Otherwise damage flag 32 only arms
    /// the delayed explosion and returns false, and any other damage explodes immediately. A true
    /// result comes only from Explode, which returns false if the block is already deleted.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo)
    {
        if (damageInfo.damageType != 8 && damageInfo.damageAmount > 0 && damageInfo.instigator != null)
        {
            if (damageInfo.damager != null && (damageInfo.damager.classFlags & 1) != 0)
            {
                return Explode(damageInfo);
            }
            if (damageInfo.HasDamage(32))
            {
                needsToExplode = true;
            }
            else
            {
                return Explode(damageInfo);
            }
        }
        return false;
    }

    /// <summary>
    /// Keeps the inside ball within a box inset 15 units from the hit edges. With hitWidthHalf 32,
    /// x stays between pos.x - 17 and pos.x + 17. When the ball crosses an edge, that velocity
    /// component flips and the ball is nudged 0.1 back toward the centre.
    /// </summary>
    protected override void UpdateYellowBall(FxChunksGeneral insideBall)
    {
        float ballPushEdge = 15f;
        float ballPushMoveBack = 0.1f;
        if (insideBall.pos.x < pos.x - hitWidthHalf + ballPushEdge)
        {
            insideBall.vel.x *= -1f;
            insideBall.pos.x += ballPushMoveBack;
        }
        if (insideBall.pos.x > pos.x + hitWidthHalf - ballPushEdge)
        {
            insideBall.vel.x *= -1f;
            insideBall.pos.x -= ballPushMoveBack;
        }
        if (insideBall.pos.y < pos.y - hitHeightHalf + ballPushEdge)
        {
            insideBall.vel.y *= -1f;
            insideBall.pos.y += ballPushMoveBack;
        }
        if (insideBall.pos.y > pos.y + hitHeightHalf - ballPushEdge)
        {
            insideBall.vel.y *= -1f;
            insideBall.pos.y -= ballPushMoveBack;
        }
    }

    /// <summary>
    /// damageInfo is null when the delayed timer fires from Update; then there is no instigator and
    /// no knockback. The deleted check makes repeat calls return false with no effects, so a block
    /// hit twice explodes once.
    /// </summary>
    protected override bool Explode(DamageInfo damageInfo)
    {
        PigGameObj instigator = null;
        bool knockback = false;
        if (damageInfo != null)
        {
            instigator = damageInfo.instigator;
            knockback = damageInfo.HasDamage(4);
        }
        if (!deleted)
        {
            SetDeleted();
            // Debris appears only above the lowest particle setting: 8 chunks above
            // PARTICLE_OPTION_SOME, otherwise 3. Knockback damage with an instigator raises the
            // extra launch speed from 0.4 to 0.8.
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
            {
                FxInfoPack.staticPack.Clear();
                FxInfoPack.staticPack.startPos.set(pos);
                FxInfoPack.staticPack.speedAdd = 0.4f;
                FxInfoPack.staticPack.speedMin = 0.2f;
                FxInfoPack.staticPack.decelSpeed = 0.0004f;
                FxInfoPack.staticPack.launchAngleRange = 360f;
                FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
                FxInfoPack.staticPack.spinSpeedMin = 0.4f;
                FxInfoPack.staticPack.decelSpeedSpin = 0.0005f;
                FxInfoPack.staticPack.speedAddZ = 0.6f;
                FxInfoPack.staticPack.speedMinZ = 0.6f;
                FxInfoPack.staticPack.zPercentJump = 0.35f;
                FxInfoPack.staticPack.startScale = scale.x;
                FxInfoPack.staticPack.endScale = 0f;
                if (knockback)
                {
                    if (instigator != null)
                    {
                        FxInfoPack.staticPack.speedAdd = 0.8f;
                    }
                }
                FxInfoPack.staticPack.newIdleAnimIndex = 19;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.randomizeFrame = true;
                FxInfoPack.staticPack.lifetime = 1500f;
                if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
                {
                    FxChunksGeneral.LaunchGroupSpread(8);
                }
                else
                {
                    FxChunksGeneral.LaunchGroupSpread(3);
                }
            }
            // The flash and glass sound play at every particle setting. staticPack is cleared
            // again so the debris settings above do not carry into the flash.
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pos);
            FxInfoPack.staticPack.newIdleAnimIndex = 0;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.startScale = 4f;
            FxInfoPack.staticPack.endScale = 4f;
            FlashObj.LaunchGroupSpread(1);
            PigGameObj.PlaySoundRand(MidGame.GLASS_BREAK1_SOUND, 4);

            ClearYellowBall();
            // Only the ball-holding shape spits balls. ballType 1 maps to attribute 1, 2 maps to
            // attribute 8 (spike balls), and 0 or any other value maps to 0.
            if (shapeType == ANIMS_BALLS)
            {
                int ballAttr = 0;
                if (ballType == 1)
                {
                    ballAttr = 1;
                }
                else if (ballType == 2)
                {
                    ballAttr = 8;
                }
                SpawnSomeBalls(pos, this, ballAttr, ballCountLaunch);
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Places explodeNum balls evenly round a circle starting at a random angle, each 16 units out
    /// and moving along its radius. With explodeNum 4 the slice is 2π/4, so balls leave at r,
    /// r+90°, r+180° and r+270°. An explodeNum of 0 spawns nothing: the division gives infinity,
    /// but the loop never runs. Attribute 8 launches a SpikeBall and anything else a TennisBall.
    /// </summary>
    public static void SpawnSomeBalls(Vec2 spawnPos, PigGameObj spitterObj, int ballAttr, int explodeNum)
    {
        float randAng = 6.2831855f * (float)CalnoLioBase.Rand.NextDouble();
        float angSlice = 6.2831855f / (float)explodeNum;
        float offsetDist = 16f;
        for (int i = 0; i < explodeNum; i++)
        {
            // scrapVec1 and scrapVec2 are shared static scratch vectors, rebuilt from (1, 0) on
            // each pass. scrapVec1 is the unit direction and scrapVec2 the offset from spawnPos.
            PigGameObj.scrapVec1.set(1f, 0f);
            MathHelp.RotateVector(PigGameObj.scrapVec1, randAng);
            PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
            PigGameObj.scrapVec2.multiply(offsetDist);
            if (ballAttr == 8)
            {
                SpikeBall.LaunchObj(
                    spawnPos.x + PigGameObj.scrapVec2.x,
                    spawnPos.y + PigGameObj.scrapVec2.y,
                    0f,
                    PigGameObj.scrapVec1.x,
                    PigGameObj.scrapVec1.y,
                    true,
                    ballAttr,
                    spitterObj
                );
            }
            else
            {
                TennisBall.LaunchObj(
                    spawnPos.x + PigGameObj.scrapVec2.x,
                    spawnPos.y + PigGameObj.scrapVec2.y,
                    0f,
                    PigGameObj.scrapVec1.x,
                    PigGameObj.scrapVec1.y,
                    true,
                    ballAttr,
                    spitterObj
                );
            }
            randAng += angSlice;
        }
    }

    /// <summary>
    /// Same even spread as SpawnSomeBalls, but always spike balls, placed only 1 unit from
    /// spawnPos.
    /// </summary>
    public static void SpawnSomeSpikeBalls(Vec2 spawnPos, PigGameObj spitterObj, int ballAttr, int explodeNum)
    {
        float randAng = 6.2831855f * (float)CalnoLioBase.Rand.NextDouble();
        float angSlice = 6.2831855f / (float)explodeNum;
        float offsetDist = 1f;
        for (int i = 0; i < explodeNum; i++)
        {
            PigGameObj.scrapVec1.set(1f, 0f);
            MathHelp.RotateVector(PigGameObj.scrapVec1, randAng);
            PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
            PigGameObj.scrapVec2.multiply(offsetDist);
            SpikeBall.LaunchObj(
                spawnPos.x + PigGameObj.scrapVec2.x,
                spawnPos.y + PigGameObj.scrapVec2.y,
                0f,
                PigGameObj.scrapVec1.x,
                PigGameObj.scrapVec1.y,
                true,
                ballAttr,
                spitterObj
            );
            randAng += angSlice;
        }
    }

    /// <summary>
    /// The shape is derived from hasBalls on every draw, so editor edits show at once. The glow
    /// ball uses animation 20 plus ballType and is drawn before the block itself.
    /// </summary>
    public override void EditorDraw()
    {
        if (!hasBalls)
        {
            shapeType = ANIMS_NO_BALLS;
        }
        else
        {
            shapeType = ANIMS_BALLS;
            ballInsideAnim.Play(ballType + ANIMS_GLOW_BALL, playSpeed);
            DrawSpriteAnimationCamera(0, ballInsideAnim);
        }
        PlayAnim(shapeType, playSpeed);
        base.EditorDraw();
    }

    /// <summary>
    /// Fills the shared staticPack and launches two faint particles at alpha 0.2, scale 2 and
    /// lifetime 100. aimVec is turned into a launch angle in degrees.
    /// </summary>
    private void SparksShower(Vec2 aimVec, Vec2 startPos)
    {
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(startPos);
        FxInfoPack.staticPack.speedAdd = 0.01f;
        FxInfoPack.staticPack.speedMin = 0.01f;
        FxInfoPack.staticPack.launchAngleRange = 360f;
        FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(aimVec));
        FxInfoPack.staticPack.launchAngleIsVel = true;
        FxInfoPack.staticPack.newIdleAnimIndex = 12;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.randomizeFrame = false;
        FxInfoPack.staticPack.startScale = 2f;
        FxInfoPack.staticPack.newAlpha = 0.2f;
        FxInfoPack.staticPack.spinSpeedAdd = 0f;
        FxInfoPack.staticPack.spinSpeedMin = 0f;
        FxInfoPack.staticPack.endScale = scale.x;
        FxInfoPack.staticPack.lifetime = 100f;
        FxChunksGeneral.LaunchGroupSpread(2);
    }

    /// <summary>
    /// While a delayed explosion is pending, the hot overlay fades in: with percentDone 0 the alpha
    /// is (1 + 0) * 0.5 = 0.5, and with 1 it is 1.0. Alpha is restored to 1 afterwards so later
    /// draws are unaffected.
    /// </summary>
    public override void Draw()
    {
        base.Draw();
        if (hotAnim != null)
        {
            if (needsToExplode)
            {
                float curAlpha = (1f + explodeWaitTimer.percentDone()) * 0.5f;
                Alpha(curAlpha);
                DrawSpriteAnimationCamera(0, hotAnim);
                Alpha(1f);
            }
        }
    }

    /// <summary>
    /// The explosion timer advances by the frame step multiplied by lm, while the spark timer takes
    /// the raw step. Sparks run only for ball-holding blocks while level gameplay is running.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        float lmStep = frameTime.GetStep() * lm;
        base.Update(frameTime);
        armAnim.Update(frameTime);
        if (insideYellowBall != null)
        {
            UpdateYellowBall(insideYellowBall);
        }
        if (needsToExplode)
        {
            explodeWaitTimer.update(lmStep);
            if (explodeWaitTimer.isReady())
            {
                // Explode(null) has no instigator, so the debris never gets the knockback speed.
                Explode(null);
            }
        }
        if (hasBalls)
        {
            if (MidGame.staticMidGame.LevelGameplayRunning())
            {
                sparkTimer.update(frameTime.GetStep());
                if (sparkTimer.isReady())
                {
                    SparksShower(Vec2.ONE, pos);
                }
            }
        }
    }

    /// <summary>
    /// In the break-space-block goal mode this block is not offered as a bouncer.
    /// </summary>
    public override bool CanBeBouncer()
    {
        if (MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_BREAK_SPACE_BLOCK)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Writes the base data, then the three extra values, each preceded by its editorNames label
    /// when verbose. LoadLevelData must read them back in this order.
    /// </summary>
    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int indToLoad = 0;
        saveStr = base.SaveEditorData(saveStr, verbose);
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[indToLoad], verbose);
        saveStr = EditObj.saveValue(saveStr, hasBalls);
        indToLoad++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[indToLoad], verbose);
        saveStr = EditObj.saveValue(saveStr, ballType);
        indToLoad++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[indToLoad], verbose);
        saveStr = EditObj.saveValue(saveStr, ballCountLaunch);
        indToLoad++;
        return saveStr;
    }

    /// <summary>
    /// Files from format 14 on carry hasBalls and ballType, and from 31 on also the count. Older
    /// files only infer hasBalls, from a saved animation index equal to ANIMS_BALLS (8).
    /// </summary>
    public override void LoadLevelData(StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 14)
        {
            PigGameObj.LoadVerbose(scanner, verbose);
            hasBalls = PigGameObj.LoadBoolean(scanner);
            PigGameObj.LoadVerbose(scanner, verbose);
            ballType = PigGameObj.LoadInt(scanner);
            if (EditorLevelObj.fileVersionNum_ActiveLoad >= 31)
            {
                PigGameObj.LoadVerbose(scanner, verbose);
                ballCountLaunch = PigGameObj.LoadInt(scanner);
            }
        }
        else
        {
            if (loadAnimIndex == ANIMS_BALLS)
            {
                hasBalls = true;
            }
        }
    }

    /// <summary>
    /// Adds three editor buttons at the shared PigGameObj.infoIndex and advances it once per
    /// button. InfoBoxUpdateExtra and InfoBoxEditValueExtra address them as fixed slots 8, 9 and
    /// 10, matching the EDITOR_ constants, so these slots line up only when infoIndex is 8 on
    /// entry.
    /// </summary>
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int indToLoad = 0;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[indToLoad], PigGameObj.infoIndex);
        indToLoad++;
        PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[indToLoad], PigGameObj.infoIndex);
        indToLoad++;
        PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[indToLoad], PigGameObj.infoIndex);
        indToLoad++;
        PigGameObj.infoIndex++;
        return infoButtons;
    }

    /// <summary>
    /// Unknown ball numbers, including 3, give an empty string, so the button label gets only a
    /// trailing space.
    /// </summary>
    string GetBallString(int ballNum)
    {
        switch (ballNum)
        {
            case 0: return "Yellow";
            case 1: return "Barf";
            case 2: return "Spike";
        }
        return string.Empty;
    }

    void SetupDetails(EditorButtonBase[] infoButtons, int ballNum)
    {
        // Slot 9 is the ball type button; the ball name is added to its label.
        EditorButtonInput button = (EditorButtonInput)infoButtons[9];
        string addStr = GetBallString(ballNum);
        button.AddToButtonName(" " + addStr);
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        SetupDetails(infoButtons, this.ballType);

        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], hasBalls);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[9], ballType);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[10], ballCountLaunch);
    }

    /// <summary>
    /// Ball type is clamped to 0..3 and the count to 0..ballsLaunchedMax (4). Whenever a value is
    /// clamped, updateInfoButton is set so the editor shows the corrected value; for example,
    /// typing 7 in the count box stores 4.
    /// </summary>
    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case 8:
                hasBalls = inputButton.GetBoolean();
                break;
            case 9:
                ballType = inputButton.GetInt();
                int ballTypeMax = 3;
                if (ballType < 0)
                {
                    ballType = 0;
                    PigGameObj.updateInfoButton = true;
                }
                else if (ballType > ballTypeMax)
                {
                    ballType = ballTypeMax;
                    PigGameObj.updateInfoButton = true;
                }
                break;
            case 10:
                ballCountLaunch = inputButton.GetInt();
                if (ballCountLaunch < 0)
                {
                    ballCountLaunch = 0;
                    PigGameObj.updateInfoButton = true;
                }
                else if (ballCountLaunch > ballsLaunchedMax)
                {
                    ballCountLaunch = ballsLaunchedMax;
                    PigGameObj.updateInfoButton = true;
                }
                break;
        }
    }

    public override void Copy(PigGameObj src)
    {
        // src must be a WallLuckyCatBreak or the cast below throws InvalidCastException. The three
        // editor fields are copied after the base state.
        base.Copy(src);
        WallLuckyCatBreak theSrc = (WallLuckyCatBreak)src;
        this.hasBalls = theSrc.hasBalls;
        this.ballType = theSrc.ballType;
        this.ballCountLaunch = theSrc.ballCountLaunch;
    }

    /// <summary>
    /// ANIMS_ARM is 22 and ANIMS_HOT is 23. The constructor derives animUpMax from ANIMS_ARM.
    /// </summary>
    protected static int ANIMS_ARM = 0x16;
    private static int ANIMS_HOT = ANIMS_ARM + 1;

    private const int ANIMS_NO_BALLS = 7;

    private const int ANIMS_BALLS = 8;

    private const int ANIMS_GLOW_BALL = 20;

    public const int EDITOR_HAS_BALLS = 8;

    public const int EDITOR_BALL_TYPE = 9;

    public const int EDITOR_BALL_COUNT = 10;

    public const int objMax = 1800;

    /// <summary>
    /// Delay before a damage-flag-32 hit explodes, counted in the lm-scaled steps that Update
    /// passes.
    /// </summary>
    private DelayTimer explodeWaitTimer = new DelayTimer(BOMB_START_WAIT_TIME);

    private DelayTimer sparkTimer = new DelayTimer(200f);

    private SpriteAnimation hotAnim;

    private bool armDown = true;

    private static string[] editorNames = new string[]{"Has Balls", "Ball Type", "Ball Count"};

    /// <summary>
    /// Shared by every instance, so launched blocks start on staggered animation frames.
    /// </summary>
    private static int nextAnimFrame = 0;

    /// <summary>
    /// Upper limit for ballCountLaunch in the editor, and the default for new and loaded blocks.
    /// </summary>
    private static int ballsLaunchedMax = 4;

    private int ballCountLaunch = ballsLaunchedMax;

    private int shapeType;

    private SpriteAnimation ballInsideAnim;

    private SpriteAnimation armAnim;

    public float playSpeed = 1f;

    /// <summary>
    /// Points at either objListGame or objListEditor; the static count and search methods read
    /// whichever was set last.
    /// </summary>
    public static WallLuckyCatBreak[] objList;

    private static WallLuckyCatBreak[] objListGame;

    private static WallLuckyCatBreak[] objListEditor;

    private static SpriteAnimationSet spriteAnimSet;

    private const float BOMB_START_WAIT_TIME = 280f;
    private bool needsToExplode;
}
