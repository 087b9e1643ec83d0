//-----------------------------------------------------------------

public class PillBugBase : BallObj
{
    /// <summary>
    /// getFacingDir maps the sign of scale.x onto these two values, so a mirrored sprite (negative
    /// x scale) reads as left; when scale.x is exactly zero it returns -1, which matches neither
    /// constant.
    /// </summary>
    protected const int FACING_LEFT = 0;
    protected const int FACING_RIGHT = 1;

    /// <summary>
    /// Pill-bug state ids are plain ints stored in currentState by SetState, which also zeroes
    /// currentStateTime; every check in this class compares currentState against these values, so
    /// each must stay distinct from the others a bug can enter.
    /// </summary>
    public const int STATE_PLAYER_HIT = 201;
    public const int STATE_START_UP = 202;
    public const int STATE_IDLE_UP = 203;
    public const int STATE_IDLE_DOWN = 204;
    public const int STATE_IDLE_LEFT = 205;
    public const int STATE_IDLE_RIGHT = 206;
    public const int STATE_WALL_HIT_WAIT = 207;

    public const int STATE_STUNNED = 209;
    public const int STATE_ATTACK_WAIT = 210;
    public const int STATE_STARTING = 211;
    public const int STATE_ATTACK = 212;
    public const int STATE_INIT = 213;
    public const int STATE_ANGRY = 214;
    public const int STATE_DRINK = 215;
    public const int STATE_CATCH = 216;
    public const int STATE_DRUNK = 217;
    public const int STATE_ATTACK_PLAYER = 218;
    public const int STATE_CATCH_EMPTY = 219;
    public const int STATE_PRE_ATTACK = 220;
    public const int STATE_LAUGH = 221;
    public const int STATE_CLEANING = 222;
    public const int STATE_EAT = 223;
    public const int STATE_SPIT_PREP = 224;
    public const int STATE_SPIT = 225;
    public const int STATE_SPIT_WAIT = 226;
    public const int STATE_SPIT_CONVERT = 227;
    public const int STATE_KNOCKED_UP = 228;
    public const int STATE_SETUP_WAIT = 229;
    public const int STATE_TRAUMATIZED = 230;
    public const int STATE_LEDGE_TEETER = 231;
    public const int STATE_LEDGE_FALL = 232;
    public const int STATE_DARTED = 233;
    public const int STATE_IN_PIG_MOUTH = 234;
    public const int STATE_FLYING_FACE_FORWARD = 235;
    public const int STATE_FLYING_FACE_HIT = 236;
    public const int STATE_BARFING_BIG = 237;
    public const int STATE_ROCKET_BARF = 238;
    public const int STATE_SIT_CHEERING = 239;
    public const int STATE_FLOATING_IN_SPACE = 240;
    public const int STATE_ATTACK_STAGE_CHANGE_PRE = 241;
    public const int STATE_ATTACK_STAGE_CHANGE = 242;
    public const int STATE_DYING = 243;
    public const int STATE_IDLE_UP_RIGHT = 244;
    public const int STATE_IDLE_DOWN_RIGHT = 245;
    public const int STATE_IDLE_DOWN_LEFT = 246;
    public const int STATE_IDLE_UP_LEFT = 247;
    public const int STATE_SCARED = 248;
    public const int STATE_MOVIE = 249;
    public const int STATE_MOVIE_CHEERING = 250;
    public const int STATE_DELETED = 251;
    //walking directions are the idle facings (the debug readout names them so)
    public const int STATE_UP = STATE_IDLE_UP;
    /// <summary>
    /// These aliases share their values with the idle facings, so a C# switch on currentState
    /// cannot have both STATE_DOWN and STATE_IDLE_DOWN as case labels, because that would be a
    /// duplicate case value.
    /// </summary>
    public const int STATE_DOWN = STATE_IDLE_DOWN;
    public const int STATE_LEFT = STATE_IDLE_LEFT;
    public const int STATE_RIGHT = STATE_IDLE_RIGHT;
    //barf blob count of a bug spat out plainly (PillBugOnFoot.SpitMe)
    public const int TYPE_NORMAL = 0;
    //names some bugs use for the sheet, their editor object numbers and sprite set-up values
    protected static class PigConfigs
    {
        public const string PLAYER_IMAGENAME = "data/playeranims.png";
        public const int CLASS_TYPE_PILLBUG_JONES = 111;
        public const int CLASS_TYPE_PILLBUG_JOYSTICK = 189;
    }
    protected static class HitLayer
    {
        public const int HIT_TYPE_ENEMY = 0; //the frame padding every bug passes
        public const int ENEMY_HURTBOX_UNKILLABLE = 20; //the special attribute the bugs carry
    }

    /// <summary>
    /// The fire states sit outside the 201–251 block; BurnMe enters STATE_ON_FIRE, and LaughMe
    /// refuses to interrupt either fire state.
    /// </summary>
    public const int STATE_ON_FIRE = 319;
    public const int STATE_FIRE_STUN = 320;

    public const int DEFAULT_BOSS_HEALTH = 6;
    //number of damage points = 2
    public const int DEFAULT_BOSS_SUB_HEALTH = 2;
    //-----------------------------------------------------------------
    //constructor
    public PillBugBase() : base()
    {
        // BallHit and DamageWall send this damage type, so subclasses that change it change what
        // balls and blocks receive from this bug.
        attackDamageType = DamageInfo.FLAG_CRUSH;

        classFlags |= 256; //sometimes damage instigator is world, like spikes or being stuck in floor

        // With suctionBallMag at zero, UpdatePulling computes finalMod = ballPullMod * 0 = 0, and
        // the finalMod > 0 check then skips this bug wherever it is in the ball list.
        suctionBallMag = 0; //no suction

        // Field initializers run before the constructor body, so 0.25 replaces the 0.4 declared on
        // the field; in PlayerTestAll the bump then ranges from 0.25 to 0.5 (bounce plus a random
        // fraction of bounce).
        wallHitSpeedBounce = 0.25f;
        // With both set to 0.15, BallTest scales the throw by 0.15 + 0.15 * randNextFloat;
        // randNextFloat stays below 1, so the factor lies between 0.15 and just under 0.30.
        ballThrowSpeedBase = 0.15f;
        ballThrowSpeedAdd = 0.15f;

        // collHitFlags is the mask that OnTopWallTestAll passes to the level line test, so only
        // walls in these groups count as something to stand on.
        collHitFlags = CollisionInfo.GROUP_1 | CollisionInfo.GROUP_3 | CollisionInfo.GROUP_13;
        collFlags |= (CollisionInfo.GROUP_13); //can't be knocked around by wind

        playerCanJumpAgainOnMe = false;
        editorSinglePlacement = true;
        canJump = false;
    }
    //-----------------------------------------------------------------
    public Player GetTargetPlayer()
    {
        return targetPlayer;
    }
    //-----------------------------------------------------------------
    public void SetTargetPlayer(Player newPlayer)
    {
        targetPlayer = newPlayer;
    }
    //-----------------------------------------------------------------
    public override bool isPillBug()
    {
        return true;
    }
    //-----------------------------------------------------------------
    public override bool isBall()
    {
        return false;
    }
    //-----------------------------------------------------------------
    public override void SetState(int newState)
    {
        // Every state change turns collision back on, so a state that needs collision off has to
        // switch it off after calling SetState, not before.
        CollOn(true); //override any noCollisionState

        lastSpitterObj = null; //bug whenever SetState is higher up, the lastSpitterObj should be null 

        currentState = newState;
        // Zeroing currentStateTime makes every timed state count from its entry; BurnMe depends on
        // this when it restarts an ongoing burn without calling SetState.
        currentStateTime = 0;
    }
    //-----------------------------------------------------------------
    public static bool BurnableClassType(int passClassType)
    {
        // Pure lookup on a class number: true only for the five listed values and false for
        // everything else, including zero and negatives.
        return (passClassType == 82 ||
                passClassType == 94 ||
                passClassType == 110 ||
                passClassType == 59 ||
                passClassType == 174);
    }
    //-----------------------------------------------------------------
    public override void AddExternalVelocity(Vec2 newVel)
    {
        // Pushes accumulate in externalVel instead of vel, and UpdateExternalVelocity decays them,
        // so several bumps in one frame add together.
        externalVel.add(newVel);
    }
    //-----------------------------------------------------------------
    public virtual void BurnMe()
    {
        // A bug already on fire only restarts its fire clock; it does not go through SetState
        // again, so the collision reset and the clearing of lastSpitterObj are skipped for a
        // repeat burn.
        if (currentState == STATE_ON_FIRE)
        {
            currentStateTime = 0;
        }
        else
        {
            SetState(STATE_ON_FIRE);
        }
    }
    //-----------------------------------------------------------------
    protected override bool testLOS(Vec2 testPos)
    {
        // The level-wide squared-distance limit is raised for this one line test so a long sight
        // line is not cut short (4194304 is 2048 squared), and it is set to 65536 again straight
        // after the call.
        LevelObj.MAXCOLLISIONDISTANCESQUARED = 4194304;
        PigGameObj.lineStartPos.set(eyePos);
        PigGameObj.lineEndPos.set(testPos);

        // Only GROUP_1 walls block sight here; any object hit between eyePos (the bug's own
        // position) and the target means no line of sight.
        PigGameObj hitObj = MidGame.CurrentLevel().LineHitWallObjs4(
                                PigGameObj.lineStartPos, PigGameObj.lineEndPos,
                                CollisionInfo.GROUP_1, -1, -1, -1
                             );
        LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536;

        if (hitObj != null)
        {
            return false;
        }
        return true;
    }
    //-----------------------------------------------------------------
    //instead of making the gameplay not deterministic with random, use a little divvy bit of randomness
    public static float randNextFloat = 0;

    /// <summary>
    /// Spawn fills this with the player nearest the bug; SetTargetPlayer lets other code retarget
    /// it later.
    /// </summary>
    protected Player targetPlayer = null;

    /// <summary>
    /// Bosses skip the barf, scare and laugh reactions below (BarfedOn, ScareMe and LaughMe all
    /// check isBoss first).
    /// </summary>
    protected bool mIsBoss = false;
    //-----------------------------------------------------------------
    protected PillBugBase lastHitPillBug = null;
    /// <summary>
    /// Holds the result of the most recent DamageWall call, true when the block accepted the hit.
    /// </summary>
    protected bool brokeBlock = false;

    /// <summary>
    /// Spawn copies this into both axes of squishScale, and UpdateSquish rebuilds the sprite scale
    /// around that value.
    /// </summary>
    protected float defaultScaleX = 2.65f;

    protected static float playerHitTime = 1000;
    protected static float stunnedTime = 5000;
    protected float traumaWaitTime = 4000;
    protected float kickedWaitTime = 2500;
    protected float cleaningWaitTime = 4000;

    /// <summary>
    /// Set and cleared by OnTopWallTestAll and cleared by a successful DoWallFlyingHitDamage or
    /// SetDeleted; while true, CanSitDown refuses and DrawJumpingCheck forces a draw.
    /// </summary>
    protected bool onTopWall = false;

    protected DelayTimer mouthOpenTimer = new DelayTimer(60);
    /// <summary>
    /// Counts how often this bug has been barfed on; BarfedOn stops raising it at SICK_COUNT_MAX,
    /// and SetSickCountMax jumps straight to that cap.
    /// </summary>
    protected int sickCount = 0;
    protected DelayTimer sickTimer = new DelayTimer(60);
    protected int barfBlobCount = 0;
    protected float barfBlobAngle = 0;
    protected DelayTimer barfTimer = new DelayTimer(160);
    /// <summary>
    /// DrawBarfBits flips this after each burst, so successive bursts alternate between 0 and 180
    /// degrees.
    /// </summary>
    protected bool barfThrowRight = true;

    /// <summary>
    /// LaughMe stores its isDancing argument here just before entering STATE_LAUGH, for the laugh
    /// state to read.
    /// </summary>
    protected bool danceInstead = false;

    public static float testDist = 20 * 20; //how far until the pillbug checks for the player hurting him
    /// <summary>
    /// With testDist at 400 the squared value is 160000, which callers compare against squared
    /// distances to avoid a square root.
    /// </summary>
    public static float testDistSquared = testDist * testDist; //how far until the pillbug checks for the player hurting him

    public static float playerBumpDot = 0.7f;
    /// <summary>
    /// OnTopWallTestAll pins zHeight to this value on every call while the bug is standing on a
    /// wall.
    /// </summary>
    protected static float roofZHeightTopWall = 30;
    protected static int barfBlobMod = 5;
    protected static float shakeDist = 20;
    protected static float shakeDistExtra = 15;

    //-----------------------------------------------------------------
    public static void IncRandFloat()
    {
        randNextFloat += 0.1f;
        if (randNextFloat >= 1)
        {
            randNextFloat = 0;
        }
    }
    //-----------------------------------------------------------------
    protected DelayTimer dizzyBirdsTimer = new DelayTimer(300); //for dizzy birds
    /// <summary>
    /// Paced separately from dizzyBirdsTimer, so in UpdateStunned the stars (every 400) and the
    /// birds (every 300) come out at different rhythms.
    /// </summary>
    protected DelayTimer stunnedFxTimer = new DelayTimer(400);
    protected DelayTimer checkDisguiseTimer = new DelayTimer(5000);

    /// <summary>
    /// Scratch normal shared between PlayerTestAll and DamageWall; DamageWall uses whatever
    /// direction it last held, which is the last player bump unless a subclass sets it first.
    /// </summary>
    protected Vec2 normalVec = new Vec2(); //normal
    protected Vec2 sparkVec = new Vec2();
    protected Vec2 hitVec = new Vec2();
    //-----------------------------------------------------------------
    public override void SetDeleted()
    {
        // Resets the bug-to-bug reference and the wall-top flag before the base deletion, so a
        // pooled bug that is spawned again does not start on a wall.
        lastHitPillBug = null;
        onTopWall = false;

        base.SetDeleted();
    }
    //-----------------------------------------------------------------
    protected Vec2 externalVel = new Vec2(0, 0);
    /// <summary>
    /// Rate per time unit handed to MathHelp.Decel for each axis of externalVel in
    /// UpdateExternalVelocity.
    /// </summary>
    protected float externalVelDecel = 0.005f;
    //-----------------------------------------------------------------
    protected float wallHitSpeedBounce = 0.4f;

    /// <summary>
    /// ballThrowSpeedBase and ballThrowSpeedAdd set the base and random part of the throw speed in
    /// BallTest; the constructor halves both to 0.15.
    /// </summary>
    protected float ballThrowSpeedBase = 0.3f;
    protected float ballThrowSpeedAdd = 0.3f;
    //-----------------------------------------------------------------
    public bool damageOnTouch = true;
    //-----------------------------------------------------------------
    protected virtual bool CanSitDown()
    {
        // Sitting needs both the trouble and startled timers run down to zero or below and the bug
        // off any wall top; only then do the idle-family states below qualify.
        if (troubleTimer <= 0 && startledTimer <= 0 && !onTopWall)
        {
            if (currentState == PillBugBase.STATE_IDLE_RIGHT ||
                currentState == PillBugBase.STATE_IDLE_LEFT ||
                currentState == PillBugBase.STATE_IDLE_UP ||
                currentState == PillBugBase.STATE_IDLE_DOWN ||
                currentState == STATE_IDLE ||
                currentState == STATE_INIT
               )
            {
                return true;
            }
        }
        return false;
    }
    //-----------------------------------------------------------------
    protected Vec2 lastGroundPos = new Vec2(0);
    protected Vec2 lt = new Vec2(0); //position the bug is heading for
    protected Vec2 lw = new Vec2(0); //shake offset added while drawing
    protected DelayTimer lv = new DelayTimer(30); //picks a new shake offset when ready
    protected DelayTimer lq = new DelayTimer(200); //squish and barf bits while cleaning
    protected DelayTimer lo = new DelayTimer(100); //flames while burning, smoke after
    protected DelayTimer ls = new DelayTimer(400); //stars while stunned
    protected float lu = 0.002f; //deceleration of the walking speed
    /// <summary>
    /// zHeight reads and writes jumpPosZ directly; it is zero on the ground, and SpitBarfBlob uses
    /// that to tell a grounded spit from an airborne one.
    /// </summary>
    protected float zHeight { get { return jumpPosZ; } set { jumpPosZ = value; } }
    protected Vec2 eyePos { get { return pos; } }
    /// <summary>
    /// Bit 14 (16384 is 1 &lt;&lt; 14) of classFlags; BallTest checks it together with the other
    /// ball's GROUP_14 ignore flag.
    /// </summary>
    protected const int CLASS_FLAG_ADE_BOTTLE = 16384;
    //-----------------------------------------------------------------
    protected DelayTimer barfBlobTimer = new DelayTimer(60);
    /// <summary>
    /// Base scale magnitudes that the squish oscillates around; UpdateSquish adds squishX and
    /// squishY to these and applies the sign of the current scale.
    /// </summary>
    protected Vec2 squishScale = new Vec2();
    //-----------------------------------------------------------------
    protected void SetStartledTimer()
    {
        //reset it to BASE_WANDER_TIME when a new path is made
        startledTimer = randNextFloat * startledTimeAdd + startledTimeMin;
        // Advances the shared step after use so the next timer draws a different value; for
        // example, randNextFloat 0.4 gives 0.4 * 5000 + 5000 = 7000, and the range runs from 5000
        // to about 9500.
        IncRandFloat();
    }
    //-----------------------------------------------------------------
    protected float troubleTimer = 0;
    /// <summary>
    /// Where the most recent accepted trouble report came from; GetTroubleReport only overwrites it
    /// when no trouble timer is running.
    /// </summary>
    private Vec2 troublePos = new Vec2(0);

    protected static float troubleTimeAdd = 2000;
    protected static float troubleTimeMin = 250;
    /// <summary>
    /// troubleSendDistSquared is 193 * 193 = 37249, so a report reaches bugs whose squared distance
    /// from the sender is below that.
    /// </summary>
    protected static float troubleSendDist = 193;
    protected static float troubleSendDistSquared = troubleSendDist * troubleSendDist;
    //-----------------------------------------------------------------
    protected void GetTroubleReport(Vec2 newTroublePos)
    {
        // Compares squared distances, so no square root is taken; bugs at 193 units or farther
        // ignore the report.
        if (pos.distanceSquared(newTroublePos) < troubleSendDistSquared)
        {
            // Only a calm idle bug (CanSitDown) or one sitting and cheering reacts; busy, startled
            // or wall-top bugs drop the report.
            if (CanSitDown() || currentState == PillBugBase.STATE_SIT_CHEERING)
            {
                // A running trouble timer is not extended, so repeated reports inside the window
                // do not keep a bug troubled forever.
                if (troubleTimer <= 0)
                {
                    // Example: randNextFloat 0.5 gives 0.5 * 2000 + 250 = 1250; once it is
                    // positive, CanSitDown fails for this bug until it runs out.
                    troubleTimer = randNextFloat * troubleTimeAdd + troubleTimeMin;
                    IncRandFloat();
                    troublePos.set(newTroublePos);

                    // Also sets the startled timer, which draws the next step of randNextFloat, so
                    // the two timers get different fractions.
                    SetStartledTimer();
                }
            }
        }
    }
    //-----------------------------------------------------------------
    protected void SendTroubleReport()
    {
        //every pillbug who's active receives the trouble report
        SetStartledTimer();

        // If the sender is in pillBugList it gets its own report at distance 0, but
        // SetStartledTimer has just made its startledTimer positive, so CanSitDown fails and only
        // a sitting-cheering sender would start a trouble timer for itself.
        PillBugBase curPillbug = null;

        // Walks only the first pillBugListCurr slots; each entry is cast to PillBugBase to reach
        // GetTroubleReport.
        for (int i = 0; i < currentLevel.pillBugListCurr; i++)
        {
            curPillbug = (PillBugBase)currentLevel.pillBugList[i];
            // Null slots, bugs with collision off and deleted bugs are skipped.
            if (curPillbug != null && curPillbug.CollOn() && !curPillbug.Deleted())
            {
                curPillbug.GetTroubleReport(pos);
            }
        }
    }
    //-----------------------------------------------------------------
    protected float squishSpeedXStart = 0;
    /// <summary>
    /// squishX is the offset added to squishScale.x, squishSpeedX its rate and squishAccX its
    /// constant pull back toward zero; a zero squishSpeedXStart means no X squish is running.
    /// </summary>
    protected float squishX = 0;
    protected float squishSpeedX = 0;
    protected float squishAccX = 0;

    protected float squishSpeedYStart = 0;
    protected float squishY = 0;
    protected float squishSpeedY = 0;
    protected float squishAccY = 0;

    /// <summary>
    /// Multiplies the frame step for the X squish only; the Y squish has its own multiplier,
    /// squishTimeModY.
    /// </summary>
    protected float squishTimeMod = 1;
    //-----------------------------------------------------------------
    protected float squishTimeModY = 1;
    //-----------------------------------------------------------------
    public void StartSquishInX(float newSize, float newSpeed)
    {
        // The size is scaled by 0.05 into a starting speed, and the acceleration is -0.02 times
        // that speed, so the squish always returns to zero after about 2 * 0.05n / 0.001n = 100
        // scaled time units, whatever the size. For size 1 it peaks at about 0.05 * 50 - 0.5 *
        // 0.001 * 2500 = 1.25.
        float speedMax = 0.05f;
        newSize = speedMax * newSize;

        squishX = 0;
        squishAccX = -0.02f * newSize;
        // A size of zero leaves squishSpeedXStart at zero, which UpdateSquish treats as no squish;
        // a negative size squeezes inward first and is ended by the mirrored check.
        squishSpeedXStart = newSize;
        squishSpeedX = squishSpeedXStart;
        // newSpeed divides the duration: at 2 the 100-unit cycle takes 50 units of frame time.
        squishTimeMod = newSpeed;
    }
    //-----------------------------------------------------------------
    public void StartSquishInY(float newSize, float newSpeed)
    {
        // Same scheme as StartSquishInX but for the Y axis, with its own time multiplier, so both
        // axes can run together at different rates.
        float speedMax = 0.05f;
        newSize = speedMax * newSize;

        squishY = 0;
        squishAccY = -0.02f * newSize;
        squishSpeedYStart = newSize;
        squishSpeedY = squishSpeedYStart;
        squishTimeModY = newSpeed;
    }
    //-----------------------------------------------------------------
    protected void UpdateSquish(FrameTime frameTime)
    {
        // Integrates velocity before position each step, so the curve only approximates the exact
        // parabola and may stop slightly past zero.
        float timestep = frameTime.GetStep() * squishTimeMod;

        // A nonzero starting speed marks the X squish as active.
        if (squishSpeedXStart != 0)
        {
            bool squishDone = false;

            squishSpeedX += squishAccX * timestep;
            squishX += squishSpeedX * timestep;
            // The squish ends once speed and offset have both crossed back through zero in the
            // direction opposite the start: at or below zero for an outward squish, at or above
            // zero for an inward one.
            if (squishSpeedX <= 0 && squishX <= 0 && squishSpeedXStart >= 0)
            {
                squishDone = true;
            }
            else if (squishSpeedX >= 0 && squishX >= 0 && squishSpeedXStart <= 0)
            {
                squishDone = true;
            }
            if (squishDone)
            {
                squishX = 0;
                squishSpeedXStart = 0;

                // The sign of scale.x carries facing, so the magnitude is rebuilt from squishScale
                // and the old sign is put back.
                if (scale.x > 0)
                {
                    Scale(squishScale.x, squishScale.y);
                }
                else
                {
                    Scale(-squishScale.x, squishScale.y);
                }
                // Finishing X returns straight away, so any running Y squish skips its update for
                // this frame.
                return;
            }
            else
            {
                if (scale.x > 0)
                {
                    Scale(squishScale.x + squishX, squishScale.y);
                }
                else
                {
                    Scale(-squishScale.x - squishX, squishScale.y);
                }
            }
        }

        if (squishSpeedYStart != 0)
        {
            // Recomputed with the Y multiplier so the two axes can run at different speeds.
            timestep = frameTime.GetStep() * squishTimeModY;

            bool squishDone = false;
            squishSpeedY += squishAccY * timestep;
            squishY += squishSpeedY * timestep;
            if (squishSpeedY <= 0 && squishY <= 0 && squishSpeedYStart >= 0)
            {
                squishDone = true;
            }
            else if (squishSpeedY >= 0 && squishY >= 0 && squishSpeedYStart <= 0)
            {
                squishDone = true;
            }
            if (squishDone)
            {
                squishY = 0;
                squishSpeedYStart = 0;
                // On finish scale.y is set to the plain base value; the sign of scale.y is not
                // restored here, unlike in the running branch below.
                scale.y = squishScale.y;
                return;
            }
            else
            {
                // A negative scale.y (flipped vertically) gets the offset subtracted so the
                // magnitude still grows with squishY.
                if (scale.y > 0)
                {
                    scale.y = squishScale.y + squishY;
                }
                else
                {
                    scale.y = squishScale.y - squishY;
                }
            }
        }
    }
    //-----------------------------------------------------------------
    protected float startledTimer = 0;
    /// <summary>
    /// startledTimeAdd and startledTimeMin give SetStartledTimer its random part and floor.
    /// </summary>
    protected float startledTimeAdd = 5000;
    protected float startledTimeMin = 5000;
    //-----------------------------------------------------------------
    public static void UpdatePulling(
                      Vec2 pullPos,
                      float timestep,
                      float maxForceDist,
                      float offsetAngle,
                      float playerPullMod,
                      float ballPullMod
                     )
    {
        // Static helper that acts on every player and ball in the level around one point; a mod of
        // zero skips that whole group.
        Player[] playerList = MidGame.staticMidGame.playerList;
        if (playerPullMod != 0)
        {
            Player curPlayer = null;
            for (int i = 0; i < playerList.Length; i++)
            {
                curPlayer = playerList[i];
                // Only grounded players (jumpPosZ exactly 0) that have collision on and are not
                // deleted are pulled.
                if (curPlayer != null && curPlayer.CollOn() && curPlayer.jumpPosZ == 0 &&
                    !curPlayer.Deleted()
                   )
                {
                    // Zeroed first because ApplySwirlForce writes the force into it; the force is
                    // scaled by playerPullMod and pushed onto the player only when the call
                    // returns true.
                    PigGameObj.scrapVec1.set(0);

                    if (GravityWell.ApplySwirlForce(pullPos, curPlayer.pos, PigGameObj.scrapVec1,
                                                    timestep, maxForceDist, offsetAngle)
                       )
                    {
                        PigGameObj.scrapVec1.multiply(playerPullMod);
                        curPlayer.AddExternalVelocity(PigGameObj.scrapVec1);
                    }
                }
            }
        }

        if (ballPullMod != 0)
        {
            BallObj curBallObj = null;
            // Players come from the full playerList array, skipping nulls, while balls come from
            // the first ballListCurr slots of the level list.
            for (int i = 0; i < MidGame.CurrentLevel().ballListCurr; i++)
            {
                curBallObj = MidGame.CurrentLevel().ballList[i];
                // A ball must be suckable, on the ground, have collision on and not be deleted.
                if (curBallObj != null && curBallObj.CollOn() && curBallObj.suckableBall && !curBallObj.isJumping()
                    && !curBallObj.Deleted()
                   )
                {
                    // Each ball's own suctionBallMag weights the pull; zero or negative results
                    // skip the ball, which excludes pill bugs because their constructor sets it to
                    // 0.
                    float finalMod = ballPullMod * curBallObj.suctionBallMag;
                    if (finalMod > 0)
                    {
                        // For balls the force goes straight into vel, scaled by finalMod *
                        // timestep, and the return value is not checked.
                        GravityWell.ApplySwirlForce(pullPos, curBallObj.pos, curBallObj.vel,
                                                        finalMod * timestep, maxForceDist, offsetAngle);
                    }
                }
            }
        }
    }
    //-----------------------------------------------------------------
    public override void BallHit(BallObj otherBallObj)
    {
        // DamageInfo.staticDamage is one object reused for all damage, so it is cleared first to
        // keep values from an earlier hit out of this one.
        DamageInfo.staticDamage.Clear();
        DamageInfo.staticDamage.instigator = this;

        DamageInfo.staticDamage.attackPos.set(pos);
        // The attack direction comes from the bug's facing angle, not its velocity.
        MathHelp.AngToVector(angle, PigGameObj.scrapVec1);

        DamageInfo.staticDamage.attackDir.set(PigGameObj.scrapVec1);

        DamageInfo.staticDamage.damageAmount = 1; //do minimal damage, since ball is hitting ball
        DamageInfo.staticDamage.damageType = attackDamageType;

        otherBallObj.DamageHit(DamageInfo.staticDamage);
    }
    //-----------------------------------------------------------------
    public override void AddToMovingList()
    {
    }
    //-----------------------------------------------------------------
    public virtual void BallTest(BallObj otherBallObj)
    {
        // A ball that ignores GROUP_14 passes through a bug flagged CLASS_FLAG_ADE_BOTTLE without
        // any contact.
        if ((otherBallObj.collIgnoreFlags & CollisionInfo.GROUP_14) != 0 &&
            (classFlags & CLASS_FLAG_ADE_BOTTLE) != 0
           )
        {
            return;
        }

        // Both sides need GROUP_3 in collFlags to collide at all.
        if ((collFlags & CollisionInfo.GROUP_3) == 0 ||
            (otherBallObj.collFlags & CollisionInfo.GROUP_3) == 0
           )
        {
            return;
        }

        // On a hit, the code below reads the contact position and normal from
        // CollHelp.resultCollHit.
        if (CollOn() && otherBallObj.CollOn() && CollHelp.CircleCircleHit(pos, hitWidthHalf,
                                                                          otherBallObj.pos,
                                                                          otherBallObj.hitWidthHalf, true
                                                                         )
           )
        {
            // Each side's consent is asked separately: the other ball's consent decides whether it
            // gets moved and whether it strikes back, and this bug's consent decides whether it
            // deals its hit.
            bool acceptsCollChanges = AcceptsCollisionChanges(otherBallObj);
            bool otherAcceptsCollChanges = otherBallObj.AcceptsCollisionChanges(this);

            PigGameObj.scrapVec1.set(otherBallObj.pos);
            PigGameObj.scrapVec2.set(otherBallObj.vel);

            if (otherAcceptsCollChanges)
            {
                // The other ball is placed at the contact point plus the normal, then (at the next
                // push) pushed out by its own radius along the normal, so it ends up clear of this
                // bug.
                otherBallObj.pos.set(CollHelp.resultCollHit.pos);
                otherBallObj.pos.add(CollHelp.resultCollHit.normal);
            }

            PigGameObj.pushVec.set(CollHelp.resultCollHit.normal);
            PigGameObj.pushVec.multiply(otherBallObj.hitWidthHalf);

            if (otherAcceptsCollChanges)
            {
                otherBallObj.pos.add(PigGameObj.pushVec);
            }

            //vel
            float percentPushed = 1.0f - 0.3f;

            // percentPushed is 0.7, so this bug hands 70% of its velocity to the other ball.
            PigGameObj.scrapVec1.set(vel);
            PigGameObj.scrapVec1.multiply(percentPushed);

            PigGameObj.scrapVec2.set(otherBallObj.vel);
            PigGameObj.scrapVec2.multiply(percentPushed);

            if (otherAcceptsCollChanges)
            {
                // The other ball's velocity is multiplied by -0.3 and then gets 70% of this bug's
                // velocity; for example, other (1,0) against a still bug becomes (-0.3,0).
                otherBallObj.vel.multiply(percentPushed - 1);
                otherBallObj.vel.add(PigGameObj.scrapVec1);

                PigGameObj.scrapVec1.set(otherBallObj.pos);
                PigGameObj.scrapVec1.subtract(pos);
                // When both centers coincide there is no direction to throw along, so the throw
                // and the hit-hard state are both skipped.
                if (!PigGameObj.scrapVec1.isZero())
                {
                    PigGameObj.scrapVec1.normalize();
                    PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);

                    // The throw is the unit direction from this bug to the ball plus 70% of the
                    // ball's old velocity, scaled by base plus random; with constructor values and
                    // randNextFloat 0.5 the factor is 0.15 + 0.075 = 0.225.
                    PigGameObj.scrapVec1.multiply(ballThrowSpeedAdd * randNextFloat + ballThrowSpeedBase);

                    // Rotates the throw clockwise by up to 45 degrees: randNextFloat 0 gives -π/4
                    // and 0.5 gives -π/8.
                    MathHelp.RotateVector(PigGameObj.scrapVec1, -((0.25f - 0.25f * randNextFloat) * 3.1415926535f));

                    otherBallObj.vel.add(PigGameObj.scrapVec1);

                    otherBallObj.SetStateHitHard();
                }
            }

            //deal damage
            if (acceptsCollChanges)
            {
                BallHit(otherBallObj);
            }
            if (otherAcceptsCollChanges)
            {
                otherBallObj.BallHit(this);
            }
        }
    }
    //-----------------------------------------------------------------
    protected void DoWallFlyingHitDamage(PigGameObj hitObj)
    {
        // A null wall is tolerated and does nothing.
        if (hitObj != null)
        {
            //do damage
            DamageInfo.staticDamage.Clear();
            DamageInfo.staticDamage.instigator = this;

            DamageInfo.staticDamage.attackPos.set(pos);
            // The attack direction is the bug's current velocity, so the hit points along its
            // flight.
            DamageInfo.staticDamage.attackDir.set(vel);

            DamageInfo.staticDamage.damageAmount = 1; //just a tap
            DamageInfo.staticDamage.damageType = 32;

            // A hit that the wall accepts also ends the wall-top state.
            if (hitObj.DamageHit(DamageInfo.staticDamage))
            {
                onTopWall = false;
            }
        }
    }
    //-----------------------------------------------------------------
    public virtual bool CanCheckPlayerColl(Player playerObj)
    {
        // Ghosting or jumping players are never tested for touch damage.
        return (!playerObj.IsGhosting() && !playerObj.isJumping());
    }
    //-----------------------------------------------------------------
    public virtual void PlayerTestAll(Player[] playerList, int playerListCurr)
    {
        for (int i = 0; i < playerListCurr; i++)
        {
            Player curPlayer = playerList[i];
            if (curPlayer != null && curPlayer.CollOn() &&
                CanCheckPlayerColl(curPlayer) && !curPlayer.Deleted()
               )
            {
                // The shared collision result and the push and normal accumulators are reset for
                // each player, so nothing carries over between players.
                CollHelp.finalCollHit.Reset();
                PigGameObj.pushVec.set(0);
                normalVec.set(0);
                int collCounter = 0;

                // Points from the player to the bug; it is compared with the sum of the radii, for
                // example radii 20 and 16 give 36, so a distance of 30 overlaps.
                PigGameObj.scrapVec1.set(pos);
                PigGameObj.scrapVec1.subtract(curPlayer.pos);

                float combinedRad = hitWidthHalf + curPlayer.hitWidthHalf;

                if (PigGameObj.scrapVec1.length() < combinedRad)
                {
                    // Coinciding centers give no normal and are skipped, so a player exactly on
                    // the bug is neither hurt nor pushed.
                    if (!PigGameObj.scrapVec1.isZero())
                    {
                        PigGameObj.scrapVec1.normalize();

                        // Stretched to exactly the combined radius, so pushVec becomes the point
                        // where the bug's center would sit just touching the player.
                        PigGameObj.scrapVec1.multiply(combinedRad);

                        normalVec.add(PigGameObj.scrapVec1);

                        PigGameObj.scrapVec1.add(curPlayer.pos);

                        collCounter++;

                        PigGameObj.pushVec.add(PigGameObj.scrapVec1); //track the penetration depth
                    }
                }

                if (collCounter > 0)
                {
                    // Averages over the contacts; each player here yields at most one, so the
                    // divisor is 1.
                    PigGameObj.pushVec.multiply(1.0f / collCounter);
                    normalVec.multiply(1.0f / collCounter);

                    if (!normalVec.isZero())
                    {
                        normalVec.normalize();
                        // The unit player-to-bug normal is flipped to point at the player and
                        // given a length between wallHitSpeedBounce and twice that (0.25 to 0.5
                        // with the constructor value); this uses the real random generator, not
                        // randNextFloat.
                        normalVec.multiply(-(wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce));

                        DamageInfo.staticDamage.Clear();
                        DamageInfo.staticDamage.instigator = this;
                        DamageInfo.staticDamage.attackDir.set(normalVec);
                        DamageInfo.staticDamage.damageAmount = 1;
                        DamageInfo.staticDamage.damageType = DamageInfo.FLAG_CRUSH;

                        // With damageOnTouch false, DamageHit is not called at all and the player
                        // just gets the no-damage push.
                        if ((damageOnTouch && curPlayer.DamageHit(DamageInfo.staticDamage)))
                        {
                            normalVec.normalize();
                            // Negating again turns the vector back toward the bug's side, so the
                            // velocity added below pushes the bug away from the player.
                            normalVec.multiply(-(wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce));

                            vel.add(normalVec); //no hit-stun, but bump off players
                            // SetState also switches collision back on and zeroes the state time.
                            SetState(STATE_PLAYER_HIT);

                            PlayerTouchDidDamage(curPlayer, normalVec);
                        }
                        else
                        {
                            PlayerTouchNoDamage(curPlayer, normalVec);
                        }
                    }
                }
            }
        }
    }
    //-----------------------------------------------------------------
    public virtual void PlayerTouchDidDamage(Player playerObj, Vec2 normalVec)
    {
    }
    //-----------------------------------------------------------------
    public virtual void PlayerTouchNoDamage(Player playerObj, Vec2 normalVec)
    {
        // normalVec points from the bug toward the player here, so adding it to the player's
        // external velocity pushes the player away.
        playerObj.AddExternalVelocity(normalVec);
    }
    //-----------------------------------------------------------------
    public virtual void WallTestAll(PigGameObj[] wallList, int wallListCurr)
    {
    }
    //-----------------------------------------------------------------
    public virtual PigGameObj OnTopWallTestAll()
    {
        // The line test uses the same start and end point, the bug's position, so it asks whether
        // a wall lies under the bug's center.
        bool isTopped = false;

        PigGameObj.lineStartPos.set(pos);
        PigGameObj.lineEndPos.set(pos);

        PigGameObj hitObj = MidGame.CurrentLevel().LineHitWallObjs6(
                                PigGameObj.lineStartPos, PigGameObj.lineEndPos,
                                collHitFlags, collIgnoreFlags
                             );
        PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1.0f, 0.3f, 0.3f);

        if (hitObj != null)
        {
            isTopped = true;
        }

        // While on a wall, zHeight is pinned to roofZHeightTopWall on each call; the call that
        // finds no wall clears the flag but still leaves zHeight at that height.
        if (onTopWall)
        {
            zHeight = roofZHeightTopWall;
            if (!isTopped)
            {
                onTopWall = false;
            }
        }
        else
        {
            if (isTopped)
            {
                onTopWall = true;
            }
        }

        // Returns the wall found (or null) so callers can act on it.
        return hitObj;
    }
    //-----------------------------------------------------------------
    public virtual bool DamageWall(PigGameObj hitBlock)
    {
        DamageInfo.staticDamage.Clear();
        DamageInfo.staticDamage.instigator = this;

        DamageInfo.staticDamage.attackPos.set(pos);
        // normalVec holds whatever the last player bump or subclass stored there.
        DamageInfo.staticDamage.attackDir.set(normalVec); //that's only to break breakable blocks, so rails will work

        DamageInfo.staticDamage.damageAmount = 1;
        DamageInfo.staticDamage.damageType = attackDamageType;

        // The block's answer is kept in brokeBlock as well as returned.
        brokeBlock = hitBlock.DamageHit(DamageInfo.staticDamage);

        return brokeBlock;
    }
    //-----------------------------------------------------------------
    protected virtual void UpdateStunned(float timestep)
    {
        // Birds are spawned from their own timer before the star timer below.
        UpdateDizzyBirds(timestep);

        stunnedFxTimer.update(timestep);
        if (stunnedFxTimer.isReady())
        {
            stunnedFxTimer.reset();
            // The timer is reset even when particles are turned down, so raising the option
            // mid-stun does not release a backlog.
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
            {
                FxInfoPack.staticPack.Clear();

                PigGameObj.scrapVec1.set(pos);
                // Negative y is up here, so the stars start 20 units above the bug's center, 20
                // wide and 5 tall.
                PigGameObj.scrapVec1.y -= stunnedFxYOfs;
                FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);

                FxInfoPack.staticPack.spawnRangeX = 20;
                FxInfoPack.staticPack.spawnRangeY = 5;

                FxInfoPack.staticPack.speedAdd = 0.01f;
                FxInfoPack.staticPack.speedMin = 0.01f;

                FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
                FxInfoPack.staticPack.spinSpeedMin = 0.2f;
                FxInfoPack.staticPack.launchAngleRange = 360;
                FxInfoPack.staticPack.velLaunchAngle = 0;

                // Animation index 30, looping, growing from scale 1 to 2 over 1000, two per burst.
                FxInfoPack.staticPack.newIdleAnimIndex = 30;
                FxInfoPack.staticPack.newLoopingAnim = true;
                FxInfoPack.staticPack.lifetime = 1000;

                FxInfoPack.staticPack.startScale = 1;
                FxInfoPack.staticPack.endScale = 2;

                FxChunksGeneral.LaunchGroupSpread(2);
            }
        }
    }
    //-----------------------------------------------------------------
    protected static float stunnedFxYOfs = 20;
    //-----------------------------------------------------------------
    protected void UpdateDizzyBirds(float timestep)
    {
        // Every 300 units of time, one looping particle is launched upward (270 degrees, 50-degree
        // spread) from 20 above the center.
        dizzyBirdsTimer.update(timestep);
        if (dizzyBirdsTimer.isReady())
        {
            dizzyBirdsTimer.reset();
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
            {
                FxInfoPack.staticPack.Clear();

                PigGameObj.scrapVec1.set(pos);
                PigGameObj.scrapVec1.y -= stunnedFxYOfs;
                FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);

                FxInfoPack.staticPack.spawnRangeX = 20;
                FxInfoPack.staticPack.spawnRangeY = 5;

                FxInfoPack.staticPack.speedAdd = 0.03f;
                FxInfoPack.staticPack.speedMin = 0.05f;

                FxInfoPack.staticPack.launchAngleRange = 50;

                FxInfoPack.staticPack.velLaunchAngle = 270;
                FxInfoPack.staticPack.newIdleAnimIndex = 29;
                FxInfoPack.staticPack.newLoopingAnim = true;
                FxInfoPack.staticPack.lifetime = 2000;

                FxInfoPack.staticPack.startScale = 2;
                FxInfoPack.staticPack.endScale = 3;

                FxChunksGeneral.LaunchGroupSpread(1);
            }
        }
    }
    //-----------------------------------------------------------------
    protected void UpdateBurpBubbles(float timestep)
    {
        // Defaults to the same height as the stun effects, 20 above the center.
        UpdateBurpBubbles(timestep, -stunnedFxYOfs);
    }
    //-----------------------------------------------------------------
    protected void UpdateBurpBubbles(float timestep, float yOffset)
    {
        // Shares dizzyBirdsTimer with UpdateDizzyBirds, so a bug running both in one frame
        // advances one timer twice and splits its bursts between them.
        dizzyBirdsTimer.update(timestep);
        if (dizzyBirdsTimer.isReady())
        {
            dizzyBirdsTimer.reset();
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
            {
                FxInfoPack.staticPack.Clear();

                PigGameObj.scrapVec1.set(pos);
                PigGameObj.scrapVec1.y += yOffset;
                FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);

                FxInfoPack.staticPack.spawnRangeX = 20;
                FxInfoPack.staticPack.spawnRangeY = 5;

                FxInfoPack.staticPack.speedAdd = 0.03f;
                FxInfoPack.staticPack.speedMin = 0.05f;

                FxInfoPack.staticPack.launchAngleRange = 50;

                FxInfoPack.staticPack.velLaunchAngle = 270;
                // Differs from the dizzy birds in animation index and in playing once from the
                // first frame.
                FxInfoPack.staticPack.newIdleAnimIndex = 10;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.randomizeFrame = false;
                FxInfoPack.staticPack.lifetime = 2000;

                FxInfoPack.staticPack.startScale = 2;
                FxInfoPack.staticPack.endScale = 3;

                FxChunksGeneral.LaunchGroupSpread(1);
            }
        }
    }
    //-----------------------------------------------------------------
    public virtual void SparksShower(Vec2 aimVec, Vec2 startPos)
    {
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
        {
            // The spread is centered on the direction of aimVec, converted to degrees, with 180
            // degrees of range, and the sparks copy the bug's x scale.
            sparkVec.set(aimVec);

            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(startPos);

            FxInfoPack.staticPack.speedAdd = 0.2f;
            FxInfoPack.staticPack.speedMin = 0.2f;
            FxInfoPack.staticPack.decelSpeed = 0.0004f;

            FxInfoPack.staticPack.launchAngleRange = 180;
            FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(sparkVec));
            FxInfoPack.staticPack.launchAngleIsVel = true;

            FxInfoPack.staticPack.newIdleAnimIndex = 12;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = false;

            FxInfoPack.staticPack.endAlpha = 1;
            FxInfoPack.staticPack.startScale = scale.x;
            FxInfoPack.staticPack.spinSpeedAdd = 0;
            FxInfoPack.staticPack.spinSpeedMin = 0;
            FxInfoPack.staticPack.endScale = scale.x;

            FxInfoPack.staticPack.lifetime = 2000;

            FxChunksGeneral.LaunchGroupSpread(3);
        }
    }
    //-----------------------------------------------------------------
    public static void FlashEffects(Vec2 startPos)
    {
        // Static, so any caller can flash at a point; five-sixths of a burst colour (yellowish,
        // alpha 0.7) within 50 units.
        FxInfoPack.staticPack.Clear();

        FxInfoPack.staticPack.startPos.set(startPos);

        FxInfoPack.staticPack.spawnRangeX = 50;
        FxInfoPack.staticPack.spawnRangeY = 50;

        FxInfoPack.staticPack.newIdleAnimIndex = 0;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.newRed = 1;
        FxInfoPack.staticPack.newGreen = 1;
        FxInfoPack.staticPack.newBlue = 0.5f;
        FxInfoPack.staticPack.newAlpha = 0.7f;

        FxInfoPack.staticPack.startScale = 2;
        FxInfoPack.staticPack.endScale = 3;

        FlashObj.LaunchGroupSpread(1);
    }
    //-----------------------------------------------------------------
    public int getFacingDir()
    {
        // Facing is read from the sign of the horizontal scale.
        if (scale.x < 0f)
            return FACING_LEFT;
        else if (scale.x > 0f)
            return FACING_RIGHT;
        else return -1;
    }
    //-----------------------------------------------------------------
    public void HitByBarfMakeFX()
    {
        // Skipped entirely at the lowest barf setting.
        if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
        {
            FxInfoPack.staticPack.Clear();

            FxInfoPack.staticPack.startPos.set(pos);

            FxInfoPack.staticPack.spawnRangeX = 32;
            FxInfoPack.staticPack.spawnRangeY = 32;

            FxInfoPack.staticPack.speedAdd = 0.1f;
            FxInfoPack.staticPack.speedMin = 0.02f;
            FxInfoPack.staticPack.decelSpeed = 0.0001f;

            FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
            FxInfoPack.staticPack.spinSpeedMin = 0.05f;
            FxInfoPack.staticPack.decelSpeedSpin = 0.0005f;

            // A small positive y acceleration drags the chunks downward as they spin out.
            FxInfoPack.staticPack.acc.set(0, 0.0001f);
            FxInfoPack.staticPack.launchAngleRange = 360;
            FxInfoPack.staticPack.newIdleAnimIndex = 23;
            FxInfoPack.staticPack.playSpeed = 0.1f;

            FxInfoPack.staticPack.newAlpha = 0.75f;

            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = true;

            FxInfoPack.staticPack.startScale = (5);
            FxInfoPack.staticPack.endScale = (0);
            FxInfoPack.staticPack.lifetime = 2000;

            FxChunksGeneral.LaunchGroupSpread(8);
        }
    }
    //-----------------------------------------------------------------
    protected void UpdateExternalVelocity(FrameTime frameTime)
    {
        // Only decays externalVel, each axis through MathHelp.Decel with externalVelDecel;
        // applying it to movement happens outside this method.
        float timestep = frameTime.GetStep();
        externalVel.x = MathHelp.Decel(externalVel.x, timestep, externalVelDecel);
        externalVel.y = MathHelp.Decel(externalVel.y, timestep, externalVelDecel);
    }
    //-----------------------------------------------------------------
    public static void DrawBarfFloor(Vec2 pos, Vec2 scale, float angle)
    {
        if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
        {
            FxInfoPack.staticPack.Clear();

            // The decal lands 20 to 50 units to the side the bug faces and 32 below its center.
            float offsetX = 20 + 30 * (float)CalnoLioBase.Rand.NextDouble();
            float offsetY = 32;
            float floorAngle = angle;

            // A left-facing bug mirrors the offset and turns the decal angle by 180 degrees.
            if (scale.x > 0)
            {
                FxInfoPack.staticPack.startPos.set(offsetX, offsetY);
            }
            else
            {
                FxInfoPack.staticPack.startPos.set(-offsetX, offsetY);
                floorAngle = angle + 180;
            }
            FxInfoPack.staticPack.startPos.add(pos);

            FxInfoPack.staticPack.spawnRangeX = 20;
            FxInfoPack.staticPack.spawnRangeY = 20;

            FxInfoPack.staticPack.launchAngle = floorAngle;
            FxInfoPack.staticPack.launchAngleRange = 30;
            FxInfoPack.staticPack.newIdleAnimIndex = 0;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = true;

            float colorMin = 0.65f;
            float colorRange = 0.05f;
            FxInfoPack.staticPack.newRed = colorMin + (float)CalnoLioBase.Rand.NextDouble() * colorRange;
            FxInfoPack.staticPack.newGreen = colorMin + (float)CalnoLioBase.Rand.NextDouble() * colorRange;
            FxInfoPack.staticPack.newBlue = colorMin + (float)CalnoLioBase.Rand.NextDouble() * colorRange;

            // The scale factor lies between 1.5 and 3, and the decal grows from 60% to 100% of it
            // while its height grows from 40%.
            float randomScale = 1.5f + 1.5f * (float)CalnoLioBase.Rand.NextDouble();
            FxInfoPack.staticPack.startScale = 0.6f * randomScale;
            FxInfoPack.staticPack.endScale = randomScale;

            FxInfoPack.staticPack.fxType = FxInfoPack.FX_TYPE_DECAL; //mark the fx as a permanent FX
            FxInfoPack.staticPack.SetScaleY(0.4f * randomScale, randomScale);
            FxInfoPack.staticPack.lifetime = 20000;
            // With a lifetime of 20000, the scale modifier is 100 / 20000 = 0.005.
            FxInfoPack.staticPack.lifetimeScaleMod = 100f / FxInfoPack.staticPack.lifetime;

            // About half the decals get render mode 1, for variety.
            if (CalnoLioBase.Rand.NextDouble() < 0.5)
            {
                FxInfoPack.staticPack.renderMode = 1;
            }

            FxDecalsGeneral.LaunchNew();
        }
    }
    //-----------------------------------------------------------------
    public virtual void ResetIfBarfing()
    {
    }
    //-----------------------------------------------------------------
    public virtual void PlayBarfingSound()
    {
        // Virtual, so subclasses can replace the barfing sound.
        PlaySoundInRangeRandBarf(bank_0.cough_robot_6, 6, 600, 50);
    }
    //-----------------------------------------------------------------
    protected virtual void SpitBarfBlob()
    {
        // On the ground the blob follows barfBlobAngle; in the air it follows the body angle,
        // turned by 180 degrees when facing left, for example angle 30 becomes 210.
        float launchAngle = barfBlobAngle;

        if (zHeight != 0)
        {
            launchAngle = angle;

            if (scale.x < 0)
            {
                launchAngle = 180 + launchAngle; //coming out backwards
            }
        }

        // The start point is hitWidthHalf - 5 along the launch direction and then 16 up, for
        // example 20 units out for a half-width of 25.
        PigGameObj.scrapVec1.set(hitWidthHalf - 5, 0); //pillbug center to pillbug edge, this fixes offset issues
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(launchAngle));
        PigGameObj.scrapVec1.add(pos);
        PigGameObj.scrapVec1.add(0, -16); //y is 16 units above center

        // A unit launch velocity, cut to 0.3 when airborne.
        PigGameObj.scrapVec2.set(1, 0);
        if (zHeight != 0)
        {
            PigGameObj.scrapVec2.multiply(0.3f); //weaker throw when starting from jump
        }

        MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(launchAngle));

        BarfBlob barfBlob = BarfBlob.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, launchAngle,
                                               PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, true, this
                                              );
        // When LaunchObj returns null nothing else happens: no sound, no effects and no recoil.
        if (barfBlob != null)
        {
            barfBlob.SetMadeByPillbug();

            PlayBarfingSound();

            if (zHeight == 0)
            {
                SpitBarfBlobFx(PigGameObj.scrapVec1);

                // On the ground the bug recoils by a tenth of the launch direction through its
                // external velocity.
                PigGameObj.scrapVec2.multiply(-0.1f); //a very weak push
                AddExternalVelocity(PigGameObj.scrapVec2);
            }
            else
            {
                // In the air the blob starts its own jump from the bug's current height.
                barfBlob.StartJumpMidAir(PigGameObj.scrapVec2, zHeight);
            }
        }
    }
    //-----------------------------------------------------------------
    protected void SpitBarfBlobFx(Vec2 launchPos)
    {
        // Three bursts share the one static pack, so each is cleared before it is set up.
        FxInfoPack.staticPack.Clear();

        FxInfoPack.staticPack.startPos.set(launchPos);

        FxInfoPack.staticPack.speedAdd = 0.3f;
        FxInfoPack.staticPack.speedMin = 0.03f;
        FxInfoPack.staticPack.decelSpeed = 0.00001f;
        FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
        FxInfoPack.staticPack.spinSpeedMin = 0.05f;

        FxInfoPack.staticPack.velLaunchAngle = barfBlobAngle;
        FxInfoPack.staticPack.launchAngleRange = 90;
        FxInfoPack.staticPack.newIdleAnimIndex = 23;
        FxInfoPack.staticPack.playSpeed = 0.1f;
        FxInfoPack.staticPack.newLoopingAnim = true;
        FxInfoPack.staticPack.randomizeFrame = true;
        // Chunks start between scale 2 and 4 and shrink to nothing; they also hop in z.
        FxInfoPack.staticPack.startScale = (2
                             + ((float)CalnoLioBase.Rand.NextDouble() * 2));
        FxInfoPack.staticPack.endScale = (0);
        FxInfoPack.staticPack.lifetime = 1000;

        FxInfoPack.staticPack.speedAddZ = 0.7f;
        FxInfoPack.staticPack.speedMinZ = 0.5f;
        FxInfoPack.staticPack.zPercentJump = 0.25f;

        FxChunksGeneral.LaunchGroupSpread(2);


        FxInfoPack.staticPack.Clear();

        FxInfoPack.staticPack.startPos.set(launchPos);

        FxInfoPack.staticPack.spawnRangeX = 10;
        FxInfoPack.staticPack.spawnRangeY = 10;

        FxInfoPack.staticPack.speedAdd = 0.3f;
        FxInfoPack.staticPack.speedMin = 0.01f;
        FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
        FxInfoPack.staticPack.spinSpeedMin = 0.05f;
        FxInfoPack.staticPack.decelSpeed = 0.001f;
        FxInfoPack.staticPack.decelSpeedSpin = 0.001f;

        FxInfoPack.staticPack.velLaunchAngle = barfBlobAngle;
        FxInfoPack.staticPack.launchAngleRange = 90;
        FxInfoPack.staticPack.newIdleAnimIndex = 5;
        FxInfoPack.staticPack.playSpeed = 0.1f;
        FxInfoPack.staticPack.newLoopingAnim = true;
        FxInfoPack.staticPack.randomizeFrame = true;
        FxInfoPack.staticPack.startScale = (3);
        FxInfoPack.staticPack.endScale = (0);
        FxInfoPack.staticPack.lifetime = 1500;

        FxChunksGeneralBig.LaunchGroupSpread(2);


        FxInfoPack.staticPack.Clear();

        FxInfoPack.staticPack.startPos.set(launchPos);

        PigGameObj.rotateVec.set(15, 0);
        MathHelp.RotateVector(PigGameObj.rotateVec, MathHelp.toRadians(barfBlobAngle));

        FxInfoPack.staticPack.speedAdd = 0.15f;
        FxInfoPack.staticPack.speedMin = 0.005f;

        FxInfoPack.staticPack.velLaunchAngle = barfBlobAngle;
        FxInfoPack.staticPack.launchAngleIsVel = true;
        FxInfoPack.staticPack.launchAngleRange = 90;
        FxInfoPack.staticPack.newIdleAnimIndex = 11;
        FxInfoPack.staticPack.newLoopingAnim = true;
        FxInfoPack.staticPack.randomizeFrame = true;
        FxInfoPack.staticPack.lifetime = 1200;

        // This last group scales with scale.x, from 1.5 times the bug's x scale down to the x
        // scale.
        FxInfoPack.staticPack.startScale = (1.5f * scale.x);
        FxInfoPack.staticPack.endScale = (scale.x);

        FxChunksGeneral.LaunchGroupSpread(3);
    }
    //-----------------------------------------------------------------
    public override bool isJumping()
    {
        // Knocked-up counts as airborne alongside the base jump state.
        return (currentState == PigGameObj.STATE_JUMP || currentState == PillBugBase.STATE_KNOCKED_UP);
    }
    //-----------------------------------------------------------------
    public override bool IsBarfedOn()
    {
        // Four states count as barfed-on; SetClean and LaughMe both rely on this list.
        return (currentState == PillBugBase.STATE_ROCKET_BARF ||
                currentState == PillBugBase.STATE_TRAUMATIZED ||
                currentState == PillBugBase.STATE_BARFING_BIG ||
                currentState == PillBugBase.STATE_CLEANING);
    }
    //-----------------------------------------------------------------
    public void SetSickCountMax()
    {
        // Jumps straight to the cap that BarfedOn otherwise climbs to one hit at a time.
        sickCount = SICK_COUNT_MAX;
    }
    //-----------------------------------------------------------------
    public static int SICK_COUNT_MAX = 15;
    //-----------------------------------------------------------------
    public bool isBoss()
    {
        return mIsBoss;
    }
    //-----------------------------------------------------------------
    public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos,
                                  PigGameObj barfingObj,
                                  Player playerBarfer
                                 )
    {
        // Bosses ignore barf completely: no count, no state change and no effect.
        if (!isBoss())
        {
            // The count stops at the cap; at 15 it stays 15.
            if (sickCount < SICK_COUNT_MAX)
            {
                sickCount++;
            }
            // Entering the state again restarts its clock through SetState, so each new barf hit
            // extends the trauma.
            SetState(STATE_TRAUMATIZED);

            HitByBarfMakeFX();
        }
    }
    //-----------------------------------------------------------------
    public virtual void ScareMe(PigGameObj scarerObj)
    {
        // Non-boss bugs switch to STATE_SCARED whatever state they were in.
        if (!isBoss())
        {
            SetState(PillBugBase.STATE_SCARED);
        }
    }
    //-----------------------------------------------------------------
    public virtual void LaughMe(PigGameObj funnyObj, bool isDancing)
    {
        // Bosses, and bugs that are airborne, burning, stunned, held or barfed on, ignore the
        // joke.
        if (!isBoss() &&
            currentState != STATE_FLYING_FACE_FORWARD &&
            currentState != STATE_FLYING_FACE_HIT &&
            currentState != STATE_FLOATING_IN_SPACE &&
            currentState != STATE_ON_FIRE &&
            currentState != STATE_STUNNED &&
            currentState != STATE_FIRE_STUN &&
            currentState != STATE_IN_PIG_MOUTH &&
            currentState != PillBugBase.STATE_JUMP &&
            currentState != PillBugBase.STATE_KNOCKED_UP &&
            !IsBarfedOn()
           )
        {
            // Stored before SetState so the laugh state can read it from entry.
            danceInstead = isDancing;
            SetState(STATE_LAUGH);
        }
    }
    //-----------------------------------------------------------------
    public override void PartiedOn(Vec2 hitNormal, Vec2 hitPos,
                                   PigGameObj partyingObj,
                                   Player playerPartier
                                  )
    {
    }
    //-----------------------------------------------------------------
    public virtual void DartMe(PigGameObj dartingObj)
    {
    }
    //-----------------------------------------------------------------
    public override bool SetClean()
    {
        // Reports whether the bug was barfed on and only then returns it to STATE_IDLE; a bug that
        // was not barfed on is left in its state.
        bool cleanState = IsBarfedOn();
        if (cleanState)
        {
            SetState(STATE_IDLE);
        }

        return cleanState;
    }
    //-----------------------------------------------------------------
    protected void MakeDrippingBarf()
    {
        if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
        {
            FxInfoPack.staticPack.Clear();

            // Drops start 20 above the center, spread over 32 by 32, and sink straight down (90
            // degrees).
            FxInfoPack.staticPack.startPos.set(pos.x, pos.y - 20);

            FxInfoPack.staticPack.spawnRangeX = 32;
            FxInfoPack.staticPack.spawnRangeY = 32;

            FxInfoPack.staticPack.acc.set(0, 0.0001f);
            FxInfoPack.staticPack.speedAdd = 0.015f;
            FxInfoPack.staticPack.speedMin = 0.0001f;
            FxInfoPack.staticPack.decelSpeed = 0.000098f;

            FxInfoPack.staticPack.velLaunchAngle = 90;
            FxInfoPack.staticPack.launchAngleIsVel = true;

            FxInfoPack.staticPack.newIdleAnimIndex = 75;
            FxInfoPack.staticPack.playSpeed = 0.1f;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = true;

            FxInfoPack.staticPack.startScale = 3;
            FxInfoPack.staticPack.endScale = 3;
            FxInfoPack.staticPack.lifetime = 4000;

            // The drops are tied to this bug as their owner.
            FxInfoPack.staticPack.newOwner = this;

            FxChunksGeneral.LaunchGroupSpread(4);
        }
    }
    //-----------------------------------------------------------------
    public void OtherObjFlattenMe(PigGameObj damagerObj)
    {
        // The damager acts as both instigator and damager, with its velocity as the attack
        // direction and the flatten damage type.
        DamageInfo.staticDamage.Clear();
        DamageInfo.staticDamage.instigator = damagerObj;
        DamageInfo.staticDamage.damager = damagerObj;
        DamageInfo.staticDamage.attackDir.set(damagerObj.GetVelocity());
        DamageInfo.staticDamage.attackPos.set(damagerObj.pos);

        DamageInfo.staticDamage.damageAmount = 1;
        DamageInfo.staticDamage.damageType = DamageInfo.FLAG_DO_FLATTEN;

        DamageHit(DamageInfo.staticDamage);
    }
    //-----------------------------------------------------------------
    public virtual void KnockMeOutOfWay(PigGameObj damagerObj)
    {
        // Same setup as OtherObjFlattenMe but with the force damage type; virtual so subclasses
        // can react differently.
        DamageInfo.staticDamage.Clear();
        DamageInfo.staticDamage.instigator = damagerObj;
        DamageInfo.staticDamage.damager = damagerObj;
        DamageInfo.staticDamage.attackDir.set(damagerObj.GetVelocity());
        DamageInfo.staticDamage.attackPos.set(damagerObj.pos);

        DamageInfo.staticDamage.damageAmount = 1;
        DamageInfo.staticDamage.damageType = DamageInfo.FLAG_FORCE;

        DamageHit(DamageInfo.staticDamage);
    }
    //-----------------------------------------------------------------
    public virtual void OtherPillbugHit(PillBugBase otherPillbug)
    {
    }
    //-----------------------------------------------------------------
    public void OtherPillbugTest(PillBugBase otherPillbug)
    {
        // Both bugs need collision on and at least one shared group bit before the circle test
        // runs.
        if (CollOn() &&
            otherPillbug.CollOn() &&
            (collFlags & otherPillbug.collFlags) != 0 &&
            CollHelp.CircleCircleHit(pos, hitWidthHalf,
                                     otherPillbug.pos,
                                     otherPillbug.hitWidthHalf, true
                                    )
           )
        {
            // Both sides are told in turn, this bug first, so one call handles the pair.
            this.OtherPillbugHit(otherPillbug);
            otherPillbug.OtherPillbugHit(this);
        }
    }
    //-----------------------------------------------------------------
    public override void Spawn()
    {
        // The base spawn runs first, then the target, timers and squish base are set on top of it.
        base.Spawn();

        // The nearest player to the spawn point becomes the target.
        targetPlayer = MidGame.ClosestCurrentPlayer(pos);

        troubleTimer = 0;
        startledTimer = 0;

        // Squish returns to the default size on both axes, so leftovers from an earlier life are
        // dropped.
        squishScale.set(defaultScaleX, defaultScaleX);
    }
    //-----------------------------------------------------------------
    protected DelayTimer shortTimer = new DelayTimer(30);
    protected Vec2 scratchPos = new Vec2(0);
    //-----------------------------------------------------------------
    public void MakeBarfDecalBig()
    {
        // Two decals within 50 units of the bug; the second reuses every setting of the first
        // except its position, since the pack is not cleared between them.
        FxInfoPack.staticPack.Clear();

        float spreadMax = 50;
        MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, spreadMax);
        PigGameObj.scrapVec1.add(pos);
        FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);

        // Rand.Next(360) gives a whole degree from 0 to 359, used for both the motion and the
        // sprite angle.
        float randAngle = CalnoLioBase.Rand.Next(360);
        FxInfoPack.staticPack.velLaunchAngle = randAngle;
        FxInfoPack.staticPack.launchAngle = randAngle;
        FxInfoPack.staticPack.newIdleAnimIndex = 20;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.randomizeFrame = true;

        float grayMin = 0.4f;
        float grayRange = 0.6f;
        // The gray level lies between 0.4 and 1.0 and is applied equally to all three channels.
        float color = grayMin + (float)CalnoLioBase.Rand.NextDouble() * (grayRange);
        FxInfoPack.staticPack.newRed = color;
        FxInfoPack.staticPack.newGreen = color;
        FxInfoPack.staticPack.newBlue = color;
        FxInfoPack.staticPack.newAlpha = 0.9f;

        float randomScale = 2 + (float)CalnoLioBase.Rand.NextDouble();
        FxInfoPack.staticPack.startScale = randomScale * 0.6f;
        FxInfoPack.staticPack.endScale = randomScale;
        FxInfoPack.staticPack.SetScaleY(randomScale * 0.4f, randomScale);

        FxInfoPack.staticPack.fxType = FxInfoPack.FX_TYPE_DECAL; //mark the fx as a permanent FX
        // Integer arithmetic gives 150 * 1000 / 15 = 10000, so the scale modifier is 150 / 10000 =
        // 0.015.
        FxInfoPack.staticPack.lifetime = 150 * 1000 / 15;
        FxInfoPack.staticPack.lifetimeScaleMod = 150f / FxInfoPack.staticPack.lifetime;

        FxInfoPack.staticPack.renderMode = 0;
        FxDecalsGeneral.LaunchNew();


        MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, spreadMax);
        PigGameObj.scrapVec1.add(pos);
        FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
        FxDecalsGeneral.LaunchNew();
    }
    //-----------------------------------------------------------------
    public void DrawBarfBits()
    {
        // Skipped at the lowest barf setting; each call throws three chunks to one side.
        if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
        {
            FxInfoPack.staticPack.Clear();

            FxInfoPack.staticPack.startPos.set(pos);

            FxInfoPack.staticPack.speedAdd = 0.2f;
            FxInfoPack.staticPack.speedMin = 0.3f;
            FxInfoPack.staticPack.decelSpeed = 0.001f;
            FxInfoPack.staticPack.decelSpeedSpin = 0.001f;
            FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
            FxInfoPack.staticPack.spinSpeedMin = 0.05f;

            FxInfoPack.staticPack.launchAngleRange = 45;

            // The side alternates on each call, right (0 degrees) then left (180).
            if (barfThrowRight)
            {
                FxInfoPack.staticPack.velLaunchAngle = 0;
            }
            else
            {
                FxInfoPack.staticPack.velLaunchAngle = 180;
            }
            barfThrowRight = !barfThrowRight;

            FxInfoPack.staticPack.newIdleAnimIndex = 23;
            FxInfoPack.staticPack.playSpeed = 0.1f;
            FxInfoPack.staticPack.newLoopingAnim = true;
            FxInfoPack.staticPack.randomizeFrame = true;

            FxInfoPack.staticPack.startScale = (3);
            FxInfoPack.staticPack.endScale = (0);
            FxInfoPack.staticPack.lifetime = 2000;

            FxChunksGeneral.LaunchGroupSpread(3);
        }
    }
    //-----------------------------------------------------------------
    protected void WallHitDust()
    {
        // Two dust puffs, one on each side of the body, 90 degrees from its angle and at its
        // radius.
        FxInfoPack.staticPack.Clear();

        FxInfoPack.staticPack.spawnRangeX = 4;
        FxInfoPack.staticPack.spawnRangeY = 4;

        FxInfoPack.staticPack.speedAdd = 0.05f;
        FxInfoPack.staticPack.speedMin = 0.15f;
        FxInfoPack.staticPack.decelSpeed = 0.00035f;
        FxInfoPack.staticPack.decelSpeedSpin = 0.0001f;

        FxInfoPack.staticPack.newIdleAnimIndex = 19;
        FxInfoPack.staticPack.newLoopingAnim = false;

        FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
        FxInfoPack.staticPack.spinSpeedMin = 0.01f;
        FxInfoPack.staticPack.startScale = (1.5f);
        FxInfoPack.staticPack.endScale = (1.5f);
        FxInfoPack.staticPack.lifetime = 2000;

        float angleOffset = 90;

        PigGameObj.scrapVec1.set(hitWidthHalf, 0);
        // The first puff sits at angle + 90, one radius out, and moves in the same direction.
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle + angleOffset));
        FxInfoPack.staticPack.startPos.set(pos);
        FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
        FxInfoPack.staticPack.velLaunchAngle = angle + angleOffset;
        FxInfoPack.staticPack.launchAngle = FxInfoPack.staticPack.velLaunchAngle;
        FxChunksGeneralBig.LaunchGroupSpread(1);


        angleOffset -= 20;
        angleOffset = 90;

        PigGameObj.scrapVec1.set(hitWidthHalf, 0);
        // The second puff mirrors the first at angle - 90.
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle - angleOffset));
        FxInfoPack.staticPack.startPos.set(pos);
        FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
        FxInfoPack.staticPack.velLaunchAngle = angle - angleOffset;
        FxInfoPack.staticPack.launchAngle = FxInfoPack.staticPack.velLaunchAngle;
        FxChunksGeneralBig.LaunchGroupSpread(1);

        angleOffset -= 20;
    }
    //-----------------------------------------------------------------
    protected void DustCircleHit()
    {
        FxInfoPack.staticPack.Clear();

        FxInfoPack.staticPack.spawnRangeX = 4;
        FxInfoPack.staticPack.spawnRangeY = 4;

        FxInfoPack.staticPack.speedAdd = 0.05f;
        FxInfoPack.staticPack.speedMin = 0.15f;
        FxInfoPack.staticPack.decelSpeed = 0.00035f;
        FxInfoPack.staticPack.decelSpeedSpin = 0.0001f;

        FxInfoPack.staticPack.newIdleAnimIndex = 19;
        FxInfoPack.staticPack.newLoopingAnim = false;

        FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
        FxInfoPack.staticPack.spinSpeedMin = 0.01f;
        FxInfoPack.staticPack.startScale = (1.5f);
        FxInfoPack.staticPack.endScale = (1.5f);
        FxInfoPack.staticPack.lifetime = 2000;

        // Four puffs around the body, starting at a random 0 to 179 degrees and stepping back 20
        // to 89 degrees each time (Next's upper bound is exclusive), so together they cover
        // between 60 and 267 degrees.
        float angleOffset = CalnoLioBase.Rand.Next(180);

        for (int i = 0; i < 4; i++)
        {
            PigGameObj.scrapVec1.set(hitWidthHalf, 0);
            MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle + angleOffset));
            FxInfoPack.staticPack.startPos.set(pos);
            FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
            FxInfoPack.staticPack.velLaunchAngle = angle + angleOffset;
            FxInfoPack.staticPack.launchAngle = angle + angleOffset;
            FxChunksGeneralBig.LaunchGroupSpread(1);

            angleOffset -= CalnoLioBase.Rand.Next(20, 90);
        }
    }
    //-----------------------------------------------------------------
    public virtual void DrawUnderObjs()
    {
    }
    //-----------------------------------------------------------------
    public override void DrawShadow()
    {
    }
    //-----------------------------------------------------------------
    public override void DrawJumpingCheck()
    {
        // Airborne, ledge, movie and wall-top bugs are drawn forcibly, which keeps them visible in
        // those states.
        if (currentState == PigGameObj.STATE_JUMP ||
            currentState == PillBugBase.STATE_DARTED ||
            currentState == PillBugBase.STATE_KNOCKED_UP ||
            currentState == PillBugBase.STATE_LEDGE_FALL ||
            currentState == PillBugBase.STATE_LEDGE_TEETER ||
            currentState == PillBugBase.STATE_MOVIE ||
            currentState == PillBugBase.STATE_MOVIE_CHEERING ||
            onTopWall
           )
        {
            //force draw
            ForceDraw();
        }
    }
    //-----------------------------------------------------------------
    public override void Draw()
    {
        // Draws only while drawComplete is false and then sets it, so further Draw calls do
        // nothing until the flag is cleared again.
        if (!drawComplete)
        {
            //so the animation doesn't end on a bad frame
            currentAnim.ClampFrameNum();

            DrawSpriteAnimCamera(currentAnim, 0, cellWidth, cellHeight);
            drawComplete = true;
        }
    }
    //-----------------------------------------------------------------
}

//collision groups: group n is bit n-1 of collFlags / collHitFlags / collIgnoreFlags
public static class CollisionInfo
{
    /// <summary>
    /// GROUP_3 is 4, GROUP_13 is 4096 and GROUP_14 is 8192; flags are combined with | and tested
    /// with &amp; against zero, as BallTest does.
    /// </summary>
    public const int GROUP_1 = 1;
    public const int GROUP_3 = 1 << 2;
    public const int GROUP_13 = 1 << 12;
    public const int GROUP_14 = 1 << 13;
}

//bug sounds by bank name
public static class bank_0
{
    /// <summary>
    /// A const alias, so the value is fixed when compiled and MidGame.BUG_BARFING_BLOB_SOUND1 must
    /// itself be a constant.
    /// </summary>
    public const int cough_robot_6 = MidGame.BUG_BARFING_BLOB_SOUND1; //first of six barfing coughs
}
