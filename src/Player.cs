/*
 * Holds the state, tuning values and setup of a pig player that either input or the CPU drives, as
 * one part of a partial class. Number constants name the animation slots, the main states and sub
 * states, and the AI target kinds, and aliases give other parts of the class their own names for
 * the same numbers. The jump starters and StartOilState set up the jump or slide fields and switch
 * subState; the frame update then carries the pig along. SetNewTarget and the wall bouncer code
 * feed the CPU steering: each wall hit can leave a bounce point in a ring buffer. When a wall sits
 * close ahead on the line to the primary target, the average of the nearby bounce points becomes a
 * short-lived secondary target.
 */
using UnityEngine;

public partial class Player : AnimSpriteObj
{
    /// <summary>
    /// Slot indices into anims and spriteAnimShared. The constructor sizes both arrays to
    /// ANIMS_MAX, so a new slot needs its index below ANIMS_MAX or ANIMS_MAX raised.
    /// </summary>
    public const int ANIMS_BODY_IDLE_P1 = 0;
    public const int ANIMS_BODY_IDLE_P2 = 1;
    public const int ANIMS_BODY_IDLE_P3 = 2;
    public const int ANIMS_BODY_IDLE_P4 = 3;
    public const int ANIMS_BODY_SPIKES = 4;
    public const int ANIMS_BODY_BARF = 5;
    public const int ANIMS_BODY_IDLE_BUG = 6;
    public const int ANIMS_BODY_SPIKES_BUG = 7;
    public const int ANIMS_BODY_BARF_BUG = 8;
    public const int ANIMS_PULL_STRING = 9;
    public const int ANIMS_SIDE_WALL = 10;
    public const int ANIMS_BODY_UNDER = 11;
    public const int ANIMS_JELLO_BOOST_FRONT = 12;
    public const int ANIMS_BARF_CIRCLE = 13;
    public const int ANIMS_BARF_CIRCLE_COVER = 14;
    public const int ANIMS_BODY_DAMAGE_CIRCLE = 15;
    /// <summary>
    /// One past the last slot index (15), so it doubles as the array length.
    /// </summary>
    public const int ANIMS_MAX = 16;

    private SpriteAnim pullStringAnim;
    private Vec2 pullStringPos = new Vec2();
    private SpriteAnim bodyUnderAnim;
    private SpriteAnim jelloBoostFrontAnim;
    private SpriteAnim barfCircleBackAnim;
    private SpriteAnim damageCircleAnim;
    private float pullPulseTime;

    public float playSpeed = 1f;
    
    private float targetPosDeadZoneSquared = 1f;
    public float newTargetTimer;
    public float newTargetTime = 1000f;
    public float totalTimeWithTarget;
    /// <summary>
    /// Each of these tuning tables holds four entries. newNoAttackTimeSkillMod below holds three,
    /// so it cannot share an index of range four with them.
    /// </summary>
    public float[] newTargetTimeStart = {0.45f, 0.25f, 0.65f, 0.35f};
    public float[] newBoostTimeStart = {0.6f, 0.2f, 1f, 0.4f};
    public float[] newSpitTimeStart = {0.8f, 0.4f, 0.9f, 0.7f};
    private float newSpitTime;
    private float spitTimer;
    private DelayTimer stuckSpitTimer = new DelayTimer(70f);
    private Vec2 stuckAimPos = new Vec2(0f, 0f);

    private bool drawBoost;

    private bool totallyStuck;
    private Vec2 lastBarfPos = new Vec2(0f, 0f);
    private Vec2 barfTargetPos = new Vec2(0f, 0f);
    private bool needsSafeSpot;
    private bool safeSpotValid;
    private Vec2 safeSpot = new Vec2(0f, 0f);

    private bool hittingWalls;

    private bool hittingBreakable;

    private bool hittingBreakableRecent;

    private int currentStateFrame;

    private int oldState;
    private float oldStateTime;
    public float barfBlockTimer;
    public float boostBlockTimer;
    public float newBoostTime;
    public float newBoostTimer;
    public float[] newBoostChanceStart = {0.3f, 0.7f, 0.2f, 0.5f};
    public float[] newAttackRangeTest = {0.5f, 0.6f, 0.8f, 0.4f};
    public float[] newAttackPlusPerc = {0.2f, 0.23f, 0.27f, 0.18f};
    public float[] newAttackTime = {0.6f, 0.9f, 0.5f, 0.45f};
    public float[] newNoAttackTime = {0.8f, 0.65f, 1f, 0.5f};
    public float[] newNoAttackTimeSkillMod = {1.2f, 1f, 0.7f};
    public float[] newRevengeCheck = {0.05f, 0.2f, 0.03f, 0.1f};
    public float[] newSteeringNoiseStart = {0.6f, 0.6f, 0.6f, 0.6f};
    private float boostTrailTimer;
    private float boostTrailScaleMod = 0.4f;
    private float boostTrailScaleBase = 1f;
    private float boostSparkAngleExtra;
    private bool boostSparksAlt = false;
    private bool jelloBoost;
    private bool jelloBoostNeedsBarf;
    private int jelloBoostCount;
    private bool checkForNextBoostStage;
    private int boostWaveCount;
    private float activeBoostTimer;
    private float stoppedBoostingTime;
    private bool wantsBoostOld;
    private float invincibleSparksAngle;
    private float intermediateWallLastHitTime;
    private bool intermediateWallHit;
    private bool intermediateWallOldHit;
    private bool triggerWait;
    private bool buttonHoldingMouthClosedLast;
    private bool buttonHoldingMouthClosed;
    private bool damagePendingAfterJump;
    private bool faceInWall;
    private float lastOilTime;
    private bool menuCameraOffset;
    public bool activeInLevel;
    public bool robotVersion;
    private int skillLevelIndex;
    public float newBoostChance;
    public float attackRangeTestSquared;
    private float attackPlusPerc;
    public int attackPlusSize;
    public float attackTimer;
    public float noAttackTimer;
    private float revengeCheck;
    private float revengeWaitTimer;
    private bool revengeNeeded;
    public bool revengeActive;
    private Player revengeOnThisPlayer;
    private PigGameObj hitWallBlockLast;
    private WallConveyor closeConveyorObj;
    private float closeConveyorDist = 999999f;
    private WallConveyor lastConveyorObj;
    private bool lastConveyorHit;
    public int pigType;

    /// <summary>
    /// Four pig types, 0 to 3; PIG_TYPE_MAX is their count.
    /// </summary>
    public const int PIG_TYPE_BOW = 0;
    public const int PIG_TYPE_LIGHTNING = 1;
    public const int PIG_TYPE_LEAF = 2;
    public const int PIG_TYPE_NINJA = 3;
    public const int PIG_TYPE_MAX = 4;
    /// <summary>
    /// Main states and sub states share one number space: subState is compared against
    /// STATE_JUMPING_CONTROL, STATE_JUMPING_ZAP, STATE_OILY_SLIDE and SUB_STATE_GHOSTING. A new
    /// state given a number already in use here would be indistinguishable from the old one. Among
    /// these constants the number 5 is left unassigned.
    /// </summary>
    public const int STATE_IDLE = 0;
    public const int STATE_BOOST = 1;
    public const int STATE_TAIL_HURT = 2;
    public const int STATE_BARF = 3;
    public const int STATE_BARFING = 4;
    public const int STATE_UPDATE_HUD_PEARLS = 6;
    public const int STATE_UPDATE_HUD_YELLOW_BALLS = 7;
    public const int STATE_UPDATE_HUD_POWERUPS = 8;
    public const int STATE_MENU_WAIT = 9;
    public const int STATE_JUMPING = 10;
    public const int STATE_TELEPORTING = 11;
    public const int STATE_STUCK = 12;
    public const int STATE_STUCK_BARFING = 13;
    public const int STATE_OIL = 14;
    public const int STATE_MUD_STUCK = 15;
    public const int STATE_TELEPORTER_EXIT = 16;
    public const int SUB_STATE_GHOSTING = 17;
    public const int STATE_WARP_OUT = 18;
    public const int STATE_WARP_IN = 19;
    public const int STATE_JUMPING_CONTROL = 20;
    public const int STATE_INSIDE_CLAM = 21;
    public const int STATE_CLAM_FINISH = 22;
    public const int STATE_JUMPING_ZAP = 23;
    /// <summary>
    /// Highest of the contiguous state numbers. The extra PLAYER_STATE values start at 25, just
    /// above it, and STATE_RAINBOW_LANDING starts at 30, so neither range meets the STATE_
    /// constants.
    /// </summary>
    public const int STATE_INIT = 24;
    // the kicked (flying face first) state of a pill bug, as PillBugOnFoot tests it on a clinger
    public const int PILLBUG_STATE_KICKED = PillBugBase.STATE_FLYING_FACE_FORWARD;
    // Player.FrameUpdate.cs's names for the same states and substates
    public const int STATE_NORMAL = STATE_IDLE;
    /// <summary>
    /// Takes its number from PLAYERSUBSTATE rather than from the STATE_ list above, and
    /// SUB_STATE.NORMAL uses the same source, so the two always agree.
    /// </summary>
    public const int STATE_NONE = (int)PLAYERSUBSTATE.SUB_STATE_NORMAL;
    public const int STATE_BARF_STUCK = STATE_STUCK_BARFING;
    /// <summary>
    /// Aliases are plain equal numbers. For example, STATE_BARF_STUCK_BREAK and STATE_STUCK are
    /// both 12, so no test can tell them apart.
    /// </summary>
    public const int STATE_BARF_STUCK_BREAK = STATE_STUCK;
    public const int STATE_TELEPORT_OUTOF_LEVEL = STATE_TELEPORTING;
    public const int STATE_TELEPORT_INTO_LEVEL = STATE_TELEPORTER_EXIT;
    public const int STATE_OILY_SLIDE = STATE_OIL;
    public const int STATE_JUST_BARFED = STATE_BARFING;
    public const int STATE_FLOATING_PEARL = STATE_UPDATE_HUD_PEARLS;
    public const int STATE_FLOATING_YELLOW_BALL = STATE_UPDATE_HUD_YELLOW_BALLS;
    public const int STATE_FLOATING_FRUIT = STATE_UPDATE_HUD_POWERUPS;
    /// <summary>
    /// STATE_RAINBOW is 10, the same as STATE_JUMPING, so a check for the rainbow state also
    /// matches an ordinary jump.
    /// </summary>
    public const int STATE_RAINBOW = STATE_JUMPING;
    // set by nothing in the code
    public const int STATE_RAINBOW_LANDING = 30;
    public const int STATE_DEIFYING = 31;
    // indices of an attribute's MIN..MAX pair (getDifficultyValue)
    public enum DIFFEREMTIAL_VALUE
    {
        MIN = 0,
        MAX = 1
    }
    public enum GAME_MODE_TYPE
    {
        /// <summary>
        /// Each mode is the LevelObj goal number itself, so casting a level's goal value to this
        /// enum yields the matching name. RESCUE corresponds to the race goal.
        /// </summary>
        ALLBALLS_HEALTH = LevelObj.GOAL_ALL_BALLS_HEALTH,
        DEFEAT_BOSS = LevelObj.GOAL_DEFEAT_BOSS,
        TIMED_ALLBALLS = LevelObj.GOAL_YELLOW_BALL_TIMED,
        RESCUE = LevelObj.GOAL_RACE
    }
    // class numbers; no class of the code is a prize case or carries a class number as map clam,
    // so those match nothing
    public enum GAME_OBJ_TYPES
    {
        SPIKEY_BALL = 804,
        GEM_ROCKET = CLASS_DART_BALL,
        FLOW_FIX_SPIKEY = BRAMBLEBALL,
        /// <summary>
        /// PRIZE_CASE and MAP_CLAM both hold -1, which C# allows. Turning -1 back into a name may
        /// give either one.
        /// </summary>
        PRIZE_CASE = -1,
        MAP_CLAM = -1
    }
    // no collision flag marks spikes in this code, so SPIKEY matches no object
    public enum COLL_LAYER
    {
        SPIKEY = 0
    }
    // Player.Setup.cs names the same states; the ones nothing else sets get their own values
    public enum PLAYER_STATE
    {
        FLOATING = STATE_IDLE,
        BOOSTING = STATE_BOOST,
        HURT = STATE_TAIL_HURT,
        NON_CONTROL = STATE_MENU_WAIT,
        /// <summary>
        /// These five values, 25 to 29, sit between STATE_INIT (24) and STATE_RAINBOW_LANDING (30),
        /// so no STATE_ constant shares them.
        /// </summary>
        NOATTACK = 25,
        HOTSPOT = 26,
        ENTERING_CRAB_COMBO = 27,
        CRAB_COMBO = 28,
        EXITING_CRAB_COMBO = 29
    }
    public enum SUB_STATE
    {
        NORMAL = (int)PLAYERSUBSTATE.SUB_STATE_NORMAL,
        /// <summary>
        /// These numbers coincide with PLAYER_STATE.NOATTACK and HOTSPOT; they differ only by enum
        /// type.
        /// </summary>
        NEEDS_CORRAL = 25,
        CORRALLED = 26
    }
    public int PLAYER_GHOST_SOLID_COLL = 1;
    // collision flags of objects every part of the game collides with (solid, hit by pigs and balls)
    public const int COLL_ALL = EditObj.COLL_FLAG_SOLID | EditObj.COLL_FLAG_PIG_HITS | EditObj.COLL_FLAG_BALL_HITS;
    public bool IsGhosting() { return subState == SUB_STATE_GHOSTING; }
    /// <summary>
    /// stuckBetweenWalls is a count; any value above zero counts as stuck.
    /// </summary>
    public bool IsStuck() { return stuckBetweenWalls > 0; }
    public float GetCurrSpeed() { return currSpeed; }

    // Jumps and slides that walls start; the sub state update runs them (STATE_JUMPING_CONTROL,
    // STATE_JUMPING_ZAP, STATE_OILY_SLIDE). A jump already under way is not interrupted.
    public void StartJumpSushiGrass(Vec2 newJumpVec, Vec2 startPos)
    {
        if (subState == STATE_JUMPING_CONTROL || subState == STATE_JUMPING_ZAP)
        {
            return;
        }
        // The target is the start plus the whole jump vector, so newJumpVec gives the landing
        // offset rather than a velocity. For example, newJumpVec (300,400) from (100,100) gives
        // the target (400,500), and the velocity is the direction (0.6,0.8) times
        // jumpSpeedSushiGrass.
        jumpTargetPos.set(startPos);
        jumpTargetPos.add(newJumpVec);
        jumpStartPos.set(startPos);
        // Moves the pig to the start point, so the arc and jumpStartPos begin from the same place
        // as the caller's startPos.
        Pos(startPos);
        SetSubState(STATE_JUMPING_CONTROL);
        jumpTargetValid = true;
        mainVel.set(newJumpVec);
        mainVel.normalize();
        currSpeed = jumpSpeedSushiGrass;
        mainVel.multiply(currSpeed);
        // jumpVelXY keeps the ground-plane velocity of the jump separate from mainVel, and
        // jumpSpeedZ seeds the height motion.
        jumpVelXY.set(mainVel);
        jumpSpeedZ = jumpSpeedZStartSushiGrass;
    }

    // The geyser throws the pig ten blocks along newJumpDir, whose length is the ground speed.
    public bool StartJumpWaterGeyser(Vec2 newJumpDir, Vec2 startPos)
    {
        // Returning false tells the caller that the geyser did not take the pig, because a jump
        // was already running.
        if (subState == STATE_JUMPING_CONTROL || subState == STATE_JUMPING_ZAP)
        {
            return false;
        }
        // The landing point is ten tiles times the length of newJumpDir. For example, newJumpDir
        // (0.3,0.4) has length 0.5, which puts the target five tiles away at 0.6 and 0.8 tiles per
        // unit along x and y, times ten.
        jumpTargetPos.set(startPos.x + 10 * newJumpDir.x * Defines.TILEWIDTH,
                          startPos.y + 10 * newJumpDir.y * Defines.TILEWIDTH);
        jumpStartPos.set(startPos);
        Pos(startPos);
        SetSubState(STATE_JUMPING_CONTROL);
        jumpTargetValid = true;
        mainVel.set(newJumpDir);
        // newJumpDir is used without normalizing, so its length becomes both the ground speed and,
        // through the line above, the jump distance.
        currSpeed = mainVel.length();
        jumpVelXY.set(mainVel);
        // Launches at twice the sushi grass rise speed.
        jumpSpeedZ = 2f * jumpSpeedZStartSushiGrass;
        return true;
    }

    // Flies to the gate at gatePos with jumpVel; flyTime (ms) is how long the arc lasts, so the
    // rise speed is chosen for the zap gravity to bring the pig down on arrival.
    public void StartJumpZapGate(Vec2 gatePos, Vec2 jumpVel, float flyTime)
    {
        // Unlike the other starters, this one has no guard against a running jump and does not
        // move the pig, so the arc starts from the current pos.
        jumpStartPos.set(pos);
        jumpTargetPos.set(gatePos);
        jumpTargetValid = true;
        SetSubState(STATE_JUMPING_ZAP);
        mainVel.set(jumpVel);
        currSpeed = mainVel.length();
        jumpVelXY.set(mainVel);
        // Restores the default zap acceleration, so any change made to jumpZapAccZ by an earlier
        // zap does not carry into this one.
        jumpZapAccZ = jumpZapAccZDefault;
        // Under constant acceleration a, height returns to zero after -2*v0/a, so v0 =
        // -a*flyTime/2 comes down at flyTime. For example, with a = -0.0010 and flyTime 1000, v0 =
        // 0.5, and -2*0.5/-0.0010 = 1000.
        jumpSpeedZ = -jumpZapAccZ * flyTime * 0.5f;
    }

    public void StartOilState(PigGameObj oilObj)
    {
        // Repeated calls while the pig is already sliding leave the running slide and its sub
        // state untouched.
        if (subState != STATE_OILY_SLIDE)
        {
            SetSubState(STATE_OILY_SLIDE);
        }
    }
    public bool isFirey;
    public int fireSize;
    public PigHead pigHead;
    /// <summary>
    /// Each body part has a flesh and a robot instance created up front. The slots pigHead,
    /// pigWingLeft, pigWingRight and pigTail start null and are meant to point at whichever
    /// instance is in use.
    /// </summary>
    protected PigHead pigHeadFlesh = new PigHead();
    protected PigHeadRobot pigHeadRobot = new PigHeadRobot();
    public int headIdleAnimIndex = -1;
    private PigEyes pigEyes = new PigEyes();
    private PigEyes pigEyesFlesh = new PigEyes();
    private PigEyesRobot pigEyesRobot = new PigEyesRobot();
    private PigWing pigWingLeft;
    private PigWing pigWingLeftFlesh = new PigWing();
    private PigWingRobot pigWingLeftRobot = new PigWingRobot();
    private PigWing pigWingRight;
    private PigWing pigWingRightFlesh = new PigWing();
    private PigWingRobot pigWingRightRobot = new PigWingRobot();
    public PigTail pigTail;
    private PigTail pigTailFlesh = new PigTail();
    private PigTailRobot pigTailRobot = new PigTailRobot();
    public PigDisguise pigDisguise;
    public int disguiseType;
    private PigPart activePowerupObj;
    private PigSymbol pigSymbol = new PigSymbol();
    public PigBallArrow pigArrow = new PigBallArrow();
    private PigHeart pigHeart = new PigHeart();
    private PigShield pigShield = new PigShield();
    private PigMagnet pigMagnet = new PigMagnet();
    private PigAntenna pigAntenna = new PigAntenna();
    private PigWand pigWand = new PigWand();
    private PigBananas pigBanana = new PigBananas();
    private PigPeppermint pigPeppermint = new PigPeppermint();
    public int powerupActiveType = -1;
    public bool isGassy;
    public int gasSize;
    public bool isBarfy;
    public int barfSize;
    public float suctionSize = PigHead.forwardSuctionRadiusRegular;
    public bool testAirSuck;
    private int ballsSpat;
    private bool didBarfedOn;
    private WheatCutter wheatCutter;
    public WallZapGate activeGate;
    private int winCount;
    private float wallBouncerInfluenceAdd;
    private int wallBouncerSetIndex;
    /// <summary>
    /// Ring buffer of bounce points. wallBouncerValid holds each slot's remaining life, set to
    /// wallBouncerStartTime, and a slot counts as live only while its value is above zero.
    /// AddNewBouncer writes at wallBouncerSetIndex and wraps to 0.
    /// </summary>
    private Vec2[] wallBouncerPos = new Vec2[wallBouncerMax];
    private float wallBouncerRangeAdd = 30f;
    private float wallBouncerInfluenceBase = 1f;
    private float wallBouncerInfluenceUse = 1f;
    private float[] wallBouncerValid = new float[wallBouncerMax];
    private float wallBouncerLastHitTimer;
    /// <summary>
    /// Minimum time on wallBouncerLastHitTimer between two bounce events near the same spot (see
    /// AddNewBouncer).
    /// </summary>
    private float wallBouncerLastHitTime = 1500f;
    private Vec2 wallBouncerLastHitPos = new Vec2(0f, 0f);
    public bool isGummy;
    private float targetEndSizeGrow = 2f;
    private float targetStartSizeGrow = 2f;
    private DelayTimer targetSizeGrowTimer = new DelayTimer(500f);
    protected bool saveNeeded;
    protected bool checkPearlsCollected;
    private bool teleporterExitDustBlast;
    private float teleportExitTime = 1000f;
    private Vec2 teleportExitVel = new Vec2();
    private Vec2 teleportEndPos = new Vec2();
    /// <summary>
    /// Holds one of the STATE_ numbers; the jump starters read it to refuse a second jump and write
    /// it through SetSubState.
    /// </summary>
    public int subState;
    public int oldSubState;
    private float subStateTime;
    public bool barfButtonPressed;
    private bool oldBarfButtonPressed;
    public bool boostButtonDownMenus;
    /// <summary>
    /// Both Verlet arrays hold 24 points. The constructor allocates both in one loop bounded by
    /// oldPosVerlet.Length, so they must keep equal lengths.
    /// </summary>
    private Vec2[] oldPosVerlet = new Vec2[24];
    private Vec2[] posVerlet = new Vec2[24];
    private float restLenVerletRadius = 16f;
    private float restLenVerletSide = 40f;
    private float restLenVerletSideNext2 = 40f;
    private float restLenVerletSideNext3 = 40f;
    private SpriteAnim sideWallAnim;
    private PigGameObj[] hitBlockPossible = new PigGameObj[30];
    private Vec2[] hitBlockPossiblePos = new Vec2[30];
    private Vec2 hitPosStuck0 = new Vec2();
    private Vec2 hitPosStuck1 = new Vec2();
    private Vec2 hitWallLineEnd = new Vec2();
    private Vec2 hitWallNormalPush = new Vec2();
    private int hitBlockCount;
    private bool boostCancel;
    private Vec2 midPoint = new Vec2();
    private Vec2 middleStuckPos = new Vec2();
    private Vec2 sideVec1 = new Vec2();
    private Vec2 sideVec2 = new Vec2();
    private Vec2 sideVecFinal = new Vec2();
    private Vec2 preCollPos = new Vec2();
    private bool wallStartInside;
    private PigGameObj[] pathObstacles = new PigGameObj[4];
    private Vec2[] pathTargetPos = new Vec2[4];
    private Vec2 forwardTestVec = new Vec2();
    public int buttHurtCount;
    public int bossDamageCount;

    public DelayTimer winAccumulateTimer = new DelayTimer(1000f);
    public DelayTimer damageAccumulateTimer = new DelayTimer(1000f);
    private DelayTimer winCheckTimer = new DelayTimer(5000f);
    private float invincibleTimeHurt = 1000f;
    private DelayTimer invincibleTimer = new DelayTimer(1000f);
    private DelayTimer invincibleSparksTimer = new DelayTimer(50f);
    private DelayTimer teleportEffectsTimer = new DelayTimer(100f);
    private DelayTimer mudFxTimer = new DelayTimer(30f);
    private DelayTimer tailFlashTimer = new DelayTimer(1000f);
    private DelayTimer doubleTapSpitTimer = new DelayTimer(350f);
    private float controlsSpeedMod = 1f;
    public float attackTime = 10000f;
    public float noAttackTime = 5000f;
    private float revengeWaitTime = 1500f;
    private DelayTimer intermediatePosTimer = new DelayTimer(500f);
    private DelayTimer stuckFlashTimer = new DelayTimer(500f);
    protected DelayTimer shockTimer = new DelayTimer(2000f);
    private bool pointsPastThird;
    private bool pointsPastTwoThird;
    private float oldPointsLerpVal;

    public int health;
    public int starCount;
    public int trashCount;
    public int breakCount;
    public int scrubCount;
    private bool[] hitSideActive = new bool[4];
    private bool[] hitCenterActive = new bool[4];
    public PigGameObj[] hitWallObjDirs = new PigGameObj[4];
    public PigGameObj[] hitWallObjDirsOld = new PigGameObj[4];
    private bool hitWallStartInside;
    private int hitWallCount;
    /// <summary>
    /// Read by IsStuck; a positive count means stuck.
    /// </summary>
    private int stuckBetweenWalls;
    private int stuckBetweenWallsOld;
    private int stuckBlockSize;
    private int stuckTight;
    private bool backPushActive;
    private bool aimTestValid;
    private Vec2 aimTestLineHit = new Vec2();
    private PigGameObj menuAimTarget;
    public Vec2 primaryTargetPos = new Vec2();
    private int targetObjId;
    public PigGameObj targetObj;
    public SandwichPlate targetPlate;
    public BirdNest targetNest;
    private WallDartBoard targetDartboard;
    public WallToiletObj targetToilet;
    public bool targetObjValid;
    private Vec2 targetPosRand = new Vec2();
    public int myFavoritePigIndex = -1;
    public float myFavoritePigBias = 0.4f;
    private DelayTimer stationaryTimer = new DelayTimer(800f);
    private DelayTimer spitAimTimer = new DelayTimer(300f);
    private DelayTimer vibrateTimer = new DelayTimer(1000f);
    private DelayTimer autoBurpTimer = new DelayTimer(gasShortTime);
    private DelayTimer bubbleTimer = new DelayTimer(100f);
    private DelayTimer fireBurpTimer = new DelayTimer(1000f);
    private float barfTimeMulti = 800f;
    private float barfTime = 2400f;
    private bool realBarfing = true;
    private float barfTimeJustSpat = 800f;
    private DelayTimer readyBarfShakeTimer = new DelayTimer(100f);
    public const int TARGET_TYPE_NONE = 0;
    public const int TARGET_TYPE_GENERAL = 1;
    public const int TARGET_TYPE_BALL = 2;
    public const int TARGET_TYPE_BARF_BALL = 3;
    public const int TARGET_TYPE_PIG = 4;
    public const int TARGET_TYPE_NEST = 5;
    public const int TARGET_TYPE_HOLE = 6;
    public const int TARGET_TYPE_DARTBOARD = 7;
    public const int TARGET_TYPE_DART = 8;
    /// <summary>
    /// Starts at 2, which is TARGET_TYPE_BALL.
    /// </summary>
    public int targetObjType = 2;
    public BallObj ballCapturedObj;
    private long startLevelSoundID;
    private long confettiLoopSoundId;
    private bool debugDrawCursor;
    private float lastBumpTimer;
    public MapTouchObj lastTouchObj;
    public PigGameObj lastHitBelowObj;
    public PigGameObj hitBelowObj;
    private bool barfsInstantly;
    private bool barfsSpikeballs;
    private bool canEatSpikeballs;
    private bool hitOtherPigBoost;
    public float underScaleX;
    public float underScaleXBoost;
    public float underScaleY;
    protected float squishX;
    protected float squishSpeedX;
    protected float squishSpeedXStart;
    protected float squishAccX;
    protected float squishY;
    protected float squishSpeedY;
    protected float squishSpeedYStart;
    protected float squishAccY;
    protected float squishTimeModX = 1f;
    protected float squishTimeModY = 1f;
    private float jumpSpeedZ;
    public float jumpPosZ;
    private bool jumpingOverWall;
    private float timeSinceLastJump;
    private PigGameObj hitBouncerObj;
    private Vec2 hitBouncerPos = new Vec2(0f, 0f);
    private Vec2 hitBouncerNormal = new Vec2(0f, 0f);
    private bool touchSpeedCanBoost;
    public bool activePlayer;
    public int playerNum;
    public int padInputValue;
    private int padInputReal;
    private bool cpuWantsBoost;
    /// <summary>
    /// New players start CPU-driven until something turns this off.
    /// </summary>
    public bool cpuControlled = true;
    private float cpuCheckTime = 10000f;
    private float cpuCheckTimer = 10000f;
    private DelayTimer cpuBoostWaitTimer = new DelayTimer(300f);
    private Vec2 acc = new Vec2(0f, 0f);
    public Vec2 mainVel = new Vec2(0f, 0f);
    public Vec2 externalVel = new Vec2(0f, 0f);
    private Vec2 inwardNudgeVel = new Vec2(0f, 0f);
    private float jumpAccZ = -0.0026f;
    /// <summary>
    /// StartJumpZapGate resets this from jumpZapAccZDefault on every zap jump, so changes to it
    /// last for one jump only.
    /// </summary>
    private float jumpZapAccZ = -0.0010f;
    private float jumpZapAccZDefault = -0.0010f;
    private Vec2 touchVel = new Vec2(0f, 0f);
    public Vec2 touchMove = new Vec2(0f, 0f);
    public Vec2 totalVel = new Vec2(0f, 0f);
    private Vec2 oldPos = new Vec2(0f, 0f);
    private Vec2 oldPosTemp = new Vec2(0f, 0f);
    private Vec2 oldPosStart = new Vec2(0f, 0f);
    private Vec2 intermediateTargetPos = new Vec2(0f, 0f);
    private bool moveActive;
    private float targetAccMag = 0.0001f;
    private float targetVelMag = 0.43f;
    private float targetAutoGrabDistSquared = 9f;
    private float targetPosRandomRange = 300f;
    private Vec2 intermediateTargetAcc = new Vec2(0f, 0f);
    private Vec2 intermediateTargetVel = new Vec2(0f, 0f);
    private float intermediatePerpendicularDirection = 1f;
    private DelayTimer intermediatePerpendicularTimer = new DelayTimer(2000f);
    private float intermediatePerpendicularMag = 1f;
    private float intermediatePerpendicularMagAdd = 3.5f;
    private float intermediatePerpendicularMagBase = 0.5f;
    private DelayTimer targetLOSTimer = new DelayTimer(200f);
    private float intermediateWallMaxHitTime = 1000f;
    private DelayTimer secondaryTargetTimer = new DelayTimer(700f);
    private Vec2 secondaryTargetPos = new Vec2(0f, 0f);
    public float[] newTargetPosRandomAI = {0.9f, 0.8f, 1f, 0.5f};
    private Vec2 jumpTargetPos = new Vec2();
    private bool jumpTargetValid;
    private Vec2 jumpStartPos = new Vec2();
    private Vec2 jumpVelXY = new Vec2();
    private bool jumpReversed;
    private Vec2 hitWallPos = new Vec2();
    private Vec2 hitWallNormal = new Vec2();
    private Vec2 hitWallVecTest = new Vec2();
    private Vec2 lineEndAvg = new Vec2();
    private float hitSideDist = 5f;
    /// <summary>
    /// The constructor fills the three Vec2 arrays of length lineTests; hitWallObj4 starts with
    /// null entries and tvalue4 with zeros.
    /// </summary>
    private Vec2[] hitWallPos4 = new Vec2[lineTests];
    private Vec2[] hitWallNormal4 = new Vec2[lineTests];
    private Vec2[] lineEndAvg4 = new Vec2[lineTests];
    private PigGameObj[] hitWallObj4 = new PigGameObj[lineTests];
    private float[] tvalue4 = new float[lineTests];
    private float hitWallFriction;
    private float hitWallBounceFactor;
    private int playerDamageType = 2;
    private int sizeCount;
    public int ballCount;
    public int ballNoGrowCount;
    private int ballStuckCountToBarf;
    private int ballStuckCountActual;
    private int ballsBarfedAtOnce;
    private int ballsBarfedFxCount;
    private bool ballStuckWhenBarfing;
    private int startingExtraHealth;
    private int startingExtraTime;
    private int extraBallsToBarfDisguise;
    private int extraBallsToBarfDamage = -1;
    public bool canBarfForward = true;
    private float extraSpikeSuctionMod = 1f;
    private bool canBreakThings = true;
    private bool timeSlowBoost;
    private bool timeSlowBrakes;
    private bool suctionDuringBoost;
    private int boostMagnetAdd;
    private bool tailHurtSpitNeeded;
    public DelayTimer magFxTimer = new DelayTimer(50f);
    private float suckWidthExtra;
    private float attackWidthExtra;
    private float magnetAdd;
    public DelayTimer spikeMagFxTimer = new DelayTimer(50f);
    private int blockCrashMod;
    public DelayTimer zapGateFxTimer = new DelayTimer(150f);
    public DelayTimer hornAttackTimer = new DelayTimer(50f);
    private bool slowInvis;
    private bool breaksFences;
    private bool cratesMakePowerups;
    private bool cratesMakeSpikeys;
    private int powerupCratesCount;
    private int spikeysCratesCount;
    private const int powerupCratesMax = 12;
    private const int spikeysCratesMax = 5;
    private bool slowInvisActive;
    private float slowInvisSpeed = 0.6f;
    private float slowInvisSpeedStart = 0.6f;
    private Vec2 slowInvisPos = new Vec2(0f);
    private float disguiseSpeedMod = 1f;
    private DelayTimer makeObjTimerCrates = new DelayTimer(500f);
    private DelayTimer makeObjTimerSpikeballs = new DelayTimer(1000f);
    private DelayTimer makeObjTimerConveyors = new DelayTimer(120f);
    private Vec2 makeObjPosCrates = new Vec2();
    private Vec2 makeObjPosSpikeballs = new Vec2();
    private Vec2 makeObjPosConveyors = new Vec2();
    private int extraBallArrows;
    private bool exploOnBoostHit;
    private bool fireDamageOff;
    private float scareDistAdd;
    private float laughDistAdd;
    public int pillbugHelper;
    public int barfBombs;
    private bool confettiBarf;
    public bool dancingPillbugs;
    private int spikeMagnetAdd;
    private bool hasJumpDisguise;
    private bool makesSpikeballsOnBoost;
    private bool makesSpikeWallsOnBoost;
    private bool makesCratesOnBoost;
    private bool makesConveyorsBoost;
    private int ballsInCheckpoints;
    public int holeCount;
    public int dartboardCount;
    public int toiletTimeSeconds;
    public int sandwichPartCount;
    public int sandwichFullCount;
    public int nestCount;
    public int raceCount;
    public int barfBallCount;
    public int pearlHoleCount;
    private float sickWaitTimer;
    public int sickCount;
    private int sickCountMax = sickCountDefault;
    private float sickWaitBubblesTimer;
    private int sickBubbleCount;
    public DelayTimer[] last3Bombs = {new DelayTimer(1000), new DelayTimer(1000), new DelayTimer(1000)};
    public DelayTimer dartAchiTimer = new DelayTimer(1000);
    private float timeSpentSliding;
    public bool startMaxBoostTracker;
    public bool lostMaxBoost;
    private Vec2 leftStickDirBoost = new Vec2();
    private Vec2 leftStickDir = new Vec2();
    private Vec2 leftStickDirLast = new Vec2();
    private Vec2 rightStickDir = new Vec2();
    private Vec2 aimDir = new Vec2();
    private float aimAngleDesired;
    private Vec2 angleDir = new Vec2(1f, 0f);
    private float angleStuck;
    private DelayTimer boostAngleTimer = new DelayTimer(50);
    private float oldBoostAngle;
    private bool playTailHurtGrowlSound;
    private float boostInitialAngle;
    public int boostStage;
    // boost stages by name: from stage 1 a boost rams bugs (as PillBugCoffee and PieThrower test)
    public enum BOOST_STAGES { NONE = 0, ATTACK_RAM = 1 }
    /// <summary>
    /// Numerically the same as BOOST_STAGES.ATTACK_RAM (1), so a bounce-stage check matches the ram
    /// stage.
    /// </summary>
    public const int BOOST_STAGE_BOUNCE = (int)BOOST_STAGES.ATTACK_RAM;
    private int extraCrateHit;
    /// <summary>
    /// Starts from the constant 0.6. A const can be used before its declaration, unlike an instance
    /// field whose initializer has not yet run.
    /// </summary>
    private float boostSpeedFull = boostSpeedFullStart;
    private int boostStageMax = 2;
    private int boostStageMaxActual = 2;
    private float boostSpeedFullInc = 0.2f;
    private float boostSpeedBlastOffExtra = 0.5f;
    private float boostSpeedFullStage1 = 0.7f;
    private float boostSpeedFullStage2 = 0.7f;
    private float boostSpeedFullStage3 = 0.7f;
    private const float boostSpeedFullStart = 0.6f;
    private float barfSpeed = 0.25f;
    private float[] barfSpeeds = {0.25f, 0.25f, 0.25f};
    private float barfSpeedMAX = 0.5f;
    private float[] flySpeeds = {0.35f, 0.4f, 0.45f};
    private float currSpeed = 0.3f;
    private float currSpeedActual = 0.3f;
    private float currentMaxSpeed = 0.35f;
    private float currentMaxSpeedChangeAcc = 0.002f;
    private float flySpeed = 0.3f;
    private bool slowFlying;
    private float flySpeedOil;
    private float slowFlySpeedPad = 0.2f;
    private float slowFlySpeedOther = 0.2f;
    private float slowFlyGeneral = 0.15f;
    private float inputAngleOfs;
    private float boostAccMagActive = boostAccMag;
    private float boostAccExtra;
    private float accMag = idleAccMag;
    private float decelMag = idleDecelMags[1];
    private float externalDecelMag = 0.001f;
    private float stoppedBoostingTimer;
    private DelayTimer smokeTimer = new DelayTimer(50f);
    public static Electricity electricityEffect;
    public int shocks;
    private float steeringDecel = 0.01f;
    private float steeringNoiseMag = 300f;
    private Vec2 steeringNoiseVec = new Vec2();
    private float steeringResetTime = 1000f;
    private float steeringResetTimer = 1000f;
    private UnityEngine.Color bugColor = new UnityEngine.Color(1f, 1f, 1f, 1f);
    private float newBoostSpawnPlayerSpeed = 0.28f;
    private Vec2 oldBoostSpawnPos = new Vec2(0f);
    private float boostTimer;
    private float boostForceTime = boostTimePlayer;
    private bool zoomButtonReleased = true;
    public bool boostButtonReleased = true;
    private float boostRefreshTime = 2000f;
    private Vec2[] boostPosList = new Vec2[boostPosMax];
    private float[] boostAngleList = new float[boostPosMax];
    private DelayTimer boostSparksTimer = new DelayTimer(20f);
    public int confettiStateFX = 42;
    private Vec2[] lastPosList = new Vec2[1];
    private DelayTimer stuckRevertTimer = new DelayTimer(1000f);
    private DelayTimer stuckSoundTimer = new DelayTimer(300f);
    private float pushThreshold = -0.45f;

    public Player()
    {
        // Field initializers have already run at this point, so flySpeedOil copies flySpeed's
        // initial 0.3.
        flySpeedOil = flySpeed;
        // The smallest scale depends on the device: tablets add tabletExtraScale to minScaleOrig,
        // and other devices add pcExtraScale.
        if (MidGame.IsTablet())
        {
            minScale = minScaleOrig + tabletExtraScale;
        }
        else
        {
            minScale = minScaleOrig + pcExtraScale;
        }

        // Both arrays get one slot per ANIMS_ index.
        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
        cellWidth = 128;
        cellHeight = 128;
        // Half sizes of 16 give a 32 by 32 hit box inside the 128 by 128 sprite cell.
        hitWidthHalf = 16f;
        hitHeightHalf = 16f;
        // A new Vec2[] holds only null entries. Every slot that later code calls set or add on is
        // allocated here once, which avoids allocating during play.
        for (int i = 0; i < hitWallPos4.Length; i++)
        {
            hitWallPos4[i] = new Vec2();
            hitWallNormal4[i] = new Vec2();
            lineEndAvg4[i] = new Vec2();
        }

        for (int i = 0; i < boostPosList.Length; i++)
        {
            boostPosList[i] = new Vec2(0f);
        }

        for (int i = 0; i < wallBouncerPos.Length; i++)
        {
            wallBouncerPos[i] = new Vec2(0f);
        }

        // Bounded by oldPosVerlet.Length for both arrays; see the note on the Verlet fields.
        for (int i = 0; i < oldPosVerlet.Length; i++)
        {
            posVerlet[i] = new Vec2(0f);
            oldPosVerlet[i] = new Vec2(0f);
        }

        for (int i = 0; i < lastPosList.Length; i++)
        {
            lastPosList[i] = new Vec2(0f);
        }

        // Starts with every bounce slot dead and the write index at 0.
        ResetBouncers();
        classType = 810;
        classFlags = 2;
    }

    public override bool isPlayer()
    {
        return true;
    }

    /// <summary>
    /// Only marks slots dead and rewinds the index; the stored positions stay in place. All reads
    /// of positions check wallBouncerValid first, so stale points are ignored.
    /// </summary>
    private void ResetBouncers()
    {
        wallBouncerSetIndex = 0;
        for (int i = 0; i < wallBouncerPos.Length; i++)
        {
            wallBouncerValid[i] = 0f;
        }
    }

    /// <summary>
    /// Point target: the stored position is newPos shifted by targetPosRand. For example, newPos
    /// (500,200) with targetPosRand (30,-10) gives (530,190). Setting targetObj to null keeps
    /// object-based code from following a previous object, and the time with the target starts
    /// again from zero.
    /// </summary>
    public void SetNewTarget(Vec2 newPos, int newTargetType)
    {
        totalTimeWithTarget = 0f;
        targetObjType = newTargetType;
        targetObjValid = true;
        targetObj = null;
        primaryTargetPos.set(newPos);
        primaryTargetPos.add(targetPosRand);
    }

    /// <summary>
    /// Object target: neither targetObjValid nor primaryTargetPos is touched here. With a null
    /// object only the type changes and the cached typed references keep their old values.
    /// </summary>
    public void SetNewTarget(PigGameObj newTargetObj, int newTargetType)
    {
        totalTimeWithTarget = 0f;
        targetObj = newTargetObj;
        targetObjType = newTargetType;
        if (targetObj != null)
        {
            switch (targetObj.classType)
            {
                // Each case casts by class number, so these numbers must belong to the cast
                // classes: 49 to BirdNest, 67 to WallDartBoard, 47 to SandwichPlate and 147 to
                // WallToiletObj. All cases except the nest restart spitTimer from newSpitTime.
                case 49:
                    targetNest = (BirdNest)targetObj;
                    break;
                case 67:
                    targetDartboard = (WallDartBoard)targetObj;
                    spitTimer = newSpitTime;
                    break;
                case 45:
                    spitTimer = newSpitTime;
                    break;
                case 63:
                    spitTimer = newSpitTime;
                    break;
                case 47:
                    targetPlate = (SandwichPlate)targetObj;
                    spitTimer = newSpitTime;
                    break;
                case 147:
                    targetToilet = (WallToiletObj)targetObj;
                    spitTimer = newSpitTime;
                    break;
            }
        }

        // A hole target readies the perpendicular timer, instead of leaving it to run out from an
        // earlier target.
        switch (targetObjType)
        {
            case TARGET_TYPE_HOLE:
                intermediatePerpendicularTimer.readyUp();
                break;
        }
    }

    private void NewSecondaryTarget(Vec2 newTargetPos)
    {
        // Restarts the secondary target's lifetime at 700, the same length the timer was created
        // with.
        secondaryTargetTimer.reset(700);
        secondaryTargetPos.set(newTargetPos);
    }

    private void AddNewBouncer(PigGameObj testObj, Vec2 newPos, float normalX, float normalY)
    {
        // Objects that are not bouncers leave no point, no event and no steering change.
        if (testObj.CanBeBouncer())
        {
            // The bounce point is pushed wallBounceDist off the wall along the hit normal, then
            // moved by a random vector scaled by wallBouncerRangeAdd (30). For example, a hit at
            // (100,0) with normal (0,1) gives (100,wallBounceDist) plus that jitter.
            scrapVec1.set(newPos);
            scrapVec1.x += normalX * wallBounceDist;
            scrapVec1.y += normalY * wallBounceDist;
            // NextDouble is in [0,1), so the influence lies in [base, base+add). With the field
            // defaults, 1 and 0, it is exactly 1.
            wallBouncerInfluenceUse = (float)CalnoLioBase.Rand.NextDouble() * wallBouncerInfluenceAdd +
                                      wallBouncerInfluenceBase;
            wallBouncerValid[wallBouncerSetIndex] = wallBouncerStartTime;
            MathHelp.RandVector2(wallBouncerPos[wallBouncerSetIndex], CalnoLioBase.Rand, wallBouncerRangeAdd);
            wallBouncerPos[wallBouncerSetIndex].add(scrapVec1);
            wallBouncerSetIndex++;
            // Wrapping the index overwrites the oldest slot once all wallBouncerMax slots are
            // used.
            if (wallBouncerSetIndex >= wallBouncerPos.Length)
            {
                wallBouncerSetIndex = 0;
            }

            // A hit within the bouncer radius of the last recorded hit is an event only after
            // wallBouncerLastHitTimer has passed 1500. A farther hit just moves the reference
            // point and restarts the timer without an event. For example, hits at the same corner
            // at times 0, 800 and 1600 give an event only at 1600.
            bool addNewBouncerEvent = false;
            float distSquared = wallBouncerLastHitPos.distanceSquared(newPos);
            if (distSquared < wallBouncerRadiusSquared)
            {
                if (wallBouncerLastHitTimer > wallBouncerLastHitTime)
                {
                    addNewBouncerEvent = true;
                    wallBouncerLastHitPos.set(newPos);
                    wallBouncerLastHitTimer = 0f;
                }
            }
            else
            {
                wallBouncerLastHitPos.set(newPos);
                wallBouncerLastHitTimer = 0f;
            }

            bool checkForWalls = false;
            if (addNewBouncerEvent)
            {
                // Casts the line from the pig to its primary target. The way counts as blocked
                // only if the first contact with some wall lies within the bouncer radius of the
                // pig, not merely somewhere along the line.
                lineStartPos.set(pos);
                lineEndPos.set(primaryTargetPos);
                WallBlock testWall = null;
                for (int i = 0; i < MidGame.CurrentLevel().wallListCurr; i++)
                {
                    testWall = MidGame.CurrentLevel().wallList[i];
                    if (testWall != null && testWall.CollOn() && !testWall.Deleted() &&
                        CollHelp.LineRectHitInternal(lineStartPos, lineEndPos, testWall.collRect.extentPts))
                    {
                        // CollHelp.resultCollHit holds the result of the latest line test, so it
                        // is read straight after the test and before any other collision call.
                        if (lineStartPos.distanceSquared(CollHelp.resultCollHit.pos) < wallBouncerRadiusSquared)
                        {
                            checkForWalls = true;
                            break;
                        }
                    }
                }

                // Ceilings are tested only when no wall already blocked the way.
                if (!checkForWalls)
                {
                    PigGameObj testObjCeiling = null;
                    for (int i = 0; i < MidGame.CurrentLevel().ceilingListCurr; i++)
                    {
                        testObjCeiling = MidGame.CurrentLevel().ceilingList[i];
                        if (testObjCeiling != null && testObjCeiling.CollOn() && !testObjCeiling.Deleted() &&
                            CollHelp.LineRectHitInternal(lineStartPos, lineEndPos, testObjCeiling.collRect.extentPts))
                        {
                            if (lineStartPos.distanceSquared(CollHelp.resultCollHit.pos) < wallBouncerRadiusSquared)
                            {
                                checkForWalls = true;
                                break;
                            }
                        }
                    }
                }
            }

            // Averages the live bounce points within the bouncer radius of the pig. For example,
            // two live points at (100,0) and (200,100) give the secondary target (150,50).
            if (checkForWalls)
            {
                int testCount = 0;
                scrapVec2.set(0f);
                for (int i = 0; i < wallBouncerPos.Length; i++)
                {
                    if (wallBouncerValid[i] > 0f)
                    {
                        scrapVec1.set(pos);
                        if (scrapVec1.distanceSquared(wallBouncerPos[i]) < wallBouncerRadiusSquared)
                        {
                            scrapVec2.add(wallBouncerPos[i]);
                            testCount++;
                        }
                    }
                }

                // When no live point is near the pig, the secondary target is left as it was.
                if (testCount > 0)
                {
                    scrapVec2.multiply(1f / testCount);
                    NewSecondaryTarget(scrapVec2);
                }
            }
        }
    }

    public bool isValid()
    {
        // Only active players count as valid; the flag is set outside this part.
        return activePlayer;
    }
}
