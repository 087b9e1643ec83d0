/// <summary>
/// A floor pad that drops an asteroid on itself when a player steps on it. A bump while idle
/// launches an asteroid at the pad's own position and enters the launching state, which starts a
/// target effect growing from scale 1 to 6. Update fires a second, fixed-size target effect once,
/// when the state timer crosses 1000. It moves to reset after launchTime and back to idle after
/// launchResetTime. Unlike the crosshair pad it neither tracks the player nor checks for ghosting.
/// StaticLoad also loads the AsteroidObj animations.
/// </summary>
public sealed class WallAsteroidTrigger : WallBlock
{
    protected static int ANIMS_READY = 7;
    protected static int ANIMS_INCOMING = 8;
    protected static int ANIMS_NOT_READY = 9;

    private static SpriteAnimationSet spriteAnimSet = null;
    private static int nextAnimFrame = 0;

    private const int STATE_IDLE = 0;
    private const int STATE_LAUNCHING = 1;
    private const int STATE_LAUNCH_RESET = 2;

    public float playSpeed = 0.5F;
    private static float centerMoveRange = 7F;
    private float slideSpeed = 0.3F;
    private Vec2 startSide = new Vec2();
    private Vec2 diffSide = new Vec2();
    private float diffLenSquared = 1F;

    /// <summary>
    /// Compared against currentStateTime, which advances by the frame step times lm.
    /// </summary>
    private float launchTime = 3000F;
    private float launchResetTime = 1000F;

    public WallAsteroidTrigger()
    {
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 16F;
        hitHeightHalf = 16F;
        collFlags = (2 | 8);
        playerCanJumpAgainOnMe = false;
        
        layerType = LAYER_TYPE.FLOOR_NEAR;
        wallBlockType = false;
    }

    /// <summary>
    /// Resets the state timer and picks the animation. Only entering launching also starts an
    /// effect.
    /// </summary>
    public override void SetState(int newState)
    {
        currentState = newState;
        currentStateTime = 0F;
        switch (currentState)
        {
            case STATE_IDLE:
                PlayAnim(ANIMS_READY, playSpeed);
                break;
            case STATE_LAUNCHING:
                {
                    PlayAnim(ANIMS_INCOMING, playSpeed);
                    // FxAirTarget.Launch takes no arguments, so the effect is set up through this
                    // shared static pack. It is cleared first so no field from an earlier effect
                    // carries over, then filled just before the call.
                    FxInfoPack.staticPack.Clear();
                    FxInfoPack.staticPack.fxType = 6;
                    FxInfoPack.staticPack.startPos.set(pos);
                    FxInfoPack.staticPack.newIdleAnimIndex = 3;
                    FxInfoPack.staticPack.newLoopingAnim = true;
                    FxInfoPack.staticPack.lifetime = 1000F;
                    // Grows from 1 to 6 over a lifetime of 1000.
                    FxInfoPack.staticPack.startScale = 1F;
                    FxInfoPack.staticPack.endScale = 6F;
                    FxAirTarget.Launch();
                }
                break;
            case STATE_LAUNCH_RESET:
                {
                    PlayAnim(ANIMS_NOT_READY, playSpeed);
                }
                break;
        }
    }

    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet(DataBank.DATA_PATH + "levelobjs.png", 24, 32, 32);
            int cw = 32;
            int ch = 32;
            int chs = 64;
            // Pad animations sit in columns 0 to 2 of row 17.
            spriteAnimSet.InitAnimData(ANIMS_READY, true, chs, chs, cw, ch, new Point(0, 17));
            spriteAnimSet.InitAnimData(ANIMS_INCOMING, true, chs, chs, cw, ch, new Point(1, 17));
            spriteAnimSet.InitAnimData(ANIMS_NOT_READY, true, chs, chs, cw, ch, new Point(2, 17));

            //Load other class anims.
            AsteroidObj.StaticLoad();
        }
    }

    public override void LoadContent()
    {
        pos.x = 800F;
        pos.y = 800F;
        scale.set(2F);
        origin.set(0.5F);
        hitWidthHalf = 16F;
        hitHeightHalf = 16F;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    public void Launch(Vec2 spawnPos, float newAngle)
    {
        Spawn();
        pos.set(spawnPos);
        angle = newAngle;
        currentAnimation = spriteAnimSet.NewAnimation(ANIMS_READY, animTimePerFrame, playSpeed);
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);

        // Same edge-midpoint math as the crosshair pad. At angle 0, pos (100, 100) and
        // hitWidthHalf 32, it gives diffSide (64, 0) and diffLenSquared 4096.
        startSide.set(-hitWidthHalf, 0);
        MathHelp.RotateVector(startSide, MathHelp.toRadians(angle));
        startSide.add(pos);
        scrapVec1.set(hitWidthHalf, 0);
        MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
        scrapVec1.add(pos);
        diffSide.set(scrapVec1);
        diffSide.subtract(startSide);
        diffLenSquared = diffSide.length2();
        
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf, angle);
        UpdateCollExtents();
        SetState(STATE_IDLE);
    }

    public static WallAsteroidTrigger LaunchObj(Vec2 spawnPos, float newAngle)
    {
        WallAsteroidTrigger wbObj = new WallAsteroidTrigger();
        wbObj.LoadContent();
        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(wbObj) >= 0)
        {
            wbObj.Launch(spawnPos, newAngle);
            return wbObj;
        }
        return null;
    }

    public static WallAsteroidTrigger LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        WallAsteroidTrigger wbObj = new WallAsteroidTrigger();
        wbObj.LoadContent();
        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(wbObj) >= 0)
        {
            wbObj.LoadLevelData(scanner, verbose);
            wbObj.Launch(wbObj.pos, wbObj.angle);
            return wbObj;
        }
        return null;
    }

    public override bool PlayerBumped(Player bumpPlayer)
    {
        if (ObjBumped(bumpPlayer, bumpPlayer.mainVel) && !bumpPlayer.SlowInvisibleActive())
        {            
            if (currentState == STATE_IDLE)
            {
                // The asteroid is launched at the pad's position before the state changes. The
                // result is not checked, so the pad enters launching even when no asteroid was
                // created.
                AsteroidObj.LaunchObj(pos, false, false);
                SetState(STATE_LAUNCHING);
            }
        }
        return true;
    }

    public override bool AirSuckBumped(Player bumpPlayer)
    {
        return bumpPlayer.testAirSuck;
    }

    public bool ObjBumped(PigGameObj bumpObj, Vec2 objVel)
    {
        if (!deleted)
        {
            return true;
        }
        return false;
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        float stepSeconds = frameTime.GetStep() * lm;
        if (!MidGame.staticMidGame.LevelGameplayRunning()) return;
        
        // The previous timer value lets the spawn effect below fire on exactly one frame. A step
        // from 990 to 1006 fires it; on the next frame the previous value is 1006, so it does not
        // fire again.
        float prevStateTime = currentStateTime;
        currentStateTime += stepSeconds;

        switch (currentState)
        {
            case STATE_LAUNCHING:
                {
                    // If this switches state, SetState zeroes currentStateTime, so the spawn check
                    // below fails on that frame.
                    if (currentStateTime > launchTime)
                    {
                        SetState(STATE_LAUNCH_RESET);
                    }

                    float spawnTime = 1000F;
                    if (prevStateTime <= spawnTime && currentStateTime > spawnTime)
                    {
                        FxInfoPack.staticPack.Clear();
                        FxInfoPack.staticPack.fxType = 6;
                        FxInfoPack.staticPack.startPos.set(pos);
                        FxInfoPack.staticPack.newIdleAnimIndex = 2;
                        FxInfoPack.staticPack.newLoopingAnim = true;
                        FxInfoPack.staticPack.lifetime = 1000F;
                        // The start and end scales match, so this second effect keeps the full
                        // size the first one grew to, and it uses idle animation 2 instead of 3.
                        FxInfoPack.staticPack.startScale = 6F;
                        FxInfoPack.staticPack.endScale = 6F;
                        FxAirTarget.Launch();
                    }
                }
                break;
            case STATE_LAUNCH_RESET:
                {
                    // Reset lasts launchResetTime before the pad can be triggered again.
                    if (currentStateTime > launchResetTime)
                    {
                        SetState(STATE_IDLE);
                    }
                }
                break;

        }

    }
}
