/*
 * A colored door block that opens when a floor of its color lies next to it. Launch puts the door
 * in STATE_INIT, and the first Update deletes decor found one grid cell above and moves to
 * STATE_CLOSED. While closed, UpdateClosed probes one spot per frame, the four cells around the
 * door and then its own cell, and keeps any COLOR_CHANGE_FLOOR_CLASS objects it finds. Once all
 * five probes are done, the door opens when a kept floor's color equals shapeType. Opening turns
 * collision off and lowers the drawn stack one layer at a time; closing turns it on and raises it
 * again.
 */
using System.IO;

public sealed class WallColorDoor : WallBlock
{
    // Animations
    public const int ANIMS_ORANGE = 0;
    public const int ANIMS_BLUE = 1;
    public const int ANIMS_PINK = 2;
    /// <summary>
    /// Index of the last color animation; CycleAnim wraps to it when stepping below zero.
    /// </summary>
    public const int ANIMS_COLORS_MAX = 2;
    public const int ANIMS_CLOSED = 3;
    public const int ANIMS_OPEN = 4;

    // States
    public const int STATE_CLOSED = 0;
    public const int STATE_OPEN = 1;
    public const int STATE_INIT = 2;
    public const int STATE_CLOSED_WAIT = 3;

    // State timers
    private static float stackTimerMax = 200;
    private static int stackHeightMax = 4;
    /// <summary>
    /// Open and close sounds play only once lifeTimer passes this value, so state changes early in
    /// the door's life are silent.
    /// </summary>
    private static float openTimeMin = 2000;
    private const float bouncedTime = 1000;
    private const float bouncedPlaySpeed = 2;

    private static int nextAnimFrame;
    private static SpriteAnimationSet spriteAnimSet = null;
    private SpriteAnimation doorAnim;

    private int shapeType;
    public float playSpeed = 1.0f;

    private float stackTimer = 200;
    /// <summary>
    /// Number of layers drawn, from 1 up to stackHeightMax; Draw offsets each layer upward.
    /// </summary>
    private int stackHeight = 4;

    private bool ballBumped;
    private bool playerBumped;

    /// <summary>
    /// Slots 0 to 3 hold floors found at the four sides and slot 4 the floor under the door; a slot
    /// stays null where no color floor was found.
    /// </summary>
    private PigGameObj[] neighborsList = new PigGameObj[5];
    /// <summary>
    /// Next slot for UpdateClosed to probe. Only Launch resets it, so the five probes run once per
    /// launch and the list then stays fixed.
    /// </summary>
    private int testNeighborIndex;

    private float lifeTimer;

    public WallColorDoor()
        : base()
    {
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 16;
        hitHeightHalf = 16;
        worldType = WORLD_TYPE_SUSHI;
        classFlags |= EditObj.CLASS_FLAG_TAKES_NO_DECALS;
        collFlags = EditObj.COLLIDES | EditObj.COLLIDES_BALL | EditObj.COLLIDES_ENVIRO;
        needsEditorAngleArrow = false;
        editorSinglePlacement = true;
    }

    public override void SetState(int newState)
    {
        currentState = newState;
        currentStateTime = 0;
        switch (currentState)
        {
            case (STATE_INIT):
                CollOn(true);
                doorAnim.Play(ANIMS_CLOSED, playSpeed);
                break;
            case (STATE_OPEN):
                // Restarting the timer makes the first layer drop wait a full stackTimerMax.
                stackTimer = stackTimerMax;
                CollOn(false);
                doorAnim.Play(ANIMS_OPEN, playSpeed);

                if ((OnScreen()) && (MidGame.staticMidGame.LevelGameplayRunning()) && (lifeTimer > openTimeMin))
                {
                    PlaySound(MidGame.COLOR_DOOR_OPEN_SOUND);
                }

                break;
            case (STATE_CLOSED_WAIT):
                // Entered when a player stands within 20 units of a door that is still rebuilding
                // its stack. Collision stays off until Update sees 200 time units pass with no
                // player bump.
                CollOn(false);
                break;
            case (STATE_CLOSED):
                if ((OnScreen()) && (MidGame.staticMidGame.LevelGameplayRunning()) && (lifeTimer > openTimeMin))
                {
                    PlaySound(MidGame.COLOR_DOOR_CLOSE_SOUND);
                }
                CollOn(true);
                stackTimer = stackTimerMax;
                break;
        }
    }

    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, 32, 32);

            int size = 32;

            int xOfs = 9;
            int yOfs = 24;
            // Each color is a single frame in consecutive cells of one row, so shapeType 0, 1 and
            // 2 map to orange, blue and pink. ANIMS_CLOSED and ANIMS_OPEN share one start cell,
            // and the open animation has three frames.
            spriteAnimSet.InitAnimData(ANIMS_ORANGE, true, size, size, new Point(xOfs, yOfs), 1);
            xOfs++;
            spriteAnimSet.InitAnimData(ANIMS_BLUE, true, size, size, new Point(xOfs, yOfs), 1);
            xOfs++;
            spriteAnimSet.InitAnimData(ANIMS_PINK, true, size, size, new Point(xOfs, yOfs), 1);
            xOfs++;
            spriteAnimSet.InitAnimData(ANIMS_CLOSED, true, size, size, new Point(12, yOfs), 1);
            spriteAnimSet.InitAnimData(ANIMS_OPEN, false, size, size, new Point(12, yOfs), 3);
        }
    }

    public override int CycleAnim(int dir)
    {
        int animIndex = currentAnimation.AnimIndex();
        int tries = 0;

        // Steps through the three color animations only, wrapping 2 + 1 to 0 and 0 - 1 to
        // ANIMS_COLORS_MAX, for at most three tries until a loaded animation is found. If none is
        // found, the last index tried is returned without playing anything.
        for (bool doneTrying = false; ((!doneTrying) && (tries < 3)); tries++)
        {
            animIndex += dir;
            if (animIndex >= 3)
            {
                animIndex = 0;
            }
            else if (animIndex < 0)
            {
                animIndex = ANIMS_COLORS_MAX;
            }

            if (spriteAnimSet.animations[animIndex] != null)
            {
                doneTrying = true;
                PlayAnim(animIndex, currentAnimation.GetPlaySpeed());
            }
        }

        return (animIndex);
    }

    public override void LoadContent()
    {
        // Launch or LoadLevelData later replaces pos. At scale 2 the half extents become 16 * 2 =
        // 32, so the collision rect spans 64 by 64.
        pos.x = 800;
        pos.y = 800;
        scale.set(2);
        origin.set(0.5f);

        hitWidthHalf = 16 * 1;
        hitHeightHalf = 16 * 1;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        Spawn();

        shapeType = newShapeType;

        // Clearing the neighbor slots and the probe index makes UpdateClosed search for floors
        // again after each launch.
        for (int i = 0; i < neighborsList.Length; i++)
        {
            neighborsList[i] = null;
        }
        testNeighborIndex = 0;

        stackHeight = stackHeightMax;
        stackTimer = stackTimerMax;
        ballBumped = false;
        playerBumped = false;

        // PlayAnim(shapeType) below switches this animation to the color one, so shapeType is both
        // the drawn color and the value compared with neighbor floors.
        currentAnimation = spriteAnimSet.NewAnimation(ANIMS_ORANGE, animTimePerFrame, playSpeed);
        RandomizeAnimFrame();

        pos.set(spawnPos);
        angle = newAngle;

        // Eight sprites give room for one color sprite per stack layer; Draw uses indices 0 to
        // stackHeight - 1.
        currentAnimation.CreateSprites(stackHeightMax*2);
        for (int i = 0; i < currentAnimation.SpriteCount(); ++i)
        {
            currentAnimation.SetupSprite(
                i,
                false,
                origin,
                0,
                pos,
                angle,
                scale,
                color);
        }

        doorAnim = spriteAnimSet.NewAnimation(ANIMS_OPEN, animTimePerFrame, playSpeed);
        // Nine door sprites are created. Index 0 is the shadow, 1 to stackHeight are the layer
        // shadows, and the tinted overlays start at stackHeight + 1, reaching at most 3 + 1 + 4 =
        // 8 at full height.
        doorAnim.CreateSprites(stackHeightMax*2+1);
        for (int i = 0; i < doorAnim.SpriteCount(); ++i)
        {
            doorAnim.SetupSprite(
                i,
                false,
                origin,
                0,
                pos,
                angle,
                scale,
                color);
        }

        // SetState(STATE_INIT) plays on doorAnim, so it must come after doorAnim is created above.
        SetState(STATE_INIT);
        PlayAnim(shapeType, 1);

        collRect.FindCollRect(
            spawnPos.x,
            spawnPos.y,
            hitWidthHalf,
            hitHeightHalf);

        UpdateCollExtents();
    }

    public static WallColorDoor LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        WallColorDoor newObj = new WallColorDoor();
        newObj.LoadContent();

        if (MidGame.CurrentLevel().GetNewWallObj(newObj) >= 0)
        {
            newObj.Launch(spawnPos, newAngle, newShapeType);
            return newObj;
        }
        return null;
    }

    public static WallColorDoor LaunchObj(StringReader scanner, bool verbose)
    {
        WallColorDoor newObj = new WallColorDoor();
        newObj.LoadContent();

        if (MidGame.CurrentLevel().GetNewWallObj(newObj) >= 0)
        {
            newObj.LoadLevelData(scanner, verbose);
            // The animation index saved with the level becomes shapeType, the door's color.
            newObj.Launch(newObj.pos, newObj.angle, newObj.loadAnimIndex);
            return newObj;
        }
        return null;
    }

    public override void EditorDraw()
    {
        Draw();
    }

    public override void Draw()
    {
        DrawSpriteAnimationCameraShadow(0, doorAnim, shadowOfsExtraHigh);

        // A door that is open and lowered to one layer is drawn as a half-transparent color sprite
        // with a single door sprite on top.
        if ((currentState == STATE_OPEN) && (stackHeight <= 1))
        {
            Alpha(0.5f);
            DrawSpriteAnimationCamera(0, currentAnimation);
            Alpha(1);
            doorAnim.Draw(1, pos, angle, origin, scale, color);
        }
        else
        {
            // Each layer i is offset by (-1, -10) * i, so layers stack upward and slightly left.
            // All layer shadows are drawn first so they sit under every layer.
            float diffOfsX = -1;
            float diffOfsY = -10;

            for (int i = 0; i < stackHeight; ++i)
            {
                scrapVec1.x = diffOfsX * i;
                scrapVec1.y = diffOfsY * i;
                scrapVec1.add(shadowOfsHigh);
                scrapVec1.add(pos);

                doorAnim.Draw(i + 1, scrapVec1, angle, origin, scale, 0, 0, 0, shadowAlpha);
            }

            float blendAmtMax = 0.25f;
            // The overlay tint brightens by blendAmtMax per layer so the top layer reaches full
            // color. At stackHeight 4 the factors are 0.25, 0.5, 0.75 and 1; at stackHeight 2 they
            // are 0.75 and 1.
            float blendAmt = 1 - (stackHeight - 1) * blendAmtMax;
            for (int i = 0; i < stackHeight; ++i)
            {
                scrapVec1.x = diffOfsX * i;
                scrapVec1.y = diffOfsY * i;
                scrapVec1.add(pos);

                currentAnimation.Draw(i, scrapVec1, angle, origin, scale, color);

                doorAnim.Draw(i + 1 + stackHeight, scrapVec1, angle, origin, scale,
                    blendAmt * Red(),
                    blendAmt * Green(),
                    blendAmt * Blue(),
                    Alpha());

                blendAmt += blendAmtMax;
            }
        }
    }

    private void UpdateStack(float timestep)
    {
        // An open door loses one layer each stackTimerMax until one remains, so going from 4 to 1
        // takes three intervals. A closed door gains layers back up to stackHeightMax. Each step
        // replays the matching door animation.
        if ((currentState == STATE_OPEN) && (stackHeight > 1))
        {
            stackTimer -= timestep;
            if (stackTimer <= 0)
            {
                stackHeight--;
                stackTimer = stackTimerMax;
                doorAnim.Play(ANIMS_OPEN, playSpeed);
            }
        }

        if ((currentState == STATE_CLOSED) && (stackHeight < stackHeightMax))
        {
            stackTimer -= timestep;
            if (stackTimer <= 0)
            {
                stackTimer = stackTimerMax;
                stackHeight++;
                doorAnim.Play(ANIMS_CLOSED, playSpeed);
            }
        }
    }

    public override bool BallBumped(BallObj ballObj)
    {
        // Recorded for the next Update, where it holds an open door open.
        ballBumped = true;
        return (base.BallBumped(ballObj));
    }

    public override bool PlayerBumped(Player bumpPlayer)
    {
        playerBumped = true;

        // A player within 20 units of a door that is not open and is still rebuilding its stack
        // switches it to STATE_CLOSED_WAIT, which turns collision off. The stack does not grow
        // while the door waits.
        if ((currentState != STATE_OPEN) && (stackHeight < stackHeightMax) && (bumpPlayer.pos.distance(pos) < 20))
        {
            SetState(STATE_CLOSED_WAIT);
        }

        return base.PlayerBumped(bumpPlayer);
    }

    private void UpdateClosed(float timestep, bool doStack)
    {
        if (testNeighborIndex < neighborsList.Length)
        {
            // This local shadows the collFlags field for the probe calls.
            int collFlags = 9;

            if (testNeighborIndex < 4)
            {
                // Probes 0 to 3 each test a single point 64 units out, rotated by 0, 90, 180 and
                // 270 degrees. Start and end are the same point, which lies one door width (2 *
                // 32) from the center.
                scrapVec1.x = 64;
                scrapVec1.y = 0;
                float testAngle = testNeighborIndex * 90;
                MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(testAngle));
                lineStartPos.set(scrapVec1);
                lineStartPos.add(pos);
                lineEndPos.set(lineStartPos);

                PigGameObj newObj = MidGame.CurrentLevel().LineHitWallObjs4(lineStartPos, lineEndPos, 
                    collFlags, -1, -1, -1);

                // Must hit wall
                if (newObj != null)
                {
                    // must be the right type
                    if (newObj.classType == EditObj.COLOR_CHANGE_FLOOR_CLASS)
                    {
                        neighborsList[testNeighborIndex] = newObj;
                    }
                }
            }
            else
            {
                // Probe 4 tests the door's own position.
                lineStartPos.set(pos);
                lineEndPos.set(lineStartPos);

                PigGameObj newObj = MidGame.CurrentLevel().LineHitWallObjs4(lineStartPos, lineEndPos,
                    collFlags, -1, -1, -1);

                // Must hit wall
                if (newObj != null)
                {
                    // must be the right type
                    if (newObj.classType == EditObj.COLOR_CHANGE_FLOOR_CLASS)
                    {
                        neighborsList[testNeighborIndex] = newObj;
                    }
                }
            }

            // One probe runs per call, so the list is complete after five closed-state updates.
            testNeighborIndex++;
        }
        else
        {
            // Do test
            for (int i = 0; i < neighborsList.Length; i++)
            {
                if (neighborsList[i] != null)
                {
                    FloorColorChange neighbor = (FloorColorChange)neighborsList[i];
                    if (neighbor.GetFloorColor() == shapeType)
                    {
                        SetState(STATE_OPEN);
                        break;
                    }
                }
            }

            // The stack only grows back once probing is done. If the door opened just above, this
            // runs UpdateStack in the open state with the freshly reset timer.
            if (doStack)
            {
                UpdateStack(timestep);
            }
        }
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        float timestep = frameTime.GetStep() * lm;
        currentStateTime += timestep;
        doorAnim.Update(frameTime);
        lifeTimer += timestep;

        switch (currentState)
        {
            case (STATE_CLOSED_WAIT):
                {
                    // No player has bumped
                    if ((currentStateTime > 200) && (!playerBumped))
                    {
                        SetState(STATE_CLOSED);
                    }
                    break;
                }
            case (STATE_CLOSED):
                {
                    UpdateClosed(timestep, true);
                    break;
                }
            case (STATE_OPEN):
                {
                    // The door stays open while any stored floor matches shapeType, or while a
                    // ball or player bumped it since the last Update; otherwise it closes.
                    bool openStay = false;
                    for (int i = 0; i < neighborsList.Length; i++)
                    {
                        if (neighborsList[i] != null)
                        {
                            FloorColorChange neighbor = (FloorColorChange)neighborsList[i];
                            if (neighbor.GetFloorColor() == shapeType)
                            {
                                openStay = true;
                            }
                        }
                    }

                    if ((!openStay) && (!ballBumped) && (!playerBumped))
                    {
                        SetState(STATE_CLOSED);
                    }
                    else
                    {
                        UpdateStack(timestep);
                    }
                    break;
                }
            case (STATE_INIT):
                {
                    // Looks one grid cell above the door for a decor object, using the arguments
                    // as given, and deletes it if it is not already deleted. The door then closes.
                    scrapVec1.x = 0;
                    scrapVec1.y = -gridSize;
                    scrapVec1.add(pos);

                    PigGameObj decorCheckObj = MidGame.CurrentLevel().LineHitDecor(scrapVec1, scrapVec1,
                        72,
                        69);

                    if ((decorCheckObj != null) && (!decorCheckObj.Deleted()))
                    {
                        decorCheckObj.SetDeleted();
                    }

                    SetState(STATE_CLOSED);

                    break;
                }
        }

        // Bump flags last for one Update only, so bumps must keep arriving to hold the door open.
        playerBumped = false;
        ballBumped = false;
    }
}
