/// <summary>
/// A stationary pill-bug enemy that waits, turns to face the nearest player, and throws pies at
/// that player while they stay in range and in line of sight. Instances come from two fixed pools
/// of 50, one for the game and one for the editor, built by StaticLoad; LaunchObj takes the first
/// deleted slot the current level accepts, and Launch resets it. Update runs a timed state machine:
/// a start-up delay, then idle, a rearing attack that fires through FireShot, and a cooldown, plus
/// stunned, traumatized and cleaning reactions that DamageHit and BallHit start. A player who comes
/// close with line of sight, or rams it while boosting, replaces it with a PillBugOnFoot and
/// deletes it. The three editor fields are saved, loaded, edited and copied in one fixed order.
/// </summary>
public sealed class PillBugPieThrower : PillBugBase
{
    /// <summary>
    /// Indices into anims; ANIMS_MAX sizes both the anims and spriteAnimShared arrays, so a new
    /// animation needs a new index below it.
    /// </summary>
    private const int ANIMS_IDLE = 0;
    private const int ANIMS_THROWING = 1;
    private const int ANIMS_REARING = 2;
    private const int ANIMS_STUNNED = 3;
    private const int ANIMS_TRAUMATIZED = 4;
    private const int ANIMS_CLEANING = 5;
    private const int ANIMS_BARFING = 6;
    private const int ANIMS_MAX = 7;
    /// <summary>
    /// State codes specific to this class, used alongside the inherited states such as STATE_IDLE
    /// and STATE_STUNNED.
    /// </summary>
    private const int STATE_ATTACK = 15;
    private const int STATE_COOLDOWN = 16;

    private static SpriteSheet spriteSheet = null;
    private static SpriteAnimShared[] spriteAnimShared = null;

    /// <summary>
    /// Durations are in the same millisecond units as currentStateTime, which Update advances by
    /// the scaled timestep.
    /// </summary>
    private static float playerHitTime = 1000f;
    private static float stunnedTime = 5000f;
    /// <summary>
    /// Update uses this twice: the attack rears for twice this value (1000 ms) before throwing,
    /// then the cooldown lasts this value (500 ms).
    /// </summary>
    private static float throwAndCooldownTimer = 500f;
    /// <summary>
    /// Converts attackRadius from blocks to world units, so the default radius of 5 becomes 5 * 64
    /// = 320.
    /// </summary>
    private static float blockSizeDouble = 64f;
    private static float stunnedFxYOfs = 20f;
    /// <summary>
    /// Update flips the sign of the x scale around this value so the sprite faces the target.
    /// </summary>
    private static float defaultScale = PillBugOnFoot.defaultScale;

    private DelayTimer stunnedFxTimer = new DelayTimer(300f);
    private DelayTimer stunnedFxTimer2 = new DelayTimer(400f);
    /// <summary>
    /// Gates DamageHit: a new stun is accepted only while this is ready. It is reset when a stun
    /// takes effect, advances only during STATE_STUNNED, and is forced ready on entering idle.
    /// </summary>
    private DelayTimer stunResetTimer = new DelayTimer(1000f);
    /// <summary>
    /// Paces DrawBarfBits during cleaning; Update advances it on every gameplay frame in any state.
    /// </summary>
    private DelayTimer barfTimer = new DelayTimer(120f);
    /// <summary>
    /// Its delay is overwritten from pieRethrowSec each time the bug enters idle, so the 1000 ms
    /// given here does not decide the throw interval.
    /// </summary>
    private DelayTimer nextShotTimer = new DelayTimer(1000f);

    public const int objMax = 50;
    /// <summary>
    /// Points at whichever pool the last LaunchObj or StaticLoad call selected; it is shared by all
    /// instances.
    /// </summary>
    private static PillBugPieThrower[] objList;
    private static PillBugPieThrower[] objListGame;
    private static PillBugPieThrower[] objListEditor;

    /// <summary>
    /// Measured in blocks and clamped to 2..20 when edited; multiplied by blockSizeDouble wherever
    /// a distance is needed.
    /// </summary>
    private float attackRadius = 5f; // editor editable
    /// <summary>
    /// Seconds between attack checks while idle; the editor enforces a minimum of 0.5.
    /// </summary>
    private float pieRethrowSec = 2f; // editor editable
    /// <summary>
    /// Seconds spent in STATE_START_UP after launch before the first idle; the editor keeps it at
    /// zero or above.
    /// </summary>
    private float startOffsetSec = 1f; // editor editable
    /// <summary>
    /// Degrees, set by CheckToAttack from the bug-to-player vector and read by FireShot.
    /// </summary>
    private float aimAngle;
    public PigGameObj targetObj;

    /// <summary>
    /// Button indices these three fields occupy in the info box; InfoBoxUpdateExtra reads the
    /// buttons at these indices and InfoBoxEditValueExtra receives them as function numbers, so
    /// they must match the slots InfoBoxPopulateExtra fills.
    /// </summary>
    public const int EDITOR_ATTACK_RADIUS = 8;
    public const int EDITOR_RETHROW_SECONDS = 9;
    public const int EDITOR_OFS_TIME = 10;

    /// <summary>
    /// Labels in the order the fields are saved, loaded and shown; SaveEditorData and
    /// InfoBoxPopulateExtra step through them by index.
    /// </summary>
    private static string[] editorNames = {"Attack Radius", "Pie Rethrow Seconds", "Start Offset Seconds"};

    public float playSpeed = 1f;


    /// <summary>
    /// Sets fixed 32-pixel cells and a 16-unit half hit size; the anims array is only allocated
    /// here and LoadContent fills it.
    /// </summary>
    public PillBugPieThrower()
    {
        classType = 81;

        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

        cellWidth = 32;
        cellHeight = 32;

        hitWidthHalf = 16f;
        hitHeightHalf = 16f;

        worldType = 7;
        collIgnoreFlags = 0;
        // Derived from the half width: 16 * 16 = 256.
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
    }

    /// <summary>
    /// Acts only on a real state change, except that STATE_STUNNED is always re-entered so repeated
    /// stuns can replay their effects. The base call runs first, so the switch sees the new
    /// currentState while oldCurrentState keeps the previous one.
    /// </summary>
    public override void SetState(int newState)
    {
        int oldCurrentState = currentState;
        if (currentState != newState || newState == STATE_STUNNED)
        {
            base.SetState(newState);
            switch (currentState)
            {
                case STATE_START_UP:
                    PlayAnim(ANIMS_IDLE, playSpeed);
                    break;

                case STATE_ATTACK:
                    PlayAnim(ANIMS_REARING, playSpeed);
                    break;

                case STATE_IDLE:
                    // Refreshing the target here keeps the facing logic in Update pointed at the
                    // closest player.
                    targetPlayer = MidGame.ClosestCurrentPlayer(pos);
                    // Ready on idle so the next qualifying hit can stun at once.
                    stunResetTimer.readyUp();

                    PlayAnim(ANIMS_IDLE, playSpeed);
                    // The delay is converted to milliseconds, e.g. 2 seconds becomes 2000, and the
                    // reset starts a full interval before the first attack check.
                    nextShotTimer.Delay(pieRethrowSec * 1000f);
                    nextShotTimer.reset();
                    break;

                case STATE_STUNNED:
                    // Effects replay and the reset timer restarts only when the timer has run out
                    // or the previous state differs from 209; otherwise re-entering the stun goes
                    // no further than base.SetState.
                    if (stunResetTimer.isReady() || oldCurrentState != 209)
                    {
                        stunResetTimer.reset();
                        PlayAnim(ANIMS_STUNNED, playSpeed);

                        FlashEffects(pos);
                        // scrapVec1 is shared scratch, so it is set again before each shower: two
                        // showers along +x, then one in a random direction.
                        PigGameObj.scrapVec1.set(1f, 0f);
                        SparksShower(PigGameObj.scrapVec1, pos);
                        PigGameObj.scrapVec1.set(1f, 0f);
                        SparksShower(PigGameObj.scrapVec1, pos);
                        MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 1f);
                        SparksShower(PigGameObj.scrapVec1, pos);
                        if (OnScreen())
                        {
                            PigGameObj.PlaySoundRand(MidGame.ASTEROID_HIT1_SOUND, 2);
                        }
                    }
                    break;

                case STATE_PLAYER_HIT:
                    PlayAnim(ANIMS_IDLE, playSpeed);
                    if (OnScreen())
                        PigGameObj.PlaySound(MidGame.DRILLER_HIT1_SOUND, 1f);
                    vel.set(0.0f);
                    break;

                case STATE_COOLDOWN:
                    PlayAnim(ANIMS_THROWING, playSpeed);
                    break;

                case STATE_IDLE_DOWN:
                    PlayAnim(ANIMS_IDLE, playSpeed);
                    vel.set(0.0f);
                    break;

                case STATE_TRAUMATIZED:
                    PigGameObj.PlaySound(MidGame.BUG_SOBBING1_SOUND, 2f);
                    PlayAnim(ANIMS_TRAUMATIZED, playSpeed);
                    break;

                case STATE_CLEANING:
                    // Draws a value in 0..100; above 15 (about 85% of the time) it plays the
                    // cleaning animation, otherwise the barfing one.
                    if (100f * (float)CalnoLioBase.Rand.NextDouble() > 15f)
                    {
                        PigGameObj.PlaySound(MidGame.BUG_SPITTING1_SOUND, 2f);
                        PlayAnim(ANIMS_CLEANING, playSpeed);
                    }
                    else
                    {
                        PigGameObj.PlaySound(MidGame.BUG_BARFING1_SOUND, 2f);
                        PlayAnim(ANIMS_BARFING, playSpeed);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Loads the sprite sheet before building the pools, because LoadContent passes spriteSheet
    /// into every animation. The pools are built only once, but every call marks all 100 instances
    /// deleted so every slot is free again. objList is left pointing at the editor pool.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/playeranims.png");
        }

        if (objListGame == null)
        {
            objListGame = new PillBugPieThrower[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new PillBugPieThrower();
                objListGame[i].LoadContent();
            }

            objListEditor = new PillBugPieThrower[objMax];
            for (int k = 0; k < objListEditor.Length; k++)
            {
                objListEditor[k] = new PillBugPieThrower();
                objListEditor[k].LoadContent();
            }
        }

        objList = objListGame;
        for (int j = 0; j < objList.Length; j++)
        {
            objList[j].SetDeleted();
        }

        objList = objListEditor;
        for (int n = 0; n < objList.Length; n++)
        {
            objList[n].SetDeleted();
        }
    }

    /// <summary>
    /// Each animation reads frames from the shared sheet, starting at a pixel corner given as
    /// column and row times the 32-pixel cell, with the given frame count; idle, for example,
    /// starts at (512, 352) and has 2 frames.
    /// </summary>
    public override void LoadContent()
    {
        int cellSize = 32;
        int idx = ANIMS_IDLE;
        cellWidth = cellSize;
        cellHeight = cellSize;
        anims[idx] = new SpriteAnim(
            spriteAnimShared[idx],
            idx,
            true,
            spriteSheet,
            cellWidth, cellHeight,
            0,
            new Point(16 * cellSize, 11 * cellSize),
            2, animTimePerFrame
        );

        idx = ANIMS_REARING;
        anims[idx] = new SpriteAnim(
            spriteAnimShared[idx],
            idx,
            true,
            spriteSheet,
            cellWidth, cellHeight,
            0,
            new Point(22 * cellSize, 12 * cellSize),
            1, animTimePerFrame
        );

        idx = ANIMS_THROWING;
        anims[idx] = new SpriteAnim(
            spriteAnimShared[idx],
            idx,
            true,
            spriteSheet,
            cellWidth, cellHeight,
            0,
            new Point(19 * cellSize, 11 * cellSize),
            1, animTimePerFrame
        );

        idx = ANIMS_STUNNED;
        anims[idx] = new SpriteAnim(
            spriteAnimShared[idx],
            idx,
            true,
            spriteSheet,
            cellWidth, cellHeight,
            0,
            new Point(26 * cellSize, 11 * cellSize),
            2, animTimePerFrame
        );

        idx = ANIMS_TRAUMATIZED;
        anims[idx] = new SpriteAnim(
            spriteAnimShared[idx],
            idx,
            true,
            spriteSheet,
            cellWidth, cellHeight,
            0,
            new Point(23 * cellSize, 12 * cellSize),
            2, animTimePerFrame
        );

        idx = ANIMS_CLEANING;
        anims[idx] = new SpriteAnim(
            spriteAnimShared[idx],
            idx,
            true,
            spriteSheet,
            cellWidth, cellHeight,
            0,
            new Point(25 * cellSize, 12 * cellSize),
            4, animTimePerFrame
        );

        idx = ANIMS_BARFING;
        anims[idx] = new SpriteAnim(
            spriteAnimShared[idx],
            idx,
            true,
            spriteSheet,
            cellWidth, cellHeight,
            0,
            new Point(27 * cellSize, 13 * cellSize),
            3, animTimePerFrame
        );

        cellWidth = cellSize;
        cellHeight = cellSize;
        // Placeholder position; Launch sets the real one.
        pos.x = 600f;
        pos.y = 600f;
        Scale(defaultScale);
        // Centers the sprite on pos, which matches the collision rect that is built around pos.
        origin.set(0.5f);
    }

    /// <summary>
    /// Picks the pool from the editor flag, then returns the first slot that is deleted and that
    /// the level accepts (GetNewPillBugObj &gt;= 0), or null if none qualifies. Because of the
    /// &amp;&amp;, the level is asked only about deleted slots.
    /// </summary>
    public static PillBugPieThrower LaunchObj(Vec2 newSpawnPos)
    {
        if (PigGameBase.editorActive)
        {
            objList = objListEditor;
        }
        else
        {
            objList = objListGame;
        }

        for (int i = 0; i < PillBugPieThrower.objList.Length; i++)
        {
            if (PillBugPieThrower.objList[i].Deleted() &&
                MidGame.CurrentLevel().GetNewPillBugObj(PillBugPieThrower.objList[i]) >= 0)
            {
                PillBugPieThrower.objList[i].Launch(newSpawnPos);
                return PillBugPieThrower.objList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Always uses the game pool. Level data is read into the slot before Launch, so the position
    /// loaded from the file becomes the spawn position.
    /// </summary>
    public static PillBugPieThrower LaunchObj
    (
        System.IO.StringReader scanner,
        bool verbose
    )
    {
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() &&
                MidGame.CurrentLevel().GetNewPillBugObj(PillBugPieThrower.objList[i]) >= 0)
            {
                objList[i].LoadLevelData(scanner, verbose);
                objList[i].Launch(objList[i].pos);
                return objList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Brings a pooled instance back to life: it spawns, resets collision and motion, records the
    /// spawn point in kh and lastSpawnPos, and ends in STATE_START_UP, which Update holds for
    /// startOffsetSec.
    /// </summary>
    public void Launch(Vec2 newPos)
    {
        specialAttribute = 24;
        Spawn();
        partType = -1;
        pos.set(newPos);
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        stuckInsideSameCount = 0;
        hadPlayerCollision = false;
        lastHitPillBug = null;
        CollOn(true);
        vel.set(0f);
        kh.set(pos);
        lastSpawnPos.set(pos);
        oldVel.set(vel);
        aimAngle = 0f;
        angle = 0f;
        SetState(STATE_START_UP);
    }

    /// <summary>
    /// Clears decor from a 3x3 grid of 64-unit cells centered on the bug. The start offset is (3 -
    /// 1) * 0.5 * 64 = 64, so points are sampled at offsets of -64, 0 and +64 on each axis.
    /// </summary>
    public override void FinalLevelPrep()
    {
        base.FinalLevelPrep();
        float cellSize = (float)64;
        int gridCount = 3;
        PigGameObj.scrapVec1.set(pos);
        PigGameObj.scrapVec1.subtract(((float)gridCount - 1) * 0.5f * cellSize, ((float)gridCount - 1) * 0.5f * cellSize);
        float x = PigGameObj.scrapVec1.x;
        for (int i = 0; i < gridCount; i++)
        {
            // Each row restarts at the leftmost x, then moves down one cell after its three
            // samples.
            PigGameObj.scrapVec1.x = x;
            for (int j = 0; j < gridCount; j++)
            {
                // The start and end are the same point, so this tests a single spot instead of a
                // line.
                PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitDecor(
                    PigGameObj.scrapVec1,
                    PigGameObj.scrapVec1,
                    72, 69
                );
                if (pigGameObj != null && !pigGameObj.Deleted())
                {
                    pigGameObj.SetDeleted();
                }
                PigGameObj.scrapVec1.add(cellSize, 0f);
            }
            PigGameObj.scrapVec1.add(0f, cellSize);
        }
    }

    /// <summary>
    /// Cannot be eaten; always reports false.
    /// </summary>
    public override bool EatenByPig(Player newEaterPlayer)
    {
        return false;
    }

    /// <summary>
    /// Stuns only for positive damage that has flag 122 and only while stunResetTimer is ready;
    /// returns true when the stun took effect.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo)
    {
        if (damageInfo.damageAmount > 0 && damageInfo.HasDamage(122) && stunResetTimer.isReady())
        {
            SetState(STATE_STUNNED);
            return true;
        }

        return false;
    }

    /// <summary>
    /// For each live, collidable player, it first checks the inner scare distance, then the outer
    /// laugh distance, using squared distances to avoid a square root; either one with line of
    /// sight (or while onTopWall) replaces the bug with a PillBugOnFoot. It then pushes overlapping
    /// players away.
    /// </summary>
    public override void PlayerTestAll(Player[] playerList, int playerListCurr)
    {
        for (int i = 0; i < playerListCurr; i++)
        {
            Player player = playerList[i];
            if (player != null &&
                player.CollOn() &&
                CanCheckPlayerColl(player) &&
                !player.Deleted())
            {
                CollHelp.finalCollHit.Reset();
                PigGameObj.pushVec.set(0f);
                normalVec.set(0f);
                int hitCount = 0;
                bool hitFront = false;

                PigGameObj.scrapVec1.set(pos);
                PigGameObj.scrapVec1.subtract(player.getTargetingPos());
                float targetDistSq = PigGameObj.scrapVec1.length2();
                if (targetDistSq < player.getScareDistAddSquared())
                {
                    if (testLOS(player.getTargetingPos()) || onTopWall)
                    {
                        PillBugOnFoot pillBugOnFoot = PillBugOnFoot.LaunchObj(pos);
                        if (pillBugOnFoot != null)
                            pillBugOnFoot.ScareMe(player);
                        SetDeleted();
                        // Returning stops the loop, so players later in the list are not tested
                        // against a deleted bug.
                        return;
                    }
                }
                else if (targetDistSq < player.getLaughDistAddSquared())
                {
                    if (testLOS(player.getTargetingPos()) || onTopWall)
                    {
                        PillBugOnFoot pillBugOnFoot = PillBugOnFoot.LaunchObj(pos);
                        if (pillBugOnFoot != null)
                            pillBugOnFoot.LaughMe(player, player.dancingPillbugs);
                        SetDeleted();
                        return;
                    }
                }

                PigGameObj.scrapVec1.set(pos);
                PigGameObj.scrapVec1.subtract(player.pos);
                // Circle overlap test: for example, bug at (100, 0) and player at (80, 0) with
                // half widths of 16 each gives hitDist 32 > 20, so there is a hit; the direction
                // (1, 0) scaled by 32 is added to normalVec.
                float hitDist = hitWidthHalf + player.hitWidthHalf;
                // The isZero check skips players at exactly the same position, where normalize has
                // no direction.
                if (PigGameObj.scrapVec1.length() < hitDist && !PigGameObj.scrapVec1.isZero())
                {
                    PigGameObj.scrapVec1.normalize();
                    PigGameObj.scrapVec1.multiply(hitDist);
                    normalVec.add(PigGameObj.scrapVec1);
                    // pushVec collects the contact point on the circle around the player, at
                    // hitDist from the player toward the bug.
                    PigGameObj.scrapVec1.add(player.pos);
                    hitCount++;
                    PigGameObj.pushVec.add(PigGameObj.scrapVec1);
                }

                if (hitCount > 0)
                {
                    // Averages over the hits; with a single player per pass hitCount is at most 1.
                    PigGameObj.pushVec.multiply(1f / hitCount);
                    normalVec.multiply(1f / hitCount);
                    if (!normalVec.isZero())
                    {
                        normalVec.normalize();
                        // Negating turns the direction from pointing player-to-bug into pointing
                        // bug-to-player, with a random magnitude between wallHitSpeedBounce and
                        // twice that value; in the example above the player is pushed toward -x.
                        normalVec.multiply(
                            -(wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() *
                                wallHitSpeedBounce)
                        );
                        DamageInfo.staticDamage.Clear();
                        DamageInfo.staticDamage.instigator = this;
                        DamageInfo.staticDamage.attackDir.set(normalVec);
                        DamageInfo.staticDamage.damageAmount = 1;
                        DamageInfo.staticDamage.damageType = 4;
                        // hitFront is never set true here, so the player is always pushed away and
                        // never damaged by touching a waiting thrower.
                        if (!(hitFront && currentState == STATE_IDLE && player.DamageHit(DamageInfo.staticDamage)))
                        {
                            player.AddExternalVelocity(normalVec);
                        }

                        // A boosting player at stage 1 or more knocks the bug out as a spat
                        // PillBugOnFoot; a weaker boost sends damage type 2 through DamageHit,
                        // which stuns only if that damage passes its checks.
                        if (!hitFront && player.IsBoostingAttack())
                        {
                            if (player.boostStage >= 1)
                            {
                                PillBugOnFoot pillBugOnFoot = PillBugOnFoot.LaunchObj(pos);
                                if (pillBugOnFoot != null)
                                    pillBugOnFoot.SpitMe(player, true, 0);
                                SetDeleted();
                                return;
                            }
                            else
                            {
                                DamageInfo.staticDamage.Clear();
                                DamageInfo.staticDamage.instigator = player;
                                DamageInfo.staticDamage.damager = player;
                                DamageInfo.staticDamage.attackDir.set(player.mainVel);
                                DamageInfo.staticDamage.attackPos.set(player.pos);
                                DamageInfo.staticDamage.damageAmount = 1;
                                DamageInfo.staticDamage.damageType = 2;
                                DamageHit(DamageInfo.staticDamage);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Calls OutsideDamage on the player and always reports false.
    /// </summary>
    public override bool HitPlayerCheck(Player player)
    {
        player.OutsideDamage();
        return false;
    }

    /// <summary>
    /// Only a Ballerina in its spinning state turns this bug into a spat PillBugOnFoot.
    /// </summary>
    public override void OtherPillbugHit(PillBugBase otherPillbug)
    {
        if (otherPillbug is PillBugBallerina && otherPillbug.currentState == PillBugBallerina.STATE_SPINNING)
        {
            PillBugOnFoot pillBugOnFoot = PillBugOnFoot.LaunchObj(pos);
            if (pillBugOnFoot != null)
                pillBugOnFoot.SpitMe(otherPillbug, true, 0);
            SetDeleted();
        }
    }

    /// <summary>
    /// Clears the target, runs the base deletion, then moves to STATE_DELETED, so a pooled slot
    /// keeps no player reference.
    /// </summary>
    public override void SetDeleted()
    {
        targetObj = null;
        base.SetDeleted();
        SetState(STATE_DELETED);
    }

    /// <summary>
    /// A ball with specialAttribute 1 traumatizes the bug unless it is already traumatized or
    /// cleaning.
    /// </summary>
    public override void BallHit(BallObj otherBallObj)
    {
        base.BallHit(otherBallObj);
        if (otherBallObj.specialAttribute == 1 &&
            currentState != STATE_TRAUMATIZED &&
            currentState != STATE_CLEANING &&
            currentState != STATE_TRAUMATIZED)
        {
            SetState(STATE_TRAUMATIZED);
        }
    }

    /// <summary>
    /// Throws only when OnScreen with a 1024 margin passes. The unit direction comes from aimAngle
    /// and the pie starts 64 units out along it; at aimAngle 0 the direction is (1, 0) and the
    /// start point is pos + (64, 0).
    /// </summary>
    private void FireShot(float timestep)
    {
        if (!PigGameObj.OnScreen(pos, 1024f))
        {
            return;
        }

        PigGameObj.scrapVec1.set(1f, 0f);
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(aimAngle));

        PigGameObj.scrapVec2.set(64f, 0f);
        MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(aimAngle));
        PigGameObj.scrapVec2.add(pos);

        PieBall pieBall = PieBall.LaunchObj(
            PigGameObj.scrapVec2.x,
            PigGameObj.scrapVec2.y,
            0f,
            PigGameObj.scrapVec1.x,
            PigGameObj.scrapVec1.y,
            true,
            16,
            null);
        // The sound and the targeting happen only when the pie pool returned an object.
        if (pieBall != null)
        {
            PigGameObj.PlaySoundRand(MidGame.PIE_THROW_SOUND1, 2);
            pieBall.LaunchByPillbug((Player)targetObj);
        }
    }

    public override void Update(FrameTime frameTime)
    {
        // The frame step is scaled by lm; in the editor, base.Update and the state machine are
        // skipped, but the collision rect below is still rebuilt so a dragged bug keeps matching
        // collision.
        float timestep = frameTime.GetStep() * lm;
        if (!PigGameBase.editorActive)
        {
            base.Update(frameTime);
        }
        if (!PigGameBase.editorActive && PigGameBase.staticGame.LevelGameplayRunning())
        {
            currentStateTime += timestep;
            barfTimer.update(timestep);
            switch (currentState)
            {
                default:
                    if (currentState == STATE_START_UP)
                    {
                        // startOffsetSec is converted to milliseconds, e.g. the default 1 s
                        // becomes 1000.
                        if (currentStateTime >= startOffsetSec * 1000f)
                        {
                            SetState(STATE_IDLE);
                        }
                    }
                    break;

                case STATE_ATTACK:
                    // With the defaults, one cycle is 2000 ms idle, 1000 ms rearing and 500 ms
                    // cooldown, so a player who stays in range gets a pie about every 3.5 s.
                    if (currentStateTime >= throwAndCooldownTimer * 2f)
                    {
                        FireShot(timestep);
                        SetState(STATE_COOLDOWN);
                    }
                    break;

                case STATE_COOLDOWN:
                    if (currentStateTime >= throwAndCooldownTimer)
                    {
                        SetState(STATE_IDLE);
                    }
                    break;

                case STATE_IDLE:
                    // The bug faces +x when the target is to its right; otherwise a negative x
                    // scale mirrors it.
                    if (targetPlayer.getTargetingPos().x > pos.x)
                    {
                        Scale(defaultScale, defaultScale);
                    }
                    else
                    {
                        Scale(-defaultScale, defaultScale);
                    }

                    nextShotTimer.update(timestep);
                    // A failed CheckToAttack still resets the timer, so the next check waits
                    // another full rethrow interval.
                    if (nextShotTimer.isReady())
                    {
                        nextShotTimer.reset();
                        if (CheckToAttack())
                        {
                            SetState(STATE_ATTACK);
                        }
                    }
                    break;

                case STATE_PLAYER_HIT:
                    if (currentStateTime > playerHitTime)
                    {
                        SetState(STATE_IDLE);
                    }
                    WatchBounds();
                    break;

                case STATE_STUNNED:
                    stunResetTimer.update(timestep);
                    // Stun effects run for the first stunnedTime - 1000 = 4000 ms, and the bug
                    // returns to idle after 5000 ms.
                    if (currentStateTime < stunnedTime - 1000f)
                    {
                        UpdateStunned(timestep);
                    }
                    if (currentStateTime > stunnedTime)
                    {
                        SetState(STATE_IDLE);
                    }
                    WatchBounds();
                    break;

                case STATE_TRAUMATIZED:
                    if (currentStateTime > traumaWaitTime)
                    {
                        SetState(STATE_CLEANING);
                    }
                    break;

                case STATE_CLEANING:
                    // After half of cleaningWaitTime it draws barf on the floor each frame; after
                    // the full time SetClean ends cleaning.
                    if (currentStateTime > cleaningWaitTime)
                    {
                        SetClean();
                    }
                    else if (currentStateTime * 2f > cleaningWaitTime)
                    {
                        DrawBarfFloor(pos, scale, angle);
                    }

                    if (barfTimer.isReady())
                    {
                        DrawBarfBits();
                        barfTimer.reset();
                    }
                    break;
            }
        }

        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }

    /// <summary>
    /// Retargets the closest player and attacks only if that player is inside attackRadius * 64
    /// (320 for the default of 5) and in line of sight. On success it stores the target and the aim
    /// angle in degrees for FireShot.
    /// </summary>
    public bool CheckToAttack()
    {
        targetPlayer = MidGame.ClosestCurrentPlayer(pos);
        float dist = Vec2.distance(targetPlayer.getTargetingPos(), pos);
        if (dist < attackRadius * blockSizeDouble && testLOS(targetPlayer.getTargetingPos()))
        {
            targetObj = targetPlayer;

            PigGameObj.scrapVec1.set(targetPlayer.getTargetingPos());
            PigGameObj.scrapVec1.subtract(pos);
            aimAngle = MathHelp.toDegrees(
                MathHelp.VectorToAng(PigGameObj.scrapVec1)
            );

            return true;
        }

        return false;
    }

    /// <summary>
    /// Two independent timers, at 300 ms and 400 ms, each emit an effect group from a point
    /// stunnedFxYOfs above the bug. FxInfoPack.staticPack is shared, so it is cleared and fully set
    /// again before each launch.
    /// </summary>
    protected override void UpdateStunned(float timestep)
    {
        stunnedFxTimer.update(timestep);
        if (stunnedFxTimer.isReady())
        {
            stunnedFxTimer.reset();
            FxInfoPack.staticPack.Clear();
            PigGameObj.scrapVec1.set(pos);
            PigGameObj.scrapVec1.y -= stunnedFxYOfs;
            FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
            FxInfoPack.staticPack.spawnRangeX = 20f;
            FxInfoPack.staticPack.spawnRangeY = 5f;
            FxInfoPack.staticPack.speedAdd = 0.03f;
            FxInfoPack.staticPack.speedMin = 0.05f;
            FxInfoPack.staticPack.launchAngleRange = 50f;
            FxInfoPack.staticPack.velLaunchAngle = 270f;
            FxInfoPack.staticPack.newIdleAnimIndex = 29;
            FxInfoPack.staticPack.newLoopingAnim = true;
            FxInfoPack.staticPack.lifetime = 2000f;
            FxInfoPack.staticPack.startScale = 2f;
            FxInfoPack.staticPack.endScale = 3f;
            FxChunksGeneral.LaunchGroupSpread(1);
        }

        stunnedFxTimer2.update(timestep);
        if (stunnedFxTimer2.isReady())
        {
            stunnedFxTimer2.reset();
            FxInfoPack.staticPack.Clear();
            PigGameObj.scrapVec1.set(pos);
            PigGameObj.scrapVec1.y -= stunnedFxYOfs;
            FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
            FxInfoPack.staticPack.spawnRangeX = 20f;
            FxInfoPack.staticPack.spawnRangeY = 5f;
            FxInfoPack.staticPack.speedAdd = 0.01f;
            FxInfoPack.staticPack.speedMin = 0.01f;
            FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
            FxInfoPack.staticPack.spinSpeedMin = 0.2f;
            FxInfoPack.staticPack.launchAngleRange = 360f;
            FxInfoPack.staticPack.velLaunchAngle = 0f;
            FxInfoPack.staticPack.newIdleAnimIndex = 30;
            FxInfoPack.staticPack.newLoopingAnim = true;
            FxInfoPack.staticPack.lifetime = 1000f;
            FxInfoPack.staticPack.startScale = 1f;
            FxInfoPack.staticPack.endScale = 2f;
            FxChunksGeneral.LaunchGroupSpread(2);
        }
    }

    public override void Draw()
    {
        base.Draw();
    }

    /// <summary>
    /// Empty override, so this enemy draws no shadow.
    /// </summary>
    public override void DrawShadow()
    {
    }

    public override void EditorDraw()
    {
        base.EditorDraw();
        // Shows the attack range in world units, matching the distance CheckToAttack tests.
        PigGameBase.debugDraw.DrawCircle(pos, attackRadius * blockSizeDouble, 1f, 0f, 1f);
    }

    /// <summary>
    /// Appends the base data, then each label (when verbose) and value in editorNames order;
    /// LoadLevelData reads them back in the same order, so both must change together.
    /// </summary>
    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int editor_idx = 0;

        saveStr = base.SaveEditorData(saveStr, verbose);

        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editor_idx], verbose);
        saveStr = EditObj.saveValue(saveStr, attackRadius);
        editor_idx++;

        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editor_idx], verbose);
        saveStr = EditObj.saveValue(saveStr, pieRethrowSec);
        editor_idx++;

        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editor_idx], verbose);
        saveStr = EditObj.saveValue(saveStr, startOffsetSec);
        editor_idx++;

        return saveStr;
    }

    /// <summary>
    /// LoadVerbose consumes a label when verbose, keeping the reader aligned with the values
    /// SaveEditorData wrote.
    /// </summary>
    public override void LoadLevelData
    (
        System.IO.StringReader scanner,
        bool verbose
    )
    {
        base.LoadLevelData(scanner, verbose);

        PigGameObj.LoadVerbose(scanner, verbose);
        attackRadius = PigGameObj.LoadFloat(scanner);

        PigGameObj.LoadVerbose(scanner, verbose);
        pieRethrowSec = PigGameObj.LoadFloat(scanner);

        PigGameObj.LoadVerbose(scanner, verbose);
        startOffsetSec = PigGameObj.LoadFloat(scanner);
    }

    /// <summary>
    /// Adds three float inputs starting at the shared infoIndex and advances it past each one, so
    /// later entries land after these.
    /// </summary>
    public override EditorButtonBase[] InfoBoxPopulateExtra
    (
        EditorButtonBase[] infoButtons,
        MenuBase pmenu
    )
    {
        int editor_idx = 0;

        infoButtons[PigGameObj.infoIndex] =
            PigGameObj.InternalInfoBoxPopulateFloat(
                infoButtons[PigGameObj.infoIndex],
                pmenu,
                editorNames[editor_idx],
                PigGameObj.infoIndex
            );
        editor_idx++;
        PigGameObj.infoIndex++;

        infoButtons[PigGameObj.infoIndex] =
            PigGameObj.InternalInfoBoxPopulateFloat(
                infoButtons[PigGameObj.infoIndex],
                pmenu,
                editorNames[editor_idx],
                PigGameObj.infoIndex
            );
        editor_idx++;
        PigGameObj.infoIndex++;

        infoButtons[PigGameObj.infoIndex] =
            PigGameObj.InternalInfoBoxPopulateFloat(
                infoButtons[PigGameObj.infoIndex],
                pmenu,
                editorNames[editor_idx],
                PigGameObj.infoIndex
            );
        editor_idx++;
        PigGameObj.infoIndex++;

        return infoButtons;
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        PigGameObj.UpdateEditorBox(
            (EditorButtonInput)infoButtons[EDITOR_ATTACK_RADIUS],
            attackRadius
        );
        PigGameObj.UpdateEditorBox(
            (EditorButtonInput)infoButtons[EDITOR_RETHROW_SECONDS],
            pieRethrowSec
        );
        PigGameObj.UpdateEditorBox(
            (EditorButtonInput)infoButtons[EDITOR_OFS_TIME],
            startOffsetSec
        );
    }

    public override void InfoBoxEditValueExtra
    (
        int functionNumber,
        EditorButtonInput inputButton,
        PigGameObj gameplayRefObj
    )
    {
        // Out-of-range input is clamped and updateInfoButton is raised so the box shows the
        // clamped value, e.g. an attack radius of 25 becomes 20.
        switch (functionNumber)
        {
            case EDITOR_ATTACK_RADIUS:
                attackRadius = inputButton.GetFloat();
                if (attackRadius < 2f)
                {
                    attackRadius = 2f;
                    PigGameObj.updateInfoButton = true;
                    return;
                }
                if (attackRadius > 20f)
                {
                    attackRadius = 20f;
                    PigGameObj.updateInfoButton = true;
                    return;
                }
                break;

            case EDITOR_RETHROW_SECONDS:
                pieRethrowSec = inputButton.GetFloat();
                if (pieRethrowSec < 0.5)
                {
                    pieRethrowSec = 0.5f;
                    PigGameObj.updateInfoButton = true;
                    return;
                }
                break;

            case EDITOR_OFS_TIME:
                startOffsetSec = inputButton.GetFloat();
                if (startOffsetSec < 0f)
                {
                    startOffsetSec = 0f;
                    PigGameObj.updateInfoButton = true;
                }
                break;

            default:
                return;
        }
    }

    /// <summary>
    /// Copies only the three editor fields after the base copy; src is cast directly, so it must be
    /// a PillBugPieThrower.
    /// </summary>
    public override void Copy(PigGameObj src)
    {
        base.Copy(src);
        PillBugPieThrower pillBugPieThrower = (PillBugPieThrower)src;
        attackRadius = pillBugPieThrower.attackRadius;
        pieRethrowSec = pillBugPieThrower.pieRethrowSec;
        startOffsetSec = pillBugPieThrower.startOffsetSec;
    }
}
