/// <summary>
/// A floor pad that, when touched by a player while idle, locks onto that player and calls in an
/// asteroid on them. On a bump it records the player and their position and enters the launching
/// state. There Update eases a target point toward the player each frame until launchTime, then
/// launches an asteroid at that point and moves to a reset state. After launchResetTime the pad
/// returns to idle, and it also returns early if the current player is ghosting. Pad animations
/// come from the level sheet and crosshair overlays from the player sheet. StaticLoad also loads
/// AsteroidObj so the asteroid can be launched.
/// </summary>
public sealed class WallAsteroidCrosshairs : WallBlock
{
    protected static int ANIMS_READY = 7;
    protected static int ANIMS_INCOMING = 8;
    protected static int ANIMS_NOT_READY = 9;
    protected static int ANIMS_CROSSHAIRS = 10;
    protected static int ANIMS_CROSSHAIRS_GREEN = 11;

    private static SpriteAnimationSet spriteAnimSet = null;
    private static SpriteAnimationSet spriteAnimSet2 = null;
    private static int nextAnimFrame = 0;

    private SpriteAnimation targetAnim = null;
    private SpriteAnimation targetAnimGreen = null;

    private const int STATE_IDLE = 0;
    private const int STATE_LAUNCHING = 1;
    private const int STATE_LAUNCH_RESET = 2;

    /// <summary>
    /// Set on the bump and read every frame while launching, to pull targetPos toward the player.
    /// </summary>
    private PigGameObj targetObj = null;
    /// <summary>
    /// Starts at the player's position at the moment of the bump, then trails them.
    /// </summary>
    private Vec2 targetPos = new Vec2();

    public float playSpeed = 0.5F;
    private static float centerMoveRange = 7F;
    private float slideSpeed = 0.3F;
    private Vec2 startSide = new Vec2();
    private Vec2 diffSide = new Vec2();
    private float diffLenSquared = 1F;

    /// <summary>
    /// Compared against currentStateTime, so it uses the same units as stepSeconds in Update.
    /// </summary>
    private float launchTime = 2000F;
    private float launchResetTime = 1000F;

    public WallAsteroidCrosshairs()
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
    /// Resets the state timer and starts the matching pad animation. An unknown state keeps
    /// whatever animation is already playing.
    /// </summary>
    public void SetState(int newState)
    {
        currentState = newState;
        currentStateTime = 0F;
        switch (currentState)
        {
            case STATE_IDLE:
                PlayAnim(ANIMS_READY, playSpeed);
                break;
            case STATE_LAUNCHING:
                PlayAnim(ANIMS_INCOMING, playSpeed);
                break;
            case STATE_LAUNCH_RESET:
                PlayAnim(ANIMS_NOT_READY, playSpeed);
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
            spriteAnimSet.InitAnimData(ANIMS_READY, true, chs, chs, cw, ch, new Point(3, 17));
            spriteAnimSet.InitAnimData(ANIMS_INCOMING, true, chs, chs, cw, ch, new Point(4, 17));
            spriteAnimSet.InitAnimData(ANIMS_NOT_READY, true, chs, chs, cw, ch, new Point(5, 17));

            spriteAnimSet2 = new SpriteAnimationSet(DataBank.DATA_PATH + "playeranims.png", 24, 32, 32);
            spriteAnimSet2.InitAnimData(ANIMS_CROSSHAIRS, true, chs, chs, cw, ch, new Point(0, 21), 2);
            spriteAnimSet2.InitAnimData(ANIMS_CROSSHAIRS_GREEN, true, chs, chs, cw, ch, new Point(2, 21), 1);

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
        // targetAnim gets two sprites because Draw draws it twice, at two scales. The green
        // crosshair needs only one.
        currentAnimation = spriteAnimSet.NewAnimation(ANIMS_READY, animTimePerFrame, playSpeed);
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);

        targetAnim = spriteAnimSet2.NewAnimation(ANIMS_CROSSHAIRS, animTimePerFrame, playSpeed);
        targetAnim.CreateSprites(2);
        targetAnim.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
        targetAnim.SetupSprite(1, false, origin, 0, pos, angle, scale, color);

        targetAnimGreen = spriteAnimSet2.NewAnimation(ANIMS_CROSSHAIRS_GREEN, animTimePerFrame, playSpeed);
        targetAnimGreen.CreateSprites(1);
        targetAnimGreen.SetupSprite(0, false, origin, 0, pos, angle, scale, color);

        // Finds the rotated midpoints of the pad's left and right edges in world space. For
        // example, at angle 0 with pos (100, 100) and hitWidthHalf 32, startSide is (68, 100) and
        // the other end is (132, 100). That makes diffSide (64, 0) and diffLenSquared 4096.
        startSide.set(-hitWidthHalf, 0);
        MathHelp.RotateVector(startSide, MathHelp.toRadians(angle));
        startSide.add(pos);
        scrapVec1.set(hitWidthHalf, 0);
        MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
        scrapVec1.add(pos);
        diffSide.set(scrapVec1);
        diffSide.subtract(startSide);
        diffLenSquared = diffSide.length2();
        
        // Unlike the wall tiles, this one passes the angle, so the collision box turns with the
        // pad.
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf, angle);
        UpdateCollExtents();
        // Runs last so the idle animation starts on the sprites set up above.
        SetState(STATE_IDLE);
    }

    public static WallAsteroidCrosshairs LaunchObj(Vec2 spawnPos, float newAngle)
    {
        WallAsteroidCrosshairs wbObj = new WallAsteroidCrosshairs();
        wbObj.LoadContent();
        // Registered as a floor-top gameplay object rather than a wall.
        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(wbObj) >= 0)
        {
            wbObj.Launch(spawnPos, newAngle);
            return wbObj;
        }
        return null;
    }

    public static WallAsteroidCrosshairs LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        WallAsteroidCrosshairs wbObj = new WallAsteroidCrosshairs();
        wbObj.LoadContent();
        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(wbObj) >= 0)
        {
            wbObj.LoadLevelData(scanner, verbose);
            wbObj.Launch(wbObj.pos, wbObj.angle);
            return wbObj;
        }
        return null;
    }

    /// <summary>
    /// Arms only from idle and only when the player is not in the slow-invisible state. Touches
    /// during launching or reset are ignored. The return value is true in every case.
    /// </summary>
    public override bool PlayerBumped(Player bumpPlayer)
    {
        if (ObjBumped(bumpPlayer, bumpPlayer.mainVel) && !bumpPlayer.SlowInvisibleActive())
        {            
            if (currentState == STATE_IDLE)
            {
                targetObj = bumpPlayer;
                targetPos.set(targetObj.pos);

                SetState(STATE_LAUNCHING);
            }
        }
        return true;
    }

    public override bool AirSuckBumped(Player bumpPlayer)
    {
        return bumpPlayer.testAirSuck;
    }

    /// <summary>
    /// The arguments are not used; the result depends only on whether this pad is deleted.
    /// </summary>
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
        // base.Update runs even while gameplay is stopped. The state timer and crosshair
        // animations advance only while it runs.
        if (!MidGame.staticMidGame.LevelGameplayRunning()) return;
        
        currentStateTime += stepSeconds;
        targetAnim.Update(frameTime);
        targetAnimGreen.Update(frameTime);

        switch (currentState)
        {
            case STATE_LAUNCHING:
                {
                    // Checks the level's current player, not the stored targetObj.
                    if (MidGame.CurrentPlayer().IsGhosting())
                    {
                        SetState(STATE_IDLE);
                    }
                    else
                    {
                        // Moves 5% of the remaining distance each update, so the speed depends on
                        // frame rate. A gap of 100 becomes 95, then 90.25.
                        targetPos.lerp(targetPos, targetObj.pos, 0.05F);

                        if (currentStateTime > launchTime)
                        {
                            // Whether or not LaunchObj returns an asteroid, the pad still moves to
                            // reset.
                            AsteroidObj asteroid = AsteroidObj.LaunchObj(targetPos, false, false);
                            if (asteroid != null)
                            {
                                asteroid.FireNowSuper();
                                asteroid.forceSound = true;
                            }
                            SetState(STATE_LAUNCH_RESET);
                        }
                    }
                }
                break;
            case STATE_LAUNCH_RESET:
                {
                    if (MidGame.CurrentPlayer().IsGhosting())
                    {
                        SetState(STATE_IDLE);
                    }
                    else if (currentStateTime > launchResetTime)
                    {
                        SetState(STATE_IDLE);
                    }
                }
                break;

        }

    }

    public override void Draw()
    {
        // The crosshair overlay is drawn only while launching. Inside the 500-unit window after
        // launchTime, the crosshair pair is drawn: the second is at double scale and half alpha
        // and turns the other way. Otherwise the green crosshair is drawn at double scale. The pad
        // itself is drawn after the overlay.
        if (currentState == STATE_LAUNCHING)
        {
            if (currentStateTime > launchTime && currentStateTime < launchTime + 500F)
            {
                targetAnim.Draw(0, targetPos, -0.2F * angle, origin, scale, 1, 1, 1, 1);
                scrapDrawVec2.set(scale);
                scrapDrawVec2.multiply(2);
                targetAnim.Draw(1, targetPos, 0.5F * angle, origin, scrapDrawVec2, 1, 1, 1, 0.5F);
            }
            else
            {
                scrapDrawVec2.set(scale);
                scrapDrawVec2.multiply(2);
                targetAnimGreen.Draw(0, targetPos, -0.2F * angle, origin, scrapDrawVec2, 1, 1, 1, 1);
            }
        }
        base.Draw();
    }
}
