/*
 * Drives the pig boss's head: a pooled face built from mirrored BossPart pairs (jaw, head, eyes,
 * ears) that eats sandwich parts, fires balls with the fireball animation from its eyes, and
 * swells and shakes while dying. StaticLoad builds two fixed pools of twelve heads (game and
 * editor) once. LaunchObj takes a deleted slot, and Launch sets the stage (0 to 2) that selects
 * every per-stage animation and part. Each Update runs a face state machine on faceState and
 * faceStateTime: idle counts down to a laser volley, a volley flashes and then shoots, super and
 * tracking shots fire repeated sweeping or aimed rounds, and eating alternates open and closed
 * frames while throwing food chunks. The owning pigBoss supplies the wanted food and receives eat
 * results and the dying hit. DrawPart temporarily shifts position and jaw offsets for drawing,
 * then restores them.
 */
#region

using UnityEngine;

#endregion

/// <summary>
/// Every per-stage array below has three entries indexed by currentStage, so the stage passed to
/// Launch must be 0, 1 or 2.
/// </summary>
public sealed class PigBossHead : PigBossBase
{
    /// <summary>
    /// Step between one stage's animation indices and the next: stage 1 uses base + 7 and stage 2
    /// uses base + 14, matching the second and third entries of the ANIMS_ tables below.
    /// </summary>
    private const int STAGE_2_OFFSET   = 7;
    private const int STAGE_3_OFFSET   = 14;
    /// <summary>
    /// Food icon animations start here; Update adds pigBoss's food desire (0 to 3) to this offset
    /// to pick bread, lettuce, cheese or meat.
    /// </summary>
    private const int ANIMS_FOOD_OFFSET = 20;

    private const int ANIMS_BREAD   = ANIMS_FOOD_OFFSET + 0;
    private const int ANIMS_LETTUCE = ANIMS_FOOD_OFFSET + 1;
    private const int ANIMS_CHEESE  = ANIMS_FOOD_OFFSET + 2;
    private const int ANIMS_MEAT    = ANIMS_FOOD_OFFSET + 3;
    /// <summary>
    /// Length of the anims array: one past the meat animation, so 24 slots.
    /// </summary>
    private const int ANIMS_MAX     = ANIMS_MEAT + 1;

    /// <summary>
    /// Object-level states used with SetState; two reuse PillBugBase state values and the rest use
    /// 430 to 433.
    /// </summary>
    private enum EnemyState
    {
        DoDying = PillBugBase.STATE_DYING,
        DoDyingInit = 430,
        PlayerEatMe = PillBugBase.STATE_IN_PIG_MOUTH,
        PlayerEatenAlert = 431,
        /// <summary>
        /// Launch enters BossHeadFinish, and the first Update while gameplay runs moves on to
        /// BossHeadFinishLoop, which does no further work.
        /// </summary>
        BossHeadFinish = 432,
        BossHeadFinishLoop = 433
    }

    /// <summary>
    /// Entry [stage] of each table is the slot in anims for that stage's part; LoadContent builds
    /// every slot listed here.
    /// </summary>
    public static int[] ANIMS_HEAD_OPEN       =  new int[] {  0, 7, 14 };
    public static int[] ANIMS_HEAD_CLOSED     =  new int[] {  1, 8, 15 };
    public static int[] ANIMS_HEAD_HOLD_BREATH =  new int[] {  2, 9, 16 };
    public static int[] ANIMS_HEAD_BARF       =  new int[] {  3, 10, 17 };
    public static int[] ANIMS_JAW_BASE        =  new int[] {  4, 11, 18 };
    public static int[] ANIMS_EAR_BASE        =  new int[] {  5, 12, 19 };
    public static int[] ANIMS_EYE_BASE        =  new int[] {  6, 13, 20 };

    /// <summary>
    /// Shared by every instance; StaticLoad creates the sheet only if it is still null.
    /// </summary>
    static SpriteSheet spriteSheet = null;
    static SpriteAnimShared[] spriteAnimShared = null;

    /// <summary>
    /// Boss stage 0 to 2. Launch sets it before choosing the idle face, because SetFaceState
    /// indexes the per-stage arrays with it.
    /// </summary>
    int currentStage = 0;

    /// <summary>
    /// Animations chosen by SetFaceState and drawn by DrawPart. Of the face animations, only
    /// headAnimCurrent is advanced in Update.
    /// </summary>
    private SpriteAnim headAnimCurrent;
    /// <summary>
    /// Open/closed pair for the current stage while eating, taken from headAnimEatingAll when
    /// eating starts; [0] is the open head and [1] the closed head.
    /// </summary>
    private SpriteAnim [] headAnimEating;
    private SpriteAnim jawAnimCurrent;
    private SpriteAnim earAnimCurrent;
    private SpriteAnim eyeAnimCurrent;
    /// <summary>
    /// Food icon drawn over the head; Update sets it to null whenever pigBoss reports no food
    /// desire (-1).
    /// </summary>
    private SpriteAnim eatAnimCurrent;

    /// <summary>
    /// Food desire captured when eating starts, so the chunks thrown during the chew match that
    /// food even if the desire changes meanwhile.
    /// </summary>
    int lastFoodDesire = 0;
    /// <summary>
    /// Time spent in the current chew frame; zeroed at each frame switch.
    /// </summary>
    float eatingFrameTime = 0;
    /// <summary>
    /// 0 while the mouth is open, 1 while it is closed; also picks the jaw slide target in Update.
    /// </summary>
    int eatingFrameIndex = 0;

    /// <summary>
    /// The open frame is held until more than 200 has passed and the closed frame until more than
    /// 120, so one chew cycle is just over 320.
    /// </summary>
    static float eatingFrameTimeMax0 = 200;
    static float eatingFrameTimeMax1 = 120;

    /// <summary>
    /// One open/closed pair per stage; the constructor allocates the inner arrays and LoadContent
    /// fills them.
    /// </summary>
    private SpriteAnim[][] headAnimEatingAll = new SpriteAnim[3][];

    /// <summary>
    /// Per-stage lookups filled in LoadContent from anims, so SetFaceState can pick by currentStage
    /// without index arithmetic.
    /// </summary>
    private SpriteAnim[] headAnimOpen        = new SpriteAnim[3];
    private SpriteAnim[] headAnimClosed      = new SpriteAnim[3];
    private SpriteAnim[] headAnimHoldBreath  = new SpriteAnim[3];
    private SpriteAnim[] headAnimBarf        = new SpriteAnim[3];

    private SpriteAnim[] jawAnimBase         = new SpriteAnim[3];
    private SpriteAnim[] earAnimBase         = new SpriteAnim[3];
    private SpriteAnim[] eyeAnimBase         = new SpriteAnim[3];


    /// <summary>
    /// Extra x offset applied to both jaw parts only while drawing; Update eases it toward a target
    /// that depends on the face state.
    /// </summary>
    private float jawOffsetX;

    /// <summary>
    /// Counts CheckEyeballShoot calls in the current volley; DO_LASERS compares it with
    /// eyeballShootSubMax.
    /// </summary>
    protected int eyeballShootSub = 0;
    /// <summary>
    /// Volleys fired since the last super or tracking shot; ReadyForSuperShot compares it with
    /// regularShotCountDoSuper.
    /// </summary>
    protected int regularShotCount = 0;

    /// <summary>
    /// Sweep angle in degrees during a super shot; the left eye gets +superShotAngle and the right
    /// eye -superShotAngle, so the two eyes sweep in opposite directions.
    /// </summary>
    private float superShotAngle;
    private int superShotCount;

    /// <summary>
    /// Makes DoFaceSuperShot choose the aimed tracking shot instead of the sweeping super shot.
    /// </summary>
    public bool doPlayerTrackLasers;
    public bool canTrackPlayer;

    /// <summary>
    /// When true, each round fires from one eye only, switching eyes each time. Super and tracking
    /// rounds set it to false, and nothing in this class sets it back to true.
    /// </summary>
    public bool alternateShooting;

    /// <summary>
    /// Id of the last voice sound. It is stopped before a new one starts, so only the newest voice
    /// sound is kept.
    /// </summary>
    private long talkingSoundId = 0;
    /// <summary>
    /// Slots in each of the two pools.
    /// </summary>
    public const int objMax = 12;
    /// <summary>
    /// Whichever pool was last selected; LaunchObj rebinds it on every call.
    /// </summary>
    private static PigBossHead [] objList;

    /// <summary>
    /// Separate pools, so heads launched while the editor is active never reuse game instances, and
    /// game launches never reuse editor instances.
    /// </summary>
    private static PigBossHead[] objListGame;
    private static PigBossHead[] objListEditor;

    /// <summary>
    /// Idle delay before a regular volley. The eating state also advances it, so time spent eating
    /// counts toward the next volley.
    /// </summary>
    public DelayTimer eyeballShootTimer = new DelayTimer(2500);
    /// <summary>
    /// Gap between rounds of one volley, used by DO_LASERS_WAIT.
    /// </summary>
    public DelayTimer eyeballShootTimerSub = new DelayTimer(50);

    /// <summary>
    /// Rounds per volley. With the default 1, the first round already meets the limit, so
    /// DO_LASERS_WAIT is never entered.
    /// </summary>
    public int eyeballShootSubMax = 1;
    /// <summary>
    /// Volleys needed before ReadyForSuperShot can return true.
    /// </summary>
    public int regularShotCountDoSuper = 3;

    /// <summary>
    /// Flash time after entering a laser state. Flashes are given a lifetime of shoot time minus
    /// flash time (800 - 70 = 730 for regular shots, 220 - 70 = 150 for super rounds), so they fade
    /// as the shot spawns.
    /// </summary>
    private static float laserFlashWaitTime = 70;
    private static float laserShootWaitTime = 800;
    private static float laserShootWaitTimeSuper = 220;

    /// <summary>
    /// Degrees added to superShotAngle per time unit once the flash time has passed. Each 220-long
    /// round spins for about 150, so the sweep grows by about 13.5 degrees per round.
    /// </summary>
    private float superShotSpin = 0.09f;
    /// <summary>
    /// Rounds in one super or tracking shot before the face returns to idle.
    /// </summary>
    public int superShotCountMax = 24;

    /// <summary>
    /// Scale that pre-dying grows toward from defaultScaleX.
    /// </summary>
    private float dyingScale = 3.5f;

    /// <summary>
    /// Head halves that Launch installs as partLeft and partRight. Throughout these part tables,
    /// left pieces pass -1.0 as the last argument and right pieces pass 1.0.
    /// </summary>
    private BossPart partHeadLeft = new BossPart(new Vec2(0,0),        0,    0.005f, 0.005f,   0.15f, 0.05f,   1.0f, -1.0f);   
    private BossPart partHeadRight = new BossPart(new Vec2(00, 0),     0,    0.005f, 0.005f,   0.15f, 0.05f,   1.0f,  1.0f);  

    /// <summary>
    /// Jaw parts per stage. Each stage's left and right jaw share the same x offset, which DrawPart
    /// relies on when it restores both from the right jaw's saved value.
    /// </summary>
    private BossPart[] partJawRight = new BossPart[3] {
        new BossPart(new Vec2(46, 00),       0,    0.004f, 0.004f,  0.1f, 0.05f, 1.0f,  1.0f),
        new BossPart(new Vec2(64, 0),        0f,   0.004f, 0.004f,  0.1f, 0.05f, 1.0f,  1.0f),
        new BossPart(new Vec2(64, 0),        0f,   0.004f, 0.004f,  0.1f, 0.05f, 1.0f,  1.0f),
    };

    private BossPart[] partJawLeft = new BossPart[3] {
        new BossPart(new Vec2(46, 0),       0,    0.004f, 0.004f, 0.1f, 0.05f, 1.0f, -1.0f),
        new BossPart(new Vec2(64, 0),       0f,   0.004f, 0.004f, 0.1f, 0.05f, 1.0f, -1.0f),
        new BossPart(new Vec2(64, 0),       0f,   0.004f, 0.004f, 0.1f, 0.05f, 1.0f, -1.0f),
    };


    /// <summary>
    /// Ear parts per stage; offsets grow with the stage, with negative y on the left and positive y
    /// on the right.
    /// </summary>
    private BossPart[] partEarLeft = new BossPart[3] { 
        new BossPart(new Vec2(-24, -50),   0,    0.004f, 0.001f,   0.01f, 0.01f,   1.0f, -1.0f),
        new BossPart(new Vec2(-30, -64),   0f,   0.004f, 0.001f,   0.01f, 0.01f,   1.0f, -1.0f),
        new BossPart(new Vec2(-44, -80),   0f,   0.004f, 0.001f,   0.01f, 0.01f,   1.0f, -1.0f),
    };  
    private BossPart[] partEarRight = new BossPart[3] { 
        new BossPart(new Vec2(-20, 50),    0,    0.004f, 0.001f,   0.01f, 0.01f,   1.0f,  1.0f),
        new BossPart(new Vec2(-26, 64),    0f,   0.004f, 0.001f,   0.01f, 0.01f,   1.0f,  1.0f),
        new BossPart(new Vec2(-40, 80),    0f,   0.004f, 0.001f,   0.01f, 0.01f,   1.0f,  1.0f),
    };  

    /// <summary>
    /// Eye parts per stage. The current stage's pair is placed in eyeBallParts, and their
    /// lastDrawPos is where flashes and shots start.
    /// </summary>
    private BossPart[] partEyeLeft = new BossPart[3] { 
        new BossPart(new Vec2(4, -30),      0,    0.004f, 0.001f,   0.01f, 0.01f,   1.0f, -1.0f),
        new BossPart(new Vec2(4, -48),      0f,   0.004f, 0.001f,   0.01f, 0.01f,   1.0f, -1.0f),
        new BossPart(new Vec2(4, -65),      0f,   0.004f, 0.001f,   0.01f, 0.01f,   1.0f, -1.0f),
    };  
    private BossPart[] partEyeRight = new BossPart[3] { 
        new BossPart(new Vec2(4, 30),       0,    0.004f,  0.001f,   0.01f, 0.01f,   1.0f,  1.0f),
        new BossPart(new Vec2(4,  48),      0f,   0.004f,  0.001f,   0.01f, 0.01f,   1.0f,  1.0f),
        new BossPart(new Vec2(4,  65),      0f,   0.004f,  0.001f,   0.01f, 0.01f,   1.0f,  1.0f),
    };  

    /// <summary>
    /// Current eyes, [0] left and [1] right. The array is empty until SetFaceState assigns them, so
    /// the super-shot setup and any shooting rely on an earlier face state (the idle set by Launch)
    /// having filled it.
    /// </summary>
    public BossPart[] eyeBallParts;

    /// <summary>
    /// Playback speed for the food icon animation.
    /// </summary>
    public float playSpeed = 0.4f;

    /// <summary>
    /// Eye that fires next when alternateShooting is on: true means index 0.
    /// </summary>
    private bool shootLeft = true;


    /// <summary>
    /// Interval between food chunk bursts while eating.
    /// </summary>
    private DelayTimer chunkTimer = new DelayTimer(60);

    /// <summary>
    /// Per-stage jaw slide while the mouth is closed during eating; it eases back to
    /// jawOffsetXEatMin when the mouth is open.
    /// </summary>
    private static float[] jawOffsetXEatMax = new float[3] { -40, -50, -60 };
    static float jawOffsetXEatMin = 0;

    /// <summary>
    /// Face states for SetFaceState. They are separate from currentState and are driven by
    /// faceStateTime.
    /// </summary>
    public const int FACE_STATE_IDLE = 0;
    public const int FACE_STATE_HOLD_BREATH = 1;
    public const int FACE_STATE_BARFING = 2;
    public const int FACE_STATE_EATING = 3;

    public const int FACE_STATE_DO_LASERS      = 4;
    public const int FACE_STATE_DO_LASERS_WAIT = 5;

    public const int FACE_STATE_SUPER_SHOT = 6;
    public const int FACE_STATE_TRACK_PLAYER_LASERS = 7;

    /// <summary>
    /// Pre-dying grows and shakes with increasing strength; dying keeps a small constant shake.
    /// </summary>
    public const int FACE_STATE_PRE_DYING = 8;
    public const int FACE_STATE_DYING = 9;

    /// <summary>
    /// Current face state; the value is only changed through SetFaceState.
    /// </summary>
    protected int faceState;
    /// <summary>
    /// Reset to 0 by SetFaceState; super and tracking rounds subtract the round length instead, so
    /// leftover time carries into the next round.
    /// </summary>
    private float faceStateTime;

    /// <summary>
    /// Only sizes the tables and sets the fixed hit and scale values; the animations themselves are
    /// built later in LoadContent.
    /// </summary>
    public PigBossHead()
    {
        classType = PigGameObj.TYPE_BOSS_HEAD;

        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

        // Width and height of a single frame in the sprite sheet.
        cellWidth  = 32;
        cellHeight = 32;
        // Square hit box whose half-size comes from hitSize; hitWidthSquared is derived from it
        // below.
        hitWidthHalf = hitSize;
        hitHeightHalf = hitWidthHalf;

        worldType = PigGameObj.WORLD_TYPE_KITCHEN;

        hitWidthSquared = hitWidthHalf * hitWidthHalf;

        suctionBallMag = 0f;

        lu = 0.002f;

        // Two eye slots, filled in by SetFaceState.
        eyeBallParts = new BossPart[2];

        // Open/closed pair slot per stage, so LoadContent can fill headAnimEatingAll[stage][0] and
        // [1].
        for (int i =0; i< headAnimEatingAll.Length; i++)
        {
            headAnimEatingAll[i] = new SpriteAnim[2];
        }
    }

    public void SetFaceIdle()
    {
        SetFaceState(FACE_STATE_IDLE);
    }

    /// <summary>
    /// Reads the food desire before switching, so UpdateChunks throws chunks of the food being
    /// eaten.
    /// </summary>
    public void SetFaceEat()
    {
        lastFoodDesire = pigBoss.GetFoodDesire();

        SetFaceState(FACE_STATE_EATING);
    }

    public void SetFaceBarf()
    {
        SetFaceState(FACE_STATE_BARFING);
    }

    public void SetFaceHoldBreath()
    {
        SetFaceState(FACE_STATE_HOLD_BREATH);
    }

    public void SetFacePreDying()
    {
        SetFaceState(FACE_STATE_PRE_DYING);
    }

    public void SetFaceDying()
    {
        SetFaceState(FACE_STATE_DYING);
    }

    /// <summary>
    /// Every change zeroes faceStateTime, so the crossing tests in Update (previous time below 70,
    /// current at or above 70) fire once per entry. Most branches rebind the current stage's
    /// animations and eye pair. DO_LASERS has no branch and keeps the current animations and eye
    /// angles.
    /// </summary>
    private void SetFaceState(int newState)
    {
        faceState = newState;
        faceStateTime = 0;

        switch (faceState)
        {
            // Restarts the gap timer so every gap between rounds lasts the full 50.
            case FACE_STATE_DO_LASERS_WAIT:
                eyeballShootTimerSub.reset();
                break;
            // Idle zeroes both eye angles, so regular volleys fire along the head's own angle (90
            // after Launch).
            case FACE_STATE_IDLE:

                headAnimCurrent = headAnimOpen[currentStage];
                jawAnimCurrent = jawAnimBase[currentStage];
                earAnimCurrent = earAnimBase[currentStage];
                eyeAnimCurrent = eyeAnimBase[currentStage];

                eyeBallParts[0] = partEyeLeft[currentStage];
                eyeBallParts[1] = partEyeRight[currentStage];

                for (int i = 0; i < eyeBallParts.Length; i++)
                {
                    eyeBallParts[i].angle = 0;
                }
                break;
            case FACE_STATE_HOLD_BREATH:

                headAnimCurrent = headAnimHoldBreath[currentStage];
                jawAnimCurrent = jawAnimBase[currentStage];
                earAnimCurrent = earAnimBase[currentStage];
                eyeAnimCurrent = eyeAnimBase[currentStage];

                eyeBallParts[0] = partEyeLeft[currentStage];
                eyeBallParts[1] = partEyeRight[currentStage];

                break;
            // Swaps the voice sound for the pre-barf sound and shows the hold-breath head; Update
            // then grows the scale and the shake.
            case FACE_STATE_PRE_DYING:

                StopSound(talkingSoundId);
                talkingSoundId = PlaySoundBarf(MidGame.BOSS_PIG_PRE_BARF_SOUND1, 1f);

                headAnimCurrent = headAnimHoldBreath[currentStage];
                jawAnimCurrent = jawAnimBase[currentStage];
                earAnimCurrent = earAnimBase[currentStage];
                eyeAnimCurrent = eyeAnimBase[currentStage];

                eyeBallParts[0] = partEyeLeft[currentStage];
                eyeBallParts[1] = partEyeRight[currentStage];

                break;
            case FACE_STATE_DYING:

                headAnimCurrent = headAnimBarf[currentStage];
                jawAnimCurrent = jawAnimBase[currentStage];
                earAnimCurrent = earAnimBase[currentStage];
                eyeAnimCurrent = eyeAnimBase[currentStage];

                eyeBallParts[0] = partEyeLeft[currentStage];
                eyeBallParts[1] = partEyeRight[currentStage];

                break;
            case FACE_STATE_BARFING:

                headAnimCurrent = headAnimBarf[currentStage];
                jawAnimCurrent = jawAnimBase[currentStage];
                earAnimCurrent = earAnimBase[currentStage];
                eyeAnimCurrent = eyeAnimBase[currentStage];

                eyeBallParts[0] = partEyeLeft[currentStage];
                eyeBallParts[1] = partEyeRight[currentStage];

                break;
            // Starts the chew on the closed frame (index 1) with an X squish; UpdateEating then
            // alternates the frames.
            case FACE_STATE_EATING:

                StopSound(talkingSoundId);
                talkingSoundId = PlaySoundRand(MidGame.BOSS_PIG_TALK_SOUND1, 2, 1f);

                eatingFrameTime = 0;
                eatingFrameIndex = 1;

                StartSquishInX(0.5f, 1.5f);

                headAnimEating = headAnimEatingAll[currentStage];

                headAnimCurrent = headAnimEating[eatingFrameIndex];
                jawAnimCurrent = jawAnimBase[currentStage];
                earAnimCurrent = earAnimBase[currentStage];
                eyeAnimCurrent = eyeAnimBase[currentStage];

                eyeBallParts[0] = partEyeLeft[currentStage];
                eyeBallParts[1] = partEyeRight[currentStage];

                break;
            // Resets regularShotCount, so another three volleys are needed before the next super
            // shot, and starts the eyes at +100 and -100 degrees relative to the head. The eye
            // pair is used as already set, not rebound.
            case FACE_STATE_SUPER_SHOT:

                regularShotCount = 0;

                superShotAngle = 100;

                eyeBallParts[0].angle = superShotAngle;
                eyeBallParts[1].angle = -superShotAngle;

                superShotCount = 0;

                break;
            // Tracking needs no start angle, because Update re-aims both eyes every frame.
            case FACE_STATE_TRACK_PLAYER_LASERS:
                regularShotCount = 0;
                superShotCount = 0;
                eyeballShootTimerSub.reset();
                break;
        }

    }

    /// <summary>
    /// Every state change clears lastSpitterObj and restarts currentStateTime. Only DoDying has
    /// work to do on entry: it reports the hit to pigBoss.
    /// </summary>
    public override void SetState(int newState)
    {
        lastSpitterObj = null;

        currentState = newState;
        currentStateTime = 0;
        switch (currentState)
        {
            case ((int)EnemyState.DoDying):
                {
                    pigBoss.PartHitPlayer();
                    break;
                }
            case ((int)EnemyState.DoDyingInit):
                break;
            case ((int)EnemyState.PlayerEatMe):
                break;
            case ((int)EnemyState.PlayerEatenAlert):
                break;
        }
    }

    /// <summary>
    /// Stops the current voice sound and starts a new one through PlaySoundRand with a count of 5.
    /// </summary>
    public void TryTalking()
    {
        StopSound(talkingSoundId);
        talkingSoundId = PlaySoundRand(MidGame.BOSS_PIG_TALK_SOUND3, 5, 1f);
    }

    /// <summary>
    /// Chooses between the aimed and the sweeping super shot according to doPlayerTrackLasers.
    /// </summary>
    public void DoFaceSuperShot()
    {
        if (doPlayerTrackLasers)
        {
            SetFaceState(FACE_STATE_TRACK_PLAYER_LASERS);
        }
        else
        {
            SetFaceState(FACE_STATE_SUPER_SHOT);
        }
    }

    /// <summary>
    /// Chunks run on their own 60 timer on every call. When the closed frame (1) has lasted more
    /// than 120, the mouth opens with a Y squish; when the open frame (0) has lasted more than 200,
    /// it closes with an X squish. The frame clock is zeroed rather than reduced, so overshoot past
    /// the limit is dropped.
    /// </summary>
    private void UpdateEating(float timestep)
    {
        UpdateChunks(timestep);

        eatingFrameTime += timestep;

        if (eatingFrameIndex == 0)
        {
            if (eatingFrameTime > eatingFrameTimeMax0)
            {
                eatingFrameTime = 0;
                eatingFrameIndex = 1;

                StartSquishInX(0.5f, 1.5f);

                headAnimCurrent = headAnimEating[eatingFrameIndex];
            }
        }
        else if (eatingFrameIndex == 1)
        {
            if (eatingFrameTime > eatingFrameTimeMax1)
            {
                eatingFrameTime = 0;
                eatingFrameIndex = 0;
                StartSquishInY(0.25f, 1);

                headAnimCurrent = headAnimEating[eatingFrameIndex];
            }
        }
    }

    public override void SetDeleted()
    {
        base.SetDeleted();
    }



    /// <summary>
    /// Creates the sheet and both pools of twelve only on the first call. Every call then marks all
    /// slots in both pools deleted, and it leaves objList pointing at the editor pool, which
    /// LaunchObj rebinds anyway.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/levelobjs.png");
        }

        if (objListGame == null)
        {
            objListGame = new PigBossHead[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new PigBossHead();
                objListGame[i].LoadContent();
            }

            objListEditor = new PigBossHead[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new PigBossHead();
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
    /// For each stage, builds seven one-frame looping animations from the sheet. cellWidth and
    /// cellHeight are set before each one because the constructor takes them as the cell size. All
    /// three eye animations use the same 16x16 cell at the same sheet point, so the eyes look the
    /// same at every stage.
    /// </summary>
    public override void LoadContent()
    {
        int animsIndex;

        animsIndex = ANIMS_HEAD_OPEN[0];

        cellWidth = 112;
        cellHeight = 64;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
            new Point(1616, 64 * 22),
            1,
            animTimePerFrame);

        animsIndex = ANIMS_HEAD_CLOSED[0];

        cellWidth = 128;
        cellHeight = 64;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
            new Point (1488, 64 * 22),
            1,
             animTimePerFrame);

        animsIndex = ANIMS_HEAD_HOLD_BREATH[0];

        cellWidth = 128;
        cellHeight = 80;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
                new Point(128 * 12, 1476),
                1,
                 animTimePerFrame);

        animsIndex = ANIMS_HEAD_BARF[0];

        cellWidth = 128;
        cellHeight = 64;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
            new Point(128 * 13, 1488), 1,
             animTimePerFrame);


        animsIndex = ANIMS_JAW_BASE[0];

        cellWidth = 80;
        cellHeight = 64;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
            new Point(1312, 1504),
            1,
             animTimePerFrame);

        animsIndex = ANIMS_EAR_BASE[0];

        cellWidth = 32;
        cellHeight = 48;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
                new Point(32 * 40, 1520),
                1,
                 animTimePerFrame);

        animsIndex = ANIMS_EYE_BASE[0];

        cellWidth = 16;
        cellHeight = 16;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
                new Point(16 * 87, 16 * 92),
                1,
                 animTimePerFrame);


        animsIndex = ANIMS_HEAD_OPEN[1];

        cellWidth = 112;
        cellHeight = 96;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
            new Point(1936, 1488), 1,
             animTimePerFrame);

        animsIndex = ANIMS_HEAD_CLOSED[1];

        cellWidth = 144;
        cellHeight = 80;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
                new Point(1808, 1408),
                1,
                animTimePerFrame);

        animsIndex = ANIMS_HEAD_HOLD_BREATH[1];

        cellWidth = 144;
        cellHeight = 96;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
            new Point(1792, 1488),
            1,
            animTimePerFrame);

        animsIndex = ANIMS_HEAD_BARF[1];

        cellWidth = 160;
        cellHeight = 80;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
            new Point (1824, 1584), 1,
             animTimePerFrame);

        animsIndex = ANIMS_JAW_BASE[1];

        cellWidth = 80;
        cellHeight = 80;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
            new Point(1728, 1408),
            1,
             animTimePerFrame);

        animsIndex = ANIMS_EAR_BASE[1];

        cellWidth = 48;
        cellHeight = 64;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
                new Point(48 * 24, 64 * 24),
                1,
                 animTimePerFrame);

        animsIndex = ANIMS_EYE_BASE[1];

        cellWidth = 16;
        cellHeight = 16;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
                new Point(16 * 87, 16 * 92),
                1,
                 animTimePerFrame);


        animsIndex = ANIMS_HEAD_OPEN[2];

        cellWidth = 160;
        cellHeight = 112;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
            new Point(1216, 1824), 1,
             animTimePerFrame);

        animsIndex = ANIMS_HEAD_CLOSED[2];

        cellWidth = 176;
        cellHeight = 112;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
                new Point(1376, 1712),
                1,
                animTimePerFrame);

        animsIndex = ANIMS_HEAD_HOLD_BREATH[2];

        cellWidth = 176;
        cellHeight = 112;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
            new Point(1376, 1824),
            1,
             animTimePerFrame);

        animsIndex = ANIMS_HEAD_BARF[2];

        cellWidth = 192;
        cellHeight = 112;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
            new Point (1184, 1712), 1,
             animTimePerFrame);

        animsIndex = ANIMS_JAW_BASE[2];

        cellWidth = 96;
        cellHeight = 96;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
                    new Point(1552, 1712), 
                    1,
                    animTimePerFrame);

        animsIndex = ANIMS_EAR_BASE[2];

        cellWidth = 48;
        cellHeight = 96;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
                new Point(1168, 1824),
                1,
                 animTimePerFrame);

        animsIndex = ANIMS_EYE_BASE[2];

        cellWidth = 16;
        cellHeight = 16;

        anims[animsIndex] = new SpriteAnim(spriteAnimShared[animsIndex], animsIndex, true, spriteSheet, cellWidth, cellHeight, 0, 
                new Point(16 * 87, 16 * 92),
                1,
                 animTimePerFrame);

        // Fills the per-stage lookups and starts each animation playing. The eating pair reuses
        // each stage's open and closed heads rather than separate animations.
        for (int i =0;i<3;i++)
        {
            headAnimOpen[i] = anims[ANIMS_HEAD_OPEN[i]];
            headAnimClosed[i] = anims[ANIMS_HEAD_CLOSED[i]];
            headAnimHoldBreath[i] = anims[ANIMS_HEAD_HOLD_BREATH[i]];
            headAnimBarf[i] = anims[ANIMS_HEAD_BARF[i]];

            jawAnimBase[i] = anims[ANIMS_JAW_BASE[i]];
            earAnimBase[i] = anims[ANIMS_EAR_BASE[i]];
            eyeAnimBase[i] = anims[ANIMS_EYE_BASE[i]];

            headAnimOpen[i].PlayAnim(1f);
            headAnimClosed[i].PlayAnim(1f);
            headAnimHoldBreath[i].PlayAnim(1f);
            headAnimBarf[i].PlayAnim(1f);

            jawAnimBase[i].PlayAnim(1f);
            earAnimBase[i].PlayAnim(1f);
            eyeAnimBase[i].PlayAnim(1f);


            headAnimEatingAll[i][0] = anims[ANIMS_HEAD_OPEN[i]];
            headAnimEatingAll[i][1] = anims[ANIMS_HEAD_CLOSED[i]];
        }

        // Sets pivots: ears turn around 0.2, 0.2 of their cell and eyes around their center.
        for (int i =0;i< partEarLeft.Length; i++)
        {
            partEarLeft[i].origin = new Vec2(0.2f, 0.2f);
            partEarLeft[i].usesOrigin = true;

            partEarRight[i].origin = new Vec2(0.2f, 0.2f);
            partEarRight[i].usesOrigin = true;

            partEyeLeft[i].origin = new Vec2(0.5f, 0.5f);
            partEyeLeft[i].usesOrigin = true;

            partEyeRight[i].origin = new Vec2(0.5f, 0.5f);
            partEyeRight[i].usesOrigin = true;
        }

        // Restores the 32x32 cell size, which InitAnim passes to the food animations.
        cellWidth = 32;
        cellHeight = 32;

        // Init the food anims
        InitAnim(ANIMS_BREAD,    true, 64, 64, new Point(4, 5), 1);
        InitAnim(ANIMS_LETTUCE,  true, 64, 64, new Point(5, 5), 1);
        InitAnim(ANIMS_CHEESE,   true, 64, 64, new Point(6, 5), 1);
        InitAnim(ANIMS_MEAT,     true, 64, 64, new Point(7, 5), 1);

        // The food icon starts as bread until Update picks it from the food desire.
        eatAnimCurrent = anims[ANIMS_BREAD];
        eatAnimCurrent.PlayAnim(playSpeed);

        headAnimCurrent = headAnimOpen[currentStage];

        jawAnimCurrent = jawAnimBase[currentStage];
        earAnimCurrent = earAnimBase[currentStage];
        eyeAnimCurrent = eyeAnimBase[currentStage];

        PlayAnim(ANIMS_HEAD_OPEN[0], playSpeed);

        // Default scale 2 is applied to both scale and squishScale, and the origin is set to 0.5,
        // 0; Launch repeats the scale setup for reused slots.
        defaultScaleX = 2;

        scale.set(defaultScaleX);
        squishScale.set(defaultScaleX,defaultScaleX);

        origin.set(0.5f, 0);
    }

    /// <summary>
    /// Uses the SpriteAnim constructor that takes row/column end values and a start frame, then
    /// stores the animation's sharedData in spriteAnimShared at the same index.
    /// </summary>
    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// Picks the pool by editorActive and launches the first deleted slot that the level also
    /// accepts (GetNewPillBugObj non-negative). The level is only asked about deleted slots.
    /// Returns null when no slot qualifies.
    /// </summary>
    public static PigBossHead LaunchObj(Vec2 newSpawnPos, int passedStage)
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
                objList[i].Launch(newSpawnPos, passedStage);
                return objList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Level-file variant: always uses the game pool. It lets LoadLevelData read into the slot,
    /// then launches at the pos and currentStage that loading left on it.
    /// </summary>
    public static PigBossHead LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
            {
                objList[i].LoadLevelData(scanner, verbose);
                objList[i].Launch(objList[i].pos, objList[i].currentStage);
                return objList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Order matters here: currentStage is set before SetFaceState(IDLE), which indexes per-stage
    /// arrays, and pos is set before the collision rect, kh and lastSpawnPos are taken from it.
    /// </summary>
    public void Launch(Vec2 newPos, int passedStage)
    {
        specialAttribute = 20;

        Spawn();
        partType = -1;

        pos.set(newPos);

        currentStage = passedStage;

        angle = 90;
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();

        stuckInsideSameCount = 0;

        hadPlayerCollision = false;

        regularShotCount = 0;

        lv.reset();
        lw.set(0);

        talkingSoundId = 0;

        defaultScaleX = 2;

        scale.set(defaultScaleX);
        squishScale.set(defaultScaleX, defaultScaleX);

        CollOn(true);

        vel.set(0);

        // BossHeadFinish lasts one gameplay update before Update moves it to BossHeadFinishLoop.
        SetState((int)EnemyState.BossHeadFinish);

        SetFaceState(FACE_STATE_IDLE);

        kh.set(pos);

        lastSpawnPos.set(pos);

        oldVel.set(vel);

        // The head uses its own halves as its left and right parts and makes itself the head
        // segment.
        partLeft = partHeadLeft;
        partRight = partHeadRight;

        headSegment = this;
    }

    /// <summary>
    /// True whenever the face is in neither the super shot nor the tracking state, including before
    /// either has started.
    /// </summary>
    public bool SuperShotDone()
    {
        return(faceState != FACE_STATE_SUPER_SHOT && faceState != FACE_STATE_TRACK_PLAYER_LASERS);
    }

    /// <summary>
    /// With the defaults, true only after three volleys and at least 700 into the idle that
    /// follows; since idle waits 2500 before the next volley, there is a window from 700 to 2500
    /// where this holds.
    /// </summary>
    public bool ReadyForSuperShot()
    {
        if (faceState == FACE_STATE_IDLE && faceStateTime >= 700 && regularShotCount >= regularShotCountDoSuper)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The head can never be eaten by a player pig.
    /// </summary>
    public override bool EatenByPig(Player newEaterPlayer)
    {
        return false;
    }

    /// <summary>
    /// The head ignores contact with other pill bugs.
    /// </summary>
    public override void OtherPillbugHit(PillBugBase otherPillbug)
    {

    }

    /// <summary>
    /// The head does no wall bouncing.
    /// </summary>
    public override void HitWallBounce(CollHit collHit)
    {

    }

    /// <summary>
    /// The head skips wall tests entirely.
    /// </summary>
    public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
    {

    }

    /// <summary>
    /// Only sandwich parts matter: outside movies, the boss is told whether the part matches its
    /// current food desire. The part is trashed either way, even during a movie.
    /// </summary>
    public override void BallHit(BallObj otherBallObj)
    {
        if (otherBallObj.classType == EditObj.SANDWICH_PART_CLASS)
        {
            if (!MidGame.movieActive)
            {
                if (otherBallObj.partType == pigBoss.GetFoodDesire())
                {
                    pigBoss.EatFood(true);
                }
                else
                {
                    pigBoss.EatFood(false);
                }
            }

            otherBallObj.TrashCanCallFunction();
        }
    }

    /// <summary>
    /// Launches two flashes from the shared FxInfoPack: a larger one that shrinks from 6 to 0 over
    /// flashTimeUse, then a green-tinted one from 5 to 0 that lasts 50 longer. The pack is cleared
    /// only before the first, so the second keeps its start position and animation index.
    /// </summary>
    private void FlashAttack(Vec2 attackPos, float flashTimeUse)
    {
        // Head flash...
        PigGameObj.scrapDrawVec1.set(attackPos);

        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(PigGameObj.scrapDrawVec1);
        FxInfoPack.staticPack.newIdleAnimIndex = 4;
        FxInfoPack.staticPack.startScale = 6;
        FxInfoPack.staticPack.endScale = 0;
        FxInfoPack.staticPack.lifetime = flashTimeUse;
        FxInfoPack.staticPack.newOwner = this;

        FlashObj.LaunchGroupSpread(1);

        // White lazer part
        FxInfoPack.staticPack.newGreen = 0.4f;

        FxInfoPack.staticPack.startScale = 5;
        FxInfoPack.staticPack.endScale = 0;
        FxInfoPack.staticPack.lifetime = flashTimeUse + 50;
        FxInfoPack.staticPack.newOwner = this;

        FlashObj.LaunchGroupSpread(1);
    }

    /// <summary>
    /// For each active, undeleted player, fires one round from the eyes. The players only gate and
    /// repeat the round, because their positions are not used, so with two active players each eye
    /// spawns twice at the same spot.
    /// </summary>
    private void CheckEyeballShoot()
    {
        for (int j = 0; j < MidGame.staticMidGame.playerList.Length; j++)
        {
            Player player = MidGame.staticMidGame.playerList[j];
            if (player.activeInLevel && !player.Deleted())
            {
                for (int i = 0; i < eyeBallParts.Length; i++)
                {
                    PigGameObj.scrapVec1.set(eyeBallParts[i].lastDrawPos);

                    // Without alternation both eyes fire and shootLeft flips twice, ending
                    // unchanged. With alternation only the eye matching shootLeft fires, then it
                    // flips and the loop breaks: true fires eye 0, and the next call fires eye 1.
                    if (!alternateShooting || (shootLeft && i == 0 || !shootLeft && i == 1))
                    {
                        PigGameObj.scrapDrawVec1.set(eyeBallParts[i].lastDrawPos);

                        PigGameObj.scrapDrawVec2.set(1, 0);

                        // Direction is the unit vector (1, 0) rotated by the eye angle plus the
                        // head angle; in idle the eye angle is 0, so shots go along the head's
                        // angle.
                        float angleUse = eyeBallParts[i].angle + angle;

                        MathHelp.RotateVector(PigGameObj.scrapDrawVec2, MathHelp.toRadians(angleUse));

                        WallSpaceBigBlock.SpawnOtherBalls(PigGameObj.scrapDrawVec1, angle, PigGameObj.scrapDrawVec2, true, 48, this, 1, BallSpawner.ANIMS_FIREBALL);

                        PlaySoundRand(MidGame.BOSS_PIG_SMASH_SOUND1, 2);


                        shootLeft = !shootLeft;

                        if (alternateShooting)
                        {
                            break;
                        }
                    }
                }
            }
        }
        // Counted once per call, even when no player was active and nothing fired, so a volley
        // still ends on schedule.
        eyeballShootSub++;
    }

    /// <summary>
    /// Every 60 while eating, unless particles are at the lowest setting, throws one large chunk
    /// and then two smaller sideways chunks. Their type comes from lastFoodDesire: 0 to 3 give
    /// bread, lettuce, cheese or meat, and any other value gives bread.
    /// </summary>
    private void UpdateChunks(float timestep)
    {
        chunkTimer.update(timestep);

        if (chunkTimer.isReady())
        {
            chunkTimer.reset();

            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
            {
                FxInfoPack.staticPack.Clear();
                // Chunks start offset 120 in y from the head and spread within 20 by 15.
                FxInfoPack.staticPack.startPos.set(pos.x, pos.y + 120);
                FxInfoPack.staticPack.spawnRangeX = 20;
                FxInfoPack.staticPack.spawnRangeY = 15;
                FxInfoPack.staticPack.speedAdd = 0.2f;
                FxInfoPack.staticPack.speedMin = 0.3f;
                FxInfoPack.staticPack.launchAngle = 90;
                FxInfoPack.staticPack.launchAngleRange = 180;
                FxInfoPack.staticPack.decelSpeed = 0.0008f;

                FxInfoPack.staticPack.decelSpeedSpin = 0.0003f;

                FxInfoPack.staticPack.spinSpeedAdd = 0.15f;
                FxInfoPack.staticPack.spinSpeedMin = 0.07f;

                switch (lastFoodDesire)
                {
                    case 0:
                        FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_CHUNK_BREAD;
                        break;
                    case 1:
                        FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_CHUNK_LETTUCE;
                        break;
                    case 2:
                        FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_CHUNK_CHEESE;
                        break;
                    case 3:
                        FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_CHUNK_MEAT;
                        break;
                    default:
                        FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_CHUNK_BREAD;
                        break;
                }

                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.randomizeFrame = true;

                FxInfoPack.staticPack.startScale = 3f;
                FxInfoPack.staticPack.endScale = 0f;

                FxInfoPack.staticPack.lifetime = 1500;

                FxChunksGeneral.LaunchGroupSpread(1);

                // Flying sideways FX.
                switch (lastFoodDesire)
                {
                    case 0:
                        FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_CHUNK_BREAD;
                        break;
                    case 1:
                        FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_CHUNK_LETTUCE;
                        break;
                    case 2:
                        FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_CHUNK_CHEESE;
                        break;
                    case 3:
                        FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_CHUNK_MEAT;
                        break;
                    default:
                        FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_CHUNK_BREAD;
                        break;
                }

                // The pack is not cleared, so this second group keeps the first group's launch
                // angles, deceleration, spin, scale and lifetime, changing only the spread, speed
                // and z jump.
                FxInfoPack.staticPack.spawnRangeX = 25;
                FxInfoPack.staticPack.spawnRangeY = 15;
                FxInfoPack.staticPack.speedAdd = 0.1f;
                FxInfoPack.staticPack.speedMin = 0.1f;
                FxInfoPack.staticPack.speedAddZ = 0.4f;
                FxInfoPack.staticPack.speedMinZ = 0.4f;
                FxInfoPack.staticPack.zPercentJump = 0.35f;

                FxChunksGeneral.LaunchGroupSpread(2);
            }
        }
    }

    /// <summary>
    /// Visual updates run only outside the editor, and the face and state machines only while level
    /// gameplay runs (face timers also pause during movies). The collision rect is refreshed on
    /// every call.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        // Every timer and part below uses this step scaled by lm.
        float timestep = frameTime.GetStep() * lm;

        if (!PigGameBase.editorActive)
        {
            base.Update(frameTime);

            UpdateSquish(frameTime);

            // Food desire -1 hides the icon; 0 to 3 select the icon at ANIMS_FOOD_OFFSET plus the
            // desire and restart it if it has stopped.
            if (pigBoss.GetFoodDesire() != -1)
            {
                eatAnimCurrent = anims[ANIMS_FOOD_OFFSET + pigBoss.GetFoodDesire()];

                if (!eatAnimCurrent.playing)
                {
                    eatAnimCurrent.PlayAnim(playSpeed);
                }

                eatAnimCurrent.Update(frameTime);
            }
            else
            {
                eatAnimCurrent = null;
            }

            if (headAnimCurrent != null)
            {
                headAnimCurrent.Update(frameTime);
            }

            partHeadLeft.Update(timestep);
            partHeadRight.Update(timestep);

            // Moves 15% of the remaining distance per update. For example, easing from 0 toward
            // -40 gives -6, then -11.1, then about -15.4.
            float lerpAmount = 0.15f;

            if (faceState == FACE_STATE_EATING)
            {
                if (eatingFrameIndex == 0)
                {
                    jawOffsetX = Mathf.Lerp(jawOffsetX, jawOffsetXEatMin, lerpAmount);
                }
                else
                {
                    jawOffsetX = Mathf.Lerp(jawOffsetX, jawOffsetXEatMax[currentStage], lerpAmount);
                }
            }
            else
            {
                jawOffsetX = Mathf.Lerp(jawOffsetX, 0, lerpAmount);
            }

            // Only the current stage's parts are advanced, because only they are drawn.
            partJawLeft[currentStage].Update(timestep);
            partJawRight[currentStage].Update(timestep);

            partEarLeft[currentStage].Update(timestep);
            partEarRight[currentStage].Update(timestep);

            partEyeLeft[currentStage].Update(timestep);
            partEyeRight[currentStage].Update(timestep);

        }

        // Advances even in the editor and when gameplay is not running; pre-dying uses it for its
        // shake growth.
        currentStateTime += timestep;

        if (PigGameBase.staticGame.LevelGameplayRunning())
        {
            if (!MidGame.movieActive)
            {
                // Kept so the flash test can detect the single update where the time crosses
                // laserFlashWaitTime.
                float previousFaceStateTime = faceStateTime;
                faceStateTime += timestep;

                switch (faceState)
                {
                    // When the idle timer fires, the volley is counted here, before the flash and
                    // shot, so ReadyForSuperShot sees it while the volley is still in progress.
                    case FACE_STATE_IDLE:
                        eyeballShootTimer.update(timestep);
                        if (eyeballShootTimer.isReady())
                        {
                            regularShotCount++;
                            SetFaceState(FACE_STATE_DO_LASERS);
                        }
                        break;
                    case FACE_STATE_EATING:
                        eyeballShootTimer.update(timestep);
                        UpdateEating(timestep);
                        break;
                    // Each round: flash at 70, spin from 70 on, fire at 220, then subtract 220 so
                    // the next round begins near 0 and flashes again. With 24 rounds this lasts
                    // about 24 × 220 = 5280, and the sweep ends near 100 + 24 × 13.5 = 424
                    // degrees.
                    case FACE_STATE_SUPER_SHOT:

                        if (previousFaceStateTime < laserFlashWaitTime && faceStateTime >= laserFlashWaitTime)
                        {
                            for (int i = 0; i < eyeBallParts.Length; i++)
                            {
                                PigGameObj.scrapVec1.set(eyeBallParts[i].lastDrawPos);

                                if (!alternateShooting || (shootLeft && i == 0 || !shootLeft && i == 1))
                                {
                                    FlashAttack(eyeBallParts[i].lastDrawPos, laserShootWaitTimeSuper - laserFlashWaitTime);
                                }
                            }
                        }

                        // Spin pauses before each round's flash time, which limits the turn per
                        // round to about 150 × 0.09 = 13.5 degrees.
                        if (faceStateTime >= laserFlashWaitTime)
                        {
                            superShotAngle += timestep * superShotSpin;
                            eyeBallParts[0].angle = superShotAngle;
                            eyeBallParts[1].angle = -superShotAngle;
                        }

                        if (faceStateTime >= laserShootWaitTimeSuper)
                        {
                            // We use this to make 'alternating lasers' also work for super shots...
                            alternateShooting = false;

                            CheckEyeballShoot();

                            superShotCount++;
                            // Subtracting instead of zeroing keeps the overshoot, so rounds stay
                            // 220 apart on average.
                            faceStateTime -= laserShootWaitTimeSuper;

                            if (superShotCount >= superShotCountMax)
                            {
                                SetFaceState(FACE_STATE_IDLE);
                            }
                        }

                        break;
                    case FACE_STATE_TRACK_PLAYER_LASERS:

                        if (previousFaceStateTime < laserFlashWaitTime && faceStateTime >= laserFlashWaitTime)
                        {
                            for (int i = 0; i < eyeBallParts.Length; i++)
                            {
                                PigGameObj.scrapVec1.set(eyeBallParts[i].lastDrawPos);

                                if (!alternateShooting || (shootLeft && i == 0 || !shootLeft && i == 1))
                                {
                                    FlashAttack(eyeBallParts[i].lastDrawPos, laserShootWaitTimeSuper - laserFlashWaitTime);
                                }
                            }
                        }

                        // Still advanced, but tracking aims with the angles computed below, not
                        // with superShotAngle.
                        superShotAngle += timestep * superShotSpin;

                        // Each eye aims at the player closest to the left eye. The eye angle is
                        // the angle from the eye to that player, in degrees, minus the head angle,
                        // because CheckEyeballShoot adds the head angle back. A player lying at 90
                        // degrees from the eye, with the head at 90, gives an eye angle of 0.
                        Player targetPlayer = MidGame.ClosestCurrentPlayer(eyeBallParts[0].lastDrawPos);

                        PigGameObj.scrapVec1.set(targetPlayer.pos);
                        PigGameObj.scrapVec1.subtract(eyeBallParts[0].lastDrawPos);


                        float vecAngle = MathHelp.VectorToAng(PigGameObj.scrapVec1);

                        eyeBallParts[0].angle = MathHelp.toDegrees(vecAngle) - angle;

                        PigGameObj.scrapVec1.set(targetPlayer.pos);
                        PigGameObj.scrapVec1.subtract(eyeBallParts[1].lastDrawPos);

                        vecAngle = MathHelp.VectorToAng(PigGameObj.scrapVec1);

                        eyeBallParts[1].angle = MathHelp.toDegrees(vecAngle) - angle;

                        if (faceStateTime >= laserShootWaitTimeSuper)
                        {
                            // We use this to make 'alternating lasers' also work for super shots...
                            alternateShooting = false;

                            CheckEyeballShoot();

                            superShotCount++;
                            faceStateTime -= laserShootWaitTimeSuper;

                            if (superShotCount >= superShotCountMax)
                            {
                                SetFaceState(FACE_STATE_IDLE);
                            }
                        }

                        break;
                    // After the 50 gap, DO_LASERS starts over with a fresh flash and a full 800
                    // wait.
                    case FACE_STATE_DO_LASERS_WAIT:
                        eyeballShootTimerSub.update(timestep);
                        if (eyeballShootTimerSub.isReady())
                        {
                            SetFaceState(FACE_STATE_DO_LASERS);
                        }
                        break;
                    // Flashes the firing eye or eyes once at 70 and fires at 800. The volley ends
                    // when eyeballShootSub reaches eyeballShootSubMax; otherwise a gap follows and
                    // the cycle repeats.
                    case FACE_STATE_DO_LASERS:

                        if (previousFaceStateTime < laserFlashWaitTime && faceStateTime >= laserFlashWaitTime)
                        {
                            for (int i = 0; i < eyeBallParts.Length; i++)
                            {
                                PigGameObj.scrapVec1.set(eyeBallParts[i].lastDrawPos);

                                if (!alternateShooting || (shootLeft && i == 0 || !shootLeft &&  i == 1))
                                {
                                    FlashAttack(eyeBallParts[i].lastDrawPos, laserShootWaitTime - laserFlashWaitTime);
                                }
                            }
                        }

                        if (faceStateTime >= laserShootWaitTime)
                        {
                            CheckEyeballShoot();

                            // Ending the volley resets the idle timer and the round counter, so
                            // the next volley waits the full 2500 again.
                            if (eyeballShootSub >= eyeballShootSubMax)
                            {
                                eyeballShootTimer.reset();

                                eyeballShootSub = 0;
                                SetFaceState(FACE_STATE_IDLE);
                            }
                            else
                            {
                                SetFaceState(FACE_STATE_DO_LASERS_WAIT);
                            }
                        }
                        break;
                    // Scale grows linearly from defaultScaleX to dyingScale over 1500: at 750 it
                    // is 2 + 0.5 × 1.5 = 2.75. Mathf.Lerp clamps its fraction, so the scale stays
                    // at 3.5 after that.
                    case FACE_STATE_PRE_DYING:
                        {
                            float dyingTimeGrow = 1500;

                            float scaleDyingCurrent = Mathf.Lerp(defaultScaleX, dyingScale, faceStateTime/dyingTimeGrow);

                            scale.set(scaleDyingCurrent);
                            squishScale.set(scaleDyingCurrent, scaleDyingCurrent);

                            // Each time the lv timer fires, it picks a new random shake vector lw.
                            // Its length grows with faceStateTime through extraScatter and is also
                            // scaled by currentStateTime, which face state changes do not reset.
                            lv.update(timestep);
                            if (lv.isReady())
                            {
                                lv.reset();

                                float percentTime = currentStateTime / dyingTimeGrow;

                                float extraScatter = shakeDistExtra * (faceStateTime / dyingTimeGrow);

                                MathHelp.RandVector2(lw, CalnoLioBase.Rand, (shakeDist + extraScatter) * percentTime);
                            }

                            break;
                        }
                    // Dying keeps a constant shake radius of 1.
                    case FACE_STATE_DYING:
                        lv.update(timestep);
                        if (lv.isReady())
                        {
                            lv.reset();

                            MathHelp.RandVector2(lw, CalnoLioBase.Rand, 1);
                        }
                        break;
                }
            }

            // Runs even during movies, so the one-update BossHeadFinish step still completes.
            switch (currentState)
            {
                case ((int)EnemyState.BossHeadFinish):
                    {
                        SetState((int)EnemyState.BossHeadFinishLoop);
                        break;
                    }
                case ((int)EnemyState.BossHeadFinishLoop):
                    {
                        break;
                    }
            }
        }

        // The food icon is drawn 48 in y from the head position.
        headFlashPos.set(pos.x, pos.y - 48);
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }

    /// <summary>
    /// Draws the jaw, head, eyes, ears and food icon in that order. The shake offset is added to
    /// pos for drawing, and pos is restored from kh at the end.
    /// </summary>
    public override void DrawPart()
    {
        kh.set(pos);
        // The shake is added only while the game is not paused, so a paused frame draws at the
        // true position.
        if (!MidGame.staticMidGame.frameTime.Paused())
        {
            this.pos.add(lw);
        }

        PigGameBase.debugDraw.DrawCircle(pos, hitWidthHalf, 1, 1, 0);

        // The jaw, eyes and food icon are hidden while barfing, holding breath, pre-dying or
        // dying; the head and ears are always drawn.
        if (faceState != FACE_STATE_BARFING && faceState != FACE_STATE_HOLD_BREATH && faceState != FACE_STATE_PRE_DYING && faceState != FACE_STATE_DYING)
        {
            // Only the right jaw's x is saved; after drawing, both jaws are set back to it, which
            // works because left and right share the same x offset per stage.
            float offsetXCheck = partJawRight[currentStage].posOffset.x;
            partJawRight[currentStage].posOffset.x += jawOffsetX;
            partJawLeft[currentStage].posOffset.x += jawOffsetX;

            DrawAttachPair(partJawRight[currentStage], partJawLeft[currentStage], jawAnimCurrent, true);

            partJawRight[currentStage].posOffset.x = offsetXCheck;
            partJawLeft[currentStage].posOffset.x = offsetXCheck;
        }

        DrawAttachPair(partHeadRight, partHeadLeft, headAnimCurrent, true);

        if (faceState != FACE_STATE_BARFING && faceState != FACE_STATE_HOLD_BREATH && faceState != FACE_STATE_PRE_DYING && faceState != FACE_STATE_DYING)
        {
            DrawAttachPair(partEyeRight[currentStage], partEyeLeft[currentStage], eyeAnimCurrent, false);
        }

        DrawAttachPair(partEarRight[currentStage], partEarLeft[currentStage], earAnimCurrent, false);

        // The icon is also hidden during movies, and it is scaled by the boss's foodScale around
        // its center.
        if (faceState != FACE_STATE_BARFING && faceState != FACE_STATE_HOLD_BREATH && faceState != FACE_STATE_PRE_DYING && faceState != FACE_STATE_DYING 
                             && !MidGame.movieActive)
        {
            if (eatAnimCurrent != null)
            {
                PigGameObj.scrapDrawVec1.set(headFlashPos);
                PigGameObj.scrapDrawVec2.set(pigBoss.foodScale);
                PigGameObj.scrapVec1.set(0.5f);

                eatAnimCurrent.Draw(PigGameObj.scrapDrawVec1, angle, PigGameObj.scrapVec1, PigGameObj.scrapDrawVec2, color);
            }
        }

        // Marks this part as drawn for the current frame.
        drawComplete = true;

        pos.set(kh);
    }

}
