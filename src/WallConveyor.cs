/*
 * A floor conveyor tile that pushes players, balls, sandwich spitters and sushi plates along its
 * angle. MoveVelVector overwrites a velocity with slideSpeed in the facing direction and can add a
 * small pull toward the belt's center line, using startSide and diffSide computed once in Launch.
 * ObjBumped decides which bumping objects count. MakeTemporary gives a launched conveyor a
 * lifetime, after which Update flashes and deletes it. WallConveyorTurn turns its angle by 90
 * degrees at a fixed interval outside the editor and saves its turn direction as editor data.
 */
using System.IO;

public class WallConveyor : WallBlock
{
    private static SpriteAnimationSet spriteAnimSet = null;
    private static int nextAnimFrame = 0;

    private float lifeTime = 0;

    private const int STATE_IDLE = 0;
    public float playSpeed = 0.5f;
    private Vec2 startSide = new Vec2();
    private Vec2 diffSide = new Vec2();
    /// <summary>
    /// Squared length of diffSide, which turns a dot product into a fraction along the belt; set in
    /// Launch.
    /// </summary>
    private float diffLenSquared = 1;
    /// <summary>
    /// Objects closer than this to the center line get no pull toward it.
    /// </summary>
    private static float centerMoveRange = 7;
    private float slideSpeed = 0.3f;

    public WallConveyor()
        : base()
    {
        useStaticRendering = false;
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 16;
        hitHeightHalf = 16;
        collFlags = 14;
        playerCanJumpAgainOnMe = false;
        classFlags |= EditObj.CLASS_FLAG_TAKES_NO_DECALS | EditObj.CLASS_FLAG_SPECIAL_FLOOR;
        layerType = LAYER_TYPE.FLOOR_NEAR;
        editorCanRotate = true;
        wallBlockType = false;
    }

    public override void SetState(int newState)
    {
        int lastState = currentState;
        currentState = newState;
        currentStateTime = 0;
        switch (currentState)
        {
            case (STATE_IDLE):
                break;
        }
    }

    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            int width = 16;
            int height = 16;
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, width, height);

            spriteAnimSet.InitAnimData(
                ANIMS_HORIZ,
                true,
                16, 16,
                32, 32,
                new Point(6, 3),
                4);
        }
    }

    public override void LoadContent()
    {
        pos.x = 800;
        pos.y = 800;
        scale.set(2);
        origin.set(0.5f);

        hitWidthHalf = 16 * 1;
        hitHeightHalf = 16 * 1;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    /// <summary>
    /// Launch resets lifeTime to zero, so this only takes effect when called after Launch. A
    /// lifeTime of zero means the conveyor never expires.
    /// </summary>
    public void MakeTemporary()
    {
        lifeTime = 6000;
    }

    public void Launch(Vec2 spawnPos, float newAngle)
    {
        Spawn();

        pos.set(spawnPos);
        angle = newAngle;
        lifeTime = 0;

        currentAnimation = spriteAnimSet.NewAnimation(ANIMS_HORIZ, animTimePerFrame, playSpeed);
        currentAnimation.PlayAnim(playSpeed);
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(
            0,
            false,
            origin,
            0,
            pos,
            angle,
            scale,
            color);

        // startSide is the midpoint of the back edge, rotated with the block, and diffSide runs
        // from it to the front edge midpoint. At angle 0 and pos (100, 100) with hitWidthHalf 32,
        // startSide is (68, 100), diffSide is (64, 0) and diffLenSquared is 4096.
        startSide.x = -hitWidthHalf;
        startSide.y = 0;
        MathHelp.RotateVector(startSide, MathHelp.toRadians(angle));
        startSide.add(pos);

        scrapVec1.x = hitWidthHalf;
        scrapVec1.y = 0;
        MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
        scrapVec1.add(pos);

        diffSide.set(scrapVec1);
        diffSide.subtract(startSide);
        diffLenSquared = diffSide.length2();

        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf, angle);
        UpdateCollExtents();
    }

    public static WallConveyor LaunchObj(Vec2 spawnPos, float newAngle)
    {
        WallConveyor newBlock = new WallConveyor();
        newBlock.LoadContent();

        // Conveyors are registered as floor-top gameplay objects, not wall objects. On a negative
        // result nothing is launched and null is returned.
        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(newBlock) >= 0)
        {
            newBlock.Launch(spawnPos, newAngle);
            return newBlock;
        }

        return null;
    }

    public static WallConveyor LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        WallConveyor newBlock = new WallConveyor();
        newBlock.LoadContent();

        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(newBlock) >= 0)
        {
            newBlock.LoadLevelData(scanner, verbose);
            newBlock.Launch(newBlock.pos, newBlock.angle);
            return newBlock;
        }

        return null;
    }

    public void MovePlayer(Player bumpPlayer)
    {
        if (ObjBumped(bumpPlayer, bumpPlayer.mainVel))
        {
            float traction = bumpPlayer.getConveyorTraction();
            // externalVel is replaced by the push, which pulls toward the center only while the
            // player is not trying to move. It is then scaled by the player's conveyor traction.
            MoveVelVector(bumpPlayer.pos, bumpPlayer.externalVel, !bumpPlayer.IsTryingToMove());
            bumpPlayer.externalVel.x *= bumpPlayer.getConveyorTraction();
            bumpPlayer.externalVel.y *= bumpPlayer.getConveyorTraction();
        }
    }

    public override bool PlayerBumped(Player bumpPlayer)
    {
        if (ObjBumped(bumpPlayer, bumpPlayer.mainVel))
        {
            // Always reports true. The conveyor is handed to the player's CheckKeepConveyor only
            // when the player counts as bumping.
            bumpPlayer.CheckKeepConveyor(this);
        }


        return (true);
    }

    private void MoveVelVector(Vec2 posVec, Vec2 velVec, bool moveToMiddle)
    {
        // The result replaces velVec rather than adding to it, and it uses the current angle, so a
        // turning conveyor changes the push direction.
        velVec.x = slideSpeed;
        velVec.y = 0;
        MathHelp.RotateVector(velVec, MathHelp.toRadians(angle));

        if (moveToMiddle)
        {
            // Projects posVec onto the line through startSide along diffSide: t = dot(diffSide,
            // posVec - startSide) / diffLenSquared, and the nearest point is startSide + diffSide
            // * t. scrapVec2 ends as the offset from posVec to that point. With startSide (68,
            // 100) and diffSide (64, 0), an object at (90, 110) gives t = 1408 / 4096 = 0.34375, a
            // nearest point of (90, 100) and an offset of (0, -10).
            scrapVec1.set(posVec);
            scrapVec1.subtract(startSide);
            float dp = Vec2.dot(diffSide, scrapVec1);
            dp /= diffLenSquared;
            scrapVec2.set(diffSide);
            scrapVec2.multiply(dp);
            scrapVec2.add(startSide);
            scrapVec2.subtract(posVec);
            float diffLength = scrapVec2.length();
            // A fixed 0.1 pull is added only beyond centerMoveRange, so the example's offset of
            // length 10 turns the velocity (0.3, 0) into (0.3, -0.1).
            if (diffLength > centerMoveRange)
            {
                scrapVec2.normalize();
                scrapVec2.x *= 0.1f;
                scrapVec2.y *= 0.1f;
                velVec.add(scrapVec2);
            }
        }
    }

    public void SandwichSpitterBumped(SandwichPartSpitter bumpObj)
    {
        MoveVelVector(bumpObj.pos, bumpObj.vel, true);
    }

    public void SushiPlateBumped(SushiPlate bumpObj)
    {
        MoveVelVector(bumpObj.pos, bumpObj.vel, true);
    }

    public override bool BallBumped(BallObj bumpBall)
    {
        // Jumping balls get no push.
        if (bumpBall.isJumping())
        {
            return true;
        }

        if ((bumpBall != null) && (ObjBumped(bumpBall, bumpBall.vel))
            && (currentAnimation.playing)
            && (CollHelp.PointRectHit(bumpBall.pos, collRect.extentPts)))
        {
            MoveVelVector(bumpBall.pos, bumpBall.vel, true);
            bumpBall.VelocityAdded();

            // Bowling balls are also told which conveyor moved them.
            if (bumpBall.classType == EditObj.BOWLING_BALL_CLASS)
            {
                BowlingBall convBall = (BowlingBall)bumpBall;
                convBall.ConveyorBumped(this);
            }
        }

        return (true);
    }

    public override bool AirSuckBumped(Player bumpPlayer)
    {
        // Air suck contact is reported as the player's testAirSuck flag.
        return (bumpPlayer.testAirSuck);
    }

    public bool ObjBumped(PigGameObj bumpObj, Vec2 objVel)
    {
        // Pillbugs count unless they carry COLL_FLAG_PASS_INSIDE, and this check runs even on a
        // deleted conveyor. Balls follow the same flag rule and any other object counts, but both
        // only while the conveyor is not deleted.
        if ((bumpObj.classFlags & EditObj.CLASS_FLAG_PILLBUG) != 0)
        {
            PillBugBase checkObj = (PillBugBase)bumpObj;
            return ((checkObj.collIgnoreFlags & EditObj.COLL_FLAG_PASS_INSIDE) == 0);
        }
        else if (!Deleted())
        {
            if ((bumpObj.classFlags & EditObj.CLASS_FLAG_BALL) != 0)
            {
                BallObj checkObj = (BallObj)bumpObj;
                return ((checkObj.collIgnoreFlags & EditObj.COLL_FLAG_PASS_INSIDE) == 0);
            }
            else
            {
                return (true);
            }
        }

        return (false);
    }

    public void TurnOnAnim(bool powerSet)
    {
        // Power on restarts the belt animation at playSpeed; power off stops it, which BallBumped
        // checks.
        if (powerSet)
        {
            currentAnimation.PlayAnim(playSpeed);
        }
        else
        {
            StopAnim();
        }
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        float timestep = frameTime.GetStep() * lm;

        // Only a positive lifeTime counts down; when it drops below zero the conveyor flashes and
        // deletes itself.
        if (lifeTime > 0)
        {
            lifeTime -= timestep;
            if (lifeTime < 0)
            {
                MakeFlash();
                SetDeleted();
            }
        }
    }
}


public sealed class WallConveyorTurn : WallConveyor
{
    private static SpriteAnimationSet spriteAnimSet = null;
    private static int nextAnimFrame = 0;

    /// <summary>
    /// Same value as the info box slot 8 that InfoBoxUpdateExtra and InfoBoxEditValueExtra use for
    /// turnsRight.
    /// </summary>
    public const int EDITOR_TURNS_RIGHT = 8;

    public float playSpeed = 0.5f;

    public bool turnsRight = true;
    private float turnTimer = 0;
    private float turnTimeMax = 3000;
    private const int STATE_IDLE = 0;

    public WallConveyorTurn()
        : base()
    {
    }

    public override void SetState(int newState)
    {
        int lastState = currentState;
        currentState = newState;
        currentStateTime = 0;
        switch (currentState)
        {
            case (STATE_IDLE):
                break;
        }
    }

    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            int width = 64;
            int height = 64;
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, width, height);

            spriteAnimSet.InitAnimData(
                ANIMS_HORIZ,
                true,
                64, 64,
                new Point(48, 35),
                4);
        }
    }

    public override void LoadContent()
    {
        pos.x = 800;
        pos.y = 800;
        scale.set(2);
        origin.set(0.5f);

        hitWidthHalf = 16 * 1;
        hitHeightHalf = 16 * 1;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    public static WallConveyorTurn LaunchObj(Vec2 spawnPos, float newAngle)
    {
        WallConveyorTurn newBlock = new WallConveyorTurn();
        newBlock.LoadContent();

        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(newBlock) >= 0)
        {
            newBlock.Launch(spawnPos, newAngle);
            return newBlock;
        }

        return null;
    }

    public static WallConveyorTurn LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        WallConveyorTurn newBlock = new WallConveyorTurn();
        newBlock.LoadContent();

        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(newBlock) >= 0)
        {
            newBlock.LoadLevelData(scanner, verbose);
            newBlock.Launch(newBlock.pos, newBlock.angle);
            return newBlock;
        }

        return null;
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        float timestep = frameTime.GetStep() * lm;

        if (!PigGameBase.editorActive)
        {
            // The timer only runs outside the editor. Every turnTimeMax the angle gains 90 when
            // turnsRight is set and loses 90 otherwise, without wrapping, so it can pass 360.
            turnTimer += timestep;
            if (turnTimer >= turnTimeMax)
            {
                turnTimer = 0;
                if (turnsRight)
                {
                    angle += 90;
                }
                else
                {
                    angle -= 90;
                }
            }
        }

    }

    private static string[] editorNames = { "Turns Right" };

    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int index = 0;
        saveStr = base.SaveEditorData(saveStr, verbose);
        // Written after the base data as a label (when verbose) followed by the boolean;
        // LoadLevelData reads them back in the same order.
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
        saveStr = EditObj.saveValue(saveStr, turnsRight); index++;
        return (saveStr);
    }

    public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);
        LoadVerbose(scanner, verbose);
        turnsRight = LoadBoolean(scanner);
    }

    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int index = 0;
        // Adds one boolean button at the shared infoIndex and advances it for any later extras.
        infoButtons[infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[index], infoIndex);
        index++;
        infoIndex++;
        return (infoButtons);
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], turnsRight);
    }

    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case (8):
                turnsRight = inputButton.GetBoolean();
                break;
        }
    }

    public override void Copy(PigGameObj src)
    {
        base.Copy(src);
        // src must be a WallConveyorTurn, or the cast throws.
        WallConveyorTurn refObj = (WallConveyorTurn)src;
        turnsRight = refObj.turnsRight;
    }
}
