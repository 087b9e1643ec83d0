/*
 * Pooled pocket objects in a level capture balls that roll into them, queue each captured ball's
 * details, and hand the queue to a linked spitter object one entry at a time. StaticLoad builds
 * two fixed pools (game and editor), and LaunchObj takes the first deleted slot the level accepts.
 * While idle, Update checks the level's ball list for an overlap and routes a hit through
 * CollHitThisBall, which records the ball and may start a flash effect. Each idle step also offers
 * the front queue entry to the spitter found by FinalLevelPrep. The static counters read whichever
 * pool objList last pointed at.
 */
using System;
using System.IO;

public sealed class EightBallHole : AnimSpriteObj
{
    protected const int ANIMS_IDLE = 0;
    protected const int ANIMS_FLASH_TIME = 1;
    protected const int ANIMS_GET_BALL = 2;
    protected const int ANIMS_MAX = 3;

    /// <summary>
    /// Size of each of the two pools; LaunchObj returns null once every slot in the chosen pool is
    /// live.
    /// </summary>
    public const int objMax = 200;
    /// <summary>
    /// Points at the game or editor pool, whichever LaunchObj or StaticLoad selected last; every
    /// static query below walks this array.
    /// </summary>
    public static EightBallHole[] objList = null;
    private static EightBallHole[] objListGame = null;
    private static EightBallHole[] objListEditor = null;

    private int playerNum = 0;

    private bool flipHoriz = false;

    protected const int STATE_IDLE = 0;
    protected const int STATE_FLASH_TIME = 1;
    protected const int STATE_GET_BALL = 2;

    private float waitTime = 0f;
    private int flashCount = 0;
    /// <summary>
    /// Number of flash effects in one flash sequence, each spaced by flashTimer.
    /// </summary>
    private static int flashMax = 8;

    /// <summary>
    /// Capacity of the captured-ball queue; CollHitThisBall rejects balls once specialsWaitingCount
    /// reaches it.
    /// </summary>
    private const int specialMax = 30;
    private int specialsWaitingCount = 0;

    /// <summary>
    /// idLevel of the linked spitter as set in the editor or level file; FinalLevelPrep resolves it
    /// to spitterGameObj.
    /// </summary>
    private int spitterIdLink = 0;
    private PigGameObj spitterGameObj = null;

    /// <summary>
    /// Info box slot indices, also used as the function numbers in InfoBoxEditValueExtra.
    /// </summary>
    public const int EDITOR_SPITTER_LINK = 8;
    public const int EDITOR_DESTROYS_CUEBALL = 9;
    public const int EDITOR_AUTO_LINK = 10;

    private bool destroysCueball = false;

    private Vec2 flashPos = new Vec2(0);
    private DelayTimer flashTimer = new DelayTimer(30);

    private static SpriteSheet spriteSheet = null;
    private static SpriteAnimShared[] spriteAnimShared = null;

    private float moveRange = 128;
    private Vec2 vel = new Vec2(0);

    private static float playSpeed = 1;

    /// <summary>
    /// Shared across all holes so that each Launch starts its idle animation one frame later than
    /// the previous hole, wrapping at the frame count.
    /// </summary>
    private static int nextAnimFrame = 0;

    private float driveSpeed = 0.3f;
    private static float shootProb = 0.4f;

    private static float waitTimeAdd = 1000;
    private static float waitTimeBase = 500;

    /// <summary>
    /// Shared pseudo-random value stepped by IncRandFloat; each SetState(STATE_IDLE) consumes one
    /// step.
    /// </summary>
    public static float randNextFloat = 0.0f;

    /// <summary>
    /// Four parallel arrays form the captured-ball queue: class type 0 marks an empty slot and the
    /// two id arrays use -1 for empty. Filled entries are kept packed at the front.
    /// </summary>
    private int[] specialBallClassType = new int[specialMax];
    private int[] specialBallExtraInt = new int[specialMax];
    public int[] specialBallSpitterIdLevel = new int[specialMax];
    public int[] specialBallObjIdLevel = new int[specialMax];

    private bool autoLink = true;

    /// <summary>
    /// Order must match the write order in SaveEditorData and the read order in LoadLevelData.
    /// </summary>
    private static string[] editorNames = new string[] { "Spitter Id Link", "Destroys Cueball", "Auto-Link to Spitter" };

    public EightBallHole()
    {
        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 16;
        hitHeightHalf = 16;

        worldType = 5;
        collFlags = 4;
        classType = 45;

        // The id arrays start at -1 rather than 0 so empty slots are told apart from a real id of
        // 0.
        for (int i = 0; i < specialBallSpitterIdLevel.Length; i++)
        {
            specialBallSpitterIdLevel[i] = -1;
        }
        for (int i = 0; i < specialBallObjIdLevel.Length; i++)
        {
            specialBallObjIdLevel[i] = -1;
        }

        editorSinglePlacement = true;
    }

    /// <summary>
    /// Steps by 0.1 and wraps to 0 once the value reaches 1.0, so it cycles through about ten
    /// values in [0, 1).
    /// </summary>
    public static void IncRandFloat()
    {
        randNextFloat += 0.1f;
        if (randNextFloat >= 1.0f)
        {
            randNextFloat = 0;
        }
    }

    public override void SetState(int newState)
    {
        currentState = newState;
        currentStateTime = 0;

        switch (currentState)
        {
            case STATE_IDLE:
                vel.setZero();
                PlayAnim(ANIMS_IDLE, playSpeed);
                // For example, with randNextFloat at 0.5 this gives 0.4 * (500 + 500) = 400.
                waitTime = 0.4f * (waitTimeBase + (randNextFloat * waitTimeAdd));
                IncRandFloat();
                break;
            case STATE_FLASH_TIME:
                PlayAnim(ANIMS_FLASH_TIME, playSpeed);
                // The flash column starts at the hole's current position; UpdateStates moves it up
                // by 64 after each flash.
                flashPos.set(pos);
                flashCount = flashMax;
                flashTimer.reset();
                break;
            case STATE_GET_BALL:
                PlayAnim(ANIMS_GET_BALL, playSpeed * 0.5f);
                break;
        }
    }

    public override void LoadContent()
    {
        // These locals hide the 32-pixel fields and are passed as InitAnim's rowEnd and columnEnd,
        // while InitAnim itself reads the fields for the cell size.
        int cellWidth = 16;
        int cellHeight = 16;

        InitAnim(ANIMS_IDLE, true, cellWidth, cellHeight, new Point(1, 3), 2);
        InitAnim(ANIMS_FLASH_TIME, true, cellWidth, cellHeight, new Point(3, 3), 2);
        InitAnim(ANIMS_GET_BALL, false, cellWidth, cellHeight, new Point(3, 3), 2);

        scale.set(2.5f);

        //force origin,regardless of maker data
        origin.set(0.5f);
        // Hit half-extents are reset and scaled by scale.x for both axes, so 16 * 2.5 gives 40
        // each.
        hitWidthHalf = 16;
        hitHeightHalf = 16;

        hitWidthHalf = hitWidthHalf * scale.x;
        hitHeightHalf = hitHeightHalf * scale.x;
    }

    /// <summary>
    /// Passes the anim's current entry in the static shared array to the new SpriteAnim and then
    /// stores that anim's sharedData back into the same slot.
    /// </summary>
    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet,
            cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// Besides launching, this switches the static objList to the pool for the current mode, which
    /// changes what the static counters see afterwards.
    /// </summary>
    public static EightBallHole LaunchObj(Vec2 newPos)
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
                // A slot is used only if the current level also accepts it as a floor-top gameplay
                // object; if the level refuses, the search moves on to the next deleted slot.
                if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i])>=0)
                {
                    objList[i].Launch(newPos);
                    return objList[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Used for level loading: it always takes the game pool, reads this hole's saved fields first,
    /// and then launches at the position those fields set.
    /// </summary>
    public static EightBallHole LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted())
            {
                if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
                {
                    objList[i].LoadLevelData(scanner, verbose);
                    objList[i].Launch(objList[i].pos);
                    return objList[i];
                }
            }
        }
        return null;
    }

    public void Launch(Vec2 newPos)
    {
        Spawn();
        pos.set(newPos);
        angle = 0;

        SetState(STATE_IDLE);
        PlayAnim(ANIMS_IDLE, playSpeed);
        // Staggers idle animations across holes so neighbouring pockets do not blink in step.
        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;
        if (nextAnimFrame >= currentAnim.NumFrames())
        {
            nextAnimFrame = 0;
        }
        // The collision rectangle and extents must be set before CollOn, since the sorter reads
        // position and width from these fields.
        collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();//sorter takes a pos and width from these fields
        CollOn(false);

        // Empties the queue on every launch because pooled instances keep data from their previous
        // use.
        for (int i = 0; i < specialBallClassType.Length; i++)
        {
            specialBallClassType[i] = 0;
            specialBallExtraInt[i] = 0;
            specialBallSpitterIdLevel[i] = -1;
            specialBallObjIdLevel[i] = -1;
            specialsWaitingCount = 0;
        }
    }

    /// <summary>
    /// The saved autoLink flag is not used here: it is cleared, and auto-linking runs only when
    /// spitterIdLink does not resolve to an object of class type 44.
    /// </summary>
    public override void FinalLevelPrep()
    {
        autoLink = false;

        spitterGameObj = MidGame.CurrentLevel().FindObjByIdLevel(spitterIdLink);

        if (spitterGameObj != null)
        {
            if (spitterGameObj.classType != 44)
            {
                spitterGameObj = null;
            }
        }

        if (spitterGameObj == null)
        {
            autoLink = true;
        }

        if (autoLink == true)
        {
            AutoLinkStart();
        }
    }

    /// <summary>
    /// Picks the nearest spitter in this hole's level from the spitter game pool. If spitterGameObj
    /// is already set, a spitter replaces it only when closer, so it is normally called with the
    /// link still null.
    /// </summary>
    public void AutoLinkStart()
    {
        for (int i = 0; i < EightBallSpitter.objListGame.Length; i++)
        {
            if (EightBallSpitter.objListGame[i] != null)
            {
                if (EightBallSpitter.objListGame[i].currentLevel == currentLevel)
                {
                    if (spitterGameObj == null)
                    {
                        spitterGameObj = EightBallSpitter.objListGame[i];
                    }
                    else
                    {
                        //get closest one to this EightBallHole
                        if (DistToObj(EightBallSpitter.objListGame[i].pos) < DistToObj(spitterGameObj.pos))
                        {
                            spitterGameObj = EightBallSpitter.objListGame[i];
                        }
                    }
                }
            }
        }
    }

    public static void LoadTextures()
    {
    }

    /// <summary>
    /// Loads the ball types this hole depends on and creates the sheet and both pools only once.
    /// Every call then marks all slots in both pools deleted, and objList is left pointing at the
    /// editor pool.
    /// </summary>
    public static void StaticLoad()
    {
        EightBall.StaticLoad();
        CueBall.StaticLoad();
        AimBall.StaticLoad();

        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/levelobjs.png");
        }
        if (objListGame == null)
        {
            objListGame = new EightBallHole[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new EightBallHole();
                objListGame[i].LoadContent();
            }

            objListEditor = new EightBallHole[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new EightBallHole();
                objListEditor[i].LoadContent();
            }
        }

        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            objList[i].SetDeleted();
        }

        objList = objListEditor;
        for (int i = 0; i < objList.Length; i++)
        {
            objList[i].SetDeleted();
        }
    }

    /// <summary>
    /// Returns the first index at or after currIndex of a live hole in the current level whose
    /// queue holds a class-type-800 entry, or -1; callers can resume the scan from the returned
    /// index + 1.
    /// </summary>
    public static int GetFirstBalls(int currIndex)
    {
        for (int i = currIndex; i < objList.Length; i++)
        {
            if (objList[i] != null)
            {
                if (!objList[i].Deleted())
                {
                    if (objList[i].currentLevel == MidGame.CurrentLevel())
                    {
                        for (int j = 0; j < objList[i].specialBallClassType.Length; j++)
                        {
                            if (objList[i].specialBallClassType[j] == 800)
                            {
                                return i;
                            }
                        }
                    }
                }
            }
        }
        return -1;
    }

    public override int GetBallCount()
    {
        int ballCount = 0;
        for (int i = 0; i < specialBallClassType.Length; i++)
        {
            if (specialBallClassType[i] == 800)
            {
                ballCount++;
            }
        }
        return ballCount;
    }

    /// <summary>
    /// Collapses the count to 0 or 1, so ActiveYellowBallCount counts holes holding such a ball,
    /// while ActiveBallCount counts the entries themselves.
    /// </summary>
    public override int GetBallCountForArrow()
    {
        if (GetBallCount() >= 1)
        {
            return 1;
        }
        return 0;
    }

    public static int ActiveYellowBallCount()
    {
        int tempCount = 0;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null)
            {
                if (!objList[i].Deleted())
                {
                    if (objList[i].currentLevel == MidGame.CurrentLevel())
                    {
                        tempCount += objList[i].GetBallCountForArrow();
                    }
                }
            }
        }
        return tempCount;
    }

    public static int ActiveBallCount()
    {
        int tempCount = 0;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null)
            {
                if (!objList[i].Deleted())
                {
                    if (objList[i].currentLevel == MidGame.CurrentLevel())
                    {
                        for (int j = 0; j < objList[i].specialBallClassType.Length; j++)
                        {
                            if (objList[i].specialBallClassType[j] == 800)
                            {
                                tempCount++;
                            }
                        }
                    }
                }
            }
        }
        return tempCount;
    }

    /// <summary>
    /// Packs per-type state into one int for the queue; by default it is the ball's animation
    /// index. For a bomb ball, bit 0 holds explodeOn and bit 1 holds respawnerVersion, so both set
    /// gives 3.
    /// </summary>
    public static int GetBallExtraInt(BallObj ballObj)
    {
        int temp = ballObj.GetAnimIndex();
        if (ballObj.classType == 809)
        {
            BombBall bomb = (BombBall)ballObj;
            temp = (bomb.explodeOn ? 1 : 0);
            temp |= (bomb.respawnerVersion ? 2 : 0);
        }
        else if (ballObj.classType == 803)
        {
            temp = (((EightBall)ballObj).pillbugGrabbed ? 1 : 0);
        }
        else if (ballObj.classType == 861)
        {
            temp = (((BrambleBall)ballObj).explodeOn ? 1 : 0);
        }
        return temp;
    }

    /// <summary>
    /// Returns false only when the ball is jumping, the queue is full or the class type is in the
    /// excluded list; any other ball is consumed and true is returned.
    /// </summary>
    public override bool CollHitThisBall(BallObj ballObj)
    {
        if (ballObj.isJumping())
        {
            return false;
        }

        if (specialsWaitingCount >= specialMax ||
            ballObj.classType == 125 ||
            ballObj.classType == 823 ||
            ballObj.classType == 841 || 
            ballObj.classType == 847 ||
            ballObj.classType == 843 ||
            ballObj.classType == 846 ||
            ballObj.classType == 844 ||
            ballObj.classType == 845)
        {
            return false;
        }

        int newBallClassType = -1;
        int newBallExtraInt = -1;
        int newBallSpitterIdLevel = -1;
        int newBallObjIdLevel = -1;

        // Class type and spitter id are read before BallGoesInTarget, while extra int and idLevel
        // are read after it, so the extra int reflects the ball's state once it has reacted to
        // entering the hole.
        newBallClassType = ballObj.classType;
        newBallSpitterIdLevel = ballObj.spitterIdLevel;//needed for finder gun
        ballObj.BallGoesInTarget(this, true);
        newBallExtraInt = GetBallExtraInt(ballObj);
        newBallObjIdLevel = ballObj.idLevel;//needed for finder gun

        if (newBallClassType >= 0)
        {
            if (OnScreen())
            {
                // Volume falls off with distance from the current player; the sound plays only
                // while the hole is on screen.
                float calcVol = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 1200, 100);
                PlaySound(MidGame.EIGHTBALL_HOLE_HIT_SOUND, calcVol);
            }

            if (newBallClassType >= 0)
            {
                bool storeBall = true;
                if (newBallClassType == 807)
                {
                    // With destroysCueball set, a cue ball is not queued but deleted below; the
                    // bounce stat event is sent either way in single-player outside the editor.
                    storeBall = destroysCueball == false;
                    CueBall cueBall = (CueBall)ballObj;
                    if (MidGame.staticMidGame.SinglePlayerNotEditor())
                    {
                        EventsManager.TriggerStatEvent(EventName.BounceCue7Times, cueBall.wallsHit);
                    }
                }
                if (storeBall)
                {
                    // Finds the first empty slot after the last filled one. For example, with
                    // slots 0 and 1 filled the backward scan stops at index 1 and leaves index 2.
                    // Full queues never reach here because of the capacity check above.
                    int nextIndexToAdd = specialBallClassType.Length - 1;
                    for (int i = specialBallClassType.Length - 1; i >= 0; i--)
                    {
                        if (specialBallClassType[i] != 0)
                        {
                            break;
                        }
                        nextIndexToAdd = i;
                    }
                    //set mini balls to 8 balls
                    if ((ballObj.classFlags & 256)!=0)
                    {
                        newBallClassType = 82;
                    }
                    //set pill bug 8 balls that CANNOT carry pill bugs to 8 balls
                    else if (ballObj.classType == 803)
                    {
                        if (((EightBall)ballObj).PillbugBallType())
                        {
                            newBallClassType = 82;
                            newBallExtraInt = 0;
                        }
                    }
                    specialBallClassType[nextIndexToAdd] = newBallClassType; ;
                    specialBallExtraInt[nextIndexToAdd] = newBallExtraInt;
                    specialBallSpitterIdLevel[nextIndexToAdd] = newBallSpitterIdLevel;
                    specialBallObjIdLevel[nextIndexToAdd] = newBallObjIdLevel;
                    // The count is rebuilt from the array rather than incremented, so it always
                    // equals the number of non-empty slots.
                    specialsWaitingCount = 0;
                    for (int i = 0; i < specialBallClassType.Length; i++)
                    {
                        if (specialBallClassType[i] != 0)
                        {
                            specialsWaitingCount++;
                        }
                    }
                }
                else
                {
                    ballObj.SetDeleted();
                }
                // A ball with a player number starts the full flash sequence in that player's
                // colour; a ball without one gets a single white flash, unless a sequence is
                // already running.
                playerNum = ballObj.playerNum;
                if (playerNum != -1)
                {
                    SetState(STATE_FLASH_TIME);
                }
                else
                {
                    if (currentState != STATE_FLASH_TIME)
                    {
                        FxInfoPack.staticPack.Clear();
                        FxInfoPack.staticPack.startPos.set(pos);
                        FxInfoPack.staticPack.newIdleAnimIndex = ANIMS_IDLE;
                        FxInfoPack.staticPack.newLoopingAnim = false;
                        FxInfoPack.staticPack.startScale = 3.0f;
                        FxInfoPack.staticPack.endScale = 3.0f;
                        FlashObj.LaunchGroupSpread(1);
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Offers only the front queue entry to the linked spitter. If the spitter accepts it, every
    /// entry shifts left by one and the last slot is cleared, which keeps the queue packed. Nothing
    /// happens while no spitter is linked.
    /// </summary>
    private void CheckForSpecialBallsToSpit()
    {
        if (specialsWaitingCount > 0 && spitterGameObj != null)
        {
            EightBallSpitter eightballSpitter = (EightBallSpitter)spitterGameObj;
            int firstClassType = 0;
            int firstExtraInt = 0;
            int firstSpitterIdLevel = -1;
            int firstObjIdLevel = -1;
            // Scratch vectors passed to the spitter; their contents are not read afterwards here.
            Vec2 calcVelToSpitterPos = new Vec2(0);
            Vec2 calcHoleCenterPos = new Vec2(0);

            //find first ball of non-zero class type
            for (int i = 0; i < specialBallClassType.Length; i++)
            {
                if (specialBallClassType[i] != 0)
                {
                    firstClassType = specialBallClassType[i];
                    firstExtraInt = specialBallExtraInt[i];
                    firstSpitterIdLevel = specialBallSpitterIdLevel[i];
                    firstObjIdLevel = specialBallObjIdLevel[i];
                    break;
                }
            }

            if (firstClassType != 0)
            {
                if (eightballSpitter.SpecialBallsNeedSpitting(firstClassType, firstExtraInt,
                    firstSpitterIdLevel, firstObjIdLevel, calcVelToSpitterPos, calcHoleCenterPos))
                {
                    //remove first ball from array
                    int i = 0;
                    i = 0;
                    for (; i < specialBallClassType.Length - 1; i++)
                    {
                        specialBallClassType[i] = specialBallClassType[i + 1];
                        specialBallExtraInt[i] = specialBallExtraInt[i + 1];
                        specialBallSpitterIdLevel[i] = specialBallSpitterIdLevel[i + 1];
                        specialBallObjIdLevel[i] = specialBallObjIdLevel[i + 1];
                    }
                    specialBallClassType[i] = 0;
                    specialBallExtraInt[i] = 0;
                    specialBallSpitterIdLevel[i] = -1;
                    specialBallObjIdLevel[i] = -1;
                    specialsWaitingCount--;
                }
            }
        }
    }

    private void UpdateStates(float timeStep)
    {
        currentStateTime += timeStep;

        switch (currentState)
        {
            case STATE_IDLE:
                CheckForSpecialBallsToSpit();
                // Only the first overlapping ball is handled in a step, even if CollHitThisBall
                // rejects it, so other balls overlapping the same hole wait for later steps.
                for (int i = 0; i < currentLevel.ballListCurr; i++)
                {
                    BallObj ballObj = currentLevel.ballList[i];
                    if (ballObj != null)
                    {
                        if (ballObj.CollOn())
                        {
                            if (!ballObj.Deleted())
                            {
                                // Uses a fixed radius of 18 for the hole against the ball's
                                // half-width rather than the scaled hit box.
                                if (CollHelp.CircleCircleHit(pos, 18, ballObj.pos, ballObj.hitWidthHalf, true))
                                {
                                    CollHitThisBall(ballObj);
                                    break;
                                }
                            }
                        }
                    }
                }
                break;
            case STATE_FLASH_TIME:
                flashTimer.update(timeStep);
                if (flashTimer.isReady())
                {
                    if (OnScreen() || MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER)
                    {
                        PigGameBase.camera2D.CameraShake(500f, 10.0f);
                    }

                    flashTimer.reset();

                    FxInfoPack.staticPack.Clear();
                    FxInfoPack.staticPack.startPos.set(flashPos);
                    FxInfoPack.staticPack.newIdleAnimIndex = ANIMS_IDLE;
                    FxInfoPack.staticPack.newLoopingAnim = false;

                    if (playerNum == -1)
                    {
                        FxInfoPack.staticPack.newRed = 1.0f;
                        FxInfoPack.staticPack.newGreen = 1.0f;
                        FxInfoPack.staticPack.newBlue = 1.0f;
                        FxInfoPack.staticPack.newAlpha = 1.0f;
                    }
                    else
                    {
                        FxInfoPack.staticPack.newRed = Player.pigColors[playerNum].r;
                        FxInfoPack.staticPack.newGreen = Player.pigColors[playerNum].g;
                        FxInfoPack.staticPack.newBlue = Player.pigColors[playerNum].b;
                        FxInfoPack.staticPack.newAlpha = Player.pigColors[playerNum].a;
                    }

                    // Flashes shrink as the sequence runs: with flashCount 8 the flash goes from
                    // 3.8 to 1.8, and the last one (count 1) goes from 3.1 to 1.1.
                    FxInfoPack.staticPack.startScale = 3.0f + (flashCount * 0.1f);
                    FxInfoPack.staticPack.endScale = 1.0f + (flashCount * 0.1f);
                    FlashObj.LaunchGroupSpread(1);

                    // Each following flash appears 64 units higher in y, building a column above
                    // the hole.
                    flashPos.y -= 64;

                    flashCount--;
                }

                // After flashMax timer ticks the hole returns to idle, which also resumes spitting
                // and capturing.
                if (flashCount <= 0)
                {
                    SetState(STATE_IDLE);
                }

                break;

            // Plays at half speed and does not loop; the hole goes back to idle once the animation
            // finishes.
            case STATE_GET_BALL:

                if (AnimDone())
                {
                    SetState(STATE_IDLE);
                }
                break;
        }
    }

    public override void Update(FrameTime frameTime)
    {

        // The step is scaled by lm; states advance only while level gameplay runs, but the base
        // update and animation still run every frame.
        float timeStep = frameTime.GetStep() * lm;

        if (PigGameBase.staticGame.LevelGameplayRunning())
        {
            UpdateStates(timeStep);
        }

        base.Update(frameTime);
    }

    public override void Draw()
    {
        currentAnim.ClampFrameNum();
        DrawSpriteAnimCamera(currentAnim, 0);
    }

    public override void EditorDraw()
    {
        Draw();
        // Without a resolved link, the stored id becomes -1 and autoLink is set, so the saved data
        // records that the hole relies on auto-linking.
        spitterGameObj = ManageDrawObjLink(spitterGameObj, spitterIdLink, pos);
        if (spitterGameObj == null)
        {
            spitterIdLink = -1;
            autoLink = true;
        }
        else
        {
            autoLink = false;
        }
    }

    public override String SaveEditorData(String saveStr, Boolean verbose)
    {
        int metaIndex = 0;
        {
            saveStr = base.SaveEditorData(saveStr, verbose);
            saveStr = SaveVerbose(saveStr, editorNames[metaIndex], verbose);
            saveStr = EditObj.saveValue(saveStr, spitterIdLink);
            metaIndex++;
            saveStr = SaveVerbose(saveStr, editorNames[metaIndex], verbose);
            saveStr = EditObj.saveValue(saveStr, destroysCueball);
            metaIndex++;
            saveStr = SaveVerbose(saveStr, editorNames[metaIndex], verbose);
            saveStr = EditObj.saveValue(saveStr, autoLink);
            metaIndex++;
        }
        return (saveStr);
    }

    public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);
        LoadVerbose(scanner, verbose);
        spitterIdLink = LoadInt(scanner);
        // destroysCueball exists only from file version 16 and autoLink only from version 35;
        // older files leave this instance's current values in place.
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 16)
        {
            LoadVerbose(scanner, verbose);
            destroysCueball = LoadBoolean(scanner);
        }
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 35)
        {
            LoadVerbose(scanner, verbose);
            autoLink = LoadBoolean(scanner);
        }
    }

    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int metaIndex = 0;
        infoButtons[infoIndex] = InternalInfoBoxPopulateObjLink(infoButtons[infoIndex], pmenu, editorNames[metaIndex], infoIndex, this);
        metaIndex++;
        infoIndex++;
        infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[metaIndex], infoIndex);
        metaIndex++;
        infoIndex++;


        // Advances past a third slot without filling it, so the autoLink entry in editorNames has
        // no info button.
        metaIndex++;
        infoIndex++;
        return (infoButtons);
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        // EDITOR_AUTO_LINK is not refreshed here and has no case in InfoBoxEditValueExtra, so
        // autoLink changes only through EditorDraw and level data.
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_SPITTER_LINK], spitterIdLink);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_DESTROYS_CUEBALL], destroysCueball);
    }

    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case EDITOR_SPITTER_LINK:
                spitterIdLink = inputButton.GetInt();
                break;
            case EDITOR_DESTROYS_CUEBALL:
                destroysCueball = inputButton.GetBoolean();
                break;
        }
    }

    /// <summary>
    /// Copies only the editor-set fields; the captured-ball queue and state are left to Launch.
    /// </summary>
    public override void Copy(PigGameObj src)
    {
        base.Copy(src);
        EightBallHole srcQ = (EightBallHole)src;
        spitterIdLink = srcQ.spitterIdLink;
        destroysCueball = srcQ.destroysCueball;
        autoLink = srcQ.autoLink;
    }
}
