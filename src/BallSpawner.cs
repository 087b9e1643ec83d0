/*
 * Places a level object that spawns balls of one chosen kind and then removes itself. LaunchObj
 * builds the object, loads its anims from two static sprite sheets, registers it with the current
 * level and calls Launch, which parks it in the idle state with collision off. Once gameplay runs,
 * UpdateStates moves it idle → shoot → wait → dead; entering the shoot state is what spawns the
 * balls, through the ball classes or WallSpaceBreakBlock/WallSpaceBigBlock. The editor members
 * edit, save and load the spawn type, count and flags. The static drawBall instance lets other
 * screens draw a ball icon by anim index.
 */
using UnityEngine;
using System.IO;
using Rewired;

public sealed class BallSpawner : AnimSpriteObj
{
    /// <summary>
    /// Indices into anims; spawnType holds one of 0..22, and SetState and the editor read it as the
    /// kind of ball to spawn.
    /// </summary>
    public const int ANIMS_YELLOW = 0;
    public const int ANIMS_BARF = 1;
    public const int ANIMS_SPIKES = 2;
    public const int ANIMS_BOMB = 3;
    public const int ANIMS_WASABI = 4;
    public const int ANIMS_DART = 5;
    public const int ANIMS_SPIKES_BIG = 6;
    public const int ANIMS_JELLO = 7;
    public const int ANIMS_PIE = 8;
    public const int ANIMS_GUM = 9;
    public const int ANIMS_SODA = 10;
    public const int ANIMS_BOMB_RESPAWN = 11;
    public const int ANIMS_BEER = 12;
    public const int ANIMS_BOWLING = 13;
    public const int ANIMS_CIGAR = 14;
    public const int ANIMS_SPIKES_YUMMY = 15;
    public const int ANIMS_SCRUB_SPONGE = 16;
    public const int ANIMS_BARF_BLOB = 17;
    public const int ANIMS_BOWLING_PILLBUG = 18;
    public const int ANIMS_FIREBALL = 19;
    public const int ANIMS_CHILI = 20;
    public const int ANIMS_COIN = 21;
    public const int ANIMS_BRAMBLE = 22;
    /// <summary>
    /// Exclusive upper bound for spawnable kinds. CycleAnim and the editor clamp keep spawnType
    /// below it, and LoadContent builds no anim at index 23 itself.
    /// </summary>
    public const int ANIMS_MAX_SPAWN = 23;
    
    //the anim overflows to the darts file
    protected static int ANIMS_TRASH0 = 24;
    /// <summary>
    /// Indices 24..27 are the trash anims, all cut from the level-objects sheet;
    /// GetAnimIndexFromClassType reaches them as ANIMS_TRASH0 plus the object's special info.
    /// </summary>
    protected static int ANIMS_TRASH1 = 25;
    protected static int ANIMS_TRASH2 = 26;
    protected static int ANIMS_TRASH3 = 27;
    /// <summary>
    /// The food anims sit at 28..31 and are reached as ANIMS_BREAD plus special info, so special
    /// info 0..3 selects bread, lettuce, cheese or meat.
    /// </summary>
    protected static int ANIMS_BREAD = 28;
    protected static int ANIMS_LETTUCE = 29;
    protected static int ANIMS_CHEESE = 30;
    protected static int ANIMS_MEAT = 31;
    //note that some of these sprite sheets don't fit within the animation, it runs over

    public const int ANIMS_MAX = 32;

    // class numbers under the names this file uses (EditObj holds them)
    private const int CLASS_T_BALL_SPAWNER = EditObj.BALLS_TO_EAT_CLASS;
    /// <summary>
    /// Compile-time copies of the EditObj class numbers, so they can serve as case labels in
    /// GetAnimIndexFromClassType.
    /// </summary>
    private const int CLASS_T_BALLOON = EditObj.BALLOON_BALL_CLASS;
    private const int CLASS_T_TENNIS_BALL = EditObj.TENNIS_BALL_CLASS;
    private const int CLASS_T_SPIKEBALL = EditObj.SPIKE_BALL_CLASS;
    private const int CLASS_T_BOMBBALL = EditObj.BOMB_BALL_CLASS;
    private const int CLASS_T_WASABIBALL = EditObj.WASABI_BALL_CLASS;
    private const int CLASS_T_CHILI = EditObj.CHILI_BALL_CLASS;
    private const int CLASS_T_DARTBALL = EditObj.DART_BALL_CLASS;
    private const int CLASS_T_SPIKEBALL_BIG = EditObj.SPIKE_BALL_BIG_CLASS;
    private const int CLASS_T_JELLO_BALL = EditObj.JELLO_BALL_CLASS;
    private const int CLASS_T_PIE_BALL = EditObj.PIE_BALL_CLASS;
    private const int CLASS_T_GUM_BALL = EditObj.BUBBLEGUM_BALL_CLASS;
    private const int CLASS_T_SODABALL = EditObj.SODA_BALL_CLASS;
    private const int CLASS_T_BEER_MUG = EditObj.BEER_BALL_CLASS;
    private const int CLASS_T_BOWLING_BALL = EditObj.BOWLING_BALL_CLASS;
    private const int CLASS_T_CIGARBALL = EditObj.CIGAR_BALL_CLASS;
    private const int CLASS_T_SPIKE_BALL_YUMMY = EditObj.SPIKE_BALL_YUMMY_CLASS;
    private const int CLASS_T_SCRUB_SPONGE = EditObj.SCRUB_SPONGE_BALL_CLASS;
    private const int CLASS_T_BARF_BLOB = EditObj.BARF_BLOB_CLASS;
    private const int CLASS_T_BOWLING_BALL_PILLBUG = EditObj.BOWLING_PILLBUG_CLASS;
    private const int CLASS_T_FIREBALL = EditObj.FIRE_BALL_CLASS;
    private const int CLASS_T_COIN = EditObj.COIN_BALL_CLASS;
    private const int CLASS_T_BRAMBLE_EGG = EditObj.BRAMBLE_BALL_CLASS;
    private const int CLASS_T_BLOCK_TRASH = EditObj.TRASH_BALL_CLASS;
    private const int CLASS_T_BLOCK_FOOD = EditObj.WALL_FRUIT_CLASS;
    /// <summary>
    /// Upper limit for spawnCount in the editor; both the typed-value clamp and the mouse-wheel
    /// cycle use it.
    /// </summary>
    public const int SPAWN_MAX = 10;
    public const int objMax = 400;

    /// <summary>
    /// Loaded once by StaticLoad and shared by every instance: spriteSheet feeds InitAnim,
    /// dartsSpriteSheet feeds InitAnimLevels and the hand-built anims.
    /// </summary>
    private static SpriteSheet spriteSheet = null;
    private static SpriteSheet dartsSpriteSheet = null;

    /// <summary>
    /// Per-index shared anim data. InitAnim passes the current slot into each new SpriteAnim and
    /// then stores the sharedData that anim exposes.
    /// </summary>
    private static SpriteAnimShared[] spriteAnimShared = null;

    /// <summary>
    /// Anim index of the ball kind to spawn. It also picks the anim EditorDraw shows, and CycleAnim
    /// rewrites it.
    /// </summary>
    public int spawnType;
    /// <summary>
    /// Number of balls spawned at once. Values above 1 go to the group spawners, and anything 1 or
    /// less spawns a single ball.
    /// </summary>
    public int spawnCount = 1;
    private static float playSpeed = 1;
    /// <summary>
    /// Static counter shared by all spawners; Launch hands out the next frame and wraps at the
    /// current anim's frame count.
    /// </summary>
    private static int nextAnimFrame = 0;
    private static float shootProb = 1;

    /// <summary>
    /// When true, single spawns get a unit velocity along angle and the editor allows rotation.
    /// When false, the editor forces angle back to 0.
    /// </summary>
    private bool ballStartsMoving = false;
    /// <summary>
    /// Passed through only on the default SpawnOtherBalls path, which covers kinds without their
    /// own case in SetState.
    /// </summary>
    private bool respawnVersion = true;
    /// <summary>
    /// Saved and loaded from file version 39. -1 is the value it keeps when the file does not set
    /// it.
    /// </summary>
    public int ownedBalloonIdLink = -1;
    public bool readyToDie = true;

    /// <summary>
    /// Sets 32x32 cells and a 16-pixel hit half-size; LoadContent later doubles the hit size to
    /// match its scale of 2. The editor flags allow one placement off walls, rotation, type
    /// cycling, count increase and the on toggle.
    /// </summary>
    public BallSpawner()
    {
        currentState = STATE_IDLE;
        anims = new SpriteAnim[ANIMS_MAX];
        // The static array is replaced on each construction, so the InitAnim calls in LoadContent
        // start from empty slots.
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
        cellWidth = cellHeight = 32;
        hitWidthHalf = hitHeightHalf = 16;
        classType = CLASS_T_BALL_SPAWNER;

        layerType = PigGameObj.LAYER_TYPE.GROUND_NEAR;

        //editor only
        editorSinglePlacement = true;
        editorDoNotPlaceOnWalls = true;
        editorCanRotate = true;

        editorCanCycle = true;
        editorCanIncrease = true;
        editorCanSetOn = true;
    }

    /// <summary>
    /// Steps from the current anim index by dir and wraps inside 0..22, skipping any null anim
    /// slot. It tries at most ANIMS_MAX_SPAWN times, then adopts the result as spawnType and
    /// returns it.
    /// </summary>
    public override int CycleAnim(int dir)
    {
        int thisType = currentAnim.AnimIndex();
        for (int i = 0; i < ANIMS_MAX_SPAWN; i++)
        {
            thisType += dir;
            // Wrapping goes to a fixed end, not by modulo. With dir +1, index 22 becomes 23, which
            // resets to 0; with dir -1, index 0 becomes -1, which resets to 22.
            if (thisType >= ANIMS_MAX_SPAWN)
                thisType = 0;
            else if (thisType < 0)
                thisType = ANIMS_BRAMBLE;

            if (anims[thisType] != null)
            {
                PlayAnim(thisType, currentAnim.GetPlaySpeed());
                break;
            }
        }
        // This is set even if no non-null anim was found, in which case it is the last index
        // tried.
        spawnType = thisType;
        return thisType;
    }

    /// <summary>
    /// Resets the state timer on every call. Only STATE_SHOOT has a side effect: it spawns the
    /// balls for spawnType at pos.
    /// </summary>
    public override void SetState(int newState)
    {
        currentState = newState;
        currentStateTime = 0;

        if (currentState == STATE_SHOOT)
        {
            switch (spawnType)
            {
                case ANIMS_YELLOW:
                    // For a count above 1, the group spawner places the balls; otherwise one
                    // tennis ball is launched here.
                    if (spawnCount > 1)
                        WallSpaceBreakBlock.SpawnSomeBalls(pos, this, ANIMS_YELLOW, spawnCount);
                    else
                    {
                        // Zero velocity unless ballStartsMoving. In that case (1,0) is rotated by
                        // angle, which is in degrees and converted to radians, giving a unit
                        // direction.
                        scrapVec1.set(0, 0);
                        if (ballStartsMoving == true)
                        {
                            scrapVec1.set(1, 0);
                            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
                        }

                        BallObj b = TennisBall.LaunchObj(pos.x, pos.y, 0, scrapVec1.x, scrapVec1.y, ballStartsMoving, ANIMS_YELLOW, this);

                        if (b != null)
                        {
                            // Records pos as the ball's safe spawn position before TestWalls runs
                            // against the walls.
                            b.SetSafeSpawnPos(pos.x, pos.y);

                            //give it some initial move power
                            b.TestWalls();
                        }
                    }
                    break;
                case ANIMS_BARF:
                    if (spawnCount > 1)
                        WallSpaceBreakBlock.SpawnSomeBalls(pos, this, ANIMS_BARF, spawnCount);
                    else
                    {
                        scrapVec1.set(0, 0);
                        if (ballStartsMoving)
                        {
                            scrapVec1.set(1f, 0);
                            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
                        }

                        BallObj b = TennisBall.LaunchObj(pos.x, pos.y, 0, scrapVec1.x, scrapVec1.y,
                            ballStartsMoving, ANIMS_BARF, this);

                        if (b != null)
                        {
                            b.SetSafeSpawnPos(pos.x, pos.y);

                            //give it some initial move power
                            b.TestWalls();
                        }
                    }
                    break;

                // This kind ignores spawnCount: exactly one barf blob is launched, using the same
                // direction rule as the other single spawns.
                case ANIMS_BARF_BLOB:
                    scrapVec1.set(0, 0);
                    if (ballStartsMoving)
                    {
                        scrapVec1.set(1f, 0);
                        MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
                    }

                    BarfBlob.LaunchObj(pos.x, pos.y, 0, scrapVec1.x, scrapVec1.y,
                        ballStartsMoving, this);
                    break;

                case ANIMS_SPIKES:  //spikeball
                    if (spawnCount > 1)
                        WallSpaceBreakBlock.SpawnSomeSpikeBalls(pos, this, SpikeBall.OBJ_SPIKEBALL_NORMAL, spawnCount);
                    else
                    {
                        scrapVec1.set(0, 0);
                        if (ballStartsMoving)
                        {
                            scrapVec1.set(1, 0);
                            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
                        }

                        BallObj b = SpikeBall.LaunchObj(pos.x, pos.y, 0, scrapVec1.x, scrapVec1.y,
                            ballStartsMoving, SpikeBall.OBJ_SPIKEBALL_NORMAL, this);

                        if (b != null)
                        {
                            b.SetSafeSpawnPos(pos.x, pos.y);

                            //give it some initial move power
                            b.TestWalls();
                        }
                    }
                    break;

                case ANIMS_SPIKES_YUMMY:
                    // The spike-yummy spawners receive ANIMS_YELLOW as their kind argument, not
                    // ANIMS_SPIKES_YUMMY.
                    if (spawnCount > 1)
                        WallSpaceBreakBlock.SpawnSomeSpikeYummyBalls(pos, this, ANIMS_YELLOW, spawnCount);
                    else
                    {
                        scrapVec1.set(0, 0);
                        if (ballStartsMoving)
                        {
                            scrapVec1.set(1, 0);
                            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
                        }

                        BallObj b = SpikeBallYummy.LaunchObj(pos.x, pos.y, 0, scrapVec1.x, scrapVec1.y,
                            ballStartsMoving, ANIMS_YELLOW, this);

                        if (b != null)
                        {
                            b.SetSafeSpawnPos(pos.x, pos.y);

                            //give it some initial move power
                            b.TestWalls();
                        }
                        break;
                    }
                    break;

                default:
                    // Every other kind goes through SpawnOtherBalls. The else branch passes a
                    // count of 1, so a loaded count of 0 or less still spawns one ball.
                    if (spawnCount > 1)
                        WallSpaceBigBlock.SpawnOtherBalls(pos, angle, null, ballStartsMoving, -1, this, spawnCount, spawnType, respawnVersion);
                    else
                        WallSpaceBigBlock.SpawnOtherBalls(pos, angle, null, ballStartsMoving, -1, this, 1, spawnType, respawnVersion);
                    break;
            }
        }
    }

    /// <summary>
    /// Builds every anim. Most come from the sheets through InitAnim/InitAnimLevels, and two
    /// hand-built ones use larger cells. It then sets scale and origin, scales the hit box, and
    /// creates the shared drawBall the first time it runs.
    /// </summary>
    public override void LoadContent()
    {
        int cw = 32;
        int ch = 32;

        // The cell size is read from the cellWidth/cellHeight fields. The cw/ch arguments here
        // land in InitAnim's rowEnd/columnEnd parameters.
        InitAnim(ANIMS_YELLOW, true, cw, ch, new Point(0, 3), 1);
        InitAnim(ANIMS_BARF, false, cw, ch, new Point(4, 12), 4);

        InitAnim(ANIMS_BARF_BLOB, false, cw, ch, new Point(19, 7), 4);

        InitAnim(ANIMS_SPIKES, false, cw, ch, new Point(1, 14), 1);
        InitAnim(ANIMS_BOMB, false, cw, ch, new Point(11, 16), 1);
        InitAnim(ANIMS_WASABI, true, cw, ch, new Point(9, 10), 4);

        InitAnim(ANIMS_SPIKES_BIG, false, cw, ch, new Point(1, 14), 1);
        InitAnim(ANIMS_JELLO, true, cw, ch, new Point(13, 10), 1);
        InitAnim(ANIMS_GUM, true, cw, ch, new Point(14, 10), 1);
        InitAnim(ANIMS_SODA, true, cw, ch, new Point(18, 10), 1);
        InitAnim(ANIMS_BOMB_RESPAWN, false, cw, ch, new Point(14, 16), 1);
        InitAnim(ANIMS_CIGAR, false, cw, ch, new Point(19, 10), 1);

        InitAnim(ANIMS_SPIKES_YUMMY, true, cw, ch, new Point(0, 20), 1);
        InitAnim(ANIMS_FIREBALL, true, cw, ch, new Point(19, 10), 2);
        InitAnim(ANIMS_CHILI, true, cw, ch, new Point(9, 10), 4);
        InitAnim(ANIMS_COIN, true, cw, ch, new Point(0, 10), 1);

        int ch2 = 32;

        int col = 5;
        cellWidth = cellHeight = 32;

        // These use the level-objects sheet instead of the player sheet; the rest of the call is
        // the same as InitAnim.
        InitAnimLevels(ANIMS_DART, false, cw, ch, new Point(19, 14), 1);
        InitAnimLevels(ANIMS_PIE, false, cw, ch, new Point(5, 3), 1);
        InitAnimLevels(ANIMS_BEER, false, cw, ch, new Point(25, 8), 1);

        int trashW = 16;
        int trashH = 64;
        // Trash and food pass 16 and 64 into rowEnd/columnEnd while the cell fields stay at 32.
        InitAnimLevels(ANIMS_TRASH0, true, trashW, trashH, new Point(36, 0), 1);
        InitAnimLevels(ANIMS_TRASH1, true, trashW, trashH, new Point(37, 0), 1);
        InitAnimLevels(ANIMS_TRASH2, true, trashW, trashH, new Point(38, 0), 1);
        InitAnimLevels(ANIMS_TRASH3, true, trashW, trashH, new Point(39, 0), 1);

        InitAnimLevels(ANIMS_BREAD, true, trashW, trashH, new Point(4, 5), 1);
        InitAnimLevels(ANIMS_LETTUCE, true, trashW, trashH, new Point(5, 5), 1);
        InitAnimLevels(ANIMS_CHEESE, true, trashW, trashH, new Point(6, 5), 1);
        InitAnimLevels(ANIMS_MEAT, true, trashW, trashH, new Point(7, 5), 1);

        InitAnimLevels(ANIMS_BRAMBLE, false, cw, ch, new Point(9, 0), 1); //22

        // Changing cellWidth and cellHeight here affects the hand-built anims below. They are
        // reset to 32 before the pillbug anim, which expects 32x32 cells.
        cellWidth = 48;
        // Built by hand at 48x32 cells, starting at pixel (38*32, 5*32) = (1216, 160) on the
        // level-objects sheet.
        col = ANIMS_SCRUB_SPONGE;
        anims[col] = new SpriteAnim(spriteAnimShared[col], col, true, dartsSpriteSheet,
                cellWidth, cellHeight, 0, new Point(38 * ch2, 5 * ch2),
                1, animTimePerFrame);

        // The bowling anim uses 64x64 cells, starting at pixel (31*32, 20*32) = (992, 640). The
        // fields are set back to 32 next, so InitAnim builds the pillbug anim at 32x32.
        cellWidth = 64;
        cellHeight = 64;
        col = ANIMS_BOWLING;
        anims[col] = new SpriteAnim(spriteAnimShared[col], col, true, dartsSpriteSheet,
                cellWidth, cellHeight, 0, new Point(31 * ch2, 20 * ch2),
                1, animTimePerFrame);

        cellWidth = 32;
        cellHeight = 32;

        InitAnim(ANIMS_BOWLING_PILLBUG, false, cw, ch, new Point(16, 12), 1);

        // The sprite is drawn at double size around its centre (origin 0.5).
        scale.set(2);
        origin.set(0.5f);

        hitWidthHalf = 16;
        hitHeightHalf = 16;
        // The hit box follows the scale: 16 * 2 gives a half-size of 32 on each axis.
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;

        // drawBall is assigned before its own LoadContent runs, so that nested call sees a
        // non-null drawBall and does not recurse again.
        if (drawBall == null)
        {
            drawBall = new BallSpawner();
            drawBall.LoadContent();
            //this is for the level info screen
            drawBall.Launch(new Vec2(0, 0), 0);
        }
    }

    /// <summary>
    /// Builds one anim from the player sheet into anims[newAnimIndex] and copies its sharedData
    /// back into the static array.
    /// </summary>
    void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd,
        Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet,
             cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames,
            animTimePerFrame);

        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// Same as InitAnim, but it reads from the level-objects sheet.
    /// </summary>
    void InitAnimLevels(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd,
        Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, dartsSpriteSheet,
            cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames,
            animTimePerFrame);

        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// Builds and loads a spawner placed at newPos with newAngle. It returns null without launching
    /// when the level gives no object slot (a negative number).
    /// </summary>
    public static BallSpawner LaunchObj(Vec2 newPos, float newAngle)
    {
        BallSpawner b = new BallSpawner();
        b.LoadContent();

        // Registration comes after LoadContent, so the level receives an object whose anims are
        // already built.
        int objNum = MidGame.CurrentLevel().GetNewOtherObj(b);
        if (objNum < 0)
            return null;

        b.Launch(newPos, newAngle);
        return b;
    }

    /// <summary>
    /// Same as the other LaunchObj, but position, angle and settings come from level data read off
    /// scanner.
    /// </summary>
    public static BallSpawner LaunchObj(StringReader scanner, bool verbose)
    {
        BallSpawner b = new BallSpawner();
        b.LoadContent();

        int objNum = MidGame.CurrentLevel().GetNewOtherObj(b);
        if (objNum < 0)
            return null;

        // Must run before Launch, which reads the pos and angle just loaded.
        b.LoadLevelData(scanner, verbose);
        b.Launch(b.pos, b.angle);

        return b;
    }

    /// <summary>
    /// Runs two state steps of 16 at once. The first goes idle → shoot, which spawns the balls; the
    /// second goes shoot → wait.
    /// </summary>
    public void CompleteSpawn()
    {
        float time = 16f;
        UpdateStates(time);
        UpdateStates(time);
    }

    /// <summary>
    /// Puts the spawner in the idle state at newPos/newAngle, showing the yellow anim at the shared
    /// play speed. It also sets up its collision rectangle and then turns collision off.
    /// </summary>
    public void Launch(Vec2 newPos, float newAngle)
    {
        Spawn();
        pos.set(newPos.x, newPos.y);
        angle = newAngle;

        SetState(STATE_IDLE);

        PlayAnim(ANIMS_YELLOW, playSpeed);
        
        //all ball types animate on different frames
        SetAnimFrame(nextAnimFrame);
        // The yellow anim has one frame, so here the counter goes 0 → 1 and wraps back to 0.
        nextAnimFrame++;
        if (nextAnimFrame >= currentAnim.NumFrames())
            nextAnimFrame = 0;

        collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();

        // The spawner itself never collides; only the balls it spawns do.
        CollOn(false);
    }

    /// <summary>
    /// Loads both sheets once, guarded by null checks, and also runs the bomb and bramble ball
    /// static loads. LoadContent passes these sheets into every anim it builds.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteSheet == null)
            spriteSheet = new SpriteSheet("data/playeranims.png");
        if (dartsSpriteSheet == null)
            dartsSpriteSheet = new SpriteSheet("data/levelobjs.png");

        BombBall.StaticLoad();
        BrambleBall.StaticLoad();
    }

    /// <summary>
    /// Fixed positions of this object's buttons in the editor info array; the trailing numbers are
    /// the matching editorNames index.
    /// </summary>
    public const int EDITOR_SPAWN_TYPE = 8; //0
    public const int EDITOR_SPAWN_COUNT = 9; //1
    public const int EDITOR_BALL_STARTS_MOVING = 10; //2
    public const int EDITOR_BALL_RESPAWNS = 11; //3
    public const int EDITOR_OWNED_BALLOON = 12; //4

    /// <summary>
    /// Labels written before each value in verbose saves and shown on the info buttons, in the same
    /// order as save and load.
    /// </summary>
    private static string[] editorNames = new string[]
    {
        "spawnType",
        "spawnCount",
        "Ball Starts Moving",
        "Respawns (Soda)",
        "ownedBallon"
    };

    /// <summary>
    /// Lifecycle: IDLE → SHOOT (spawns) → LEVEL_START_WAIT → DEAD (deleted).
    /// </summary>
    protected const int STATE_IDLE = 0;
    protected const int STATE_SHOOT = 1;
    protected const int STATE_LEVEL_START_WAIT = 2;
    protected const int STATE_DEAD = 3;
    
    /// <summary>
    /// Advances one state per call, except the wait state, which stays put until the game reports
    /// gameplay running.
    /// </summary>
    private void UpdateStates(float timeStep)
    {
        currentStateTime += timeStep;

        switch (currentState)
        {
            // Each call moves one state on, so a spawner in the idle state spawns on its first
            // gameplay update.
            case STATE_IDLE:
                SetState(STATE_SHOOT);
                break;

            case STATE_SHOOT:
                SetState(STATE_LEVEL_START_WAIT);
                break;

            // Once gameplay is running and no map is open, the player's disguise can add spawns.
            // One call to SpawnSomeBalls with kind 8 and count 1 runs if it has the everywhere
            // flag. For a yellow spawner, another batch of spawnCount yellow balls is added when
            // the disguise asks for more.
            case STATE_LEVEL_START_WAIT:
                if (MidGame.staticMidGame.CheckLevelGameplayRunning())
                {
                    if (MidGame.MapActive() != true)
                    {
                        if (MidGame.CurrentPlayer().pigDisguise != null)
                        {
                            if (MidGame.CurrentPlayer().pigDisguise.SpikeBallsEverywhere())
                            {
                                PigGameObj.scrapDrawVec3.set(pos);
                                WallSpaceBreakBlock.SpawnSomeBalls(PigGameObj.scrapDrawVec3, this, 8, 1);
                            }
                            if (spawnType == ANIMS_YELLOW)
                            {
                                if (MidGame.CurrentPlayer().pigDisguise.EatMoreBalls())
                                {
                                    PigGameObj.scrapDrawVec3.set(pos);
                                    WallSpaceBreakBlock.SpawnSomeBalls(PigGameObj.scrapDrawVec3, this, ANIMS_YELLOW, spawnCount);
                                }
                            }
                        }
                    }

                    // Reached whether or not extra balls were spawned, so the spawner is deleted
                    // as soon as gameplay runs.
                    SetState(STATE_DEAD);
                    SetDeleted();
                }
                break;
        }
    }

    /// <summary>
    /// Spawns one ball of spawnType for a balloon and returns that ball's idLevel. It returns -1
    /// when the balloon is null or not of the balloon class. readyToDie is set to true in both
    /// cases.
    /// </summary>
    public int BalloonFinalLevelPrep(BalloonBall ownedBalloon)
    {
        int newIdLevelForBallObj = -1;

        UnityEngine.Debug.Log("BallSpawner::SetState : STATE_SHOOT");
        UnityEngine.Debug.Log("ownedBalloonIdLink: " + ownedBalloonIdLink);

        // A non-balloon argument is treated the same as null, so nothing is spawned.
        if (ownedBalloon != null && ownedBalloon.classType != CLASS_T_BALLOON)
        {
            UnityEngine.Debug.Log("ownedBalloon improper classtype?");
            ownedBalloon = null;
        }
        if (ownedBalloon != null)
        {
            UnityEngine.Debug.Log("ownedBalloon != null");
            UnityEngine.Debug.Log("ownedBalloon.classType: " + ownedBalloon.classType);
            // Count 1 is passed, and the idLevel of the first spawned ball is returned.
            newIdLevelForBallObj = WallSpaceBigBlock.SpawnOtherBalls(pos, angle, null, ballStartsMoving, -1, this, 1, spawnType, respawnVersion)[0].idLevel;
        }

        readyToDie = true;

        UnityEngine.Debug.Log("BallSpawner:: BallObj.idLevel=" + newIdLevelForBallObj);

        return newIdLevelForBallObj;
    }

    /// <summary>
    /// In the editor, rotation is allowed only while the ball starts moving. Otherwise states
    /// advance only while gameplay runs, so the spawner stays idle until then. The base update runs
    /// in every case.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        float time = frameTime.GetStep() * lm;

        if (PigGameBase.editorActive)
        {
            editorCanRotate = ballStartsMoving;
        }

        else if (PigGameBase.staticGame.LevelGameplayRunning())
        {
            UpdateStates(time);
        }

        base.Update(frameTime);
    }

    /// <summary>
    /// Draws the anim of spawnType, so the editor shows the kind that will be spawned. The forward
    /// arrow shows the launch direction when the ball starts moving.
    /// </summary>
    public override void EditorDraw()
    {
        currentAnim = anims[spawnType];
        // Swapping the anim can leave the frame index beyond the new anim's frame count, so it is
        // clamped.
        currentAnim.ClampFrameNum();

        if (spawnCount > 1)
        {
            float tmpX = pos.x;
            float tmpY = pos.y;

            scrapVec1.set(16, 0);
            // Copies are drawn on a 16-pixel ring, rotating the offset by 360/count before each
            // draw. With count 4 the step is 90°, so the copies sit at 90°, 180°, 270° and 360°
            // from (16,0). pos is moved for each draw and restored afterwards.
            float angleStep = 360f / spawnCount;
            for (int i = 0; i < spawnCount; i++)
            {
                MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angleStep));
                pos.set(tmpX, tmpY);
                pos.add(scrapVec1);
                DrawSpriteAnimCamera(currentAnim, 0);
            }

            pos.set(tmpX, tmpY);
        }
        else
            DrawSpriteAnimCamera(currentAnim, 0);

        if (ballStartsMoving)
            MidGame.DrawForwardArrow(pos, angle, Alpha());
    }

    //--------------

    public static BallSpawner drawBall = null;

    /// <summary>
    /// Draws at the default scale of 1.8.
    /// </summary>
    public static void DrawOutside(int animToDraw, Vec2 posToDraw, float passedZ)
    {
        DrawOutside(animToDraw, posToDraw, 1.8f, passedZ);
    }

    /// <summary>
    /// Draws any anim index from the shared drawBall at a given screen position, scale and depth
    /// without a placed spawner. drawBall must already exist, which the first LoadContent ensures.
    /// </summary>
    public static void DrawOutside(int animToDraw, Vec2 posToDraw, float scaleToDraw, float passedZ)
    {
        drawBall.CollOn(false);

        drawBall.currentAnim = drawBall.anims[animToDraw];
        drawBall.currentAnim.ClampFrameNum();

        scrapDrawVec1.set(posToDraw);
        scrapDrawVec2.set(scaleToDraw);
        // Projects position and scale through the camera at depth passedZ, using the shared scrap
        // vectors, which the next call overwrites.
        PrepScrapDrawVecsCamera(scrapDrawVec1, passedZ, scrapDrawVec2, passedZ);

        drawBall.currentAnim.Draw(scrapDrawVec1, 0, drawBall.origin, scrapDrawVec2,
               drawBall.Red(), drawBall.Green(), drawBall.Blue(), drawBall.Alpha(), SpriteAnim.OVERRIDE_NONE);
    }

    public static void DrawOutsideAdditive(int animToDraw, Vec2 posToDraw, float passedZ)
    {
        DrawOutsideAdditive(animToDraw, posToDraw, 1.8f, passedZ);
    }

    /// <summary>
    /// Same as DrawOutside, but drawn with the additive-lighten override.
    /// </summary>
    public static void DrawOutsideAdditive(int animToDraw, Vec2 posToDraw, float scaleToDraw, float passedZ)
    {
        drawBall.CollOn(false);

        drawBall.currentAnim = drawBall.anims[animToDraw];
        drawBall.currentAnim.ClampFrameNum();

        scrapDrawVec1.set(posToDraw);
        scrapDrawVec2.set(scaleToDraw);
        PrepScrapDrawVecsCamera(scrapDrawVec1, passedZ, scrapDrawVec2, passedZ);

        drawBall.currentAnim.Draw(scrapDrawVec1, 0, drawBall.origin, scrapDrawVec2,
                drawBall.Red(), drawBall.Green(), drawBall.Blue(), drawBall.Alpha(), SpriteAnim.OVERRIDE_ADD_LIGHTEN);
    }

    //-----------

    public override string SaveEditorData(string saveStr, bool verbose)
    {
        // Writes the base data, then spawnType, spawnCount, ballStartsMoving, respawnVersion and
        // ownedBalloonIdLink, each after its label when verbose. LoadLevelData reads them back in
        // this order.
        int i = 0;
        saveStr = base.SaveEditorData(saveStr, verbose);
        saveStr = SaveVerbose(saveStr, editorNames[i], verbose);
        saveStr = EditObj.saveValue(saveStr, spawnType);
        i++;
        saveStr = SaveVerbose(saveStr, editorNames[i], verbose);
        saveStr = EditObj.saveValue(saveStr, spawnCount);
        i++;
        saveStr = SaveVerbose(saveStr, editorNames[i], verbose);
        saveStr = EditObj.saveValue(saveStr, ballStartsMoving);
        i++;
        saveStr = SaveVerbose(saveStr, editorNames[i], verbose);
        saveStr = EditObj.saveValue(saveStr, respawnVersion);
        i++;
        saveStr = SaveVerbose(saveStr, editorNames[i], verbose);
        saveStr = EditObj.saveValue(saveStr, ownedBalloonIdLink);
        i++;
        return saveStr;
    }

    /// <summary>
    /// Reads the fields in save order. Fields added in later file versions are read only when the
    /// active file version has them, so older levels keep the defaults. A version-20 file, for
    /// example, reads ballStartsMoving but keeps respawnVersion true and ownedBalloonIdLink -1.
    /// </summary>
    public override void LoadLevelData(StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);
        LoadVerbose(scanner, verbose);
        spawnType = LoadInt(scanner);
        LoadVerbose(scanner, verbose);
        spawnCount = LoadInt(scanner);
        
        //old levels will default to false
        ballStartsMoving = false;
        //is this a new version where it starts moving?
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 11)
        {
            // Version 11 and above store the starts-moving flag; below that it stays false.
            LoadVerbose(scanner, verbose);
            ballStartsMoving = LoadBoolean(scanner);
        }
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 33)
        {
            LoadVerbose(scanner, verbose);
            respawnVersion = LoadBoolean(scanner);
        }
        // From version 39 the balloon link is stored too.
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 39)
        {
            LoadVerbose(scanner, verbose);
            ownedBalloonIdLink = LoadInt(scanner);
        }
    }

    /// <summary>
    /// Adds four buttons from infoIndex onward: two integer boxes for type and count, and two
    /// checkboxes for the starts-moving and respawns flags. Each one advances infoIndex.
    /// </summary>
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int i = 0;
        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[i], infoIndex);
        i++;
        infoIndex++;

        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[i], infoIndex);
        i++;
        infoIndex++;
        infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[i], infoIndex);
        i++;
        infoIndex++;

        infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[i], infoIndex);
        i++;
        infoIndex++;

        return infoButtons;
    }

    /// <summary>
    /// Maps a ball's class number, plus its special info, to the anim index for drawing it. Unknown
    /// classes fall back to ANIMS_YELLOW.
    /// </summary>
    public static int GetAnimIndexFromClassType(int checkClassType, int specialInfo)
    {
        switch (checkClassType)
        {
            case CLASS_T_TENNIS_BALL:
                // A tennis ball with special info 1 shows the barf anim; any other value shows
                // yellow.
                if (specialInfo == 1)
                    return ANIMS_BARF;
                else
                    return ANIMS_YELLOW;

            case CLASS_T_SPIKEBALL:
                return ANIMS_SPIKES;

            case CLASS_T_BOMBBALL:
                return ANIMS_BOMB;

            case CLASS_T_WASABIBALL:
                return ANIMS_WASABI;

            case CLASS_T_CHILI:
                return ANIMS_CHILI;

            case CLASS_T_DARTBALL:
                return ANIMS_DART;

            // The big spike ball maps to the regular spike anim.
            case CLASS_T_SPIKEBALL_BIG:
                return ANIMS_SPIKES;

            case CLASS_T_JELLO_BALL:
                return ANIMS_JELLO;

            case CLASS_T_PIE_BALL:
                return ANIMS_PIE;

            case CLASS_T_GUM_BALL:
                return ANIMS_GUM;

            case CLASS_T_SODABALL:
                return ANIMS_SODA;

            case CLASS_T_BEER_MUG:
                return ANIMS_BEER;

            case CLASS_T_BOWLING_BALL:
                return ANIMS_BOWLING;

            case CLASS_T_CIGARBALL:
                return ANIMS_CIGAR;

            case CLASS_T_SPIKE_BALL_YUMMY:
                return ANIMS_SPIKES_YUMMY;

            case CLASS_T_SCRUB_SPONGE:
                return ANIMS_SCRUB_SPONGE;

            case 801:
            case CLASS_T_BARF_BLOB:
                return ANIMS_BARF_BLOB;

            case CLASS_T_BOWLING_BALL_PILLBUG :
                return ANIMS_BOWLING_PILLBUG;

            case CLASS_T_FIREBALL:
                return ANIMS_FIREBALL;

            case CLASS_T_COIN:
                return ANIMS_COIN;

            case CLASS_T_BRAMBLE_EGG:
                return ANIMS_BRAMBLE;

            case CLASS_T_BLOCK_TRASH:
                // Offset by special info; special info 2 gives 24 + 2 = 26, which is ANIMS_TRASH2.
                return ANIMS_TRASH0 + specialInfo;

            case CLASS_T_BLOCK_FOOD:
                return ANIMS_BREAD + specialInfo;
        }

        return ANIMS_YELLOW;
    }

    /// <summary>
    /// Display name for a spawn kind, appended to the editor's type button. Indices without a name,
    /// such as trash, give an empty string.
    /// </summary>
    public static string GetBallString(int ballNum)
    {
        switch (ballNum)
        {
            case ANIMS_YELLOW:
                return "Yummy";
            case ANIMS_BARF:
                return "Barf";
            case ANIMS_SPIKES:
                return "Spike";
            case ANIMS_BOMB:
                return "Bomb";
            case ANIMS_WASABI:
                return "Wasabi";
            case ANIMS_CHILI:
                return "Chili";
            case ANIMS_DART:
                return "Dart";
            case ANIMS_SPIKES_BIG:
                return "Big Spike";
            case ANIMS_JELLO:
                return "Jello";
            case ANIMS_PIE:
                return "Pie";
            case ANIMS_GUM:
                return "Gum";
            case ANIMS_SODA:
                return "Soda";
            case ANIMS_BOMB_RESPAWN:
                return "Bomb Respawns";
            case ANIMS_BEER:
                return "Beer Mug";
            case ANIMS_BOWLING:
                return "Bowling Ball";
            case ANIMS_CIGAR:
                return "Cigar";
            case ANIMS_SCRUB_SPONGE:
                return "Scrub Sponge";
            case ANIMS_SPIKES_YUMMY:
                return "Spikey Yummy";
            case ANIMS_BARF_BLOB:
                return "Barf Blob";
            case ANIMS_BOWLING_PILLBUG:
                return "PillBug Ball";
            case ANIMS_FIREBALL:
                return "Fireball";
            case ANIMS_COIN:
                return "Coin";
            case ANIMS_BRAMBLE:
                return "Bramble Egg";
            default:
                return "";
        }
    }

    /// <summary>
    /// Adds the name of the kind to the spawn-type button so the editor shows the kind beside its
    /// number.
    /// </summary>
    void SetupDetails(EditorButtonBase[] infoButtons, int ballNum)
    {
        EditorButtonInput b = (EditorButtonInput)infoButtons[EDITOR_SPAWN_TYPE];
        string addStr = GetBallString(ballNum);
        b.AddToButtonName(" " + addStr);
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        SetupDetails(infoButtons, spawnType);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_SPAWN_TYPE], spawnType);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_SPAWN_COUNT], spawnCount);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_BALL_STARTS_MOVING], ballStartsMoving);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_BALL_RESPAWNS], respawnVersion);
    }

    /// <summary>
    /// Applies an edited info-box value. Values out of range are clamped, and updateInfoButton is
    /// set so the box shows the clamped number.
    /// </summary>
    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case EDITOR_SPAWN_TYPE:
                spawnType = inputButton.GetInt();
                if (spawnType < 0)
                {
                    spawnType = 0;
                    updateInfoButton = true;
                }
                // Any typed value of 23 or more becomes 22, the last spawnable kind.
                if (spawnType >= ANIMS_MAX_SPAWN)
                {
                    spawnType = ANIMS_BRAMBLE;
                    updateInfoButton = true;
                }
                break;
            case EDITOR_SPAWN_COUNT:
                spawnCount = inputButton.GetInt();
                if (spawnCount < 1)
                {
                    spawnCount = 1;
                    updateInfoButton = true;
                }
                // The count is clamped to at most SPAWN_MAX. Typing exactly 10 also sets
                // updateInfoButton, even though the value stays 10.
                if (spawnCount >= SPAWN_MAX)
                {
                    spawnCount = SPAWN_MAX;
                    updateInfoButton = true;
                }
                break;
            case EDITOR_BALL_STARTS_MOVING:
                // Turning the flag off resets angle to 0, since the angle is used only for moving
                // spawns.
                ballStartsMoving = inputButton.GetBoolean();
                if (!ballStartsMoving)
                    angle = 0;
                break;
            case EDITOR_BALL_RESPAWNS:
                respawnVersion = inputButton.GetBoolean();
                break;
        }
    }

    //Copy
    public override void Copy(PigGameObj src)
    {
        // Copies the base state, then spawnType, spawnCount and both flags. The cast requires src
        // to be a BallSpawner.
        base.Copy(src);

        BallSpawner bsrc = (BallSpawner)src;
        spawnType = bsrc.spawnType;
        spawnCount = bsrc.spawnCount;
        ballStartsMoving = bsrc.ballStartsMoving;
        respawnVersion = bsrc.respawnVersion;
    }

    //---
    //few more editor functions, so we can cycle the sizes with the mouse wheel

    public override void EditorIncreaseSpawnCount()
    {
        // Mouse-wheel step: adds one, and wraps back to 1 past SPAWN_MAX, so 10 becomes 11 and
        // then 1.
        spawnCount++;
        if (spawnCount < 1)
        {
            spawnCount = 1;
            updateInfoButton = true;
        }
        if (spawnCount > SPAWN_MAX)
        {
            spawnCount = 1; //we'll put the minimum as 1
            updateInfoButton = true;
        }
    }

    /// <summary>
    /// Returns spawnCount as stored.
    /// </summary>
    public override int EditorGetSpawnCount()
    {
        return spawnCount;
    }

    //---

    public override void EditorSetOnToggle()
    {
        // Flips the starts-moving flag and refreshes the info box; like the typed edit, turning it
        // off resets angle to 0.
        ballStartsMoving = !ballStartsMoving;
        updateInfoButton = true;
        if (!ballStartsMoving)
            angle = 0;
    }

    /// <summary>
    /// Reports ballStartsMoving as the object's on state.
    /// </summary>
    public override bool EditorGetOnToggle()
    {
        return ballStartsMoving;
    }
}
