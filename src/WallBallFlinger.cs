/// <summary>
/// A spinning wall tile that flings players and balls sideways. While gameplay runs, Update turns
/// it continuously in the direction set by clockwiseRot. A bump pushes a player at a right angle to
/// the line from the tile's center, and throws a ball at 45 degrees to it. clockwiseRot is an
/// editor property: it is saved and loaded with level data, shown and edited in the info box, and
/// copied by Copy. Draw mirrors the sprite horizontally when clockwiseRot is set.
/// </summary>
public sealed class WallBallFlinger : WallBlock
{
    private static SpriteAnimationSet spriteAnimSet = null;
    private static int nextAnimFrame = 0;

    /// <summary>
    /// InfoBoxUpdateExtra reads the button at this fixed index, and InfoBoxEditValueExtra matches
    /// it as the function number. InfoBoxPopulateExtra writes at the running infoIndex instead, so
    /// the two meet only when that index is 8 here.
    /// </summary>
    public const int EDITOR_IS_CLOCKWISE = 8;
    /// <summary>
    /// Label used both for verbose saving and for the info-box entry, indexed by saveIndex.
    /// </summary>
    private static string[] editorNames = {"Rotate Clockwise"};

    public const int STATE_IDLE = 0;
    private int shapeType = 0;

    public float playSpeed = 0.5F;
    public float rotModifier = 1.25F;

    private float cellHeightUnderMetal = 96F;

    private bool clockwiseRot = true;

    public WallBallFlinger()
    {
        cellWidth = 32;
        cellHeight = 32;
        cellHeightUnder = 96;
        hitWidthHalf = 16F;
        hitHeightHalf = 16F;
        worldType = 9;
        collFlags = (3 | 4);
        // The editor places this tile singly.
        editorSinglePlacement = true;
    }

    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet(DataBank.DATA_PATH + "levelobjs.png", 24, 32, 32);
            int cw = 32;
            int ch = 32;
            spriteAnimSet.InitAnimData(0, false, cw, ch, new Point(12, 0));
        }
    }

    public override void LoadContent()
    {
        pos.x = 800F;
        pos.y = 800F;
        scale.set(2F);
        origin.set(0.5F);
        hitHeightHalf = 16F;
        hitWidthHalf = 16F;
        // Both half-sizes use scale.x, giving 32 each at scale 2.
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        Spawn();
        shapeType = newShapeType;
        pos.set(spawnPos);
        angle = newAngle;
        currentAnimation = spriteAnimSet.NewAnimation(0, animTimePerFrame, playSpeed); //Shape type not used.
        // Only the idle state exists; this zeroes the state timer.
        SetState(STATE_IDLE);
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
        // Built without the angle and not rebuilt as the tile spins, so the collision box stays
        // axis-aligned.
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }

    public static WallBallFlinger LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        WallBallFlinger wbObj = new WallBallFlinger();
        wbObj.LoadContent();
        if (MidGame.CurrentLevel().GetNewWallObj(wbObj) >= 0)
        {
            wbObj.LoadLevelData(scanner, verbose);
            wbObj.Launch(wbObj.pos, wbObj.angle, wbObj.loadAnimIndex);
            return wbObj;
        }
        return null;
    }

    public static WallBallFlinger LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        WallBallFlinger wbObj = new WallBallFlinger();
        wbObj.LoadContent();
        if (MidGame.CurrentLevel().GetNewWallObj(wbObj) >= 0)
        {
            wbObj.Launch(spawnPos, newAngle, newShapeType);
            return wbObj;
        }
        return null;
    }

    /// <summary>
    /// Takes the unit direction from the tile's center to the player and turns it a quarter turn,
    /// the way chosen by clockwiseRot. It is then scaled to length 2 and added to the player's
    /// velocity.
    /// </summary>
    public override bool PlayerBumped(Player bumpPlayer)
    {
        scrapVec1.set(bumpPlayer.pos);
        scrapVec1.subtract(pos);
        scrapVec1.normalize();
        if (clockwiseRot)
        {
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(90F));
        }
        else
        {
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(-90F));
        }
        scrapVec1.multiply(2);
        bumpPlayer.AddExternalVelocity(scrapVec1);
        // Returns false, unlike BallBumped, which returns true.
        return false;
    }

    /// <summary>
    /// Reports zero velocity even though the tile is spinning.
    /// </summary>
    public override Vec2 GetVelocity()
    {
        return Vec2.ZERO;
    }

    /// <summary>
    /// Like the player push, but the turn is 45 degrees and the result is passed to ThrowBall as a
    /// unit direction, with this tile as the thrower.
    /// </summary>
    public override bool BallBumped(BallObj ballObj)
    {
        scrapVec1.set(ballObj.pos);
        scrapVec1.subtract(pos);
        scrapVec1.normalize();
        if (clockwiseRot)
        {
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(45F));
        }
        else
        {
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(-45F));
        }
        ballObj.ThrowBall(scrapVec1.x, scrapVec1.y, this);
        return true;
    }

    public override bool AirSuckBumped(Player bumpPlayer)
    {
        return bumpPlayer.testAirSuck;
    }

    public override void SetState(int newState)
    {
        currentStateTime = 0;
        currentState = newState;
        switch (currentState)
        {
            case STATE_IDLE:
            default:
                break;
        }
    }

    /// <summary>
    /// The state timer advances even while gameplay is stopped; only the rotation waits for it.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        float stepSeconds = frameTime.GetStep() * lm;
        currentStateTime += stepSeconds;

        if (MidGame.staticMidGame.LevelGameplayRunning())
        {
            switch (currentState)
            {
                case STATE_IDLE:
                    // Angle is in degrees, since it goes through toRadians elsewhere. A step of 16
                    // changes it by 20 and it is never wrapped, so it keeps growing or shrinking.
                    if (clockwiseRot)
                    {
                        angle += stepSeconds * rotModifier;
                    }
                    else
                    {
                        angle -= stepSeconds * rotModifier;
                    }
                    break;
            }
        }
    }

    public override void EditorDraw()
    {
        // Flips the sprite for clockwise tiles and then restores scale.x, so the flip never
        // reaches collision or saved data.
        float prevScaleX = scale.x;
        if (clockwiseRot)
        {
            scale.x = -scale.x;
        }
        base.EditorDraw();
        scale.x = prevScaleX;
    }

    public override void Draw()
    {
        float prevScaleX = scale.x;
        if (clockwiseRot)
        {
            scale.x = -scale.x;
        }
        base.Draw();
        scale.x = prevScaleX;
    }

    /// <summary>
    /// Order must match LoadLevelData: base fields, then the verbose label, then the boolean.
    /// saveIndex steps on so that further fields would pick the next label.
    /// </summary>
    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int saveIndex = 0;
        saveStr = base.SaveEditorData(saveStr, verbose);
        saveStr = SaveVerbose(saveStr, editorNames[saveIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, clockwiseRot);
        saveIndex++;
        return saveStr;
    }

    public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);
        LoadVerbose(scanner, verbose);
        // Read in the same order SaveEditorData writes it.
        clockwiseRot = LoadBoolean(scanner);
    }

    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int saveIndex = 0;
        // Fills the slot at infoIndex and advances infoIndex past it.
        infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[saveIndex], infoIndex);
        saveIndex++;
        infoIndex++;
        return infoButtons;
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_IS_CLOCKWISE], clockwiseRot);
    }

    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case EDITOR_IS_CLOCKWISE:
                clockwiseRot = inputButton.GetBoolean();
                break;
        }
    }

    public override void Copy(PigGameObj src)
    {
        base.Copy(src);
        // The cast throws InvalidCastException if src is not a WallBallFlinger.
        WallBallFlinger copyWallBlock = (WallBallFlinger)src;
        clockwiseRot = copyWallBlock.clockwiseRot;
    }
}
