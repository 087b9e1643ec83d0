/*
 * Runs a pooled pillbug that stays in place. StaticLoad builds game and editor pools of 100,
 * LaunchObj hands out the first free slot the level accepts, and Launch resets the object into
 * STATE_INIT. In movie goal mode the first update sends it into a loop between a standing and a
 * cheering animation, paced by MenuCharTalkBasic.pillbugsMovieState; otherwise it goes idle. In
 * the idle-up, idle-down and attack states it turns left or right toward the target player. It
 * cannot be eaten or damaged, touching a player calls that player's OutsideDamage, and one editor
 * value, movieState, is saved, loaded, edited and copied.
 */
using System.IO;
using UnityEngine;

public sealed class PillBugStandingOnly : PillBugBase
{
    private static SpriteSheet spriteSheet = null;
    private static SpriteAnimShared[] spriteAnimShared = null;
    /// <summary>
    /// Capped in Update at suckInSpeedMax. Both attack states zero it on entry.
    /// </summary>
    private float currSpeed;
    private static float newShadowOfs = 16f;
    private float brokeBlockWaitTime = 100f;
    private float startUpTime = 1000f;
    private static float playerHitTime = 1000f;
    private static float accelDrive = 0.0003f;
    private static float accelAttack = 0.0009f;
    private Vec2 pillbugWalkingShadowOfs = new Vec2(3f, 1f);
    /// <summary>
    /// Allows at most one spark shower per 60 time units.
    /// </summary>
    private DelayTimer sparkTimer = new DelayTimer(60);
    private float decelMag = 0.0005f;
    private Vec2 pushVec = new Vec2();
    private Vec2 aimDir = new Vec2();
    /// <summary>
    /// Distance from the bug's centre, toward the hit object, at which sparks start.
    /// </summary>
    private float sparkRadius = 32f;
    private float fireOfs = 50f;
    private Vec2 lastNormalHit = new Vec2();
    private Vec2 lastPosHit = new Vec2(0f);
    private float lastPosHitDistSquared = 10000f;
    private float turnTime = 1000f;
    private float driveSpeed = 0.4f;
    private float attackSpeed = 0.6f;
    /// <summary>
    /// Countdown of movie-beat frames, rolled on entering each movie state so that bugs switch
    /// animations at staggered moments.
    /// </summary>
    private int stateChangeInt;
    private DelayTimer targetTestTimer = new DelayTimer(500);
    /// <summary>
    /// Launch readies it immediately. Entering the attack sub-state or a player hit restarts it.
    /// </summary>
    private DelayTimer canAttackTimer = new DelayTimer(5000);
    private DelayTimer playerAcquiredTimer = new DelayTimer(3000);
    /// <summary>
    /// Reset to longTurnCheck (700) whenever a hit state is entered.
    /// </summary>
    private DelayTimer lookForTurnTimer = new DelayTimer(700f);
    private DelayTimer pillbugHitTimer = new DelayTimer(3000);
    private const int ANIMS_STANDING_MOVIE = 0;
    private const int ANIMS_ROLLING = 1;
    private const int ANIMS_RUNNING = 2;
    private const int ANIMS_CHEERING = 3;
    private const int ANIMS_PICK_AXE = 4;
    private const int ANIMS_SHOVEL = 5;
    private const int ANIMS_SCRUBBING = 6;
    private const int ANIMS_JANITOR_STAND = 7;
    private const int ANIMS_JANITOR_SCRUB = 8;
    private const int ANIMS_MAX = 9;
    private const int SUB_STATE_INIT = 0;
    private const int SUB_STATE_SEEKING = 1;
    private const int SUB_STATE_ATTACKING = 2;
    /// <summary>
    /// Starts as SUB_STATE_SEEKING; only SetSubState changes it.
    /// </summary>
    private int subState = 1;
    private float subStateTimer;
    private float aimAngle;
    private int hitChanceSeekNewTarget;
    private bool playerIsTarget;
    private bool takesNextTurn;
    /// <summary>
    /// Read once from PillBugOnFoot when the type initializes. The movie states use movieScale
    /// instead.
    /// </summary>
    private static float defaultScale = PillBugOnFoot.defaultScale;
    public static float movieScale = 2f;
    public const int objMax = 100;
    private static PillBugStandingOnly[] objList = null;
    private static PillBugStandingOnly[] objListGame = null;
    private static PillBugStandingOnly[] objListEditor = null;
    private static float attackTargetRange = 64f;
    private static float longTurnCheck = 700f;
    /// <summary>
    /// Slot of the movie-state button in the editor info box. InfoBoxUpdateExtra reads that slot,
    /// and InfoBoxEditValueExtra matches it as the function number.
    /// </summary>
    public const int EDITOR_MOVIE_STATE = 8;
    public float playSpeed = 0.5f;
    /// <summary>
    /// Label for the single extra editor value. Index 0 serves both saving and the info box.
    /// </summary>
    private static string[] editorNames = new string[] { "Movie State" };
    /// <summary>
    /// Editor value stored in level files from version 66 on.
    /// </summary>
    private int movieState = 0;

    /// <summary>
    /// Uses the generic pillbug class type, a 30-unit half hit box (so hitWidthSquared is 900), and
    /// the near ground layer.
    /// </summary>
    public PillBugStandingOnly()
    {
        classType = PigGameObj.CLASS_PILLBUG;
        soundMaxDist = 1000.0f;
        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 30.0F;
        hitHeightHalf = 30.0f;
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
        flySpeed = 0.4f;
        layerType = PigGameObj.LAYER_TYPE.GROUND_NEAR;
    }


    /// <summary>
    /// Resets subStateTimer on every call, even when the sub-state is unchanged. Seeking picks the
    /// closest player as targetPlayer and sets the drive speed 0.4. Attacking sets 0.6 and restarts
    /// canAttackTimer. Any other value only records the state.
    /// </summary>
    public void SetSubState(int newState)
    {
        subStateTimer = 0f;
        subState = newState;
        switch (subState)
        {
            case SUB_STATE_SEEKING:
                targetPlayer = MidGame.ClosestCurrentPlayer(pos);
                flySpeed = driveSpeed;
                break;
            case SUB_STATE_ATTACKING:
                flySpeed = attackSpeed;
                canAttackTimer.reset();
                break;
        }
    }

    /// <summary>
    /// Runs entry work only on a real change. It then recomputes aimAngle from aimDir after every
    /// change, so the angle follows the direction the attack cases set.
    /// </summary>
    public override void SetState(int newState)
    {
        if (currentState != newState)
        {
            base.SetState(newState);
            switch (currentState)
            {
                case STATE_PLAYER_HIT:
                    // Volume is computed from the camera distance, but the sound plays only while
                    // the bug is on screen.
                    float volume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
                    if (OnScreen())
                    {
                        PigGameObj.PlaySound(MidGame.DRILLER_HIT1_SOUND, volume);
                    }

                    vel.@set(.0f);
                    // Coin flip, true about half the time, rerolled on each hit.
                    takesNextTurn = CalnoLioBase.Rand.NextDouble() > 0.5;
                    lookForTurnTimer.reset(longTurnCheck);
                    SetSubState(SUB_STATE_SEEKING);
                    canAttackTimer.reset();
                    break;
                case STATE_WALL_HIT_WAIT:
                    float volume2 = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
                    if (OnScreen())
                    {
                        PigGameObj.PlaySound(MidGame.DRILLER_HIT1_SOUND, volume2);
                    }
                    vel.@set(.0f);
                    takesNextTurn = CalnoLioBase.Rand.NextDouble() > 0.5;
                    lookForTurnTimer.reset(longTurnCheck);
                    SetSubState(SUB_STATE_SEEKING);
                    break;
                // Facing right uses a positive scale. The left case mirrors the sprite by negating
                // only the x scale.
                case PigGameObj.S_PILLBUG_ATTACK_RIGHT:
                    currSpeed = .0f;
                    vel.@set(.0f);
                    aimDir.@set(1f, 0f);
                    Scale(defaultScale);
                    break;
                case PigGameObj.S_PILLBUG_ATTACK_LEFT:
                    currSpeed = .0f;
                    vel.@set(.0f);
                    aimDir.@set(-1f, 0f);
                    Scale(.0f - defaultScale, defaultScale);
                    break;
                case PigGameObj.S_PILLBUG_ATTACK_MOVIE_RIGHT:
                    // Rand.Next(20) gives 0 to 19, so the countdown runs 3 to 22 beats.
                    stateChangeInt = CalnoLioBase.Rand.Next(20) + 3;
                    // Keeps the current mirroring: a left-facing bug gets x scale -2, otherwise
                    // both axes become 2.
                    if (scale.x < 0)
                    {
                        Scale(0f - movieScale, movieScale);
                    }
                    else
                    {
                        Scale(movieScale);
                    }
                    PlayAnim(ANIMS_STANDING_MOVIE, playSpeed);
                    RandomizeAnimFrame();
                    // A random start below 500 makes the wait state's 1000 timeout land at
                    // different moments for each bug.
                    currentStateTime = 500.0f * (float)CalnoLioBase.Rand.NextDouble();
                    break;
                case PigGameObj.S_PILLBUG_ATTACK_MOVIE_WAIT:
                    // Roughly one bug in five plays a cheer sound on entering the wait.
                    if (CalnoLioBase.Rand.NextDouble() < 0.2f)
                    {
                        PigGameObj.PlaySoundRand(MidGame.BUG_CHEER_SOUND1, 8);
                    }
                    stateChangeInt = CalnoLioBase.Rand.Next(20) + 3;
                    if (scale.x < 0)
                    {
                        Scale(0f - movieScale, movieScale);
                    }
                    else
                    {
                        Scale(movieScale);
                    }
                    // Index 3 is ANIMS_CHEERING.
                    PlayAnim(3, playSpeed);
                    RandomizeAnimFrame();
                    currentStateTime = 500.0f * (float)CalnoLioBase.Rand.NextDouble();
                    break;
            }
            aimAngle = MathHelp.VectorToAng(aimDir);
        }
    }

    /// <summary>
    /// Pools are created once, but every call marks all 200 objects deleted. Afterwards objList
    /// points at the editor pool.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/playeranims.png");
        }
        if (objListGame == null)
        {
            objListGame = new PillBugStandingOnly[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new PillBugStandingOnly();
                objListGame[i].LoadContent();
            }
            objListEditor = new PillBugStandingOnly[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new PillBugStandingOnly();
                objListEditor[i].LoadContent();
            }
        }
        objList = objListGame;
        for (int j = 0; j < objList.Length; j++)
        {
            objList[j].SetDeleted();
        }
        objList = objListEditor;
        for (int j = 0; j < objList.Length; j++)
        {
            objList[j].SetDeleted();
        }
    }

    /// <summary>
    /// Builds nine animations. Running has 4 frames at twice the base frame time, so it plays at
    /// half speed. Cheering starts at pixel (448, 448). The pick axe, shovel and scrubbing poses
    /// sit 64 pixels apart on row y 1024 (x 288, 352, 416). The janitor poses are at (736, 608) and
    /// (800, 608).
    /// </summary>
    public override void LoadContent()
    {
        int cellSize = 32;
        int animIndex = 0;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(16 * cellSize, 11 * cellSize), 2, animTimePerFrame);
        animIndex = 1;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(16 * cellSize, 12 * cellSize), 2, animTimePerFrame);
        animIndex = 2;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(16 * cellSize, 13 * cellSize), 4, animTimePerFrame * 2.0f);
        animIndex = 3;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(7 * 64, 7 * 64), 2, animTimePerFrame);
        //pick axe state:
        int frameX = 288;
        int frameY = 16 * 64;
        animIndex = 4;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(frameX, frameY), 2, animTimePerFrame);
        frameX += 64;
        animIndex = 5;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(frameX, frameY), 2, animTimePerFrame);
        frameX += 64;
        animIndex = 6;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(frameX, frameY), 2, animTimePerFrame);
        //jani state:
        frameX = 11 * 64 + 32;
        frameY = 9 * 64 + 32;
        animIndex = 7;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(frameX, frameY), 2, animTimePerFrame);
        frameX += 64;
        animIndex = 8;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(frameX, frameY), 2, animTimePerFrame);

        pos.x = 600.0f;
        pos.y = 600.0f;
        Scale(defaultScale);
        origin.@set(0.5f);
    }

    /// <summary>
    /// Picks the editor or game pool by editorActive. Returns the first deleted object the current
    /// level registers with a non-negative result, or null when none qualifies.
    /// </summary>
    public static PillBugStandingOnly LaunchObj(Vec2 newSpawnPos)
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
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
            {
                objList[i].Launch(newSpawnPos);
                return objList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Level-file variant that always uses the game pool. It reads the saved data, including
    /// movieState, before launching at the loaded position.
    /// </summary>
    public static PillBugStandingOnly LaunchObj(StringReader scanner, bool verbose)
    {
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
            {
                objList[i].LoadLevelData(scanner, verbose);
                objList[i].Launch(objList[i].pos);
                return objList[i];
            }
        }

        return null;
    }

    private void PickStartDirection()
    {
    }

    /// <summary>
    /// Resets targeting, timers and hit history so a recycled object starts fresh. The shown
    /// animation comes from loadAnimIndex rather than a fixed index.
    /// </summary>
    public void Launch(Vec2 newPos)
    {
        specialAttribute = PigGameObj.SA_PILLBUG_IDLE;
        Spawn();
        partType = -1;
        pos.@set(newPos);
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        stuckInsideSameCount = 0;
        hadPlayerCollision = false;
        lastPosHit.@set(999999f);
        lastNormalHit.@set(0f);
        hitChanceSeekNewTarget = 0;
        playerIsTarget = false;
        // Ready immediately, while the player-acquired and turn timers start a full period.
        canAttackTimer.readyUp();
        playerAcquiredTimer.reset();
        lookForTurnTimer.reset(longTurnCheck);
        lookForTurnTimer.reset();
        takesNextTurn = false;
        lastHitPillBug = null;
        stateChangeInt = 0;
        CollOn(true);
        vel.@set(0.0f);
        aimDir.@set(1f, 0f);
        kh.@set(pos);
        lastSpawnPos.@set(pos);
        oldVel.@set(vel);
        PlayAnim(loadAnimIndex, playSpeed);
        if (!PigGameBase.editorActive)
        {
            // Puts the seek target one unit to the right of the bug, so a first SeekNewTarget(lt)
            // pushes the target about 500 units to the left.
            lt.@set(pos.x + 1f, pos.y);
            SetState(STATE_INIT);
            angle = 0f;
        }
    }

    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    public override bool EatenByPig(Player newEaterPlayer)
    {
        return false;
    }

    public override bool DamageHit(DamageInfo damageInfo)
    {
        return false;
    }

    public override void PlayerTestAll(Player[] playerList, int playerListCurr)
    {
    }

    private bool TestSideMove(float dirX, float dirY)
    {
        return true;
    }

    /// <summary>
    /// Picks a new target lt away from lastTarget. It takes the unit direction from lastTarget to
    /// the bug, scales it to 500, adds a RandVector2Max vector built with 300, and adds pos. For
    /// example, a bug at (100, 0) with last target (0, 0) gets (600, 0) plus the random part. If
    /// the bug sits exactly on lastTarget nothing changes, including playerIsTarget. Callers pass
    /// lt itself, which works because the direction is computed before lt is overwritten.
    /// </summary>
    private void SeekNewTarget(Vec2 lastTarget)
    {
        scrapVec1.@set(pos);
        scrapVec1.subtract(lastTarget);
        if (!scrapVec1.isZero())
        {
            scrapVec1.normalize();
            float seekNewDist = 300f;
            scrapVec1.multiply(seekNewDist + 200f);
            MathHelp.RandVector2Max(lt, CalnoLioBase.Rand, seekNewDist);
            lt.add(scrapVec1);
            lt.add(pos);
            playerIsTarget = false;
        }
    }

    private void CheckHitPosAndSeekNewTarget(Vec2 thisHitPos)
    {
    }

    public override void OtherPillbugHit(PillBugBase otherPillbug)
    {
    }

    /// <summary>
    /// When sparkTimer allows, starts a shower 32 units from the centre on the side facing hitObj,
    /// aimed away from it, then restarts the timer. A hitObj at the same position produces nothing.
    /// </summary>
    private void SparkHit(PigGameObj hitObj)
    {
        if (sparkTimer.isReady())
        {
            scrapVec1.@set(pos);
            scrapVec1.subtract(hitObj.pos);
            if (!scrapVec1.isZero())
            {
                scrapVec1.normalize();
                scrapVec2.@set(scrapVec1);
                scrapVec1.multiply(0f - sparkRadius);
                scrapVec1.add(pos);
                SparksShower(scrapVec2, scrapVec1);
                sparkTimer.reset();
            }
        }
    }

    public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
    {
    }

    /// <summary>
    /// Only the idle-up, idle-down and both attack states react; any other state ignores the wall
    /// hit.
    /// </summary>
    private void WallHitStateCheck()
    {
        if (currentState == PigGameObj.S_PILLBUG_ATTACK_RIGHT || currentState == PigGameObj.S_PILLBUG_ATTACK_LEFT || currentState == STATE_IDLE_UP || currentState == STATE_IDLE_DOWN)
        {
            SetState(STATE_WALL_HIT_WAIT);
        }
    }

    public override void HitWallBounce(CollHit collHit)
    {
    }

    /// <summary>
    /// Damages the player through the player's own OutsideDamage and returns false.
    /// </summary>
    public override bool HitPlayerCheck(Player player)
    {
        player.OutsideDamage();
        return false;
    }

    public override void SetDeleted()
    {
        base.SetDeleted();
        SetState(STATE_DELETED);
    }

    private void CheckToAttack()
    {
    }

    private bool AimAtTargetPickState()
    {
        return false;
    }

    private bool CheckToTurnTests()
    {
        return false;
    }

    /// <summary>
    /// Timers and subStateTimer advance every frame. Movement needs gameplay running, while the
    /// state switch runs whenever the editor is off.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        float stepAdjSpeed = frameTime.GetStep() * lm;
        float curFrameSec = MidGame.staticMidGame.menuFrameTime.GetStep();
        if (!PigGameBase.editorActive)
        {
            base.Update(frameTime);
        }
        if (PigGameBase.staticGame.LevelGameplayRunning())
        {
            currentStateTime = (currentStateTime + stepAdjSpeed);
            // Each frame adds both the scaled game step and the menu frame-time step to
            // currentStateTime.
            currentStateTime = (currentStateTime + curFrameSec);
            // A frame with a wall hit keeps the stuck count and clears the flag for the next
            // frame. A frame without one resets the count.
            if (!hadWallCollision)
            {
                stuckInsideSameCount = 0;
            }
            else
            {
                hadWallCollision = false;
            }
            hadPlayerCollision = false;
            // The fallback position and velocity are recorded only while the bug is not stuck.
            if (stuckInsideSameCount == 0)
            {
                kh.@set(pos);
                oldVel.@set(vel);
            }
            // Moves by velocity times the scaled step. Both attack states zero vel on entry, so in
            // those states the bug stays put unless vel is set elsewhere.
            pos.add(stepAdjSpeed * vel.x, stepAdjSpeed * vel.y);

        }
        sparkTimer.update(stepAdjSpeed);
        subStateTimer += stepAdjSpeed;
        targetTestTimer.update(stepAdjSpeed);
        canAttackTimer.update(stepAdjSpeed);
        playerAcquiredTimer.update(stepAdjSpeed);
        pillbugHitTimer.update(stepAdjSpeed);

        if (!PigGameBase.editorActive)
        {
            if (subState == SUB_STATE_INIT)
            {
                SetSubState(SUB_STATE_SEEKING);
            }

            switch (currentState)
            {
                case STATE_INIT:
                    if (MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MOVIE)
                    {
                        SetState(PigGameObj.S_PILLBUG_ATTACK_MOVIE_RIGHT);
                    }
                    else
                    {
                        SetState(STATE_IDLE);
                    }
                    break;
                case STATE_IDLE:
                    if (currentAnim.AnimIndex() == 0)
                    {
                        PickStartDirection();
                    }
                    break;
                case PigGameObj.S_PILLBUG_ATTACK_MOVIE_RIGHT:
                    // Counts down only on frames where the movie beat reads 250. After
                    // stateChangeInt such frames the bug switches to cheering.
                    if (MenuCharTalkBasic.pillbugsMovieState == 250)
                    {
                        stateChangeInt--;
                        if (stateChangeInt <= 0)
                        {
                            SetState(PigGameObj.S_PILLBUG_ATTACK_MOVIE_WAIT);
                        }
                    }
                    break;
                case PigGameObj.S_PILLBUG_ATTACK_MOVIE_WAIT:
                    // Beat 249 counts down back to standing. On any other beat, the bug returns to
                    // standing once currentStateTime passes 1000.
                    if (MenuCharTalkBasic.pillbugsMovieState == 249)
                    {
                        stateChangeInt--;
                        if (stateChangeInt <= 0)
                        {
                            SetState(PigGameObj.S_PILLBUG_ATTACK_MOVIE_RIGHT);
                        }
                    }
                    else if (currentStateTime > 1000f)
                    {
                        SetState(PigGameObj.S_PILLBUG_ATTACK_MOVIE_RIGHT);
                    }
                    break;
                case STATE_IDLE_UP:
                case STATE_IDLE_DOWN:
                case PigGameObj.S_PILLBUG_ATTACK_LEFT:
                case PigGameObj.S_PILLBUG_ATTACK_RIGHT:
                    // With no target, or a target at or left of the bug, the bug faces left.
                    if (targetPlayer != null && targetPlayer.getTargetingPos().x > pos.x)
                    {
                        if (currentState != PigGameObj.S_PILLBUG_ATTACK_RIGHT)
                        {
                            SetState(PigGameObj.S_PILLBUG_ATTACK_RIGHT);
                        }
                    }
                    else if (currentState != PigGameObj.S_PILLBUG_ATTACK_LEFT)
                    {
                        SetState(PigGameObj.S_PILLBUG_ATTACK_LEFT);
                    }
                    WatchBounds();
                    break;
                case STATE_PLAYER_HIT:
                    // AimAtTargetPickState returns false, so once the hit time passes, the bug
                    // picks a new target away from lt on every frame in this state.
                    if (currentStateTime > playerHitTime && !AimAtTargetPickState())
                    {
                        SeekNewTarget(lt);
                    }
                    WatchBounds();
                    break;
                case PigGameObj.S_PILLBUG_IDLE_START_UP_SMALL:
                    if (currentStateTime > startUpTime && !AimAtTargetPickState())
                    {
                        SeekNewTarget(lt);
                    }
                    WatchBounds();
                    break;
                case STATE_WALL_HIT_WAIT:
                    // && binds tighter than ||, so a broken block shortens the wait to 100;
                    // otherwise the wait is 1000.
                    if ((brokeBlock && currentStateTime > brokeBlockWaitTime || currentStateTime > startUpTime) && !AimAtTargetPickState())
                    {
                        SeekNewTarget(lt);
                    }
                    WatchBounds();
                    break;
            }
            // Caps the speed at suckInSpeedMax and rescales vel to that length, keeping its
            // direction.
            if (currSpeed > suckInSpeedMax)
            {
                currSpeed = suckInSpeedMax;
                vel.normalize();
                vel.multiply(currSpeed);
            }
        }
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }

    /// <summary>
    /// Clears the shared FxInfoPack first, so every setting must be written before
    /// LaunchGroupSpread reads the pack. Sparks start at startPos with launchAngleRange 60 around
    /// aimVec's angle in degrees, keep the bug's x scale, and live 1000 time units.
    /// </summary>
    public override void SparksShower(Vec2 aimVec, Vec2 startPos)
    {
        sparkVec.@set(aimVec);
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.@set(startPos);
        FxInfoPack.staticPack.speedAdd = 0.8f;
        FxInfoPack.staticPack.speedMin = 0.05f;
        FxInfoPack.staticPack.launchAngleRange = 60f;
        FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(sparkVec));
        FxInfoPack.staticPack.launchAngleIsVel = true;
        FxInfoPack.staticPack.newIdleAnimIndex = 12;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.randomizeFrame = false;
        FxInfoPack.staticPack.startScale = scale.x;
        FxInfoPack.staticPack.spinSpeedAdd = 0f;
        FxInfoPack.staticPack.spinSpeedMin = 0f;
        FxInfoPack.staticPack.endScale = scale.x;
        FxInfoPack.staticPack.lifetime = 1000f;
        FxChunksGeneral.LaunchGroupSpread(6);
    }

    /// <summary>
    /// Clamps the frame number before drawing, as Draw does.
    /// </summary>
    public override void DrawShadow()
    {
        currentAnim.ClampFrameNum();
        DrawSpriteAnimCameraShadow(currentAnim, 0, pillbugWalkingShadowOfs, cellWidth, cellHeight);
    }

    /// <summary>
    /// drawComplete makes repeated calls draw nothing until the flag is cleared.
    /// </summary>
    public override void Draw()
    {
        if (!drawComplete)
        {
            currentAnim.ClampFrameNum();
            DrawSpriteAnimCamera(currentAnim, 0, cellWidth, cellHeight);
            drawComplete = true;
        }
    }

    /// <summary>
    /// Appends the base data, then the label through SaveVerbose, then movieState. LoadLevelData
    /// must read them back in this same order.
    /// </summary>
    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int curI = 0;
        saveStr = base.SaveEditorData(saveStr, verbose);
        saveStr = SaveVerbose(saveStr, editorNames[curI], verbose);
        saveStr = EditObj.saveValue(saveStr, movieState);
        curI++;
        return saveStr;
    }

    /// <summary>
    /// Files older than version 66 have no movie-state entry, so the read is skipped and movieState
    /// keeps its current value.
    /// </summary>
    public override void LoadLevelData(StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 66)
        {
            LoadVerbose(scanner, verbose);
            movieState = LoadInt(scanner);
        }
    }

    /// <summary>
    /// Adds one integer input labelled with editorNames[0] at infoIndex and advances infoIndex for
    /// any later extras.
    /// </summary>
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int curI = 0;
        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[curI], infoIndex);
        curI++;
        infoIndex++;
        return infoButtons;
    }

    /// <summary>
    /// Reads slot EDITOR_MOVIE_STATE (8) and casts it to EditorButtonInput, so the movie-state
    /// button must sit at that slot.
    /// </summary>
    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_MOVIE_STATE], movieState);
    }

    /// <summary>
    /// Only function number 8 is handled; other numbers change nothing here.
    /// </summary>
    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case EDITOR_MOVIE_STATE:
                movieState = inputButton.GetInt();
                break;
        }
    }

    /// <summary>
    /// src must be a PillBugStandingOnly; any other type makes the cast throw InvalidCastException.
    /// </summary>
    public override void Copy(PigGameObj src)
    {
        base.Copy(src);
        PillBugStandingOnly srcC = (PillBugStandingOnly)src;
        movieState = srcC.movieState;
    }
}
