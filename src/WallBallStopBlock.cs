/// <summary>
/// A floor block that flashes and swells when a ball hits it or it takes damage, and otherwise
/// wobbles slowly. SetState sets color, scale and collision for each state. Update fades the bumped
/// block from full brightness back to its dim idle tint over bumpedTime and then returns it to
/// idle. The bumped-player state turns collision off, tints it green and eases its scale back over
/// bumpedPlayerTime. Outside the bumped state the angle follows a sine wave whose phase is
/// re-randomized on each bump.
/// </summary>
public sealed class WallBallStopBlock : WallBlock
{
    private static SpriteAnimationSet spriteAnimSet = null;
    private static int nextAnimFrame = 0;

    public const int STATE_IDLE = 0;
    public const int STATE_BUMPED = 1;
    public const int STATE_BUMPED_PLAYER = 2;

    private int shapeType = 0;
    public float playSpeed = 0.041666668F;

    /// <summary>
    /// Both durations use the same units as currentStateTime, which here advances by the raw frame
    /// step without lm.
    /// </summary>
    private const float bumpedTime = 500;
    private const float bumpedPlayerTime = 2000;

    /// <summary>
    /// Brightness multipliers applied to all three color channels.
    /// </summary>
    private float darkColorMod = 0.4F;
    private float darkPlayerColorMod = 0.3F;

    private float idleScale = 1.5F;
    private float bumpScale = 2.1F;
    private float bumpPlayerScale = 1.2F;

    /// <summary>
    /// Phase of the idle wobble. Each bump re-randomizes it within 0 to 1000, so blocks drift out
    /// of step.
    /// </summary>
    private float offsetTime = 1000F;

    public WallBallStopBlock()
    {
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 16F;
        hitHeightHalf = 16F;
        collFlags = 4 | 8;
        classFlags |= 8192;
        playerCanJumpAgainOnMe = false;
        layerType = LAYER_TYPE.FLOOR_NEAR;
    }

    /// <summary>
    /// CollOn(true) runs before the switch, so every state except bumped-player turns collision
    /// back on.
    /// </summary>
    public override void SetState(int newState)
    {
        currentState = newState;
        currentStateTime = 0;
        CollOn(true);
        switch (currentState)
        {
            case STATE_IDLE:
                {
                    float color = darkColorMod;
                    Red(color);
                    Green(color);
                    Blue(color);
                    Scale(idleScale);
                }
                break;
            case STATE_BUMPED:
                {
                    float color = 1F;
                    Red(color);
                    Green(color);
                    Blue(color);
                    Scale(bumpScale);

                    offsetTime = (float)CalnoLioBase.Rand.NextDouble() * 1000F;
                }
                break;
            case STATE_BUMPED_PLAYER:
                {
                    CollOn(false);
                    float color = darkPlayerColorMod;
                    Red(color);
                    Green(color);
                    Blue(color);
                    Scale(bumpPlayerScale);
                }
                break;
        }
    }

    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            int cw = 32;
            int ch = 32;
            spriteAnimSet = new SpriteAnimationSet(DataBank.DATA_PATH + "levelobjs.png", 24, cw, ch);
            spriteAnimSet.InitAnimData(10, true, cw, ch, new Point(13, 9));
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

    public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        Spawn();
        shapeType = newShapeType;
        currentAnimation = spriteAnimSet.NewAnimation(10, animTimePerFrame, playSpeed);
        // Start frame is random rather than taken from a shared counter.
        RandomizeAnimFrame();
        // Two sprites are set up, but Draw draws only sprite 0.
        currentAnimation.CreateSprites(2);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
        currentAnimation.SetupSprite(1, false, origin, 0, pos, angle, scale, color);
        pos.set(spawnPos);
        angle = newAngle;
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        // The no-angle version is used because the angle keeps wobbling.
        UpdateCollExtentsNoAngle();
        SetState(STATE_IDLE);
    }

    public static WallBallStopBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        WallBallStopBlock wbObj = new WallBallStopBlock();
        wbObj.LoadContent();
        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(wbObj) >= 0)
        {
            wbObj.Launch(spawnPos, newAngle, newShapeType);
            return wbObj;
        }
        return null;
    }

    public static WallBallStopBlock LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        WallBallStopBlock wbObj = new WallBallStopBlock();
        wbObj.LoadContent();
        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(wbObj) >= 0)
        {
            wbObj.LoadLevelData(scanner, verbose);
            wbObj.Launch(wbObj.pos, wbObj.angle, wbObj.loadAnimIndex);
            return wbObj;
        }
        return null;
    }
    
    public override bool BallBumped(BallObj bumpBall)
    {
        if (bumpBall != null)
        {
            // A ball that starts its move already inside the block does not trigger it. The check
            // reads the shared static result of the latest collision test.
            if (!CollHelp.resultCollHit.startInside)
            {
                SetState(STATE_BUMPED);
            }
        }
        return false;
    }

    public override bool DamageHit(DamageInfo damageInfo)
    {
        // Damage of type 8 is ignored, and so is damage while already bumped, so repeated hits do
        // not restart the flash. Ball hits do restart it.
        if (damageInfo.damageType != 8 && currentState != STATE_BUMPED)
        {
            SetState(STATE_BUMPED);
        }
        return false;
    }

    public override bool PlayerBumped(Player bumpPlayer)
    {
        return true;
    }

    public override bool AirSuckBumped(Player bumpPlayer)
    {
        return bumpPlayer.testAirSuck;
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        currentStateTime += frameTime.GetStep();
        float goBackAngle = 1;
        switch (currentState)
        {
            case STATE_BUMPED:
                {
                    // Fades from 1 down to darkColorMod. At time 250 of 500, invTime is 0.5, so
                    // brightness is 0.5 * 0.6 + 0.4 = 0.7.
                    float invTime = 1 - (currentStateTime / bumpedTime);
                    float backFromBright = (invTime * (1F - darkColorMod)) + darkColorMod;
                    Red(backFromBright);
                    Green(backFromBright);
                    Blue(backFromBright);
                    if (currentStateTime > bumpedTime)
                    {
                        SetState(STATE_IDLE);
                    }
                }
                break;
            case STATE_BUMPED_PLAYER:
                {
                    // Ramps from 0 to 1 over 2000, so the wobble starts frozen and speeds up to
                    // its idle rate.
                    goBackAngle = currentStateTime / 2000F;
                    float backFromBright = currentStateTime / bumpedPlayerTime;
                    // Rises from 0.3 to 0.6. At time 1000, backFromBright is 0.5 and backFromDark
                    // is 0.45, so red and blue are 0.225 while green stays 1.
                    float backFromDark = (backFromBright * darkPlayerColorMod) + darkPlayerColorMod;
                    Red(0.5F * backFromDark);
                    Green(1F);
                    Blue(0.5F * backFromDark);
                    // Eases from bumpPlayerScale back to idleScale. At t = 0 the scale is 1.2; at
                    // t = 1 it is (0 * -0.3) + 1.5 = 1.5.
                    float backToNormal = ((1F - backFromBright) * (bumpPlayerScale - idleScale)) + idleScale;
                    Scale(backToNormal);
                    if (currentStateTime > bumpedPlayerTime)
                    {
                        SetState(STATE_IDLE);
                    }
                }
                break;
        }

        if (currentState == STATE_BUMPED)
        {
            // The block is held upright during the flash. In every other state the angle swings
            // within plus or minus 20 degrees.
            angle = 0;
        }
        else
        {
            angle = UnityEngine.Mathf.Sin(currentStateTime * 0.01F * goBackAngle + offsetTime) * 20F;
        }
    }

    public override void Draw()
    {
        // Draws only sprite 0 through the camera, in place of the base drawing.
        DrawSpriteAnimationCamera(0, currentAnimation);
    }
}
