/*
 * Pools breakable dartboard wall blocks that break after enough darts stick in them, then release
 * their configured ball, disguise or powerup. StaticLoad must run first. It builds the shared
 * sprite set, fills separate game and editor pools of 200 boards, and marks every board deleted so
 * LaunchObj can reuse them. Each DartBall hit reaches NewDartHit through DamageHit; it tracks up
 * to three stuck darts and picks the hit animation from the hits still needed, and Update recounts
 * each idle frame as darts fall out. Reaching the required count runs ReleaseBallAndDie, which
 * scores, kills the stuck darts and calls Explode to spawn effects and items and delete the board.
 */
using System;
using System.IO;

public sealed class WallDartBoard : WallBlock
{
    /// <summary>
    /// Animation indices 0 to 3 double as the hits still needed: the shown index is ANIMS_FINISHED
    /// plus hitsRequired minus stuck darts, so index 0 is shown once no hits remain.
    /// </summary>
    public static int ANIMS_FINISHED = 0;
   	public static int ANIMS_HIT1 = 1;
    public static int ANIMS_HIT2 = 2;
    public static int ANIMS_HIT3 = 3;
    /// <summary>
    /// Ball icon animations sit at 20 to 22, above the hit range, in the same sprite set.
    /// </summary>
    protected static int ANIMS_YELLOW_BALL = 20;
    protected static int ANIMS_BARF_BALL = 21;
    protected static int ANIMS_SPIKE_BALL = 22;
    protected static int EDITOR_YELLOW_BALL = 0;
    protected static int EDITOR_BARF_BALL = 1;
    protected static int EDITOR_SPIKE_BALL = 2;
    public float playSpeed = 0.0416666675f;
    /// <summary>
    /// Darts needed to break the board; the editor clamps it to 0 to 3, matching the three slots of
    /// dartObjsStuck. Zero makes the first dart break the board without any animation change, and
    /// it also skips the flash and item spawns in Explode.
    /// </summary>
    private int hitsRequired = 1;
    /// <summary>
    /// Slots for darts stuck in this board; a dart arriving while all three slots are taken is
    /// neither recorded nor counted.
    /// </summary>
    private DartBall[] dartObjsStuck = new DartBall[3];

    public const int objMax = 200;
    /// <summary>
    /// Points at whichever pool was selected last: StaticLoad leaves it on the editor pool and each
    /// LaunchObj overload reassigns it, so the static counting helpers read that pool.
    /// </summary>
    public static WallDartBoard[] objList;
    private static WallDartBoard[] objListGame;
    private static WallDartBoard[] objListEditor;

    /// <summary>
    /// Ball released on break; -1 means none. LoadLevelData sets it only for file version 46 or
    /// later.
    /// </summary>
    private int ballType;
    private int disguiseType = -1;
    private int powerupType = -1;

    static SpriteAnimationSet spriteAnimSet;
    /// <summary>
    /// Shared by all boards: each Launch takes the next frame index, and the index wraps at the
    /// animation's frame count.
    /// </summary>
    private static int nextAnimFrame = 0;
    private int shapeType;
    private int hitCount = 0;
    /// <summary>
    /// Multiplier used by ActiveBallCount and the number of balls Explode spawns; Explode spawns no
    /// ball when it is zero.
    /// </summary>
    private static int ballsLaunchedMax = 1;
    SpriteAnimation ballInsideAnim;
    /// <summary>
    /// In the idle state this advances pulseState each time 4000 units of scaled step pass.
    /// </summary>
    DelayTimer pulseTimer = new DelayTimer(4000);
    public const int PULSE_STATE_GROW = 0;
    public const int PULSE_STATE_SHRINK = 1;
    public const int PULSE_STATE_OFF = 2;
    public const int PULSE_STATE_MAX = 3;
    private int pulseState = 0;

    private const int STATE_INIT = 0;
    private const int STATE_IDLE = 1;
    private const int STATE_DELETED = 2;

    public WallDartBoard()
    {
        // The hit half-size set here is 16; LoadContent then doubles it with the scale of 2.
        cellWidth = 48;
        cellHeight = 32;
        hitWidthHalf = 16;
        hitHeightHalf = 16;

        worldType = 5;

        breakable = true;
        cancelsBoostOnTouch = false;

        classType = 67;

        collFlags = EditObj.COLL_FLAG_SOLID | EditObj.COLL_FLAG_PIG_HITS | EditObj.COLL_FLAG_BALL_HITS | EditObj.COLL_FLAG_BREAKABLE;

        // Editor object initialization
        editorSinglePlacement = true;
        editorCanRotate = true;
        editorCanSetOn = true;
    }

    /// <summary>
    /// Shared data is built only once, but every call marks all 400 pooled boards deleted, so a
    /// repeat call clears any boards already placed. objList ends on the editor pool.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 48, 32);
            int animWidth = 48;
            int animHeight = 32;
            int totalSquareLength = 16 * 2;
            int currAnimWidth = 0;
            // Hit-state frames sit side by side in one row. With 32-pixel squares the row starts
            // at (512, 512) and each of the four frames is 48 pixels to the right of the last, so
            // index 3 starts at x = 656.
            for (int i = WallDartBoard.ANIMS_FINISHED; i <= WallDartBoard.ANIMS_HIT3; i++)
            {
                spriteAnimSet.InitAnimData(i, true, new Point(16 * totalSquareLength + currAnimWidth, 16 * totalSquareLength), 1, animWidth, animHeight);
                currAnimWidth += animWidth;
            }

            totalSquareLength = 16;
            animWidth = totalSquareLength;
            animHeight = totalSquareLength;
            // Ball icons use 16-pixel cells: yellow at (416, 32), spike at (480, 128), barf at
            // (496, 128).
            spriteAnimSet.InitAnimData(ANIMS_YELLOW_BALL, true, new Point(26 * totalSquareLength, 2 * totalSquareLength), 1, animWidth, animHeight);
            animWidth = totalSquareLength;
            animHeight = totalSquareLength;
            spriteAnimSet.InitAnimData(ANIMS_SPIKE_BALL, true, new Point(30 * totalSquareLength + 0 * totalSquareLength, 8 * totalSquareLength), 1, animWidth, animHeight);
            animWidth = totalSquareLength;
            animHeight = totalSquareLength;
            spriteAnimSet.InitAnimData(ANIMS_BARF_BALL, true, new Point(31 * totalSquareLength + 0 * totalSquareLength, 8 * totalSquareLength), 1, animWidth, animHeight);
        }
        if (objListGame == null)
        {
            objListGame = new WallDartBoard[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                // LoadContent sets only the default position, scale and hit size; Launch does the
                // rest when a board is taken from the pool.
                objListGame[i] = new WallDartBoard();
                objListGame[i].LoadContent();
            }
            objListEditor = new WallDartBoard[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new WallDartBoard();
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
    /// Sharing same object pool as one WallDartBoard
    /// </summary>
    public static int GetFirstBalls(int currIndex)
    {
        // Scans from currIndex and returns the index of the first live board in the current level
        // that still needs at least one hit, or -1. Passing the previous result plus one continues
        // the scan.
        for (int i = currIndex; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted())
            {
                if (objList[i].currentLevel == MidGame.CurrentLevel())
                {
                    if (objList[i].hitsRequired > 0)
                    {
                        return i;
                    }
                }
            }
        }
        return -1;
    }

    public override int GetBallCount()
    {
        // Counts one ball for any ballType of 0 or above, whatever number of balls Explode would
        // spawn.
        if (ballType > -1)
        {
            return 1;
        }
        return 0;
    }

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
        int sum = 0;
        // Sums GetBallCountForArrow, so each live board in the current level adds at most one.
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted())
            {
                if (objList[i].currentLevel == MidGame.CurrentLevel())
                {
                    sum += objList[i].GetBallCountForArrow();
                }
            }
        }
        return sum;
    }

    public static int ActiveBallCount()
    {
        // Counts live boards in the current level that hold a ball, then multiplies by
        // ballsLaunchedMax; with its value of 1 the result equals that count.
        int sum = 0;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted())
            {
                if (objList[i].currentLevel == MidGame.CurrentLevel())
                {
                    if (objList[i].ballType > -1)
                    {
                        sum += 1;
                    }
                }
            }
        }
        return sum * ballsLaunchedMax;
    }


    public override void LoadContent()
    {
        pos.x = 800;
        pos.y = 800;
        scale.set(2);
        origin.set(0.5f);
        hitWidthHalf = 16;
        hitHeightHalf = 16;
        // The hit half-size ends at 32, which is 16 times the scale of 2.
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;

    }

    public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        // Resets a pooled board for play: clears stuck darts left from its last use, builds the
        // animation for shapeType and sets the collision rect from spawnPos. The pulse timer and
        // the starting pulse state are randomized so boards launched together start out of phase.
        // The board ends in STATE_INIT, where Update runs the saved-activation check.
        Spawn();
        for (int i = 0; i < dartObjsStuck.Length; i++)
        {
            dartObjsStuck[i] = null;
        }
        shapeType = newShapeType;
        currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
        pos.set(spawnPos);
        angle = newAngle;
        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;

        if (nextAnimFrame >= currentAnimation.NumFrames())
        {
            nextAnimFrame = 0;
        }

        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);

        ballInsideAnim = NewAnimationFull(spriteAnimSet, ANIMS_YELLOW_BALL, animTimePerFrame, playSpeed);

        pulseTimer.RandomizeInternalTimer();
        pulseState = CalnoLioBase.Rand.Next(PULSE_STATE_MAX);

        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        SetState(STATE_INIT);
    }

    public static WallDartBoard LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        // Takes the first deleted board from the editor pool or the game pool, chosen by
        // editorActive, that the current level accepts. If there is none, the failure is reported
        // and null is returned.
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
                if (MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
                {
                    objList[i].Launch(spawnPos, newAngle, newShapeType);
                    return objList[i];
                }
            }
        }
        PigGameObj.CouldntGetNewObj();
        return null;
    }

    public static WallDartBoard LaunchObj(StringReader scanner, bool verbose)
    {
        // File loading always uses the game pool. LoadLevelData leaves hitsRequired untouched for
        // file versions below 14, which is why it is reset first. The animation index is then
        // ANIMS_FINISHED plus hitsRequired, so 2 hits picks ANIMS_HIT2.
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted())
            {
                if (MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
                {
                    objList[i].hitsRequired = 1;//Assume a default of 1. Cannot have zero hits required.
                    objList[i].LoadLevelData(scanner, verbose);
                    int animSetting = ANIMS_FINISHED + objList[i].hitsRequired;
                    objList[i].Launch(objList[i].pos, objList[i].angle, animSetting);
                    return objList[i];
                }
            }
        }
        PigGameObj.CouldntGetNewObj();
        return null;
    }

    // Player interaction with WallDartBoard functions
    public override bool PlayerBumped(Player bumpPlayer)
    {
        // No interaction to stop player, but it breaks if the player is boosting into it
        if (!bumpPlayer.IsGhosting() && bumpPlayer.BreaksFences())
        {
            // Only a player that is not ghosting and breaks fences has any effect. A boosting
            // attack calls Explode directly, bypassing ReleaseBallAndDie, so no dart score is
            // given and stuck darts are not killed. Any other such player is started on a CPU
            // boost. The method always returns false.
            if (bumpPlayer.IsBoostingAttack())
            {//WallDartBoard doesn't really have explosions but we will pretend.
                Explode();
            }
            else
            {
                bumpPlayer.StartBoostCPU();
            }
        }
        return false;
    }

    public bool OutsideBreak()
    {
        // Breaks the board with no dart, so no player scores; it returns false if the board was
        // already deleted.
        return ReleaseBallAndDie(null);
    }

    public override bool DamageHit(DamageInfo damageInfo)
    {
        // Only positive damage whose damager has the dart-ball class counts; every other hit is
        // ignored, and the result is always false.
        if (damageInfo.damageAmount > 0)
        {
            if (damageInfo.damager != null)
            {
                if (damageInfo.damager.classType == EditObj.DART_BALL_CLASS)
                {
                    NewDartHit((DartBall)damageInfo.damager);
                }
            }
        }
        return false;
    }

    private void NewDartHit(DartBall newDartObj)
    {
        // The new dart goes into the first empty slot and counts as a hit at once, while earlier
        // darts count only while IsStuck. For example, hitsRequired 2 shows ANIMS_HIT1 after the
        // first dart, and the second dart makes the count 2, so index 0 plays and the board
        // breaks.
        DartBall instigatorDart = newDartObj;
        int currHitCount = 0;
        for (int i = 0; i < dartObjsStuck.Length; i++)
        {
            if (dartObjsStuck[i] == null && newDartObj != null)
            {
                dartObjsStuck[i] = newDartObj;
                currHitCount++;
                newDartObj = null;
            }
            else if (dartObjsStuck[i] != null)
            {
                if (dartObjsStuck[i].IsStuck())
                {
                    currHitCount++;
                }
            }
        }
        // Both checks can pass when the remainder is zero: the finished animation is set and then
        // the board breaks. The negative remainder from hitsRequired 0 skips the animation.
        if (hitsRequired - currHitCount >= 0)
        {
            PlayAnim(ANIMS_FINISHED + hitsRequired - currHitCount, playSpeed);
        }
        if (hitsRequired - currHitCount <= 0)
        {
            // The dart that caused this hit is passed on for scoring, not the slot contents.
            ReleaseBallAndDie(instigatorDart);
        }
    }

    private void UpdateDartHits()
    {
        // Runs every idle frame. Slots whose dart was deleted or came loose are freed first so a
        // later dart can take them, and the stuck darts are then recounted to roll the animation
        // back. For example, with 3 required and two darts stuck, one falling out brings back
        // ANIMS_HIT2.
        for (int i = 0; i < dartObjsStuck.Length; i++)
        {
            if (dartObjsStuck[i] != null)
            {
                if (dartObjsStuck[i].Deleted() || !dartObjsStuck[i].IsStuck())
                {
                    dartObjsStuck[i] = null;
                }
            }
        }
        int currHitCount = 0;
        for (int i = 0; i < dartObjsStuck.Length; i++)
        {
            if (dartObjsStuck[i] != null)
            {
                if (dartObjsStuck[i].IsStuck())
                {
                    currHitCount++;
                }
            }
        }
        if (hitsRequired > 0)
        {
            PlayAnim(ANIMS_FINISHED + hitsRequired - currHitCount, playSpeed);
        }
    }

    void Explode()
    {
        // A board needing at least one hit gets a flash and the configured ball, disguise and
        // powerup spawns. The balls appear only in single-player play with the map off and no CPU
        // players. Then eight chunk particles fly out in all directions, shrinking from the
        // board's scale to 0 over 1500 time units. On the world map, activation is saved under
        // GetID() before the board is deleted.
        PigGameObj.PlaySoundRand(MidGame.ASTEROID_HIT1_SOUND,2);
        if (hitsRequired > 0)
        {
            // FxInfoPack.staticPack is shared, so it is cleared before each new set of effect
            // values.
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pos);
            FxInfoPack.staticPack.newIdleAnimIndex = 0;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.startScale = 4;
            FxInfoPack.staticPack.endScale = 4;
            FlashObj.LaunchGroupSpread(1);
            if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.SINGLE_PLAYER && MidGame.mapActive == MidGame.MAP_STATUS.OFF && !MidGame.CurrentLevel().singlePlayerCPUsActive)
            {
                if (ballType >= 0 && ballsLaunchedMax > 0)
                {
                    WallSpaceBigBlock.SpawnOtherBalls(pos, 0, null, true, -1, this, ballsLaunchedMax, ballType);
                }
            }
            if (disguiseType >= 0)
            {
                DisguisePowerupObj obj = DisguisePowerupObj.LaunchObj(pos.x, pos.y, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, false, disguiseType, false, null);
            }
            if (powerupType >= 0)
            {
                PowerupBase powerupObj = PowerupBase.LaunchObj(pos.x, pos.y, 0, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, false, powerupType, null);
            }
        }

        PigGameObj.scrapVec1.set(1, 0);
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(pos);
        FxInfoPack.staticPack.spawnRangeX = 32;
        FxInfoPack.staticPack.spawnRangeY = 32;
        FxInfoPack.staticPack.speedAdd = 0.02f;
        FxInfoPack.staticPack.speedMin = 0.02f;
        FxInfoPack.staticPack.decelSpeed = 0.00035f;
        FxInfoPack.staticPack.launchAngleRange = 360;
        FxInfoPack.staticPack.newIdleAnimIndex = 0;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.randomizeFrame = true;
        FxInfoPack.staticPack.spinSpeedAdd = 0.05f;
        FxInfoPack.staticPack.spinSpeedMin = 0.01f;
        FxInfoPack.staticPack.startScale = scale.x;
        FxInfoPack.staticPack.endScale = 0;
        FxInfoPack.staticPack.lifetime = 1500;
        FxChunksGeneralBig.LaunchGroupSpread(8);

        if (currentLevel.goalType == LevelObj.GOAL_WORLD_MAP)
        {
            MidGame.playerProgress.ActivatedObjectSave(GetID(), MidGame.CurrentLevel().levelFileName);
        }

        SetDeleted();
    }

    bool ReleaseBallAndDie(DartBall newDartObj)
    {
        // The deleted flag guards this method, so a second call does nothing and returns false. If
        // the triggering dart was last eaten by a player, that player scores, and in a dartboard
        // game mode the first four boards broken are stored in firstBlocks in breakCount order.
        // Stuck darts that still exist are killed and their slots cleared before Explode.
        if (!deleted)
        {
            if (newDartObj != null)
            {
                if (newDartObj.lastEaterPlayer != null)
                {
                    newDartObj.lastEaterPlayer.ScoreDartboardPoint();
                    int breakCount = MidGame.CurrentLevel().gameMode.breakCount;
                    if (MidGame.CurrentLevel().gameMode is GameModeDartboard)
                    {
                        GameModeDartboard gameMode = (GameModeDartboard)MidGame.CurrentLevel().gameMode;
                        if (breakCount < 4)
                        {
                            gameMode.firstBlocks[breakCount] = this;
                            MidGame.CurrentLevel().gameMode.breakCount++;
                        }
                    }
                }
            }
            for (int i = 0; i < dartObjsStuck.Length; i++)
            {
                if (dartObjsStuck[i] != null)
                {
                    if (!dartObjsStuck[i].Deleted())
                    {
                        dartObjsStuck[i].DartboardKill();
                        dartObjsStuck[i] = null;
                    }
                }
            }
            Explode();
            return true;
        }
        return false;
    }

    public static void SpawnSomeBalls(Vec2 spawnPos, PigGameObj spitterObj, int ballAttr, int explodeNum)
    {
        // Spawns one ball 32 units from spawnPos, along (1, 0) rotated by offsetDegrees.
        // ATTR_SPIKES gives a SpikeBall; any other attribute gives a TennisBall, whose spawn spot
        // also becomes its safe respawn position. A null result from either LaunchObj is skipped.
        float offsetDegrees = 90;
        float offsetV = 32;
        PigGameObj.scrapVec1.set(1.0f, 0.0f);
        MathHelp.RotateVector(PigGameObj.scrapVec1, offsetDegrees);
        PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
        PigGameObj.scrapVec2.multiply(offsetV);
        if (ballAttr == BallObj.ATTR_SPIKES)
        {
            SpikeBall spikeBall = SpikeBall.LaunchObj(spawnPos.x + PigGameObj.scrapVec2.x, spawnPos.y + PigGameObj.scrapVec2.y, 0, 0, 0,
                false, ballAttr, spitterObj);
            if (spikeBall != null)
            {
                spikeBall.AddToMovingList();
            }
        }
        else
        {
            TennisBall tennisBall = TennisBall.LaunchObj(spawnPos.x + PigGameObj.scrapVec2.x, spawnPos.y + PigGameObj.scrapVec2.y, 0, 0, 0, false, ballAttr, spitterObj);
            if (tennisBall != null)
            {
                tennisBall.SetSafeSpawnPos(tennisBall.pos);
                tennisBall.AddToMovingList();
            }
        }
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        // Game logic runs only outside the editor; step is the frame step scaled by lm.
        float step = frameTime.GetStep() * lm;
        if (!PigGameBase.editorActive)
        {
            switch (currentState)
            {
                case STATE_INIT:
                    // The saved activation is checked only while in STATE_INIT. A board that is
                    // not deleted by the check then moves on to STATE_IDLE.
                    if (currentLevel.goalType == LevelObj.GOAL_WORLD_MAP)
                    {
                        if (MidGame.playerProgress.ActivatedObjectCheckSaved(idLevel, MidGame.CurrentLevel().levelFileName))
                        {
                            SetDeleted();
                            SetState(STATE_DELETED);
                        }
                    }
                    if (currentState == STATE_INIT)
                    {
                        SetState(STATE_IDLE);
                    }
                    break;
                case STATE_IDLE:
                    {
                        UpdateDartHits();
                        pulseTimer.update(step);
                        if (pulseTimer.isReady())
                        {
                            pulseTimer.reset();
                            // The pulse cycles GROW, SHRINK, OFF and back to GROW.
                            pulseState++;
                            if (pulseState == PULSE_STATE_MAX)
                            {
                                pulseState = PULSE_STATE_GROW;
                            }
                        }
                    }
                    break;
            }
        }
    }

    public override bool CanBeBouncer()
    {
        // Boards are never bouncers in dartboard goal mode.
        if (MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_DART_BOARD)
        {
            return false;
        }
        return true;

    }

    public override void EditorDraw()
    {
        // shapeType is recomputed from hitsRequired on every editor draw so info-box edits show at
        // once. The ball, disguise and powerup icons are drawn only for set types, that is values
        // above -1.
        shapeType = ANIMS_FINISHED + hitsRequired;
        PlayAnim(shapeType, playSpeed);
        base.EditorDraw();
        if (ballType > -1)
        {
            BallSpawner.DrawOutside(ballType, pos, 0);
        }
        if (disguiseType > -1)
        {
            DisguiseSpawner.DrawOutside(disguiseType, pos, 0, false);
        }
        if (powerupType > -1)
        {
            PowerupSpawner.DrawOutside(powerupType, pos, 0);
        }
    }

    public override void Draw()
    {
        DrawSpriteAnimationCamera(0, currentAnimation);
        DrawDecals();
    }

    /// <summary>
    /// Labels shared by save and info box; their order is the order in which the fields are
    /// written, read and shown.
    /// </summary>
    private static string[] editorNames = { "Hits Required", "Ball Type", "Disguise", "Powerup" };
    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int loadIndex = 0;
        // Writes hitsRequired, ballType, disguiseType and powerupType after the base data, each
        // with an optional verbose label. LoadLevelData must read them in this order.
        saveStr = base.SaveEditorData(saveStr, verbose);
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[loadIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, hitsRequired);
        loadIndex++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[loadIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, ballType);
        loadIndex++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[loadIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, disguiseType);
        loadIndex++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[loadIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, powerupType);
        loadIndex++;
        return saveStr;
    }
    public override void LoadLevelData(StringReader scanner, bool verbose)
    {
        // Reads the fields in save order, gated by file version: hitsRequired from version 14, the
        // other three from version 46. For older files, skipped fields keep their current values.
        base.LoadLevelData(scanner, verbose);
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 14)
        {
            PigGameObj.LoadVerbose(scanner, verbose);
            hitsRequired = PigGameObj.LoadInt(scanner);
        }
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 46)
        {
            PigGameObj.LoadVerbose(scanner, verbose);
            ballType = PigGameObj.LoadInt(scanner);
            PigGameObj.LoadVerbose(scanner, verbose);
            disguiseType = PigGameObj.LoadInt(scanner);
            PigGameObj.LoadVerbose(scanner, verbose);
            powerupType = PigGameObj.LoadInt(scanner);
        }
    }

    /// <summary>
    /// Fixed info-box slots for the four editor fields. InfoBoxPopulateExtra fills consecutive
    /// slots from infoIndex in editorNames order, so they match these constants only when infoIndex
    /// starts at 8.
    /// </summary>
    public const int EDITOR_HITS_REQUIRED = 8;
    public const int EDITOR_BALL_TYPE = 9;
    public const int EDITOR_DISGUISE = 10;
    public const int EDITOR_POWERUP = 11;
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int loadIndex = 0;

        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[loadIndex], PigGameObj.infoIndex);
        loadIndex++;
        PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[loadIndex], PigGameObj.infoIndex);
        loadIndex++;
        PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[loadIndex], PigGameObj.infoIndex);
        loadIndex++;
        PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[loadIndex], PigGameObj.infoIndex);
        loadIndex++;
        PigGameObj.infoIndex++;

        return infoButtons;
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_HITS_REQUIRED], hitsRequired);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_BALL_TYPE], ballType);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_DISGUISE], disguiseType);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_POWERUP], powerupType);
    }

    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        // Clamps each edited value to its range: hits 0 to 3, ball -1 to 31, disguise -1 to 37,
        // powerup -1 to 6. It sets updateInfoButton whenever it clamped, so the box can show the
        // corrected value. For example, typing 5 hits stores 3.
        switch (functionNumber)
        {
            case (EDITOR_HITS_REQUIRED):
                hitsRequired = inputButton.GetInt();
                int maxHits = 3;
                if (hitsRequired < 0)
                {
                    hitsRequired = 0;
                    PigGameObj.updateInfoButton = true;
                }
                else if (hitsRequired > maxHits)
                {
                    hitsRequired = maxHits;
                    PigGameObj.updateInfoButton = true;
                }
                break;
            case EDITOR_BALL_TYPE:
                ballType = inputButton.GetInt();
                int maxBalls = 31;
                if (ballType < -1)
                {
                    ballType = -1;
                    PigGameObj.updateInfoButton = true;
                }
                else if (ballType > maxBalls)
                {
                    ballType = maxBalls;
                    PigGameObj.updateInfoButton = true;
                }
                break;
            case EDITOR_DISGUISE:
                disguiseType = inputButton.GetInt();
                int maxDisguises = 37;
                if (disguiseType < -1)
                {
                    disguiseType = -1;
                    PigGameObj.updateInfoButton = true;
                }
                else if (disguiseType > maxDisguises)
                {
                    disguiseType = maxDisguises;
                    PigGameObj.updateInfoButton = true;
                }
                break;
            case EDITOR_POWERUP:
                powerupType = inputButton.GetInt();
                int maxPowerups = 6;
                if (powerupType < -1)
                {
                    powerupType = -1;
                    PigGameObj.updateInfoButton = true;
                }
                else if (powerupType > maxPowerups)
                {
                    powerupType = maxPowerups;
                    PigGameObj.updateInfoButton = true;
                }
                break;
        }
    }

    public override void Copy(PigGameObj src)
    {
        // Copies the four editor fields on top of the base data; src must be a WallDartBoard, or
        // the cast throws.
        base.Copy(src);
        WallDartBoard castSrc = ((WallDartBoard)src);
        this.hitsRequired = castSrc.hitsRequired;
        this.ballType = castSrc.ballType;
        this.disguiseType = castSrc.disguiseType;
        this.powerupType = castSrc.powerupType;
    }
}
