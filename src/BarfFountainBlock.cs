/// <summary>
/// A fixed wall block that sprays barf chunks at intervals and lets a player who can idle-suck, and
/// is facing it, draw barf and suction particles from it. Update advances four delay timers by the
/// lm-scaled step. barfTimer fires the ambient spray in DrawBarfBits. otherBarfTimer and
/// giveBarfTimer rate-limit the suction effects and barf grants in CheckPlayerEatsBarf.
/// thirdBarfTimer clears barfOff each time it fires, while suction sets barfOff whenever that timer
/// is not ready, which shrinks the spray. In STATE_HIT_UPDATING the block jitters around startPos
/// with an alternating tilt, then SetState(STATE_IDLE) puts it back, so startPos must have been set
/// by Launch or FinishBigMove.
/// </summary>
public sealed class BarfFountainBlock : WallBlock
{
    private static SpriteAnimationSet spriteAnimSet;

    private static int nextAnimFrame;

    private const int STATE_IDLE = 0;

    private const int STATE_HIT_UPDATING = 1;

    private const int STATE_THREE = 2;

    /// <summary>
    /// Toggled on every shake tick so the tilt alternates between -shakeAngRange and
    /// +shakeAngRange.
    /// </summary>
    private bool shakeOnPos;

    public const int ANIMS_BASE = 0;

    private Vec2 startSide = new Vec2();


    private Vec2 diffSide = new Vec2();


    private float diffLenSquared = 1f;


    /// <summary>
    /// In STATE_HIT_UPDATING, each time this fires the block jumps to a fresh random offset.
    /// </summary>
    private DelayTimer shakeTimer = new DelayTimer(30f);


    /// <summary>
    /// Length limit passed to RandVector2 for each shake offset.
    /// </summary>
    private float shakeRange = 5f;


    private float shakeAngRange = 10f;


    /// <summary>
    /// Rest position. Shake offsets are added to this rather than to pos, so jitter never
    /// accumulates, and the idle state snaps pos back to it.
    /// </summary>
    private Vec2 startPos = new Vec2();


    /// <summary>
    /// Interval between ambient chunk bursts, counted in lm-scaled time.
    /// </summary>
    private DelayTimer barfTimer = new DelayTimer(120f);


    /// <summary>
    /// While true, each ambient burst is one chunk at scale 1 instead of three chunks at scale 1 to
    /// 3.
    /// </summary>
    private bool barfOff;


    /// <summary>
    /// Limits suction particle bursts to one per 30 scaled units.
    /// </summary>
    private DelayTimer otherBarfTimer = new DelayTimer(30f);


    /// <summary>
    /// Each time this fires, Update clears barfOff and restarts it, so reduced spray lasts until
    /// its next firing.
    /// </summary>
    private DelayTimer thirdBarfTimer = new DelayTimer(360f);


    /// <summary>
    /// Limits GiveBarf to one unit per 1000 scaled units, however long the player keeps sucking.
    /// </summary>
    private DelayTimer giveBarfTimer = new DelayTimer(1000f);


    private static float centerMoveRange = 7f;

    public float playSpeed = 0.5f;

    /// <summary>
    /// The hit extents set here are replaced in LoadContent, which always runs before Launch in
    /// both LaunchObj overloads.
    /// </summary>
    public BarfFountainBlock()
    {
        cellWidth = 48;
        cellHeight = 48;
        hitWidthHalf = 70f;
        hitHeightHalf = 70f;
        collFlags = 14;
        classFlags |= 8192;
        playerCanJumpAgainOnMe = false;
        editorSinglePlacement = true;
    }

    /// <summary>
    /// Builds the shared sprite set only once. Animation indices 7 and 0 both come from the same
    /// four-frame strip at (1152, 64), and Launch plays index 0.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 48, 48);
            int baseCellWidth = 48;
            int baseCellHeight = 48;
            spriteAnimSet.InitAnimData(7, true, new Point(1152, 64), 4, baseCellWidth, baseCellHeight);
            baseCellWidth = 48;
            baseCellHeight = 48;
            spriteAnimSet.InitAnimData(0, true, new Point(1152, 64), 4, baseCellWidth, baseCellHeight);
        }
    }

    /// <summary>
    /// Re-anchors startPos after a large move, so later shakes and the idle reset return to the new
    /// spot.
    /// </summary>
    public override void FinishBigMove()
    {
        startPos.set(pos);
    }

    public override void LoadContent()
    {
        scale.set(2.5f);
        origin.set(0.5f);
        hitWidthHalf = 36f;
        hitHeightHalf = 36f;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    /// <summary>
    /// Sets pos and startPos together, so the first hit-state reset has a valid anchor.
    /// </summary>
    public void Launch(Vec2 spawnPos)
    {
        Spawn();
        pos.set(spawnPos);
        startPos.set(spawnPos);
        currentAnimation = NewAnimationFull(spriteAnimSet, 0, animTimePerFrame, playSpeed);
        // The collision rect is built from the spawn point and current angle, and then the extents
        // are refreshed from it.
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf, angle);
        UpdateCollExtents();
    }

    /// <summary>
    /// Returns null when the level gives no floor-top slot (a negative index), and in that case the
    /// object is never launched.
    /// </summary>
    public static BarfFountainBlock LaunchObj(Vec2 spawnPos)
    {
        BarfFountainBlock barfFountainBlock = new BarfFountainBlock();
        barfFountainBlock.LoadContent();
        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(barfFountainBlock) >= 0)
        {
            barfFountainBlock.Launch(spawnPos);
            return barfFountainBlock;
        }
        return null;
    }

    /// <summary>
    /// LoadLevelData fills pos from the scanner, and Launch then uses that pos as both spawn point
    /// and rest position.
    /// </summary>
    public static BarfFountainBlock LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        BarfFountainBlock barfFountainBlock = new BarfFountainBlock();
        barfFountainBlock.LoadContent();
        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(barfFountainBlock) >= 0)
        {
            barfFountainBlock.LoadLevelData(scanner, verbose);
            barfFountainBlock.Launch(barfFountainBlock.pos);
            return barfFountainBlock;
        }
        return null;
    }

    public override bool PlayerBumped(Player bumpPlayer)
    {
        // Always reports the bump as handled after any suction has run.
        CheckPlayerEatsBarf(bumpPlayer);
        return true;
    }

    public override bool BallBumped(BallObj bumpBall)
    {
        if (bumpBall is TennisBall)
        {
            TennisBall tennisBall = (TennisBall)(object)bumpBall;
            // The splash sound plays only when SetBarf reports a change and the block is on
            // screen. Volume depends on the current player's distance.
            if (tennisBall.SetBarf() && OnScreen())
            {
                float volumeFromPos = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 1200f, 50f);
                PigGameObj.PlaySoundRand(MidGame.BARF_BALL_SPLASH1_SOUND, 2, volumeFromPos);
            }
        }
        else if (bumpBall.classType == 82)
        {
            // A ball with this class type is cast to PillBugOnFoot and switched to state 230.
            PillBugOnFoot pillBugOnFoot = (PillBugOnFoot)(object)bumpBall;
            pillBugOnFoot.SetState(230);
        }
        return true;
    }

    /// <summary>
    /// scrapVec1 is the unit direction from the player to the block, and scrapVec2 is the player's
    /// facing. A dot above 0.5 means facing within 60 degrees of the block. Facing straight at it
    /// gives 1, and facing 90 degrees away gives 0, which is rejected. If the player sits exactly
    /// on pos, scrapVec1 stays zero and the dot is 0.
    /// </summary>
    private void CheckPlayerEatsBarf(Player bumpPlayer)
    {
        if (bumpPlayer.CanIdleSuck())
        {
            PigGameObj.scrapVec1.set(pos);
            PigGameObj.scrapVec1.subtract(bumpPlayer.pos);
            if (!PigGameObj.scrapVec1.isZero())
            {
                PigGameObj.scrapVec1.normalize();
            }
            MathHelp.AngToVector(MathHelp.toRadians(bumpPlayer.angle), PigGameObj.scrapVec2);
            if (!PigGameObj.scrapVec2.isZero())
            {
                PigGameObj.scrapVec2.normalize();
            }
            float facingDot = Vec2.dot(PigGameObj.scrapVec1, PigGameObj.scrapVec2);
            if ((double)facingDot > 0.5)
            {
                // Sucking during thirdBarfTimer's cycle switches the ambient spray to its reduced
                // form.
                if (!thirdBarfTimer.isReady())
                {
                    barfOff = true;
                }
                if (otherBarfTimer.isReady())
                {
                    DrawBarfBitsSuctionPlayer(bumpPlayer);
                    otherBarfTimer.reset();
                }
                if (giveBarfTimer.isReady())
                {
                    bumpPlayer.GiveBarf(1);
                    giveBarfTimer.reset();
                }
            }
        }
    }

    public bool ObjBumped(PigGameObj bumpObj, Vec2 objVel)
    {
        if (!deleted)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Particles need a setting above PARTICLE_OPTION_SOME, but DidSuckingBarf on the pig head runs
    /// whatever the particle setting is.
    /// </summary>
    public void DrawBarfBitsSuctionPlayer(Player playerObj)
    {
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
        {
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pos);
            FxInfoPack.staticPack.newIdleAnimIndex = FxAttractParticles.ANIMS_BARF_CHUNKS;
            FxInfoPack.staticPack.newLoopingAnim = false;
            PigGameObj.scrapVec2.set(playerObj.pigHead.pos);
            PigGameObj.scrapVec2.subtract(pos);
            // If the head is exactly on pos, velLaunchAngle keeps the value Clear gave it.
            if (!PigGameObj.scrapVec2.isZero())
            {
                PigGameObj.scrapVec2.normalize();
                FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(PigGameObj.scrapVec2));
            }
            // NextDouble is in [0, 1), so the start scale falls in [2, 4) and the lifetime below
            // in [300, 600).
            FxInfoPack.staticPack.startScale = (float)(CalnoLioBase.Rand.NextDouble() * 2.0) + 2f;
            FxInfoPack.staticPack.newAlpha = 1f;
            FxInfoPack.staticPack.endScale = 0.01f;
            FxInfoPack.staticPack.speedAdd = 0f;
            FxInfoPack.staticPack.speedMin = 0.5f;
            FxInfoPack.staticPack.accAdd = 0f;
            FxInfoPack.staticPack.accMin = 0.007f;
            FxInfoPack.staticPack.newLoopingAnim = true;
            FxInfoPack.staticPack.randomizeFrame = true;
            FxInfoPack.staticPack.lifetime = (float)(CalnoLioBase.Rand.NextDouble() * 300.0) + 300f;
            // The particles are given the pig head as owner.
            FxInfoPack.staticPack.newOwner = playerObj.pigHead;
            FxAttractParticles.Launch();
        }
        playerObj.pigHead.DidSuckingBarf();
    }

    /// <summary>
    /// Fills the shared staticPack and launches a spread group without checking the particle
    /// setting. The start point sits 8 left of and 20 above the block centre.
    /// </summary>
    public void DrawBarfBits()
    {
        FxInfoPack.staticPack.Clear();
        PigGameObj.scrapVec2.set(pos.x - 8f, pos.y - 20f);
        FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
        FxInfoPack.staticPack.speedAdd = 0.05f;
        FxInfoPack.staticPack.speedMin = 0.01f;
        // Integer launch angle from 0 to 359.
        FxInfoPack.staticPack.velLaunchAngle = CalnoLioBase.Rand.Next(360);
        FxInfoPack.staticPack.spinSpeedAdd = 0.05f;
        FxInfoPack.staticPack.spinSpeedMin = 0.05f;
        FxInfoPack.staticPack.speedAddZ = 0.8f;
        FxInfoPack.staticPack.speedMinZ = 0.5f;
        FxInfoPack.staticPack.zPercentJump = 0.9f;
        FxInfoPack.staticPack.newIdleAnimIndex = 23;
        FxInfoPack.staticPack.playSpeed = 0.1f;
        FxInfoPack.staticPack.newLoopingAnim = true;
        FxInfoPack.staticPack.randomizeFrame = true;
        if (barfOff)
        {
            FxInfoPack.staticPack.startScale = 1f;
        }
        else
        {
            FxInfoPack.staticPack.startScale = (float)(CalnoLioBase.Rand.NextDouble() * 2.0) + 1f;
        }
        FxInfoPack.staticPack.endScale = 0f;
        FxInfoPack.staticPack.lifetime = 1200f;
        if (barfOff)
        {
            FxChunksGeneral.LaunchGroupSpread(1);
        }
        else
        {
            FxChunksGeneral.LaunchGroupSpread(3);
        }
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        // Timers and shaking use the lm-scaled step, while currentStateTime uses the raw step, so
        // the 1000 hit-state limit is unscaled.
        float amt = frameTime.GetStep() * lm;
        currentStateTime += frameTime.GetStep();
        barfTimer.update(amt);
        otherBarfTimer.update(amt);
        thirdBarfTimer.update(amt);
        giveBarfTimer.update(amt);
        // This runs before the ambient burst, so a burst on the same frame already uses the
        // cleared barfOff.
        if (thirdBarfTimer.isReady())
        {
            barfOff = false;
            thirdBarfTimer.reset();
        }
        if (barfTimer.isReady())
        {
            DrawBarfBits();
            barfTimer.reset();
        }
        switch (currentState)
        {
            case STATE_IDLE:
                break;
            case STATE_HIT_UPDATING:
                {
                    shakeTimer.update(amt);
                    if (shakeTimer.isReady())
                    {
                        shakeTimer.reset();
                        // The new offset is applied to startPos, not the jittered pos, so the
                        // block stays within shakeRange of its rest point.
                        MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, shakeRange);
                        pos.set(startPos);
                        pos.add(PigGameObj.scrapVec1);
                        if (shakeOnPos)
                        {
                            angle = 0f - shakeAngRange;
                        }
                        else
                        {
                            angle = shakeAngRange;
                        }
                        shakeOnPos = !shakeOnPos;
                    }
                    // After 1000 raw units the idle state restores the position and the zero
                    // angle.
                    if (currentStateTime > 1000f)
                    {
                        SetState(STATE_IDLE);
                    }
                    break;
                }
            case STATE_THREE:
                break;
        }
    }

    /// <summary>
    /// Resets state time on every call, including a re-entry into the same state. Entering idle
    /// restores the rest pose, and entering the hit state starts with a positive tilt.
    /// </summary>
    public override void SetState(int newState)
    {
        currentState = newState;
        currentStateTime = 0f;
        switch (currentState)
        {
            case STATE_IDLE:
                angle = 0f;
                pos.set(startPos);
                break;
            case STATE_HIT_UPDATING:
                angle = shakeAngRange;
                break;
            case STATE_THREE:
                break;
        }
    }

    /// <summary>
    /// The editor uses the same drawing path as gameplay.
    /// </summary>
    public override void EditorDraw()
    {
        Draw();
    }

    public override void Draw()
    {
        base.Draw();
    }
}
