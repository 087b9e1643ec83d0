/*
 * Floor tile that cycles through three colors when a player steps onto a tile of this class, and
 * passes the change on to neighboring tiles. StaticLoad builds three single-frame color animations
 * and two pools of 1800, one for the game and one for the editor, all marked deleted; LaunchObj
 * takes a free entry that the level accepts as a floor-top object. PlayerBumped starts a new wave
 * by raising flipCount and entering STATE_FLIP_COLOR, which advances trueAnimIndex and starts a
 * growing overlay in the new color. After triggerTime, Update enters STATE_TEST_NEIGHBORS, probes
 * one direction per frame, and hands the change to tiles that lag behind. A separate substate
 * times the overlay that Draw renders.
 */
using UnityEngine;
using System.IO;

public sealed class FloorColorChange : WallBlock
{
    public const int ANIMS_ORANGE = 0;
    public const int ANIMS_BLUE = 1;
    public const int ANIMS_PINK = 2;
    public const int ANIMS_MAX = 3;

    private int shapeType = 0;
    private bool changedColor = false;
    /// <summary>
    /// Color index from 0 to 2. Each flip advances it 0→1→2→0, and GetFloorColor returns it.
    /// </summary>
    private int trueAnimIndex;

    private const int STATE_IDLE = 0;
    private const int STATE_FLIP_COLOR = 1;
    private const int STATE_TEST_NEIGHBORS = 2;
    private const int STATE_DONE = 3;

    /// <summary>
    /// Which of the four probe directions (0, 90, 180 or 270 degrees) the next neighbor test uses.
    /// </summary>
    private int testNeighborIndex = 0;

    /// <summary>
    /// Time a flipping tile waits before it tests its neighbors. PlayerBumped starts the player's
    /// own tile at triggerTime - 1, so it needs just over one more time unit.
    /// </summary>
    private static float triggerTime = 8;
    /// <summary>
    /// How long the overlay takes to grow in; its scale and brightness rise linearly from zero to
    /// full over this time.
    /// </summary>
    private static float flipTimeMax = 200;
    private static float defaultScale = 2;

    private SpriteAnimation flipAnim;
    /// <summary>
    /// Number of the latest wave that reached this tile. A neighbor is reset and takes the number
    /// only when its own is lower, so a wave never flips a tile it has already passed.
    /// </summary>
    private int flipCount;
    private bool flipHorizontal = false;

    private static SpriteAnimationSet spriteAnimSet;

    public static FloorColorChange[] objList;
    public static int objMax = 1800;
    private static FloorColorChange[] objListGame;
    private static FloorColorChange[] objListEditor;

    /// <summary>
    /// Runs independently of currentState and reuses the same constants: STATE_FLIP_COLOR while the
    /// overlay grows and STATE_DONE afterwards.
    /// </summary>
    private int subState = 0;
    private float subStateTime = 0;

    public float playSpeed = 1.0f;//added this in here for leveleditor

    private Vec2 flipScale = new Vec2();

    public FloorColorChange()
    {
        cellWidth = 32;
        cellHeight = 32;

        hitWidthHalf = 32;
        hitHeightHalf = 32;

        worldType = 4;
        collFlags = 10;
        playerCanJumpAgainOnMe = false;
        wallBlockType = false;
        layerType = LAYER_TYPE.FLOOR_NEAR;
    } // end of FloorColorChange()


    public override bool BallBumped(BallObj bumpBall)
    {
        return true;
    }


    // ChangeColorByNeighbor
    private void ChangeColorByNeighbor(Vec2 startPos)
    {
        // A tile flips once per wave; changedColor blocks repeats until PlayerBumped or a newer
        // wave clears it. The overlay flips horizontally when the source is offset more to the
        // side than up or down: an offset of (-64, 0) flips horizontally, and (0, 64) vertically.
        if (!changedColor)
        {
            scrapVec1.set(startPos);
            scrapVec1.subtract(pos);
            if (Mathf.Abs(scrapVec1.x) > Mathf.Abs(scrapVec1.y))
            {
                flipHorizontal = true;
            }
            else
            {
                flipHorizontal = false;
            }
            this.changedColor = true;
            SetState(STATE_FLIP_COLOR);
        }
    } // end of changeColorByNeighbor()


    public override bool AirSuckBumped(Player bumpPlayer)
    {
        // Reports the player's own testAirSuck flag, so whether the tile counts for air suction
        // depends entirely on that player.
        return bumpPlayer.testAirSuck;
    }

    public override bool PlayerBumped(Player bumpPlayer)
    {
        // The tile reacts only in the frame when the player's below-object becomes a class 171
        // tile after not being one, so standing still does not retrigger it.
        if (bumpPlayer.hitBelowObj != null && bumpPlayer.hitBelowObj.classType == 171)
        {
            if (bumpPlayer.lastHitBelowObj == null || bumpPlayer.lastHitBelowObj.classType != 171)
            {
                // Clearing changedColor and raising flipCount make this tile the start of a new
                // wave that neighbors from the older wave will accept.
                this.changedColor = false;
                this.flipCount += 1;

                if (OnScreen() &&
                    MidGame.staticMidGame.LevelGameplayRunning())
                {
                    PlaySound(MidGame.FLOOR_FLIP_SOUND);
                }

                ChangeColorByNeighbor(bumpPlayer.pos);

                this.currentStateTime = triggerTime - 1;
            }
        }
        return true;
    }


    /// <summary>
    /// Entering STATE_FLIP_COLOR advances the color, plays it on the overlay animation and restarts
    /// the grow-in substate. Entering STATE_TEST_NEIGHBORS restarts probing from direction 0.
    /// </summary>
    public override void SetState(int newState)
    {
        this.currentState = newState;
        this.currentStateTime = 0;

        switch (currentState)
        {
            case STATE_IDLE:
                break;
            case STATE_FLIP_COLOR:
                // Example: index 2 becomes 3 and wraps to 0.
                this.trueAnimIndex++;
                if (this.trueAnimIndex == 3)
                {
                    this.trueAnimIndex = 0;
                }
                flipAnim.Play(trueAnimIndex, 1);
                SetSubState(STATE_FLIP_COLOR);
                break;
            case STATE_TEST_NEIGHBORS:
                testNeighborIndex = 0;
                break;
        }
    } // end of setState()


    private void SetSubState(int newState)
    {
        subState = newState;
        subStateTime = 0;
        switch (subState)
        {
            // The tile's own image switches to the new color only here, after the overlay has
            // fully grown; until then the old color shows underneath.
            case STATE_DONE:
                this.PlayAnim(trueAnimIndex, 1);
                break;
            case STATE_FLIP_COLOR:
                break;
        }
    } // end of setSubState()


    /// <summary>
    /// Builds the animation set and both pools once, then marks all 3600 entries deleted on every
    /// call; objList is left on the editor pool.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png",
                ANIMS_MAX, 32, 32);
         
            int drawSize = 64;
            Point anim1Point = new Point(9, 24);
            Point anim2Point = new Point(10, 24);
            Point anim3Point = new Point(11, 24);
            spriteAnimSet.InitAnimData(ANIMS_ORANGE, true, drawSize, drawSize, 32, 32, anim1Point, 1);
            spriteAnimSet.InitAnimData(ANIMS_BLUE, true, drawSize, drawSize, 32, 32, anim2Point, 1);
            spriteAnimSet.InitAnimData(ANIMS_PINK, true, drawSize, drawSize, 32, 32, anim3Point, 1);
        }

        if (objListGame == null)
        {
            objListGame = new FloorColorChange[objMax];

            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new FloorColorChange();
                objListGame[i].LoadContent();
            }

            objListEditor = new FloorColorChange[objMax];

            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new FloorColorChange();
                objListEditor[i].LoadContent();
            }
        }

        objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
            objList[i].SetDeleted();

        objList = objListEditor;

        for (int i = 0; i < objList.Length; i++)
            objList[i].SetDeleted();
    } // end of staticLoad()


    public override void LoadContent()
    {
        pos.x = 600;
        pos.y = 600;

        scale.set(defaultScale);
        origin.set(0.5f);
    } // end of loadContent()


    /// <summary>
    /// Uses the editor pool when the editor is active. It returns null after CouldntGetNewObj when
    /// no deleted entry is accepted by GetNewFloorTopGameplayObj.
    /// </summary>
    public static FloorColorChange LaunchObj(Vec2 spawnPos, int newShapeType)
    {
        if (PigGameBase.editorActive)
            objList = objListEditor;
        else
            objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() &&
                MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
            {
                objList[i].Launch(spawnPos, newShapeType);
                return objList[i];
            }
        }
        CouldntGetNewObj();
        return null;
    } // end of launchObj()


    /// <summary>
    /// Reads the tile from level data into the game pool; the loaded loadAnimIndex becomes the
    /// starting color.
    /// </summary>
    public static FloorColorChange LaunchObj(StringReader scanner, bool verbose)
    {
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() &&
                MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
            {
                objList[i].LoadLevelData(scanner, verbose);
                objList[i].Launch(objList[i].pos, (int)objList[i].loadAnimIndex);
                return objList[i];
            }
        }
        CouldntGetNewObj();
        return null;    
    } // end of launchObj()
    

    public void Launch(Vec2 spawnPos, int newShapeType)
    {
        Spawn();
        pos.set(spawnPos);
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();

        shapeType = newShapeType;
        // currentAnimation shows the starting color, and flipAnim is the overlay that SetState
        // later switches to each new color.
        currentAnimation = NewAnimationFull(spriteAnimSet,
            shapeType, animTimePerFrame, playSpeed);
        flipAnim = NewAnimationFull(spriteAnimSet,
            ANIMS_ORANGE, animTimePerFrame, playSpeed);

        scale.set(defaultScale);

        changedColor = false;

        flipCount = 0;

        // The color index starts from the launched animation, so the first flip moves on from that
        // color.
        this.trueAnimIndex = this.currentAnimation.AnimIndex();
        SetState(STATE_IDLE);
        SetSubState(STATE_DONE);
    }


    public override void Update(FrameTime frameTime)
    {
        float workTime = frameTime.GetStep();
        float testLastTime = currentStateTime;
        currentStateTime += workTime;
        subStateTime += workTime;

        switch (subState)
        {
            case STATE_FLIP_COLOR:
                // Example: at 100 of the 200 time units, percent is 0.5, so the overlay scale is 1
                // against the default 2.
                float percent = subStateTime / flipTimeMax;

                flipScale.set(defaultScale * percent, defaultScale * percent);

                if (subStateTime > flipTimeMax)
                {
                    SetSubState(STATE_DONE);
                }
                break;
        }

        switch (currentState)
        {
            case STATE_IDLE:
                break;
            case STATE_FLIP_COLOR:
                // The wait gives this tile's flip a short head start before it passes the change
                // on to its neighbors.
                if (currentStateTime > triggerTime)
                {
                    SetState(STATE_TEST_NEIGHBORS);
                }
                break;
            case STATE_TEST_NEIGHBORS:
                // Each frame probes one point 64 units from the center, rotated by 0, 90, 180 or
                // 270 degrees (0.017453292 converts degrees to radians). The start and end points
                // are the same, so the line test checks a single spot.
                scrapVec1.set(64, 0);
                float testAngle = testNeighborIndex * 90;
                MathHelp.RotateVector(scrapVec1, 0.017453292f * testAngle);
                lineStartPos.set(scrapVec1);
                lineStartPos.add(pos);
                lineEndPos.set(lineStartPos);

                PigGameObj testWallObj = MidGame.CurrentLevel().LineHitWallObjs4(lineStartPos, lineEndPos,
                    9, -1, -1, -1);
                if (testWallObj != null)
                {
                    if (testWallObj.classType == 172)
                    {
                        // Do nothing.  They don't chain to floating walls.
                    }
                    else if (testWallObj.classType == 171)
                    {
                        FloorColorChange testWall = (FloorColorChange)testWallObj;

                        // A neighbor behind this wave is reset and takes its number. A neighbor
                        // already at the number keeps its changedColor, so ChangeColorByNeighbor
                        // leaves it alone.
                        if (testWall.flipCount < this.flipCount)
                        {
                            testWall.changedColor = false;
                            testWall.flipCount = this.flipCount;
                        }
                        testWall.ChangeColorByNeighbor(pos);
                    }
                }
                testNeighborIndex++;
                // After four frames all directions have been tested and the tile goes back to
                // idle.
                if (testNeighborIndex == 4)
                {
                    SetState(STATE_IDLE);
                }
                break;
        }
    } // end of update()

    public int GetFloorColor()
    {
        // This changes at the start of a flip, before the visible base image does.
        return trueAnimIndex;
    }

    public override void Draw()
    {
        base.Draw();

        // While the overlay grows, the new color is drawn over the tile, stretched only along the
        // flip axis and brightened with progress. For example, at percent 0.5 with a horizontal
        // flip, the overlay scale is (1, 2) and the color channels are at half.
        if (subState == STATE_FLIP_COLOR)
        {
            scrapDrawVec1.set(pos);
            float alphaPercent = subStateTime / flipTimeMax;

            if (flipHorizontal)
            {
                scrapDrawVec2.x = flipScale.x;
                scrapDrawVec2.y = defaultScale;
            }
            else
            {
                scrapDrawVec2.x = defaultScale;
                scrapDrawVec2.y = flipScale.y;
            }
            flipAnim.Draw(0, scrapDrawVec1, angle, origin,
                scrapDrawVec2, alphaPercent * Red(),
                alphaPercent * Green(), alphaPercent * Blue(), Alpha());
        }
    } // end of draw()

} // End of class FloorColorChange
