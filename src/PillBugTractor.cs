/*
 * A pooled, self-driving tractor enemy that moves along one axis at a time, turns when it hits
 * walls or when a side opening appears, reacts to nearby players by laughing or fleeing, and
 * plants wheat behind itself as it drives. StaticLoad builds a game pool and an editor pool of 50
 * instances each, and LaunchObj takes the first free one and calls Launch to reset its state. Each
 * frame, Update advances timers and position, ramps speed in the four driving states and drops
 * seeds every 32 units travelled. WallTestAll, PlayerTestAll and OtherPillbugHit feed collisions
 * into SetState, and the waiting states then call AimAtTargetPickState to pick the next heading.
 * Draw assembles five sprite parts using offset tables indexed by animGroup; scratch vectors and
 * FX settings are static objects shared with other game objects.
 */
using UnityEngine;
using System.IO;

public sealed class PillBugTractor : PillBugBase
{
    private const int STATE_SOWING = 11;

    // Animation indices for all the directions and activities
    private const int ANIMS_DRIVE_UP_FRONT = 0;
    private const int ANIMS_DRIVE_UP_FRONT_WHEELS = 1;
    private const int ANIMS_DRIVE_UP_PILLBUG = 2;
    private const int ANIMS_DRIVE_UP_BACK = 3;
    private const int ANIMS_DRIVE_UP_BACK_WHEELS = 4;
    private const int ANIMS_DRIVE_UP_PILLBUG_THROW = 5;
    private const int ANIMS_LAUGH_UP_BUG = 6;
    private const int ANIMS_ANGRY_UP_BUG = 7;
    private const int ANIMS_CRYING_UP_BUG = 8;

    /// <summary>
    /// Down indices are the up indices plus 10, and side indices are the up indices plus 20.
    /// PlayAnimByStateAndAnimGroup depends on this spacing when it computes ANIMS_*_UP_BUG + 10 *
    /// group.
    /// </summary>
    private const int ANIMS_DRIVE_DOWN_FRONT = 10;
    private const int ANIMS_DRIVE_DOWN_FRONT_WHEELS = 11;
    private const int ANIMS_DRIVE_DOWN_PILLBUG = 12;
    private const int ANIMS_DRIVE_DOWN_BACK = 13;
    private const int ANIMS_DRIVE_DOWN_BACK_WHEELS = 14;
    private const int ANIMS_DRIVE_DOWN_PILLBUG_THROW = 15;
    private const int ANIMS_LAUGH_DOWN_BUG = 16;
    private const int ANIMS_ANGRY_DOWN_BUG = 17;
    private const int ANIMS_CRYING_DOWN_BUG = 18;

    private const int ANIMS_DRIVE_SIDE_FRONT = 20;
    private const int ANIMS_DRIVE_SIDE_FRONT_WHEELS = 21;
    private const int ANIMS_DRIVE_SIDE_PILLBUG = 22;
    private const int ANIMS_DRIVE_SIDE_BACK = 23;
    private const int ANIMS_DRIVE_SIDE_BACK_WHEELS = 24;
    private const int ANIMS_DRIVE_SIDE_PILLBUG_THROW = 25;
    private const int ANIMS_LAUGH_SIDE_BUG = 26;
    private const int ANIMS_ANGRY_SIDE_BUG = 27;
    private const int ANIMS_CRYING_SIDE_BUG = 28;

    /// <summary>
    /// Sizes the anims array and the spriteAnimShared array, so it must stay above the highest
    /// index in use, 28.
    /// </summary>
    private const int ANIMS_MAX = 30;

    /// <summary>
    /// These values index the four-entry offset tables used by Draw, in the order up, down, left,
    /// right. PlayAnimByStateAndAnimGroup maps RIGHT (3) onto LEFT (2) so that both sides share the
    /// side animations.
    /// </summary>
    const int ANIM_GROUP_UP = 0;
    const int ANIM_GROUP_DOWN = 1;
    const int ANIM_GROUP_LEFT = 2;
    const int ANIM_GROUP_RIGHT = 3;

    /// <summary>
    /// Set only by the four direction cases in SetState. It picks the Draw branch and the entry in
    /// each offset table, and it keeps its last value while the tractor is in a waiting state.
    /// </summary>
    private int animGroup;
    const int JIGGLE_STATE_UP = 0;
    const int JIGGLE_STATE_DOWN = 1;

    private float jiggleTimer;
    /// <summary>
    /// Alternates between up and down every jiggleTime of accumulated time; UpdateJiggleAnims uses
    /// it to swing jiggleMag between jiggleMagStart and 1.
    /// </summary>
    private int jiggleState;

    /// <summary>
    /// Each pool, game and editor, holds this many preallocated tractors, so at most 50 can be live
    /// at once in either mode.
    /// </summary>
    public const int objMax = 50;
    /// <summary>
    /// Points at whichever pool is active; LaunchObj reassigns it on every call, so it does not
    /// have to be kept in step anywhere else.
    /// </summary>
    private static PillBugTractor[] objList;
    private static PillBugTractor[] objListGame;
    private static PillBugTractor[] objListEditor;
    /// <summary>
    /// Scalar speed along aimDir. It ramps from 0 toward flySpeed in the driving states, and
    /// SetState zeroes it on every turn, so each new heading starts from a standstill.
    /// </summary>
    private float currSpeed;
    /// <summary>
    /// The last pillbug this tractor collided with. OtherPillbugHit ignores further contact with
    /// that same bug until a different one is hit, and Launch clears it.
    /// </summary>
    private PillBugBase ignorePillbug;
    /// <summary>
    /// Recomputed from aimDir whenever the state actually changes; WallTestAll rotates its two
    /// probe lines by this angle.
    /// </summary>
    private float aimAngle;

    /// <summary>
    /// Five layered parts of the vehicle. PlayAnimByState assigns all five, while
    /// PlayAnimByStateAndAnimGroup and PlayThrowAnim replace only bugAnim; Update advances all five
    /// only in the driving states.
    /// </summary>
    SpriteAnim frontAnim;
    SpriteAnim frontWheelsAnim;
    SpriteAnim bugAnim;
    SpriteAnim backAnim;
    SpriteAnim backWheelsAnim;

    /// <summary>
    /// Created once in StaticLoad and shared by every instance's SpriteAnims.
    /// </summary>
    static SpriteSheet spriteSheet = null;
    /// <summary>
    /// Indexed by the ANIMS_* constants; each SpriteAnim built in LoadContent receives the entry at
    /// its own index.
    /// </summary>
    static SpriteAnimShared[] spriteAnimShared = null;
    /// <summary>
    /// Time multiplier for UpdateJiggleAnims in the non-driving states, so the body shakes at 15%
    /// of its normal rate while the tractor is stopped.
    /// </summary>
    static float slowJiggleMod = 0.15f;
    static float newShadowOfs = 16f;
    /// <summary>
    /// Time spent in STATE_PLAYER_HIT before a new heading is picked, in the same units as
    /// timestep.
    /// </summary>
    static float playerHitTime = 1000.0f;
    /// <summary>
    /// Time spent in STATE_STUNNED before the tractor tries to drive again.
    /// </summary>
    static float stunnedTime = 5000.0f;

    /// <summary>
    /// Speed gained per unit of timestep. Reaching driveSpeed 0.4 from rest takes 0.4 / 0.0003,
    /// which is about 1333 units of time.
    /// </summary>
    static float accelDrive = 0.0003f;
    public float playSpeed = 1f;

    /// <summary>
    /// Taken from PillBugOnFoot. SetState applies a negative x scale for left, so the shared side
    /// sprites are mirrored.
    /// </summary>
    static float defaultScale = PillBugOnFoot.defaultScale;
    static float attackTargetRange = 64.0f;

    /// <summary>
    /// Each table has one entry per animGroup (up, down, left, right). Draw adds an entry to pos,
    /// and some entries are first scaled by a jiggle factor. For the side groups, the wheel offsets
    /// are also drawn with y negated, to give the far-side pair.
    /// </summary>
    Vec2[] backWheelsOfs = new Vec2[] { new Vec2(40, 16), new Vec2(40, 16), new Vec2(-4, 26), new Vec2(4, 26) };
    Vec2[] frontWheelsOfs = new Vec2[] { new Vec2(26, -40), new Vec2(26, 64), new Vec2(-64, 22), new Vec2(64, 22) };
    Vec2[] frontOfs = new Vec2[] { new Vec2(0, -45), new Vec2(0, 48), new Vec2(-50, -6), new Vec2(50, -6) };
    Vec2[] backOfs = new Vec2[] { new Vec2(0, 6), new Vec2(0, -6), new Vec2(0, -8), new Vec2(0, -8) };
    Vec2[] bugOfs = new Vec2[] { new Vec2(0, -20), new Vec2(0, -15), new Vec2(-4, -28), new Vec2(4, -28) };
    /// <summary>
    /// Length of one half of the jiggle cycle. jiggleMag runs from 1 down to jiggleMagStart, then
    /// back up again.
    /// </summary>
    float jiggleTime = 150f;
    float jiggleMagStart = .5f;
    float jiggleMag = 1f;
    /// <summary>
    /// In STATE_WALL_HIT_WAIT the tractor leaves after this short wait when brokeBlock is set;
    /// otherwise it waits startUpTime.
    /// </summary>
    float brokeBlockWaitTime = 100f;
    /// <summary>
    /// Also the wait used by STATE_START_UP.
    /// </summary>
    float startUpTime = 1000f;
    /// <summary>
    /// Limits SparkHit to one shower per 60 time units; smokeTimer likewise limits smoke puffs
    /// while the tractor is stunned.
    /// </summary>
    DelayTimer sparkTimer = new DelayTimer(60);
    DelayTimer smokeTimer = new DelayTimer(60);
    /// <summary>
    /// Deceleration passed to MathHelp.Decel while the tractor is stunned or laughing.
    /// </summary>
    float decelMag = 0.0005f;
    /// <summary>
    /// Scratch vector used both for the player push average and for the push-out distance in
    /// HitWallBounce.
    /// </summary>
    Vec2 pushVec = new Vec2();
    /// <summary>
    /// Unit vector along one axis giving the travel direction. Each direction state sets it, and
    /// TestSideMove, PlayerTestAll and seed dropping all read it.
    /// </summary>
    Vec2 aimDir = new Vec2();
    /// <summary>
    /// Distance from pos, toward the object that was hit, at which SparkHit spawns its sparks.
    /// </summary>
    float sparkRadius = 32f;
    float fireOfs = 50f;

    /// <summary>
    /// Most recent collision normal, from a wall or another pillbug. While it is non-zero,
    /// AimAtTargetPickState turns perpendicular to it instead of steering toward lt. Launch resets
    /// it to zero.
    /// </summary>
    Vec2 lastNormalHit = new Vec2();
    /// <summary>
    /// Launch sets this far away so that the first wall hit after spawning never counts as a
    /// repeat.
    /// </summary>
    Vec2 lastPosHit = new Vec2(0, 0);
    /// <summary>
    /// A hit within 100 units (10000 squared) of the previous hit counts as a repeat in
    /// CheckHitPosAndSeekNewTarget.
    /// </summary>
    float lastPosHitDistSquared = 10000f;
    /// <summary>
    /// Number of consecutive repeat hits; when it passes 1, the tractor picks a new target away
    /// from the hit.
    /// </summary>
    int hitChanceSeekNewTarget;
    float turnTime = 1000f;
    /// <summary>
    /// flySpeed in the normal sub-state; attackSpeed replaces it while the tractor is scared.
    /// </summary>
    float driveSpeed = 0.4f;
    float attackSpeed = 0.6f;
    /// <summary>
    /// Preferred turn direction: 0 up, 1 down, 2 left, 3 right, as read by CheckToTurnTests.
    /// AimAtTargetPickState uses the same values to break ties, and Launch sets it to 0.
    /// </summary>
    int turnDir = 0;
    /// <summary>
    /// Reset by HitWallBounce on the first wall hit of each frame and advanced in Update.
    /// </summary>
    DelayTimer targetTestTimer = new DelayTimer(500);
    /// <summary>
    /// Delay between timed turn attempts after a successful turn, a player hit or a wall hit.
    /// </summary>
    static float longTurnCheck = 700f;
    DelayTimer lookForTurnTimer = new DelayTimer(longTurnCheck);
    /// <summary>
    /// Allows at most one pillbug-to-pillbug reaction every 3000 time units.
    /// </summary>
    DelayTimer pillbugHitTimer = new DelayTimer(3000);
    /// <summary>
    /// A timed turn is attempted only while this is true. A successful turn flips it off, and each
    /// player or wall hit flips it, so after a collision the next open side passage may be taken.
    /// </summary>
    bool takesNextTurn = false;

    /// <summary>
    /// Duration of STATE_LAUGH. Calling SetState(STATE_LAUGH) again while already laughing restarts
    /// it, so the laugh lasts as long as the player keeps triggering it.
    /// </summary>
    DelayTimer laughTimer = new DelayTimer(3000);
    /// <summary>
    /// While the tractor is scared, one tear effect is spawned each time this expires.
    /// </summary>
    DelayTimer tearTimer = new DelayTimer(100);
    /// <summary>
    /// Position of the last seed drop; Update drops again once the tractor is 32 units past it.
    /// </summary>
    Vec2 lastPos = new Vec2(0, 0);

    /// <summary>
    /// Sets the collision box to 30 half-width and 30 half-height (hitWidthSquared = 900) and
    /// allocates the per-instance anims array. flySpeed is later overwritten by SetSubState in
    /// Launch.
    /// </summary>
    public PillBugTractor()
    {
        classType = 139;
        soundMaxDist = 1000f;
        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 30f;
        hitHeightHalf = 30f;
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
        worldType = 8;
        flySpeed = 0.15f;
        attackDamageType = 128;
    }

    /// <summary>
    /// Used from Update while the tractor is in STATE_IDLE. SeekNewTarget with a zero vector aims
    /// lt 500 units from pos, away from the world origin. Headings are then tried in the order
    /// right, left, up, with down as the untested fallback. aimDir is set before each test because
    /// TestSideMove starts its probe 25 units behind kh along aimDir.
    /// </summary>
    void PickStartDirection()
    {
        scrapVec1.set(0);
        SeekNewTarget(scrapVec1);

        aimDir.set(1, 0);
        if (TestSideMove(2, 0))
        {
            SetState(STATE_IDLE_RIGHT);
            return;
        }

        aimDir.set(-1, 0);
        if (TestSideMove(-2, 0))
        {
            SetState(STATE_IDLE_LEFT);
            return;
        }

        aimDir.set(0, -1);
        if (TestSideMove(0, -2))
        {
            SetState(STATE_IDLE_UP);
            return;
        }

        aimDir.set(0, 1);
        SetState(STATE_IDLE_DOWN);
    }
    /// <summary>
    /// Only the flySpeed cap changes here, not currSpeed. When moving to scared, the driving states
    /// keep accelerating up to 0.6. When returning to normal, currSpeed stays above 0.4 until the
    /// next turn zeroes it.
    /// </summary>
    public void SetSubState(int newState)
    {
        int oldState = subState;
        subStateTimer = 0;
        subState = newState;
        switch (subState)
        {
            case SUB_STATE_NORMAL:
                flySpeed = driveSpeed;
                break;
            case SUB_STATE_SCARED:
                tearTimer.readyUp();
                // The closest current player is recorded as targetPlayer when the tractor becomes
                // scared.
                targetPlayer = MidGame.ClosestCurrentPlayer(pos);
                flySpeed = attackSpeed;
                break;
        }
    }
    /// <summary>
    /// Does nothing when newState equals the current state, except that re-entering STATE_LAUGH
    /// restarts laughTimer. Every real change runs the base class first, then the entry actions for
    /// the new state, and finally recomputes aimAngle from aimDir.
    /// </summary>
    public override void SetState(int newState)
    {
        if (currentState != newState)
        {
            base.SetState(newState);


            switch (currentState)
            {
                // Three spark showers are spawned: two along +x and one in a random direction. The
                // sound plays only when the tractor is on screen.
                case STATE_STUNNED: //pill bug dead
                    PlayAnimByStateAndAnimGroup(214, playSpeed);
                    PillBugBase.FlashEffects(pos);
                    PigGameObj.scrapVec1.set(1, 0);
                    SparksShower(PigGameObj.scrapVec1, pos);
                    PigGameObj.scrapVec1.set(1, 0);
                    SparksShower(PigGameObj.scrapVec1, pos);
                    MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 1);
                    SparksShower(PigGameObj.scrapVec1, pos);
                    if (OnScreen())
                        PigGameObj.PlaySoundRand(MidGame.ASTEROID_HIT1_SOUND, 2);
                    break;
                // Stops the tractor, flips takesNextTurn and pushes the next timed turn check back
                // by longTurnCheck. STATE_WALL_HIT_WAIT below does the same.
                case STATE_PLAYER_HIT: //hit wall
                    float volume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
                    if (OnScreen())
                        PigGameObj.PlaySound(MidGame.DRILLER_HIT1_SOUND, volume);
                    vel.set(0);
                    takesNextTurn = !takesNextTurn;
                    lookForTurnTimer.reset(longTurnCheck);
                    break;
                case STATE_WALL_HIT_WAIT: //stuck in wall
                    float hit_volume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
                    if (OnScreen())
                        PigGameObj.PlaySound(MidGame.DRILLER_HIT1_SOUND, hit_volume);
                    vel.set(0);
                    takesNextTurn = !takesNextTurn;
                    lookForTurnTimer.reset(longTurnCheck);
                    break;
                // Each direction state sets animGroup, aimDir and the sprite set, and zeroes speed
                // and velocity. Update's acceleration then rebuilds vel from the new aimDir.
                case STATE_IDLE_RIGHT:
                    animGroup = ANIM_GROUP_RIGHT;
                    currSpeed = 0;
                    vel.set(0);
                    aimDir.set(1, 0);
                    PlayAnimByState(currentState, playSpeed);
                    Scale(defaultScale);
                    break;
                case STATE_IDLE_LEFT:
                    animGroup = ANIM_GROUP_LEFT;
                    currSpeed = 0;
                    vel.set(0);
                    aimDir.set(-1, 0);
                    PlayAnimByState(currentState, playSpeed);
                    // A negative x scale mirrors the shared side sprites so they face left.
                    Scale(-defaultScale, defaultScale);
                    break;
                case STATE_IDLE_UP:
                    animGroup = ANIM_GROUP_UP;
                    currSpeed = 0;
                    vel.set(0);
                    aimDir.set(0, -1);
                    PlayAnimByState(currentState, playSpeed);
                    Scale(defaultScale);
                    break;
                case STATE_IDLE_DOWN:
                    animGroup = ANIM_GROUP_DOWN;
                    currSpeed = 0;
                    vel.set(0);
                    aimDir.set(0, 1);
                    PlayAnimByState(currentState, playSpeed);
                    Scale(defaultScale);
                    break;
                case STATE_LAUGH:
                    laughTimer.reset();
                    PlayAnimByStateAndAnimGroup(currentState, playSpeed);
                    break;
            }
            // Runs after every real state change, including non-driving states where aimDir keeps
            // its previous heading.
            aimAngle = MathHelp.VectorToAng(aimDir);
        }
        else if (currentState == STATE_LAUGH)
        {
            laughTimer.reset();
        }


    }

    /// <summary>
    /// Builds both pools only on the first call, loading content for all 100 instances. Every call
    /// then marks all instances deleted; the SetDeleted override also moves each to STATE_DELETED.
    /// On return, objList points at the editor pool until LaunchObj picks again.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/levelobjs.png");
        }

        if (objListGame == null)
        {
            objListGame = new PillBugTractor[objMax];

            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new PillBugTractor();
                objListGame[i].LoadContent();
            }

            objListEditor = new PillBugTractor[objMax];

            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new PillBugTractor();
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
    /// The SpriteAnim constructor reads cellWidth and cellHeight, so each assignment pair must come
    /// before its constructor call. The instance is left with the last values, 32 by 32. Drive and
    /// emotion animations loop, while the three throw animations do not, so AnimDone can end them.
    /// </summary>
    public override void LoadContent()
    {
        int row_size = 32;
        int animIndex;
        animIndex = ANIMS_DRIVE_SIDE_FRONT;
        cellWidth = 48;
        cellHeight = 48;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1040, 1088), 1, animTimePerFrame);

        animIndex = ANIMS_DRIVE_SIDE_FRONT_WHEELS;
        cellWidth = 16;
        cellHeight = 16;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1040, 1072), 3, animTimePerFrame);

        animIndex = ANIMS_DRIVE_SIDE_PILLBUG;
        cellWidth = 32;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(25 * 32, 27 * 32), 1, animTimePerFrame);

        animIndex = ANIMS_DRIVE_SIDE_BACK;
        cellWidth = 48;
        cellHeight = 48;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(31 * 32, 34 * 32), 1, animTimePerFrame);

        animIndex = ANIMS_DRIVE_SIDE_BACK_WHEELS;
        cellWidth = 32;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1040, 1040), 3, animTimePerFrame);

        animIndex = ANIMS_DRIVE_SIDE_PILLBUG_THROW;
        cellWidth = 32;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, false, spriteSheet, cellWidth, cellHeight, 0, new Point(31 * 32, 26 * 32), 2, animTimePerFrame);

        animIndex = ANIMS_LAUGH_SIDE_BUG;
        cellWidth = 32;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(row_size * 29, row_size * 23), 2, animTimePerFrame);

        animIndex = ANIMS_ANGRY_SIDE_BUG;
        cellWidth = 32;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(row_size * 31, row_size * 26), 2, animTimePerFrame);

        animIndex = ANIMS_CRYING_SIDE_BUG;
        cellWidth = 32;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(row_size * 29, row_size * 22), 2, animTimePerFrame);

        animIndex = ANIMS_DRIVE_UP_FRONT;
        cellWidth = 48;
        cellHeight = 48;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(896, 1040), 1, animTimePerFrame);

        animIndex = ANIMS_DRIVE_UP_FRONT_WHEELS;
        cellWidth = 16;
        cellHeight = 16;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(992, 1072), 3, animTimePerFrame);

        animIndex = ANIMS_DRIVE_UP_PILLBUG;
        cellWidth = 32;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(28 * 32, 25 * 32), 1, animTimePerFrame);

        animIndex = ANIMS_DRIVE_UP_BACK;
        cellWidth = 48;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(896, 1088), 1, animTimePerFrame);

        animIndex = ANIMS_DRIVE_UP_BACK_WHEELS;
        cellWidth = 16;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(992, 1040), 3, animTimePerFrame);

        animIndex = ANIMS_DRIVE_UP_PILLBUG_THROW;
        cellWidth = 32;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, false, spriteSheet, cellWidth, cellHeight, 0, new Point(29 * 32, 25 * 32), 2, animTimePerFrame);

        animIndex = ANIMS_LAUGH_UP_BUG;
        cellWidth = 32;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(row_size * 27, row_size * 22), 2, animTimePerFrame);

        animIndex = ANIMS_ANGRY_UP_BUG;
        cellWidth = 32;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(row_size * 29, row_size * 25), 2, animTimePerFrame);

        animIndex = ANIMS_CRYING_UP_BUG;
        cellWidth = 32;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(row_size * 28, row_size * 25), 2, animTimePerFrame);




        animIndex = ANIMS_DRIVE_DOWN_FRONT;
        cellWidth = 48;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(944, 1088), 1, animTimePerFrame);

        animIndex = ANIMS_DRIVE_DOWN_FRONT_WHEELS;
        cellWidth = 16;
        cellHeight = 16;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(992, 1072), 3, animTimePerFrame);

        animIndex = ANIMS_DRIVE_DOWN_PILLBUG;
        cellWidth = 32;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(28 * 32, 26 * 32), 1, animTimePerFrame);

        animIndex = ANIMS_DRIVE_DOWN_BACK;
        cellWidth = 48;
        cellHeight = 48;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(944, 1040), 1, animTimePerFrame);

        animIndex = ANIMS_DRIVE_DOWN_BACK_WHEELS;
        cellWidth = 16;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(992, 1040), 3, animTimePerFrame);

        animIndex = ANIMS_DRIVE_DOWN_PILLBUG_THROW;
        cellWidth = 32;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, false, spriteSheet, cellWidth, cellHeight, 0, new Point(29 * 32, 26 * 32), 2, animTimePerFrame);

        animIndex = ANIMS_LAUGH_DOWN_BUG;
        cellWidth = 32;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(row_size * 27, row_size * 23), 2, animTimePerFrame);

        animIndex = ANIMS_ANGRY_DOWN_BUG;
        cellWidth = 32;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(row_size * 29, row_size * 26), 2, animTimePerFrame);

        animIndex = ANIMS_CRYING_DOWN_BUG;
        cellWidth = 32;
        cellHeight = 32;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(row_size * 30, row_size * 24), 2, animTimePerFrame);

        

        // Default placement of 24 * 25 = 600 on each axis, with the origin centred. Launch later
        // overwrites the position.
        pos.x = 24.0f * 25;
        pos.y = 24.0f * 25;
        Scale(defaultScale);
        origin.set(0.5f);
    }
    /// <summary>
    /// Only bugAnim is replaced; the other four parts keep playing. Right (3) is folded into 2 so
    /// it lands on the side indices. For example, with group down (1) and STATE_LAUGH, the index is
    /// 6 + 10 = 16 = ANIMS_LAUGH_DOWN_BUG; with group right it is 6 + 20 = 26. Direction states are
    /// passed on to PlayAnimByState, and any other state plays nothing.
    /// </summary>
    public void PlayAnimByStateAndAnimGroup(int checkState, float playSpeed)
    {
        int checkGroup = animGroup;
        if(checkGroup == ANIM_GROUP_RIGHT)
        {
            checkGroup -= 1;
        }
        if (checkState == STATE_IDLE_LEFT || checkState == STATE_IDLE_RIGHT || checkState == STATE_IDLE_UP || checkState == STATE_IDLE_DOWN)
        {
            PlayAnimByState(checkState, playSpeed);
        }
        else
        {
            switch (checkState)
            {
                case STATE_LAUGH:
                    bugAnim = PlayAnimExternal(ANIMS_LAUGH_UP_BUG + 10 * checkGroup, playSpeed);
                    break;
                case STATE_ANGRY:
                    //pill bug dead
                    bugAnim = PlayAnimExternal(ANIMS_ANGRY_UP_BUG + 10 * checkGroup, playSpeed);
                    break;
            }

        }

    }
    /// <summary>
    /// Restarts all five parts for the heading. Driving down plays both wheel animations at
    /// negative speed so they turn the other way. While scared, the pillbug layer is replaced by
    /// the crying animation.
    /// </summary>
    public void PlayAnimByState(int checkState, float playSpeed)
    {
        switch (checkState)
        {
            case STATE_IDLE_LEFT: //sow left
            case STATE_IDLE_RIGHT:
                frontAnim = PlayAnimExternal(ANIMS_DRIVE_SIDE_FRONT, playSpeed);
                frontWheelsAnim = PlayAnimExternal(ANIMS_DRIVE_SIDE_FRONT_WHEELS, playSpeed);
                bugAnim = PlayAnimExternal(ANIMS_DRIVE_SIDE_PILLBUG, playSpeed);
                backAnim = PlayAnimExternal(ANIMS_DRIVE_SIDE_BACK, playSpeed);
                backWheelsAnim = PlayAnimExternal(ANIMS_DRIVE_SIDE_BACK_WHEELS, playSpeed);
                if (subState == SUB_STATE_SCARED)
                    bugAnim = PlayAnimExternal(ANIMS_CRYING_SIDE_BUG, playSpeed);
                break;
            case STATE_IDLE_UP:
                frontAnim = PlayAnimExternal(ANIMS_DRIVE_UP_FRONT, playSpeed);
                frontWheelsAnim = PlayAnimExternal(ANIMS_DRIVE_UP_FRONT_WHEELS, playSpeed);
                bugAnim = PlayAnimExternal(ANIMS_DRIVE_UP_PILLBUG, playSpeed);
                backAnim = PlayAnimExternal(ANIMS_DRIVE_UP_BACK, playSpeed);
                backWheelsAnim = PlayAnimExternal(ANIMS_DRIVE_UP_BACK_WHEELS, playSpeed);
                if (subState == SUB_STATE_SCARED)
                    bugAnim = PlayAnimExternal(ANIMS_CRYING_UP_BUG, playSpeed);
                break;
            case STATE_IDLE_DOWN:
                
                frontAnim = PlayAnimExternal(ANIMS_DRIVE_DOWN_FRONT, playSpeed);
                frontWheelsAnim = PlayAnimExternal(ANIMS_DRIVE_DOWN_FRONT_WHEELS, -playSpeed);
                bugAnim = PlayAnimExternal(ANIMS_DRIVE_DOWN_PILLBUG, playSpeed);
                backAnim = PlayAnimExternal(ANIMS_DRIVE_DOWN_BACK, playSpeed);
                backWheelsAnim = PlayAnimExternal(ANIMS_DRIVE_DOWN_BACK_WHEELS , -playSpeed);
                if (subState == SUB_STATE_SCARED)
                    bugAnim = PlayAnimExternal(ANIMS_CRYING_DOWN_BUG, playSpeed);
                break;
        }
    }
    /// <summary>
    /// The throw plays at two thirds of playSpeed and does not loop. Update calls this with false
    /// once bugAnim reports AnimDone, which restores the normal pillbug. States other than the four
    /// driving ones leave bugAnim unchanged.
    /// </summary>
    public void PlayThrowAnim(bool turnOn)
    {
        if (turnOn)
            switch (currentState)
            {
                case STATE_IDLE_LEFT:
                case STATE_IDLE_RIGHT:
                    bugAnim = PlayAnimExternal(ANIMS_DRIVE_SIDE_PILLBUG_THROW, playSpeed * 0.66f);
                    break;
                case STATE_IDLE_UP:
                    bugAnim = PlayAnimExternal(ANIMS_DRIVE_UP_PILLBUG_THROW, playSpeed * 0.66f);
                    break;
                case STATE_IDLE_DOWN:
                    bugAnim = PlayAnimExternal(ANIMS_DRIVE_DOWN_PILLBUG_THROW, playSpeed * 0.66f);
                    break;
            }
        else
            switch (currentState)
            {
                case STATE_IDLE_LEFT:
                case STATE_IDLE_RIGHT:
                    bugAnim = PlayAnimExternal(ANIMS_DRIVE_SIDE_PILLBUG, playSpeed);
                    break;
                case STATE_IDLE_UP:
                    bugAnim = PlayAnimExternal(ANIMS_DRIVE_UP_PILLBUG, playSpeed);
                    break;
                case STATE_IDLE_DOWN:
                    bugAnim = PlayAnimExternal(ANIMS_DRIVE_DOWN_PILLBUG, playSpeed);
                    break;
            }
    }
    /// <summary>
    /// Picks the pool for the current mode, then launches the first deleted slot that the level
    /// accepts, meaning GetNewPillBugObj returns 0 or more. It returns null when every slot is live
    /// or every free slot is refused.
    /// </summary>
    static public PillBugTractor LaunchObj(Vec2 newSpawnPos)
    {
        if (PigGameBase.editorActive)
            objList = objListEditor;
        else
            objList = objListGame;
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
    /// Always uses the game pool. LoadLevelData must run first because Launch is given the position
    /// it just read.
    /// </summary>
    static public PillBugTractor LaunchObj(StringReader scanner, bool verbose)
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

    /// <summary>
    /// Resets all per-life state. Outside the editor, the starting heading comes from angle: it is
    /// first wrapped into the range 0 to 360 by adding 360 up to ten times, then bucketed by
    /// quadrant. For example, -45 becomes 315 and selects STATE_IDLE_UP, while 100 selects
    /// STATE_IDLE_DOWN. angle is then cleared so the sprites draw unrotated.
    /// </summary>
    public void Launch(Vec2 newPos)
    {
        specialAttribute = 20;
        Spawn();
        partType = -1;
        pos.set(newPos);
        lastPos.set(newPos);
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);

        UpdateCollExtents();

        stuckInsideSameCount = 0;
        hadPlayerCollision = false;
        turnDir = 0;
        // Far enough away that the first real wall hit is never within the 100-unit repeat radius.
        lastPosHit.set(999999, 999999);
        lastNormalHit.set(0, 0);
        hitChanceSeekNewTarget = 0;
        lookForTurnTimer.reset(longTurnCheck);
        lookForTurnTimer.reset();
        laughTimer.reset();
        takesNextTurn = false;
        lastHitPillBug = null;
        ignorePillbug = null;
        targetTestTimer.reset();
        pillbugHitTimer.reset();
        CollOn(true);

        vel.set(0);
        aimDir.set(1, 0);
        kh.set(pos);
        lastSpawnPos.set(pos);
        oldVel.set(vel);
        PlayAnim(ANIMS_DRIVE_SIDE_FRONT, 1.0f);
        SetSubState(SUB_STATE_NORMAL);
        if (!PigGameBase.editorActive)
        {
            // The initial target is the current player's position.
            lt.set(MidGame.CurrentPlayer().pos);
            for (int i = 0; angle < 0 && i < 10; i++)
            {
                angle += 360f;
            }
            if (angle < 90)
            {
                SetState(STATE_IDLE_RIGHT);
            }
            else if (angle < 180)
            {
                SetState(STATE_IDLE_DOWN);
            }
            else if (angle < 270)
            {
                SetState(STATE_IDLE_LEFT);
            }
            else
            {
                SetState(STATE_IDLE_UP);
            }
        }
        else
        {
            PlayAnimByState(206, playSpeed);
        }
        angle = 0;
    }
    /// <summary>
    /// Builds an animation from the current cellWidth and cellHeight, then stores its sharedData
    /// back into spriteAnimShared so later SpriteAnims at the same index can receive it.
    /// </summary>
    void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }
    /// <summary>
    /// Sickness increases by one per hit up to SICK_COUNT_MAX, but the hit effect plays every time.
    /// </summary>
    public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
    {
        if (sickCount < SICK_COUNT_MAX)
        {
            sickCount += 1;
        }
        HitByBarfMakeFX();
    }
    /// <summary>
    /// Always refuses, so a pig can never eat a tractor.
    /// </summary>
    public override bool EatenByPig(Player newEaterPlayer)
    {
        return false;
    }
    /// <summary>
    /// Any positive damage is reported as handled (true), but only damage carrying either of the
    /// two checked flags stuns the tractor. Zero or negative damage returns false with no effect.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo)
    {

        if (damageInfo.damageAmount > 0)
        {
            if (damageInfo.HasDamage(56))
            {
                SetState(STATE_STUNNED);
            }
            else
            {
                if (damageInfo.HasDamage(2))
                {
                    SetState(STATE_STUNNED);
                }
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// For each live player, this first handles reactions. A player with a laugh bonus who is ahead
    /// of the tractor and in line of sight makes it laugh. A player with a scare bonus within range
    /// makes it flee, and leaving that range restores the normal sub-state. After that it checks
    /// for body overlap, and on contact it pushes the player and possibly damages them.
    /// </summary>
    public override void PlayerTestAll(Player[] playerList, int playerListCurr)
    {
        for (int i_test = 0; i_test < playerListCurr; i_test++)
        {
            Player player = playerList[i_test];
            if (player != null && player.CollOn() && CanCheckPlayerColl(player) && !player.Deleted())
            {
                CollHelp.finalCollHit.Reset();
                pushVec.set(0.0f, 0.0f);
                normalVec.set(0.0f, 0.0f);
                int numResults = 0;
                scrapVec1.set(pos);
                scrapVec1.subtract(player.getTargetingPos());
                float dist = scrapVec1.length();
                // pos minus the player's position points away from the player, so a negative dot
                // with aimDir means the player lies ahead of the tractor.
                bool inFront = scrapVec1.dot(aimDir) < 0;
                if (player.getLaughDistAdd() > 0.0f)
                {
                    //laugh 
                    if (dist < testDist + player.getLaughDistAdd() && inFront)
                    {
                        if (testLOS(player.getTargetingPos()) || onTopWall)
                        {
                            if (currentState != STATE_STUNNED)
                            {
                                SetState(STATE_LAUGH);
                            }
                        }
                    }
                }
                else if (player.getScareDistAdd() > 0.0f)
                {
                    if (dist < testDist + player.getScareDistAdd())
                    {
                        if (testLOS(player.getTargetingPos()) || onTopWall)
                        {

                            // lt is set to the mirror of the player's position through pos. For
                            // example, pos (100,100) with the player at (130,100) gives lt
                            // (70,100), so the tractor heads directly away from the player.
                            scrapVec1.set(player.getTargetingPos());
                            scrapVec1.subtract(pos);
                            scrapVec1.multiply(-1f);
                            scrapVec1.add(pos);
                            lt.set(scrapVec1);
                            brokeBlock = false;
                            // The heading is re-picked only on entering the scared sub-state, not
                            // on every frame while the player stays close.
                            if (subState != SUB_STATE_SCARED)
                            {
                                AimAtTargetPickState();
                                SetSubState(SUB_STATE_SCARED);
                            }
                        }
                    }
                    else
                    {
                        if (subState != SUB_STATE_NORMAL)
                            SetSubState(SUB_STATE_NORMAL);
                    }
                }

                // The overlap test uses the sum of both hit widths. Equal positions are skipped
                // because they give no usable direction.
                scrapVec1.set(pos);
                scrapVec1.subtract(player.pos);
                float hitDist = hitWidthHalf + player.hitWidthHalf;
                if (scrapVec1.length() < hitDist && !scrapVec1.isZero())
                {
                    scrapVec1.normalize();
                    scrapVec1.multiply(hitDist);
                    normalVec.add(scrapVec1);
                    scrapVec1.add(player.pos);
                    numResults += 1;
                    pushVec.add(scrapVec1);
                }


                if (numResults > 0)
                {
                    // At most one result is collected per player here, so this divides by 1.
                    pushVec.multiply(1.0f / (float)numResults);
                    normalVec.multiply(1.0f / (float)numResults);
                    if (!normalVec.isZero())
                    {
                        normalVec.normalize();
                        // normalVec ends up pointing from the tractor toward the player, with a
                        // random length between wallHitSpeedBounce and twice that. It becomes the
                        // damage's attack direction.
                        normalVec.multiply(-(wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce));
                        DamageInfo.staticDamage.Clear();
                        DamageInfo.staticDamage.instigator = this;
                        DamageInfo.staticDamage.attackDir.set(normalVec);
                        DamageInfo.staticDamage.damageAmount = 1;
                        DamageInfo.staticDamage.damageType = 4;
                        // The player is only damaged when damageOnTouch is set and the player
                        // accepts the hit. Otherwise the contact is passed to PlayerTouchNoDamage.
                        if (damageOnTouch)
                        {
                            if (player.DamageHit(DamageInfo.staticDamage))
                            {
                                normalVec.normalize();
                                normalVec.multiply(wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce);
                                vel.add(normalVec);
                                SetState(STATE_PLAYER_HIT);
                                PlayerTouchDidDamage(player, normalVec);
                            }
                            else
                            {
                                PlayerTouchNoDamage(player, normalVec);
                            }
                        }
                        else
                        {
                            PlayerTouchNoDamage(player, normalVec);
                        }
                    }
                }

            }

        }
    }

    /// <summary>
    /// Probes from 25 units behind kh (the last known free position) along aimDir, sideways by
    /// dirX/dirY times 25. For example, kh (200,200), aimDir (1,0) and dir (0,-2) give a line from
    /// (175,200) to (175,150). Returns true when no wall object lies on that line.
    /// </summary>
    bool TestSideMove(float dirX, float dirY)
    {
        PigGameObj.lineStartPos.set(aimDir);
        PigGameObj.lineStartPos.multiply(-25f);
        PigGameObj.lineStartPos.add(kh);
        PigGameObj.lineEndPos.set(dirX, dirY);
        PigGameObj.lineEndPos.multiply((hitWidthHalf - 5));
        PigGameObj.lineEndPos.add(PigGameObj.lineStartPos);
        PigGameObj wallObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags, 28 + 32 + 64, -1, -1);
        if (wallObj != null)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Sets lt 500 units from the tractor along the direction from lastTarget to the tractor; a
    /// zero direction leaves lt as it was.
    /// </summary>
    void SeekNewTarget(Vec2 lastTarget)
    {
        scrapVec1.set(pos);
        scrapVec1.subtract(lastTarget);

        {
            if (!scrapVec1.isZero())
            {
                scrapVec1.normalize();
                float d = 300;
                scrapVec1.multiply(d + 200);
                lt.set(scrapVec1);
                lt.add(pos);

            }
        }
    }
    /// <summary>
    /// Counts consecutive hits landing within 100 units of the previous one. For example, hits at
    /// A, A+(10,0) and A+(20,0) raise the counter to 1 and then 2, so the third hit triggers
    /// SeekNewTarget away from that hit point. A hit farther away resets the count.
    /// </summary>
    void CheckHitPosAndSeekNewTarget(Vec2 thisHitPos)
    {
        float newHitPosDist = thisHitPos.distanceSquared(lastPosHit);
        if (newHitPosDist < lastPosHitDistSquared)
        {
            hitChanceSeekNewTarget += 1;
        }
        else
        {
            hitChanceSeekNewTarget = 0;
        }

        if (hitChanceSeekNewTarget > 1)
        {
            SeekNewTarget(thisHitPos);
        }
        lastPosHit.set(thisHitPos);
    }
    /// <summary>
    /// Reacts at most once per pillbugHitTimer period, and never twice in a row to the same bug.
    /// Setting lastHitPillBug makes the next AimAtTargetPickState reverse the heading. Sparks, the
    /// normal and the flash at the midpoint are skipped when both positions are equal, but both bug
    /// references are still recorded.
    /// </summary>
    public override void OtherPillbugHit(PillBugBase otherPillbug)
    {
        if (pillbugHitTimer.isReady() && ignorePillbug != otherPillbug)
        {
            lastHitPillBug = otherPillbug;
            ignorePillbug = otherPillbug;
            scrapVec1.set(pos);
            scrapVec1.subtract(otherPillbug.pos);
            if (!scrapVec1.isZero())
            {
                SparkHit(otherPillbug);
                lastNormalHit.set(scrapVec1);
                lastNormalHit.normalize();
                WallHitStateCheck();

                pillbugHitTimer.reset();
                scrapVec1.set(pos);
                scrapVec1.add(otherPillbug.pos);
                scrapVec1.multiply(0.5f);
                PillBugBase.FlashEffects(scrapVec1);
            }
        }
    }
    /// <summary>
    /// The timer advances by 0.5 * timestep plus timestep * currSpeed / flySpeed, so it runs 1.5
    /// times faster at full speed and at half rate when stopped. For example, at full speed with
    /// timestep 16 it advances 24 per frame, so a half cycle of 150 takes about 6 frames.
    /// </summary>
    void UpdateJiggleAnims(float timestep)
    {
        jiggleTimer += 0.5f * timestep + timestep * currSpeed / flySpeed;
        if (jiggleTimer > jiggleTime)
        {
            jiggleTimer = 0;
            if (jiggleState == JIGGLE_STATE_UP)
            {
                jiggleState = JIGGLE_STATE_DOWN;
            }
            else
            {
                jiggleState = JIGGLE_STATE_UP;
            }
        }
        if (jiggleState == JIGGLE_STATE_UP)
        {
            jiggleMag = MathHelp.Lerp(1, jiggleMagStart, jiggleTimer / jiggleTime);
        }
        else
        {
            jiggleMag = MathHelp.Lerp(jiggleMagStart, 1, jiggleTimer / jiggleTime);
        }
    }
    /// <summary>
    /// Sparks spawn sparkRadius units from pos toward hitObj and fly away from it. Equal positions
    /// are skipped, and sparkTimer limits the rate.
    /// </summary>
    void SparkHit(PigGameObj hitObj)
    {
        if (sparkTimer.isReady())
        {
            scrapVec1.set(pos);
            scrapVec1.subtract(hitObj.pos);
            if (!scrapVec1.isZero())
            {
                scrapVec1.normalize();

                scrapVec2.set(scrapVec1);
                scrapVec1.multiply(-sparkRadius);
                scrapVec1.add(pos);
                SparksShower(scrapVec2, scrapVec1);
                sparkTimer.reset();
            }
        }
    }
    /// <summary>
    /// Casts two lines from kh to pos plus the rotated front corners at (hitWidthHalf,
    /// ±hitWidthHalf/2). For example, with aimAngle 0 and pos (100,100), the lines end at (130,115)
    /// and (130,85). Each line either breaks or bounces off a wall, or, when no wall is hit,
    /// damages a breakable floor-top object under it.
    /// </summary>
    public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
    {
        PigGameObj.lineStartPos.set(kh);
        PigGameObj.lineEndPos.set(hitWidthHalf, 0);
        PigGameObj.scrapVec1.set(0, hitWidthHalf * 0.5f);
        MathHelp.RotateVector(PigGameObj.lineEndPos, aimAngle);
        MathHelp.RotateVector(PigGameObj.scrapVec1, aimAngle);
        PigGameObj.lineEndPos.add(PigGameObj.scrapVec1);
        PigGameObj.lineEndPos.add(pos);

        PigGameObj wallObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags, 158, 124, -1);
        if (wallObj != null)
        {
            // Walls the line starts inside are not bounced off; top walls (class 8) are added to
            // the ignore list instead.
            if (CollHelp.resultCollHit.startInside)
            {
                PigGameObj gameObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
                if (gameObj.classType == 8)
                {
                    AddToIgnoreList(gameObj);
                }
            }
            else
            {
                // A breakable wall that DamageWall reports as damaged only slows the tractor. Any
                // other wall gets the full sequence: bounce, repeat-hit tracking, flash and
                // sparks.
                bool damageHit = false;
                if (wallObj.breakable)
                {
                    lastNormalHit.set(CollHelp.finalCollHit.normal);
                    damageHit = DamageWall(wallObj);
                }
                if (!damageHit)
                {
                    lastNormalHit.set(CollHelp.finalCollHit.normal);
                    DamageWall(wallObj);

                    HitWallBounce(CollHelp.finalCollHit);
                    CheckHitPosAndSeekNewTarget(CollHelp.finalCollHit.pos);

                    PillBugBase.FlashEffects(CollHelp.finalCollHit.pos);
                    SparkHit(wallObj);
                }
                else
                {
                    // Each block broken by the first probe cuts speed to 65%.
                    float breakSlowdown = 0.65f;
                    currSpeed *= breakSlowdown;
                }
            }
        }
        else
        {
            PigGameObj breakObj;
            // Reached only when the probe hits no wall. Breakable floor-top objects are damaged,
            // except classes 9 and 187.
            breakObj = MidGame.CurrentLevel().LineHitFloorTopObjs(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 8, 25, -1, -1);
            if (breakObj != null)
            {
                if (breakObj.classType != 9 && breakObj.classType != 187)
                {
                    bool damageHit = false;
                    if (breakObj.breakable)
                    {
                        lastNormalHit.set(CollHelp.finalCollHit.normal);
                        damageHit = DamageWall(breakObj);
                    }
                }
            }
        }
        // The second probe mirrors the first at the other front corner, with two differences:
        // class 78 walls count as hits even when the line starts inside them, and breaking a block
        // does not slow the tractor.
        PigGameObj.lineStartPos.set(kh);
        PigGameObj.lineEndPos.set(hitWidthHalf, 0);
        PigGameObj.scrapVec1.set(0, hitWidthHalf * 0.5f);
        MathHelp.RotateVector(PigGameObj.lineEndPos, aimAngle);
        MathHelp.RotateVector(PigGameObj.scrapVec1, aimAngle);
        PigGameObj.lineEndPos.subtract(PigGameObj.scrapVec1);
        PigGameObj.lineEndPos.add(pos);

        wallObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags, 158, 124, -1);
        if (wallObj != null)
        {
            if (CollHelp.resultCollHit.startInside && wallObj.classType != 78)
            {
                PigGameObj gameObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
                if (gameObj.classType == 8) //top wall
                {
                    AddToIgnoreList(gameObj);
                }
            }
            else
            {
                bool damageHit = false;
                if (wallObj.breakable)
                {
                    lastNormalHit.set(CollHelp.finalCollHit.normal);
                    damageHit = DamageWall(wallObj);
                }
                if (!damageHit)
                {
                    lastNormalHit.set(CollHelp.finalCollHit.normal);
                    DamageWall(wallObj);

                    HitWallBounce(CollHelp.finalCollHit);
                    CheckHitPosAndSeekNewTarget(CollHelp.finalCollHit.pos);

                    PillBugBase.FlashEffects(CollHelp.finalCollHit.pos);
                    SparkHit(wallObj);
                }
            }

        }
        else
        {
            PigGameObj breakObj;
            breakObj = MidGame.CurrentLevel().LineHitFloorTopObjs(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 8, 25, -1, -1);
            if (breakObj != null)
            {
                if (breakObj.classType != 9 && breakObj.classType != 187)
                {
                    bool damageHit = false;
                    if (breakObj.breakable)
                    {
                        lastNormalHit.set(CollHelp.finalCollHit.normal);
                        damageHit = DamageWall(breakObj);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Collisions only interrupt the four driving states. A tractor that is already waiting,
    /// stunned or laughing stays in its current state.
    /// </summary>
    void WallHitStateCheck()
    {
        if(currentState == STATE_IDLE_RIGHT || currentState == STATE_IDLE_LEFT || currentState == STATE_IDLE_UP || currentState == STATE_IDLE_DOWN)
        {
            SetState(STATE_WALL_HIT_WAIT);
        }     
    }

    /// <summary>
    /// Only the first wall hit in a frame moves the tractor, and Update clears hadWallCollision
    /// each frame. If the line started inside a wall, the tractor snaps back to kh; the first time
    /// it also stops and waits, and after that it keeps oldVel. Otherwise pos shifts by the gap
    /// between the hit point and the probe end, so this must run right after the probe that set
    /// lineEndPos. For example, an end of (130,115) and a hit at (122,115) move pos by (-8,0).
    /// </summary>
    public override void HitWallBounce(CollHit collHit)
    {

        if (!hadWallCollision)
        {
            targetTestTimer.reset();
            if (CollHelp.finalCollHit.startInside)
            {
                if (stuckInsideSameCount == 0 && !hadPlayerCollision)
                {
                    //stuck in wall
                    stuckInsideSameCount++;
                    pos.set(kh);
                    vel.set(0);

                    WallHitStateCheck();
                }
                else
                {
                    pos.set(kh);
                    vel.set(oldVel);
                }
            }
            else
            {
                pushVec.set(CollHelp.finalCollHit.pos);
                pushVec.subtract(PigGameObj.lineEndPos);
                pos.add(pushVec);
                vel.set(0);
                WallHitStateCheck();
            }
        }
        else
        {
            pos.set(kh);
        }
        hadWallCollision = true;
    }
    /// <summary>
    /// Returns false for every player, so this check never reports a player hit.
    /// </summary>
    public override bool HitPlayerCheck(Player player)
    {
        return false;
    }
    /// <summary>
    /// The base deletion runs first, then the state becomes STATE_DELETED; StaticLoad relies on
    /// this to reset every pooled instance.
    /// </summary>
    public override void SetDeleted()
    {
        base.SetDeleted();
        SetState(STATE_DELETED);
    }
    /// <summary>
    /// Chooses the next heading after a wait. A pillbug hit reverses the heading, and a broken
    /// block keeps it. With no recorded normal, the tractor steers toward lt along the larger axis
    /// if that side is open. Otherwise it turns perpendicular to the last normal, or reverses if
    /// both sides are blocked. Returns true only when a heading was taken directly; on false the
    /// callers move lt with SeekNewTarget.
    /// </summary>
    bool AimAtTargetPickState()
    {
        if (lastHitPillBug != null)
        {
            lastHitPillBug = null;
            // Reversal after a pillbug hit: moving right turns left, moving left turns right,
            // moving down (y > 0) turns up, and anything else turns down.
            if (aimDir.x > 0)
            {
                SetState(STATE_IDLE_LEFT);
                return true;
            }
            else if (aimDir.x < 0)
            {
                SetState(STATE_IDLE_RIGHT);
                return true;
            }
            else if (aimDir.y > 0)
            {
                SetState(STATE_IDLE_UP);
                return true;
            }
            else
            {
                SetState(STATE_IDLE_DOWN);
                return true;
            }
        }
        else if (brokeBlock)
        {
            brokeBlock = false;
            if (aimDir.x > 0)
            {
                SetState(STATE_IDLE_RIGHT);
                return true;
            }
            else if (aimDir.x < 0)
            {
                SetState(STATE_IDLE_LEFT);
                return true;
            }
            else if (aimDir.y > 0)
            {
                SetState(STATE_IDLE_DOWN);
                return true;
            }
            else
            {
                SetState(STATE_IDLE_UP);
                return true;
            }
        }
        // For example, lt - pos = (300,-100) has the larger x component and x > 0, so the tractor
        // goes right if TestSideMove(2,0) finds the way open. If it is blocked, nothing is set and
        // the method returns false.
        scrapVec1.set(lt);
        scrapVec1.subtract(pos);

        if (lastNormalHit.isZero())
        {
            if (Mathf.Abs(scrapVec1.x) > Mathf.Abs(scrapVec1.y))
            {
                if (scrapVec1.x > 0)
                {
                    if (TestSideMove(2, 0))
                    {
                        SetState(STATE_IDLE_RIGHT);
                        return true;
                    }
                }
                else
                {
                    if (TestSideMove(-2, 0))
                    {
                        SetState(STATE_IDLE_LEFT);
                        return true;
                    }
                }
            }
            else
            {
                if (scrapVec1.y > 0)
                {
                    if (TestSideMove(0, 2))
                    {
                        SetState(STATE_IDLE_DOWN);
                        return true;
                    }
                }
                else
                {
                    if (TestSideMove(0, -2))
                    {
                        SetState(STATE_IDLE_UP);
                        return true;
                    }
                }
            }
        }
        else
        {
            // A mostly horizontal normal means a side wall, so vertical turns are tried. When both
            // are open, turnDir 0 removes down and turnDir 1 removes up; any other value tries
            // down first.
            if (Mathf.Abs(lastNormalHit.x) > Mathf.Abs(lastNormalHit.y))
            {
                bool downOpen = TestSideMove(0, 2);
                bool upOpen = TestSideMove(0, -2);
                if (downOpen && upOpen)
                {
                    int chance = CalnoLioBase.Rand.Next(30);
                    if (turnDir == 0)
                    {
                        downOpen = false;
                    }
                    else if (turnDir == 1)
                    {
                        upOpen = false;
                    }
                }
                if (downOpen)
                {
                    SetState(STATE_IDLE_DOWN);
                    return true;
                }
                else
                {

                    if (upOpen)
                    {
                        SetState(STATE_IDLE_UP);
                        return true;
                    }
                    else
                    {

                        // Both vertical ways are blocked, so the horizontal heading is reversed.
                        // The method still returns false, so the caller also moves lt.
                        if (aimDir.x > 0)
                        {
                            SetState(STATE_IDLE_LEFT);
                        }
                        else
                        {
                            SetState(STATE_IDLE_RIGHT);
                        }
                    }
                }
            }
            else
            {
                // A mostly vertical normal means a wall above or below. When both horizontal ways
                // are open, turnDir 2 removes left and turnDir 3 removes right.
                bool leftOpen = TestSideMove(-2, 0);
                bool rightOpen = TestSideMove(2, 0);
                if (leftOpen && rightOpen)
                {
                    if (turnDir == 2)
                    {
                        leftOpen = false;
                    }
                    if (turnDir == 3)
                    {
                        rightOpen = false;
                    }
                }
                if (leftOpen)
                {
                    SetState(STATE_IDLE_LEFT);
                    return true;
                }
                else if (rightOpen)
                {
                    SetState(STATE_IDLE_RIGHT);
                    return true;
                }
                else if (aimDir.y > 0)
                {
                    SetState(STATE_IDLE_UP);
                }
                else
                {
                    SetState(STATE_IDLE_DOWN);
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Takes a side passage only in the direction turnDir names, and only if that direction is
    /// perpendicular to the current travel: 0 or 1 while moving horizontally, 2 or 3 while moving
    /// vertically. Returns true when the state was changed.
    /// </summary>
    bool CheckToTurnTests()
    {
        if ((Mathf.Abs(aimDir.x) > Mathf.Abs(aimDir.y)))
        {
            //if traveling left or right
            bool testTurnUp = turnDir == 0 && TestSideMove(0,-2);
            bool testTurnDown = turnDir == 1 && TestSideMove(0, 2);

            if (testTurnUp)
            {
                SetState(STATE_IDLE_UP);
                return true;
            }
            else if (testTurnDown)
            {
                SetState(STATE_IDLE_DOWN);
                return true;
            }
        }
        else
        {
            bool testTurnLeft = turnDir == 2 && TestSideMove(-2, 0);
            bool testTurnRight = turnDir == 3 &&  TestSideMove(2, 0);
            if (testTurnLeft)
            {
                SetState(STATE_IDLE_LEFT);
                return true;
            }
            else if (testTurnRight)
            {
                SetState(STATE_IDLE_RIGHT);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Switched only through SetSubState. The scared value raises the speed cap, swaps in the
    /// crying sprites and enables tears in Update.
    /// </summary>
    int subState = SUB_STATE_NORMAL;
    const int SUB_STATE_NORMAL = 0;
    const int SUB_STATE_SCARED = 1;
    float subStateTimer = 0;
    /// <summary>
    /// Tear spawn offsets from pos: index 0 for non-driving states, then right, left, up and down.
    /// </summary>
    Vec2[] scaredOfVecs = new Vec2[] {new Vec2( 0, -28),
        new Vec2( 8, -36),
        new Vec2( -8, -36),
        new Vec2( 0, -36),
        new Vec2( 0, -36)  };
    /// <summary>
    /// Spawns one tear effect each time tearTimer expires. The spawn point is offset for the
    /// current heading, with the default entry used while not driving.
    /// </summary>
    protected void UpdateTears(float timestep)
    {
        tearTimer.update(timestep);
        if (tearTimer.isReady())
        {
            tearTimer.reset();
            switch (currentState)
            {
                case STATE_IDLE_RIGHT:
                    scrapVec1.set(pos.x + scaredOfVecs[1].x, pos.y + scaredOfVecs[1].y);
                    break;
                case STATE_IDLE_LEFT:
                    scrapVec1.set(pos.x + scaredOfVecs[2].x, pos.y + scaredOfVecs[2].y);
                    break;
                case STATE_IDLE_UP:
                    scrapVec1.set(pos.x + scaredOfVecs[3].x, pos.y + scaredOfVecs[3].y);
                    break;
                case STATE_IDLE_DOWN:
                    scrapVec1.set(pos.x + scaredOfVecs[4].x, pos.y + scaredOfVecs[4].y);
                    break;
                default:
                    scrapVec1.set(pos.x + scaredOfVecs[0].x, pos.y + scaredOfVecs[0].y);
                    break;
            }
            PillBugOnFoot.ScaredTearsFX(scrapVec1, false);
        }
    }

    /// <summary>
    /// Runs in this order: advance time and animations, settle collision flags from the last wall
    /// test, remember the last free position, and integrate velocity. After that it runs the
    /// per-state logic (gameplay only) and refreshes the collision rectangle, which happens even in
    /// the editor.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        // Frame step scaled by lm; every timer and movement below uses this scaled value.
        float timestep = frameTime.GetStep() * lm;
        if (!PigGameBase.editorActive)
        {
            base.Update(frameTime);
        }

        if (PigGameBase.staticGame.LevelGameplayRunning())
        {
            currentStateTime += timestep;
            if (currentState == STATE_IDLE_UP || currentState == STATE_IDLE_DOWN || currentState == STATE_IDLE_LEFT || currentState == STATE_IDLE_RIGHT)
            {
                backAnim.Update(frameTime);
                backWheelsAnim.Update(frameTime);
                bugAnim.Update(frameTime);
                frontAnim.Update(frameTime);
                frontWheelsAnim.Update(frameTime);
            }
            else if (currentState == STATE_STUNNED || currentState == STATE_LAUGH)
            {
                //pillbug die anim
                bugAnim.Update(frameTime);
            }
            if (subState == SUB_STATE_SCARED)
            {
                UpdateTears(timestep);
            }
            

            // HitWallBounce sets hadWallCollision, and it is consumed here. A frame with no wall
            // contact clears the stuck counter. kh and oldVel are only refreshed while the tractor
            // is not stuck, so kh keeps the last position outside walls.
            if (!hadWallCollision)
            {
                stuckInsideSameCount = 0;
            }
            else
            {
                hadWallCollision = false;
            }
            hadPlayerCollision = false;
            if (stuckInsideSameCount == 0)
            {
                kh.set(pos);
                oldVel.set(vel);
                
            }

            // Simple Euler step. For example, vel (0.4,0) with timestep 16 moves the tractor 6.4
            // units in x.
            pos.add(timestep * vel.x, timestep * vel.y);

        }

        sparkTimer.update(timestep);
        targetTestTimer.update(timestep);
        pillbugHitTimer.update(timestep);
        if (!PigGameBase.editorActive)
        {
            switch (currentState)
            {
                case STATE_IDLE: //start state
                    {
                        PickStartDirection();
                    }
                    break;
                case STATE_IDLE_UP:
                case STATE_IDLE_DOWN:
                case STATE_IDLE_LEFT:
                case STATE_IDLE_RIGHT:
                    {
                        // Velocity is rebuilt only while accelerating. For example, with timestep
                        // 16 the tractor gains 0.0048 per frame and reaches 0.4 after about 84
                        // frames, after which vel stays fixed until the next state change.
                        if (currSpeed < flySpeed)
                        {
                            currSpeed += timestep * accelDrive;
                            if (currSpeed > flySpeed)
                                currSpeed = flySpeed;
                            vel.set(aimDir);
                            vel.multiply(currSpeed);
                        }

                        UpdateJiggleAnims(timestep);

                        lookForTurnTimer.update(timestep);
                        // When the timer fires without a turn, it is reset to 0 so the check
                        // repeats every frame until a turn is taken. A successful turn waits
                        // longTurnCheck before the next one.
                        if (lookForTurnTimer.isReady())
                        {
                            if (takesNextTurn && CheckToTurnTests())
                            {
                                lookForTurnTimer.reset(longTurnCheck);
                                takesNextTurn = !takesNextTurn;
                            }
                            else
                            {
                                lookForTurnTimer.reset(0);
                            }
                        }

                        float newX = pos.x;
                        float newY = pos.y;
                        if (!vel.isZero())
                        {

                            // The axis across the travel direction is snapped to the grid, keeping
                            // the tractor centred in its lane: moving horizontally snaps y, and
                            // moving vertically snaps x.
                            newX = PigGameObj.FloatSnapToGrid(pos.x);
                            newY = PigGameObj.FloatSnapToGrid(pos.y);
                            if (aimDir.x != 0f)
                            {
                                pos.y = newY;
                            }
                            else
                            {
                                pos.x = newX;
                            }
                        }

                        if (bugAnim.AnimDone())
                        {
                            PlayThrowAnim(false);
                        }
                        float distTraveled = pos.distanceSquared(lastPos);
                        // Squared distance of 1024 means a seed drop every 32 units of travel.
                        if (distTraveled >= 1024f)
                        {
                            // With throwBehindDist at 0 the rotation leaves the point at pos; the
                            // drop point is pos snapped to the grid.
                            scrapVec1.set(throwBehindDist, 0);
                            MathHelp.RotateVector(scrapVec1, MathHelp.VectorToAng(aimDir));
                            scrapVec1.add(pos);
                            
                            PigGameObj.lineStartPos.x = PigGameObj.FloatSnapToGrid(scrapVec1.x);
                            PigGameObj.lineStartPos.y = PigGameObj.FloatSnapToGrid(scrapVec1.y);
                            PigGameObj.lineEndPos.set(PigGameObj.lineStartPos);
                            PigGameObj gameObj;
                            // Seeds are thrown unless the tile already holds wheat that is not cut
                            // down: cut-down wheat, any other wall object, or an empty tile all
                            // get seeds and the throw animation.
                            gameObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 8, 0, -1, -1, 124);
                            if (gameObj != null && gameObj is WallWheat)
                            {
                                WallWheat wheat = (WallWheat)gameObj;
                                if (wheat.currentState == WallWheat.STATE_CUT_DOWN)
                                {
                                    //if sowed 
                                    ThrowSeedsHere(PigGameObj.lineStartPos);
                                    PlayThrowAnim(true);
                                }
                            }
                            else
                            {
                                ThrowSeedsHere(PigGameObj.lineStartPos);
                                PlayThrowAnim(true);
                            }

                            scrapVec1.set(throwBehindDist, 0);
                            MathHelp.RotateVector(scrapVec1, MathHelp.VectorToAng(aimDir));
                            scrapVec1.add(pos);

                            PigGameObj.lineStartPos.x = PigGameObj.FloatSnapToGrid(scrapVec1.x);
                            PigGameObj.lineStartPos.y = PigGameObj.FloatSnapToGrid(scrapVec1.y);
                            PigGameObj.lineEndPos.set(PigGameObj.lineStartPos);

                            // The same point is looked up again to plant. Cut-down wheat regrows,
                            // and any other result launches a new wheat object unless the floor
                            // there is a conveyor. The wall list is re-sorted after each change.
                            gameObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 8, 0, -1, -1, 124);
                            if (gameObj != null && gameObj is WallWheat)
                            {
                                WallWheat wheat = (WallWheat)gameObj;
                                if (wheat.currentState == WallWheat.STATE_CUT_DOWN)
                                {
                                    //if sowed 
                                    wheat.SetState(WallWheat.STATE_GROWING);
                                    MidGame.CurrentLevel().SortWallList();
                                }
                            }
                            else
                            {
                                PigGameObj floorObj;
                                floorObj = MidGame.CurrentLevel().LineHitFloorTopObjs(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 8, 25, -1, -1);
                                if (floorObj == null || !(floorObj is WallConveyor))
                                {
                                    WallWheat.LaunchObj(PigGameObj.lineStartPos, 0, 0, 2);
                                    MidGame.CurrentLevel().SortWallList();
                                }
                            }
                            // Only updated when a drop happens, so the 32-unit spacing is measured
                            // from the last drop.
                            lastPos.set(pos);
                        }



                        WatchBounds();
                    }
                    break;
                case STATE_PLAYER_HIT://hit wall
                    {
                        UpdateJiggleAnims(timestep * slowJiggleMod);
                        if (currentStateTime > playerHitTime)
                        {
                            // If no heading was taken, lt is moved 500 units from pos, on the side
                            // away from the old lt, so the next attempt steers elsewhere.
                            if (!AimAtTargetPickState())
                                SeekNewTarget(lt);
                        }
                        WatchBounds();
                    }
                    break;
                case STATE_STUNNED: //pill bug die
                    {
                        vel.x = MathHelp.Decel(vel.x, timestep, decelMag);
                        vel.y = MathHelp.Decel(vel.y, timestep, decelMag);
                        UpdateSmoke(timestep);

                        UpdateJiggleAnims(timestep * slowJiggleMod);
                        if (currentStateTime > stunnedTime)
                        {
                            if (!AimAtTargetPickState())
                                SeekNewTarget(lt);
                        }
                        WatchBounds();
                    }
                    break;
                case STATE_START_UP: // start up

                    {
                        UpdateJiggleAnims(timestep * slowJiggleMod);
                        if (currentStateTime > startUpTime)
                        {
                            if (!AimAtTargetPickState())
                                SeekNewTarget(lt);
                        }
                        WatchBounds();
                    }
                    break;
                case STATE_WALL_HIT_WAIT: //stuck in wall
                    {

                        //stuck in the wall break free
                        UpdateJiggleAnims(timestep * slowJiggleMod);

                        // && binds before ||, so the wait ends after 100 when a block was broken,
                        // and after 1000 in every case.
                        if (brokeBlock && currentStateTime > brokeBlockWaitTime || currentStateTime > startUpTime)
                        {
                            if (!AimAtTargetPickState())
                                SeekNewTarget(lt);
                        }
                        WatchBounds();
                    }
                    break;
                case STATE_LAUGH: //laugh at player
                    {
                        laughTimer.update(timestep);
                        {
                            vel.x = MathHelp.Decel(vel.x, timestep, decelMag);
                            vel.y = MathHelp.Decel(vel.y, timestep, decelMag);
                            UpdateJiggleAnims(timestep * slowJiggleMod);
                        }
                        // Laughing lasts until laughTimer expires, while velocity decays toward
                        // zero.
                        if(laughTimer.isReady())
                        {
                            if (!AimAtTargetPickState())
                                SeekNewTarget(lt);

                        }
                        WatchBounds();

                    }
                    break;
            }
            // Caps speed at suckInSpeedMax and rescales vel to match, keeping its direction.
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
    /// Emits one smoke puff per smokeTimer period, but only when the particle option is at least
    /// PARTICLE_OPTION_SOME.
    /// </summary>
    void UpdateSmoke(float timestep)
    {
        smokeTimer.update(timestep);
        if (smokeTimer.isReady())
        {
            smokeTimer.reset();

            if (MidGame.particleOption >= MidGame.PARTICLE_OPTION_SOME)
            {

                FxInfoPack.staticPack.Clear();
                scrapVec1.set(pos);
                FxInfoPack.staticPack.startPos.set(scrapVec1);
                FxInfoPack.staticPack.spawnRangeX = 5;
                FxInfoPack.staticPack.spawnRangeY = 5;
                FxInfoPack.staticPack.speedAdd = .03f;
                FxInfoPack.staticPack.speedMin = .05f;
                FxInfoPack.staticPack.launchAngleRange = 20;
                FxInfoPack.staticPack.velLaunchAngle = 250;
                FxInfoPack.staticPack.newIdleAnimIndex = 2;
                FxInfoPack.staticPack.newLoopingAnim = true;
                FxInfoPack.staticPack.lifetime = 2000;
                FxInfoPack.staticPack.startScale = 2;
                FxInfoPack.staticPack.endScale = 3;
                FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
                FxInfoPack.staticPack.spinSpeedMin = 0.01f;
                FxChunksGeneral.LaunchGroupSpread(1);
            }
        }
    }

    /// <summary>
    /// Seeds are launched from pos, pointing backwards (aim angle minus 180 degrees) with a spread
    /// of 60. Three chunks are launched above PARTICLE_OPTION_SOME, otherwise one. The FX pack is
    /// static and shared, so it must be cleared and filled right before launching.
    /// </summary>
    void ThrowSeedsHere(Vec2 targetPos)
    {
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(pos);
        FxInfoPack.staticPack.speedAdd = 0.1f;
        FxInfoPack.staticPack.speedMin = 0.2f;
        FxInfoPack.staticPack.decelSpeed = 0.0009f;
        FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(aimDir)) - 180.0f;
        FxInfoPack.staticPack.launchAngleRange = 60;
        FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
        FxInfoPack.staticPack.spinSpeedMin = 0.4f;
        FxInfoPack.staticPack.decelSpeedSpin = 0.001f;

        FxInfoPack.staticPack.speedAddZ = 0.4f;
        FxInfoPack.staticPack.speedMinZ = 0.5f;
        FxInfoPack.staticPack.zPercentJump = 1.0f;

        FxInfoPack.staticPack.newIdleAnimIndex = 62;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.randomizeFrame = true;
        FxInfoPack.staticPack.startScale = scale.x;
        FxInfoPack.staticPack.endScale = scale.x;
        FxInfoPack.staticPack.lifetime = 1500;

        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
        {
            FxChunksGeneral.LaunchGroupSpread(3);
        }
        else
        {
            FxChunksGeneral.LaunchGroupSpread(1);
        }
    }

    /// <summary>
    /// Emits six flame particles along aimVec, but only when the particle option is above
    /// PARTICLE_OPTION_SOME.
    /// </summary>
    void AfterburnerFire(Vec2 aimVec, Vec2 startPos)
    {
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
        {
            sparkVec.set(aimVec);
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(startPos);
            FxInfoPack.staticPack.speedAdd = 0.1f;
            FxInfoPack.staticPack.speedMin = 0.05f;
            FxInfoPack.staticPack.launchAngleRange = 20;
            FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(sparkVec));
            FxInfoPack.staticPack.launchAngleIsVel = true;

            FxInfoPack.staticPack.newIdleAnimIndex = 13;
            FxInfoPack.staticPack.newLoopingAnim = true;
            FxInfoPack.staticPack.randomizeFrame = true;

            FxInfoPack.staticPack.startScale = 1.6f * scale.x;
            FxInfoPack.staticPack.spinSpeedAdd = 0;
            FxInfoPack.staticPack.spinSpeedMin = 0;
            FxInfoPack.staticPack.endScale = 0.3f * scale.x;
            FxInfoPack.staticPack.lifetime = 350;

            FxChunksGeneral.LaunchGroupSpread(6);
        }
    }

    /// <summary>
    /// The editor shows only the front part, plus a direction arrow when needsEditorAngleArrow is
    /// set.
    /// </summary>
    public override void EditorDraw()
    {
        DrawSpriteAnimCamera(frontAnim, 0);
        if (needsEditorAngleArrow)
        {
            MidGame.DrawForwardArrow(pos, angle, Alpha());
        }
    }
    /// <summary>
    /// Draws once until drawComplete is cleared. jiggleConst = 0.25 * jiggleMag + 0.9 stays between
    /// 1.025 and 1.15 as jiggleMag goes from 0.5 to 1. Part order differs by heading so that nearer
    /// parts overlap farther ones.
    /// </summary>
    public override void Draw()
    {
        if (!drawComplete)
        {
            float jiggleConst = .25f * jiggleMag + .9f;

            // Side view: the far wheel pair is drawn first, darkened to half colour with y
            // negated, followed by the body parts and then the near wheels on top.
            if (animGroup == ANIM_GROUP_LEFT || animGroup == ANIM_GROUP_RIGHT)
            {


                float wheelsColorScale = 0.5f;
                scrapDrawVec1.set(backWheelsOfs[animGroup].x, -backWheelsOfs[animGroup].y);
                scrapDrawVec1.add(pos);
                backWheelsAnim.Draw(scrapDrawVec1, angle, origin, scale, Red() * wheelsColorScale, Green() * wheelsColorScale, Blue() * wheelsColorScale, Alpha(), 0);

                scrapDrawVec1.set(frontWheelsOfs[animGroup].x, -frontWheelsOfs[animGroup].y);
                scrapDrawVec1.multiply(jiggleConst);
                scrapDrawVec1.add(pos);
                frontWheelsAnim.Draw(scrapDrawVec1, angle, origin, scale, Red(), Green(), Blue(), Alpha(), 0);

                scrapDrawVec1.set(frontOfs[animGroup]);
                scrapDrawVec1.multiply(jiggleConst);
                scrapDrawVec1.add(pos);
                frontAnim.Draw(scrapDrawVec1, angle, origin, scale, Red(), Green(), Blue(), Alpha(), 0);


                // The back part moves by backOfs * (jiggleMag - 0.5). For example, up's (0,6)
                // gives (0,3) at jiggleMag 1 and (0,0) at 0.5.
                scrapDrawVec1.set(backOfs[animGroup].x, backOfs[animGroup].y);
                scrapDrawVec1.multiply(jiggleMag);
                scrapDrawVec1.subtract(0.5f * backOfs[animGroup].x, 0.5f * backOfs[animGroup].y);
                scrapDrawVec1.add(pos);
                backAnim.Draw(scrapDrawVec1, angle, origin, scale, Red(), Green(), Blue(), Alpha(), 0);

                // The pillbug rides at bugOfs plus half the jiggled back offset, so it bobs with
                // the back of the vehicle.
                scrapDrawVec1.set(backOfs[animGroup].x, backOfs[animGroup].y);
                scrapDrawVec1.multiply(jiggleMag * 0.5f);
                scrapDrawVec1.add(bugOfs[animGroup]);
                scrapDrawVec1.add(pos);
                bugAnim.Draw(scrapDrawVec1, angle, origin, scale, Red(), Green(), Blue(), Alpha(), 0);



                wheelsColorScale = 0.5f;
                scrapDrawVec1.set(backWheelsOfs[animGroup].x, backWheelsOfs[animGroup].y);
                scrapDrawVec1.add(pos);
                backWheelsAnim.Draw(scrapDrawVec1, angle, origin, scale, Red() * wheelsColorScale, Green() * wheelsColorScale, Blue() * wheelsColorScale, Alpha(), 0);

                scrapDrawVec1.set(frontWheelsOfs[animGroup].x, frontWheelsOfs[animGroup].y);
                scrapDrawVec1.multiply(jiggleConst);
                scrapDrawVec1.add(pos);
                frontWheelsAnim.Draw(scrapDrawVec1, angle, origin, scale, Red(), Green(), Blue(), Alpha(), 0);
            }
            else if (animGroup == ANIM_GROUP_UP)
            {
                // Up view: each wheel pair is drawn twice, mirrored in x through a negative x
                // scale. The front uses a smaller factor, 0.25 * jiggleMag + 0.75, and the back is
                // drawn last so it sits on top.
                scrapDrawVec1.set(backWheelsOfs[animGroup].x, backWheelsOfs[animGroup].y);
                scrapDrawVec1.add(pos);
                backWheelsAnim.Draw(scrapDrawVec1, angle, origin, scale, color, 0);

                scrapDrawVec1.set(-backWheelsOfs[animGroup].x, backWheelsOfs[animGroup].y);
                scrapDrawVec1.add(pos);
                scrapDrawVec2.set(-scale.x, scale.y);
                backWheelsAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color, 0);

                scrapDrawVec1.set(frontWheelsOfs[animGroup].x, frontWheelsOfs[animGroup].y);
                scrapDrawVec1.multiply(jiggleMag * 0.25f + 0.75f);
                scrapDrawVec1.add(pos);
                frontWheelsAnim.Draw(scrapDrawVec1, angle, origin, scale, color, 0);

                scrapDrawVec1.set(-frontWheelsOfs[animGroup].x, frontWheelsOfs[animGroup].y);
                scrapDrawVec1.multiply(jiggleMag * 0.25f + 0.75f);
                scrapDrawVec1.add(pos);
                scrapDrawVec2.set(-scale.x, scale.y);
                frontWheelsAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color, 0);

                scrapDrawVec1.set(frontOfs[animGroup]);
                scrapDrawVec1.multiply(jiggleMag * 0.25f + 0.75f);
                scrapDrawVec1.add(pos);
                frontAnim.Draw(scrapDrawVec1, angle, origin, scale, color, 0);


                scrapDrawVec1.set(backOfs[animGroup].x, backOfs[animGroup].y);
                scrapDrawVec1.multiply(jiggleConst);
                scrapDrawVec1.add(bugOfs[animGroup]);
                scrapDrawVec1.add(pos);
                bugAnim.Draw(scrapDrawVec1, angle, origin, scale, color, 0);

                scrapDrawVec1.set(backOfs[animGroup].x, backOfs[animGroup].y);
                scrapDrawVec1.multiply(jiggleMag);
                scrapDrawVec1.subtract(0.5f*backOfs[animGroup].x, 0.5f * backOfs[animGroup].y);
                scrapDrawVec1.add(pos);
                backAnim.Draw(scrapDrawVec1, angle, origin, scale, color, 0);
            }
            else
            {
                // Down view: wheels first, then back and pillbug, with the front drawn last so it
                // sits on top.
                scrapDrawVec1.set(backWheelsOfs[animGroup].x, backWheelsOfs[animGroup].y);
                scrapDrawVec1.add(pos);
                backWheelsAnim.Draw(scrapDrawVec1, angle, origin, scale, color, 0);

                scrapDrawVec1.set(-backWheelsOfs[animGroup].x, backWheelsOfs[animGroup].y);
                scrapDrawVec1.add(pos);
                scrapDrawVec2.set(-scale.x, scale.y);
                backWheelsAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color, 0);

                scrapDrawVec1.set(frontWheelsOfs[animGroup].x, frontWheelsOfs[animGroup].y);
                scrapDrawVec1.multiply(jiggleConst);
                scrapDrawVec1.add(pos);
                frontWheelsAnim.Draw(scrapDrawVec1, angle, origin, scale, color, 0);

                scrapDrawVec1.set(-frontWheelsOfs[animGroup].x, frontWheelsOfs[animGroup].y);
                scrapDrawVec1.multiply(jiggleConst);
                scrapDrawVec1.add(pos);
                scrapDrawVec2.set(-scale.x, scale.y);
                frontWheelsAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color, 0);


                scrapDrawVec1.set(backOfs[animGroup].x, backOfs[animGroup].y);
                scrapDrawVec1.multiply(jiggleMag);
                scrapDrawVec1.subtract(0.5f * backOfs[animGroup].x, 0.5f * backOfs[animGroup].y);
                scrapDrawVec1.add(pos);
                backAnim.Draw(scrapDrawVec1, angle, origin, scale, color, 0);

                scrapDrawVec1.set(backOfs[animGroup].x, backOfs[animGroup].y);
                scrapDrawVec1.multiply(jiggleMag * 0.5f);
                scrapDrawVec1.add(bugOfs[animGroup]);
                scrapDrawVec1.add(pos);
                bugAnim.Draw(scrapDrawVec1, angle, origin, scale, color, 0);

                scrapDrawVec1.set(frontOfs[animGroup]);
                scrapDrawVec1.multiply(jiggleConst);
                scrapDrawVec1.add(pos);
                frontAnim.Draw(scrapDrawVec1, angle, origin, scale, color, 0);
            }
            // Debug markers at pos and at the grid-snapped seed drop point, computed the same way
            // Update computes it.
            PigGameBase.debugDraw.DrawPoint(pos, 3, 1, 1, 0);

            scrapVec1.set(throwBehindDist, 0);
            MathHelp.RotateVector(scrapVec1, MathHelp.VectorToAng(aimDir));
            scrapVec1.add(pos);
            PigGameObj.lineStartPos.x = PigGameObj.FloatSnapToGrid(scrapVec1.x);
            PigGameObj.lineStartPos.y = PigGameObj.FloatSnapToGrid(scrapVec1.y);

            PigGameBase.debugDraw.DrawPoint(PigGameObj.lineStartPos, 3, 1, 0, 0);
            drawComplete = true;
        }
    }
    /// <summary>
    /// Empty, so the tractor casts no shadow.
    /// </summary>
    public override void DrawShadow()
    {


    }
    /// <summary>
    /// Distance along aimDir from pos to the seed drop point, used by both Update and Draw.
    /// </summary>
    static float throwBehindDist = 0;
}
