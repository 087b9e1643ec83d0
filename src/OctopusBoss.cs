using System.IO;
using UnityEngine;

/// <summary>
/// Time fields below use the same units as the update timestep. Offsets are unscaled and are
/// multiplied by scale and rotated by the draw angle before use.
/// </summary>
public sealed class OctopusBoss : PillBugBase
{
    /// <summary>
    /// Loaded once by StaticLoad and used by every SpriteAnim built in LoadContent.
    /// </summary>
    static SpriteSheet spriteSheet;
    /// <summary>
    /// Each constructor call replaces this with a new array of ANIMS_MAX entries, and LoadContent
    /// passes the entry for each animation index into the SpriteAnim it builds.
    /// </summary>
    static SpriteAnimShared[] spriteAnimShared = null;

    /// <summary>
    /// Indices into anims and spriteAnimShared. ANIMS_MAX sizes both arrays, so a new animation
    /// needs an index below it or a larger ANIMS_MAX.
    /// </summary>
    const int ANIMS_HEAD = 0;
    const int ANIMS_EYE_OPEN = 1;
    const int ANIMS_EYE_CLOSED = 2;
    const int ANIMS_MOUTH_OPEN = 3;
    const int ANIMS_MOUTH_CLOSED = 4;
    const int ANIMS_UNDER_ARMS = 5;
    const int ANIMS_SKULL = 6;
    const int ANIMS_BANDANA = 7;
    const int ANIMS_BANDANA_UP = 8;
    const int ANIMS_JAW = 9;
    /// <summary>
    /// Fish animations are played through SetFishAnims and advanced by UpdateFish. They are only
    /// drawn and updated once attackStage is at least two.
    /// </summary>
    const int ANIMS_FISH_IDLE = 10;
    const int ANIMS_FISH_ANGRY = 11;
    const int ANIMS_FISH_DIZZY = 12;
    const int ANIMS_FISH_HURT = 13;
    const int ANIMS_FISH_LAUGHING = 14;
    const int ANIMS_FISH_GOING_IN = 15;
    const int ANIMS_FISH_COMING_OUT = 16;
    const int ANIMS_FISH_BOMB_IDLE = 17;
    const int ANIMS_FISH_SINGLE_THROW = 18;
    const int ANIMS_FISH_MULTI_THROW = 19;
    const int ANIMS_FISH_BODY_SEGMENT = 20;
    const int ANIMS_FISH_DARK = 21;
    const int ANIMS_FISH_EYES = 22;
    /// <summary>
    /// Gun animations are played through SetGunAnims and advanced by UpdateGun. They only matter
    /// from stage three on.
    /// </summary>
    const int ANIMS_GUN_IDLE = 23;
    const int ANIMS_GUN_SHOOT_PRE = 24;
    const int ANIMS_GUN_SHOOT = 25;
    const int ANIMS_GUN_IDLE_HEAD = 26;
    /// <summary>
    /// Numbered after the gun entries, out of sequence with the other fish animations; ANIMS_MAX
    /// must stay above it.
    /// </summary>
    const int ANIMS_FISH_MULTI_THROW_HOLD = 27;
    const int ANIMS_MAX = 28;

    /// <summary>
    /// Handles to the animations of individual body parts. Some point straight into anims, and
    /// others come from PlayAnimExternal with playSpeed.
    /// </summary>
    SpriteAnim headAnim;
    SpriteAnim mouthAnim;
    SpriteAnim leftEyeAnim;
    SpriteAnim rightEyeAnim;
    SpriteAnim skullAnim;
    SpriteAnim jawAnim;
    SpriteAnim bandanaAnim;
    SpriteAnim fishAnim;
    SpriteAnim fishBodySeg;
    SpriteAnim gunAnim;

    /// <summary>
    /// skullAngle is in degrees and follows targetPos2 more slowly than angle follows lt, so the
    /// skull lags behind the facing. The two anim times only grow, and they feed the sine pulses in
    /// the draw helpers.
    /// </summary>
    float skullAngle = 0;
    float underArmAnimTime = 0;
    float extraHeadAnimTime = 0;
    /// <summary>
    /// Vertical offset and velocity of the gun while the fish throws it. UpdateGun integrates them
    /// with gunFlyYAcc, and DrawGun adds the offset to the gun position.
    /// </summary>
    float gunOffsetFlyY = 0;
    float gunFlySpeed = 0;

    /// <summary>
    /// Gun intro steps run in order. STATE_ATTACK_STAGE_CHANGE sets FISH_GET, UpdateFish sets
    /// FISH_HOLD once the fish has come out and FISH_THROW after fishGunIntroTime of holding, and
    /// the end of the throw sets ATTACHING, which SetGunIntroSubState turns into DONE at once.
    /// </summary>
    const int GUN_INTRO_NONE = 0;
    const int GUN_INTRO_FISH_GET = 1;
    const int GUN_INTRO_FISH_HOLD = 2;
    const int GUN_INTRO_FISH_THROW = 3;
    const int GUN_INTRO_ATTACHING = 4;
    const int GUN_INTRO_DONE = 5;
    /// <summary>
    /// Time since the last SetGunAnims call. UpdateGun holds it at zero in blocked states and fires
    /// once it passes gunShootTime.
    /// </summary>
    int gunIntroSubStage = 0;
    float gunStateTime = 0;

    /// <summary>
    /// StaticLoad builds two pools of this size, one for gameplay and one for the editor. objList
    /// points at whichever pool was chosen last.
    /// </summary>
    public const int objMax = 6;
    static OctopusBoss[] objList;
    static OctopusBoss[] objListGame;
    static OctopusBoss[] objListEditor;

    /// <summary>
    /// Id of the last voice sound. PlaySoundVoice and SetDeleted stop it, so at most one voice line
    /// plays at a time.
    /// </summary>
    long talkingSoundId;

    const int STAGE_ONE = 1;
    const int STAGE_TWO = 2;
    const int STAGE_THREE = 3;
    /// <summary>
    /// health starts at 9 and subHealth at 3. Trace: the first two hits in a stage take subHealth 3
    /// to 2 to 1 through STATE_OCTO_DAMAGE_HIT, and the third goes through the camera sequence to
    /// NextStage, which takes one more point and refills subHealth. Health goes 9, 8, 7, 6, then 5,
    /// 4, 3, and in stage three 2, 1, so the ninth hit finds health 1 and the boss starts dying.
    /// </summary>
    public int attackStage;
    public int health;
    int subHealth;
    /// <summary>
    /// Number of hits per attack stage. The starting health is three times this value.
    /// </summary>
    public const int OCTO_BOSS_SUB_HEALTH = 3;

    /// <summary>
    /// One slot per arm, each holding a target position and an angle in radians. Slots 0 to 3
    /// belong to firstStageArms and 4 to 7 to lastStageArms, and lastArmsOffset is the first
    /// last-stage slot, so lastStageArms[i - lastArmsOffset] pairs with slot i.
    /// </summary>
    public Vec2[] armPos;
    public float[] armAngle;
    public int lastArmsOffset;
    public float baseArmAngle;

    /// <summary>
    /// CheckPlayerDamage sets this to 5 when any player is hurt, and the end of Update decrements
    /// it every frame. While it is above zero a spin ends early and the fish switches to laughing.
    /// </summary>
    int playerWasDamaged;

    /// <summary>
    /// Boss-specific state ids. They are also passed to the arms' SetState, so an arm uses the same
    /// numbers for its side of the spin cycle.
    /// </summary>
    public const int STATE_OCTO_SPIN_PREP = 313;
    public const int STATE_OCTO_SPIN = 314;
    public const int STATE_OCTO_SPIN_END = 315;
    public const int STATE_OCTO_DAMAGE_HIT = 316;
    public const int STATE_CAMERA_START = 318;
    public const int STATE_CAMERA_END = 319;
    /// <summary>
    /// Facing, in degrees, that angle and skullAngle are brought to before a spin, so every spin
    /// starts from the same orientation.
    /// </summary>
    public const float SPIN_ANG_DEFAULT = 90f;

    /// <summary>
    /// spinAngle is in degrees and is added to the facing of the body and the arms. spinCount
    /// counts full turns, and spinCountMax is 2 in both stages.
    /// </summary>
    public float spinAngle;
    int spinCount;
    int spinCountMax;
    /// <summary>
    /// Last bomb looked at by ShoveBombs. Launch and SetDeleted clear it.
    /// </summary>
    BombBall workingBomb;

    /// <summary>
    /// fireCounter selects the throw pattern. FireReset moves it forward and wraps it at
    /// FIRE_MAX_STAGE_2 or FIRE_MAX_STAGE_3, so stage two alternates FOLLOW and RANDOM while stage
    /// three cycles FOLLOW, RANDOM and SPREAD. LOOP_END is the number of bombs in one SPREAD
    /// volley.
    /// </summary>
    const int LOOP_END = 4;
    const int FIRE_FOLLOW = 0;
    const int FIRE_RANDOM = 1;
    const int FIRE_SPREAD = 2;
    const int FIRE_MAX_STAGE_2 = 2;
    const int FIRE_MAX_STAGE_3 = 3;
    int fireCounter;
    int throwCount;
    /// <summary>
    /// Throws allowed per pattern before FireReset. Stage two allows 8 throws in either pattern.
    /// Stage three allows 16 FOLLOW, 8 RANDOM or 4 SPREAD volleys, and the SPREAD volleys hold 4
    /// bombs each, so 16 bombs.
    /// </summary>
    const int THROW_MAX_STAGE_2 = 8;
    const int THROW_MAX_STAGE_3_FOLLOW = 16;
    const int THROW_MAX_STAGE_3_RANDOM = 8;
    const int THROW_MAX_STAGE_3_SPREAD = 4;
    const int SPIN_MAX_STAGE_2 = 2;
    const int SPIN_MAX_STAGE_3 = 2;
    const int SPIN_OUT = 1;
    const int SPIN_IN = 1;

    /// <summary>
    /// totalTime feeds the shake sine and shakeSide picks its axis. fishStateTime is the time since
    /// SetFishAnims. fireReady is set when the fish starts a throw animation and cleared by
    /// FireReset. dyingBombCenter switches on every dying tick.
    /// </summary>
    float totalTime;
    bool shakeSide;
    bool canDrawRed;
    float fishStateTime;
    bool fireReady;
    bool dyingBombCenter;

    /// <summary>
    /// Play speed given to PlayAnimExternal for every part animation.
    /// </summary>
    public float playSpeed = .4f;

    /// <summary>
    /// Filled in LoadContent from anims[0] and anims[ANIMS_UNDER_ARMS]. The lengths 6 and 8 must
    /// match the offset arrays below, which the draw and splash loops index with the same i.
    /// </summary>
    SpriteAnim[] extraHeadObjs = new SpriteAnim[6];
    SpriteAnim[] underArmObjs = new SpriteAnim[8];

    /// <summary>
    /// sunkOfCur is added to pos while drawing during the spin states. It moves between zero and
    /// sunkOfMax, 64 units down in y, as the boss sinks and rises.
    /// </summary>
    Vec2 headOfs = new Vec2(0, 0);
    float mouthScale = .7f;
    Vec2 skullOrigin = new Vec2(.5f, 0f);
    Vec2 sunkOfCur = new Vec2(0f);
    Vec2 sunkOfMax = new Vec2(0, 64f);

    /// <summary>
    /// armOfsTime shifts the phase of the under-arm pulse. headAnimScale is the amplitude of the
    /// part pulse, so with defaultScale 3 a part's scale swings between 2.9 and 3.1.
    /// </summary>
    float armOfsTime = 3;
    float underArmAnimSpeed = .006f;
    float extraHeadAnimSpeed = .006f;
    float headAnimScale = .1f;
    /// <summary>
    /// sinkingAlpha is the alpha used in the spin states. redColor multiplies green and blue on the
    /// skull and jaw, dropping to .2 while hitCooldown runs.
    /// </summary>
    float sinkingAlpha = 1f;
    float redColor = 1f;

    /// <summary>
    /// Angles in degrees from the facing, paired by index with underArmOffsetDist. They come in
    /// mirror pairs about the facing: 30 and 330, 50 and 310, 80 and 280, 120 and 240.
    /// </summary>
    float[] underArmOffsetAngle = new float[] { 30f, 50f, 80f, 120f, 330f, 310f, 280f, 240f };
    float armExtendMod = 1.05f;
    float[] underArmOffsetDist = new float[] { 70f, 80f, 90f, 80f, 70f, 80f, 90f, 80f };
    /// <summary>
    /// Six head lumps, paired by index with extraHeadOffsetDist. 80 and 280 mirror each other, as
    /// do 150 and 210, with single lumps at 0 and 180.
    /// </summary>
    float[] extraHeadOffsetAngle = new float[] { 0, 80f, 150, 180, 210f, 280f };
    float[] extraHeadOffsetDist = new float[] { 30, 40, 35, 25f, 35, 40 };
    Vec2 skullOffset = new Vec2(0, 0);
    Vec2 jawOffset = new Vec2(45f, 0);
    Vec2 bandanaOffset = new Vec2(-10f, -20);
    Vec2 leftEyeOffset = new Vec2(25, -35);
    Vec2 rightEyeOffset = new Vec2(25, 35);
    Vec2 mouthOffset = new Vec2(60, 0);
    /// <summary>
    /// fishOffset is where the fish is drawn and where bombs leave it. gunOffset is where the gun
    /// sits and where spike balls leave it. Both are rotated by angle plus fishOffsetAngle (-90),
    /// and during the throw the gun moves from fishOffset to gunOffset.
    /// </summary>
    Vec2 fishOffset = new Vec2(43, 17);
    Vec2 gunOffset = new Vec2(-35, 35);
    /// <summary>
    /// Replaced when the throw starts, so this initial value is only a placeholder until then.
    /// </summary>
    float gunFlyStartSpeed = .4f;
    Vec2 torchOffset = new Vec2(32, 20);

    /// <summary>
    /// Timers for splash rings, sink splashes, sink splash sounds, the dying explosions and fish
    /// blink sounds. UpdateSinkingSplash resets the sound timer to a random 250 to 500 after each
    /// sound.
    /// </summary>
    DelayTimer splashTimer = new DelayTimer(300);
    DelayTimer subSplashTimer = new DelayTimer(50);
    DelayTimer subSplashSoundTimer = new DelayTimer(100);
    DelayTimer dyingTimer = new DelayTimer(250f);
    DelayTimer blinkTimer = new DelayTimer(500f);

    /// <summary>
    /// Degrees per time unit. Launch sets .04, so one full turn takes 360 / .04 = 9000 units, and
    /// the two turns of spinCountMax take 18000.
    /// </summary>
    float spinSpeed = -.3f;
    /// <summary>
    /// Deceleration passed to MathHelp.Decel in the states that slow the body down.
    /// </summary>
    float decelMag = .0005f;
    Vec2 pushVec = new Vec2();
    Vec2 targetPos2 = new Vec2();
    /// <summary>
    /// Reset by a qualifying DamageHit. While it runs the boss stays in STATE_OCTO_DAMAGE_HIT and
    /// is tinted red. Launch readies it, so the boss starts untinted.
    /// </summary>
    public DelayTimer hitCooldown = new DelayTimer(2000f);

    /// <summary>
    /// Launch spawns the four first-stage arms. NextStage spawns the four last-stage arms on
    /// reaching stage three, and spin code only touches them when attackStage is at least 3.
    /// </summary>
    public OctopusBossArm[] firstStageArms = new OctopusBossArm[4];
    public OctopusBossArm[] lastStageArms = new OctopusBossArm[4];

    /// <summary>
    /// Radii for the first placement of arm slots in Launch. armSpinOutwardsDist is recomputed each
    /// frame by UpdateArmSpin or UpdateArmSpinOutwards.
    /// </summary>
    public float firstArmDist = 544;
    public float lastArmDist = 512;
    public float armSpinOutwardsDist = 544;

    /// <summary>
    /// Counts up only in STATE_IDLE. When ready the boss enters spin prep. Entering idle and
    /// NextStage both reset it.
    /// </summary>
    public DelayTimer angryTimer = new DelayTimer(12000);
    /// <summary>
    /// Prep runs for two of these periods, first turning and then sinking, and spin end takes one.
    /// It also bounds the window in which DamageHit, BallHit and ShoveBombs still treat prep as
    /// open.
    /// </summary>
    float spinPrepTime = 2500f;
    /// <summary>
    /// cameraStartPos is the player position when the camera sequence starts, and cameraPos is
    /// moved from it toward the boss.
    /// </summary>
    Vec2 cameraPos = new Vec2();
    Vec2 cameraStartPos = new Vec2();
    /// <summary>
    /// bombShoveTimer sets how often ShoveBombs runs. bombThrowTimer gives 5000 before the first
    /// throw of a pattern, then 250 or 1000 between throws.
    /// </summary>
    public DelayTimer bombShoveTimer = new DelayTimer(250);
    public DelayTimer bombThrowTimer = new DelayTimer(5000);

    /// <summary>
    /// A hit sets shakeSize to 24 and Update lowers it by shakeSpeed per time unit, so the shake
    /// lasts 24 / .06 = 400 units. shakePos is a sine of 1.2 times totalTime on one axis.
    /// </summary>
    float shakeSpeed = .06f;
    float shakeSize = 24f;
    Vec2 shakePos = new Vec2();
    /// <summary>
    /// Position and velocity at the start of the last free frame. HitWallBounce restores them, and
    /// Draw also uses oldPos to undo its temporary offsets.
    /// </summary>
    Vec2 oldPos = new Vec2();

    /// <summary>
    /// Fish animation index before the latest SetFishAnims, or -1 when none. UpdateFish reads it to
    /// choose what follows DARK and COMING_OUT.
    /// </summary>
    int lastFishState = -1;
    /// <summary>
    /// How long each timed fish animation lasts before UpdateFish switches it, compared against
    /// fishStateTime.
    /// </summary>
    float fishDarkTime = 1500f;
    float fishBlinkTime = 1850f;
    float fishAngryTime = 2000f;
    float fishLaughTime = 2000f;
    float fishIdleTime = 2000f;
    float fishBombIdleTime = 2000f;

    public OctopusBoss()
    {
        // Type and flag numbers are read by the base class and level code.
        classType = 83;
        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
        cellWidth = 32;
        cellHeight = 32;
        // The hit box is a square 300 units each side of the centre.
        hitWidthHalf = 300;
        hitHeightHalf = hitWidthHalf;
        // START_ARM_DIST is static, so every constructor call replaces its initializer value of
        // 256 with 380 for all instances.
        START_ARM_DIST = hitWidthHalf + 80;
        worldType = 4;
        mIsBoss = true;
        // 300 * 300 = 90000.
        hitWidthSquared = (hitWidthHalf * hitWidthHalf);
        suctionBallMag = 0f;
        flySpeed = .4f;
        damageOnTouch = false;
        collFlags |= 8192;
        classFlags |= 65536;
    }

    /// <summary>
    /// Runs the base state change, then entry actions for the new state. Entering a spin state also
    /// pushes the matching state to the arms, so the arms move through the cycle in step with the
    /// body.
    /// </summary>
    public override void SetState(int newState)
    {
        base.SetState(newState);
        switch (currentState)
        {
            case STATE_IDLE:
                angryTimer.reset();
                break;
            case STATE_PLAYER_HIT:
                break;
            // The fish hides first. Arms already in idle start prep at once, and busy arms get
            // spinWait set instead. Last-stage arms are included only from stage three on.
            case STATE_OCTO_SPIN_PREP:
                if (fishAnim != null && fishAnim.AnimIndex() != ANIMS_FISH_DARK)
                {
                    SetFishAnims(ANIMS_FISH_DARK);
                }
                //start spin if all arms are back
                for (int i = 0; i < armPos.Length; ++i)
                {
                    if (i < lastArmsOffset && firstStageArms[i] != null)
                    {
                        if (firstStageArms[i].currentState != STATE_IDLE)
                        {
                            firstStageArms[i].spinWait = true;
                        }
                        else
                        {
                            firstStageArms[i].SetState(STATE_OCTO_SPIN_PREP);
                        }
                    }
                    // i - lastArmsOffset maps slots 4 to 7 onto lastStageArms 0 to 3.
                    if (i >= lastArmsOffset && attackStage >= 3 && lastStageArms[i - lastArmsOffset] != null)
                    {
                        if (lastStageArms[i - lastArmsOffset].currentState != STATE_IDLE)
                        {
                            lastStageArms[i - lastArmsOffset].spinWait = true;
                        }
                        else
                        {
                            lastStageArms[i - lastArmsOffset].SetState(STATE_OCTO_SPIN_PREP);
                        }
                    }
                }
                break;
            // Starts the spin from angle zero with collision off, fully sunk and invisible. Only
            // arms that reached prep are switched to the spin, so an arm still waiting does not
            // join this spin.
            case STATE_OCTO_SPIN:
                spinAngle = 0;
                spinCount = 0;
                spinCountMax = SPIN_MAX_STAGE_2;
                if (attackStage == 3)
                {
                    spinCountMax = SPIN_MAX_STAGE_3;
                }
                CollOn(false);
                sunkOfCur.set(sunkOfMax);
                if (fishAnim != null && fishAnim.AnimIndex() != ANIMS_FISH_DARK)
                {
                    SetFishAnims(ANIMS_FISH_DARK);
                }
                sinkingAlpha = 0f;
                // The aim points move 128 below the body so the facing does not turn toward the
                // player while submerged.
                lt.set(pos.x, pos.y + 128);
                targetPos2.set(pos.x, pos.y + 128);
                for (int i = 0; i < armPos.Length; ++i)
                {
                    if (i < lastArmsOffset && firstStageArms[i] != null)
                    {
                        if (firstStageArms[i].currentState == STATE_OCTO_SPIN_PREP)
                        {
                            firstStageArms[i].SetState(STATE_OCTO_SPIN);
                        }
                    }
                    if (i >= lastArmsOffset && attackStage >= 3 && lastStageArms[i - lastArmsOffset] != null)
                    {
                        if (lastStageArms[i - lastArmsOffset].currentState == STATE_OCTO_SPIN_PREP)
                        {
                            lastStageArms[i - lastArmsOffset].SetState(STATE_OCTO_SPIN);
                        }
                    }
                }
                break;
            // UpdateTargetSpinPrep(1f) lerps all the way, so the facing and the skull land exactly
            // on SPIN_ANG_DEFAULT. Collision comes back on, and every arm is told the spin ended
            // whatever its state.
            case STATE_OCTO_SPIN_END:
                spinAngle = 0;
                UpdateTargetSpinPrep(1f);
                CollOn();
                for (int i = 0; i < armPos.Length; ++i)
                {
                    if (i < lastArmsOffset && firstStageArms[i] != null)
                    {
                        firstStageArms[i].SetState(STATE_OCTO_SPIN_END);
                    }
                    if (i >= lastArmsOffset && attackStage >= 3 && lastStageArms[i - lastArmsOffset] != null)
                    {
                        lastStageArms[i - lastArmsOffset].SetState(STATE_OCTO_SPIN_END);
                    }
                }
                break;
            // Cancels any leftover sink fade so the hit plays fully visible.
            case STATE_OCTO_DAMAGE_HIT:
                sinkingAlpha = 1f;
                break;
        }
    }

    /// <summary>
    /// Stores the step and runs its entry action. NONE and FISH_GET have no action, and ATTACHING
    /// finishes by storing DONE, so ATTACHING is never the stored step after this returns.
    /// </summary>
    void SetGunIntroSubState(int newState)
    {
        gunIntroSubStage = newState;
        switch (gunIntroSubStage)
        {
            case GUN_INTRO_FISH_HOLD:
                SetGunAnims(ANIMS_GUN_IDLE);
                break;
            case GUN_INTRO_FISH_THROW:
                PigGameObj.PlaySound(MidGame.BUG_THROW_SOUND);
                // -(.0005 * .5) * 800 = -0.2. Starting at minus half the acceleration times the
                // throw time makes the offset return to about zero after 800 units, with a peak of
                // about -40 at 400 units (-0.2 * 400 + .0005 * 400² / 2).
                gunFlyStartSpeed = (-gunFlyYAcc * .5f) * fishGunThrowTime;
                gunFlySpeed = gunFlyStartSpeed;
                gunOffsetFlyY = 0;
                SetGunAnims(ANIMS_GUN_IDLE);
                break;
            case GUN_INTRO_ATTACHING:
                // World position of gunOffset, scaled and rotated by the current angle, where a
                // single large flash marks the gun attaching.
                PigGameObj.scrapDrawVec1.set(gunOffset);
                PigGameObj.scrapDrawVec1.multiply(scale);
                float ffAngle = angle;
                MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(ffAngle));
                PigGameObj.scrapDrawVec1.add(pos);
                FxInfoPack.staticPack.Clear();
                FxInfoPack.staticPack.startPos.set(PigGameObj.scrapDrawVec1);
                FxInfoPack.staticPack.newIdleAnimIndex = 0;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.newAlpha = .6f;
                FxInfoPack.staticPack.startScale = 5;
                FxInfoPack.staticPack.endScale = 5;
                FlashObj.LaunchGroupSpread(1);
                gunOffsetFlyY = 0;
                SetGunAnims(ANIMS_GUN_IDLE_HEAD);
                gunIntroSubStage = GUN_INTRO_DONE;
                break;
        }
    }

    /// <summary>
    /// Records the outgoing animation in lastFishState, restarts fishStateTime and plays the new
    /// animation. Some animations also start a voice line, which cuts off any voice still playing.
    /// </summary>
    public void SetFishAnims(int newAnims)
    {
        if (fishAnim != null)
        {
            lastFishState = fishAnim.AnimIndex();
        }
        fishStateTime = 0f;
        fishAnim = PlayAnimExternal(newAnims, playSpeed);
        switch (newAnims)
        {
            case ANIMS_FISH_ANGRY:
                PlaySoundVoice(MidGame.FISH_ANGRY_SOUND, 0);
                break;
            case ANIMS_FISH_LAUGHING:
                PlaySoundVoice(MidGame.FISH_LAUGHING_SOUND, 0);
                break;
            case ANIMS_FISH_DIZZY:
                PlaySoundVoice(MidGame.BUG_CUCKOO_SOUND, 0);
                break;
            case ANIMS_FISH_GOING_IN:
                PlaySoundVoice(MidGame.FISH_GOES_IN_SOUND, 0);
                break;
            case ANIMS_FISH_COMING_OUT:
                PlaySoundVoice(MidGame.FISH_COMES_OUT_SOUND, 0);
                break;
            case ANIMS_FISH_EYES:
                // Readied so the first blink sound plays on the next UpdateFish, then every 500
                // after that.
                blinkTimer.readyUp();
                break;
        }
    }

    /// <summary>
    /// Also restarts gunStateTime, which sets the delay to the next gun shot.
    /// </summary>
    public void SetGunAnims(int newAnims)
    {
        gunStateTime = 0f;
        gunAnim = PlayAnimExternal(newAnims, playSpeed);
    }

    /// <summary>
    /// Loads the arm statics and the sprite sheet, and builds both pools only on the first call.
    /// Every call then marks every pooled boss deleted, which also deletes their arms. objList is
    /// left on the editor pool until LaunchObj chooses again.
    /// </summary>
    public static void StaticLoad()
    {
        OctopusBossArm.StaticLoad();
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/levelobjs.png");
        }
        if (objListGame == null)
        {
            objListGame = new OctopusBoss[objMax];
            for (int i = 0; i < objListGame.Length; ++i)
            {
                objListGame[i] = new OctopusBoss();
                objListGame[i].LoadContent();
            }
            objListEditor = new OctopusBoss[objMax];
            for (int i = 0; i < objListEditor.Length; ++i)
            {
                objListEditor[i] = new OctopusBoss();
                objListEditor[i].LoadContent();
            }
        }
        objList = objListGame;
        for (int i = 0; i < objList.Length; ++i)
        {
            objList[i].SetDeleted();
        }
        objList = objListEditor;
        for (int i = 0; i < objList.Length; ++i)
        {
            objList[i].SetDeleted();
        }
    }

    /// <summary>
    /// Builds each part animation from the sprite sheet, setting cellWidth and cellHeight before
    /// each one. The third SpriteAnim argument, which InitAnim names newLooping, is false only for
    /// GOING_IN, COMING_OUT and the two gun shoot animations, whose end UpdateFish and UpdateGun
    /// test with AnimDone.
    /// </summary>
    public override void LoadContent()
    {
        int unitSize = 32;
        int animIndex = 0;
        // Head cell is 96 by 96, taken at 25 and 28 units of 32.
        cellWidth = unitSize * 3;
        cellHeight = unitSize * 3;
        // head
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(25 * unitSize, 28 * unitSize), 1,
            animTimePerFrame);
        headAnim = anims[0];
        headAnim.PlayAnim(1);

        // Every lump is set from anims[0], so the lumps are drawn with the head's animation at
        // their own offsets and scales.
        for (int i = 0; i < extraHeadObjs.Length; ++i)
        {
            extraHeadObjs[i] = anims[0];
            extraHeadObjs[i].PlayAnim();
        }

        // Under arms use 64 by 32 cells.
        animIndex = ANIMS_UNDER_ARMS;
        cellWidth = unitSize * 2;
        cellHeight = unitSize;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(23 * unitSize, 29 * unitSize), 1,
            animTimePerFrame);

        // Every under arm is set from anims[ANIMS_UNDER_ARMS].
        for (int i = 0; i < underArmObjs.Length; ++i)
        {
            underArmObjs[i] = anims[ANIMS_UNDER_ARMS];
            underArmObjs[i].PlayAnim();
        }

        animIndex = ANIMS_EYE_OPEN;
        cellWidth = unitSize;
        cellHeight = unitSize;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(23 * unitSize, 27 * unitSize), 1,
            animTimePerFrame);

        // Both eyes are set from the same anims entry.
        leftEyeAnim = anims[animIndex];
        leftEyeAnim.PlayAnim(1);
        rightEyeAnim = anims[animIndex];
        rightEyeAnim.PlayAnim(1);

        animIndex = ANIMS_SKULL;
        cellWidth = 160;
        cellHeight = 80;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(448, 1264), 1,
            animTimePerFrame);
        skullAnim = PlayAnimExternal(animIndex, playSpeed);

        animIndex = ANIMS_JAW;
        cellWidth = 64;
        cellHeight = 80;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(608, 1264), 1,
            animTimePerFrame);
        jawAnim = PlayAnimExternal(animIndex, playSpeed);

        animIndex = ANIMS_BANDANA;
        cellWidth = 144;
        cellHeight = 112;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(672, 1232), 1,
            animTimePerFrame);
        bandanaAnim = PlayAnimExternal(animIndex, playSpeed);
        animIndex = ANIMS_BANDANA_UP;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(816, 1232), 1,
            animTimePerFrame);

        animIndex = ANIMS_EYE_CLOSED;
        cellWidth = unitSize;
        cellHeight = unitSize;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(24 * unitSize, 27 * unitSize), 1,
            animTimePerFrame);

        animIndex = ANIMS_MOUTH_OPEN;
        cellWidth = unitSize * 2;
        cellHeight = unitSize * 2;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(19 * unitSize, 29 * unitSize), 1,
            animTimePerFrame);
        mouthAnim = anims[ANIMS_MOUTH_OPEN];
        mouthAnim.PlayAnim(1);

        animIndex = ANIMS_MOUTH_CLOSED;
        cellWidth = unitSize * 2;
        cellHeight = unitSize * 2;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(21 * unitSize, 29 * unitSize), 1,
            animTimePerFrame);

        // Fish and gun strips use 64 by 64 cells starting at y = 11 * 128 = 1408. x moves right by
        // frames * 64 after each strip, and a new row starts 64 lower at x = 0.
        int x = 0;
        int y = 11 * 128;
        int unit = 64;
        cellWidth = unit;
        cellHeight = unit;

        int horzReal = 2;
        animIndex = ANIMS_FISH_IDLE;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);
        // Row one: IDLE at 0, ANGRY at 128, DIZZY at 256 with four frames, HURT at 512.
        x += horzReal * unit;

        horzReal = 2;
        animIndex = ANIMS_FISH_ANGRY;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);
        x += horzReal * unit;

        horzReal = 4;
        animIndex = ANIMS_FISH_DIZZY;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);
        x += horzReal * unit;

        horzReal = 2;
        animIndex = ANIMS_FISH_HURT;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);
        // Row two at y 1472: LAUGHING at 0, GOING_IN at 128, COMING_OUT at 320, BOMB_IDLE at 512.
        x = 0;
        y += unit;

        horzReal = 2;
        animIndex = ANIMS_FISH_LAUGHING;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);
        x += horzReal * unit;

        horzReal = 3;
        animIndex = ANIMS_FISH_GOING_IN;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, false, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);
        x += horzReal * unit;

        horzReal = 3;
        animIndex = ANIMS_FISH_COMING_OUT;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, false, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);
        x += horzReal * unit;

        horzReal = 2;
        animIndex = ANIMS_FISH_BOMB_IDLE;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);
        // Row three at y 1536: SINGLE_THROW at 0 and MULTI_THROW at 128.
        x = 0;
        y += unit;

        horzReal = 2;
        animIndex = ANIMS_FISH_SINGLE_THROW;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);
        x += horzReal * unit;

        horzReal = 2;
        animIndex = ANIMS_FISH_MULTI_THROW;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);
        // x moves one cell, not two, so MULTI_THROW_HOLD starts at 192, the column of
        // MULTI_THROW's second frame.
        x += unit;

        horzReal = 1;
        animIndex = ANIMS_FISH_MULTI_THROW_HOLD;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);
        x += unit;

        horzReal = 1;
        animIndex = ANIMS_FISH_BODY_SEGMENT;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);
        // BODY_SEGMENT is at 256 and DARK at 320.
        x += horzReal * unit;

        horzReal = 1;
        animIndex = ANIMS_FISH_DARK;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);

        // x is not moved after DARK, so EYES also starts at 320 and spans two cells.
        horzReal = 2;
        animIndex = ANIMS_FISH_EYES;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);
        x += horzReal * unit;

        // GUN_IDLE ends at 448, then GUN_SHOOT_PRE at 512 and GUN_SHOOT at 576.
        horzReal = 1;
        animIndex = ANIMS_GUN_IDLE;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);
        x += horzReal * unit;

        horzReal = 1;
        animIndex = ANIMS_GUN_SHOOT_PRE;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, false, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);
        x += horzReal * unit;

        horzReal = 1;
        animIndex = ANIMS_GUN_SHOOT;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, false, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);
        x += horzReal * unit;

        x = 17 * unitSize;  // 544
        // GUN_IDLE_HEAD starts a new area at y = 25 * 64 = 1600.
        y = 25 * unit;
        animIndex = ANIMS_GUN_IDLE_HEAD;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet,
            cellWidth, cellHeight, 0, new Point(x, y), horzReal,
            animTimePerFrame);
        x += horzReal * unit;

        // No fish or gun is shown until NextStage or the stage change code plays one.
        fishAnim = null;
        gunAnim = null;
        fishBodySeg = PlayAnimExternal(ANIMS_FISH_BODY_SEGMENT, playSpeed);
        PlayAnim(0, playSpeed);
        // Centres the origin on every sprite drawn with origin.
        origin.set(.5f);
    }

    /// <summary>
    /// Takes the first deleted instance in the active pool that the level also accepts. Returns
    /// null when the pool is full or the level refuses every free entry.
    /// </summary>
    public static OctopusBoss LaunchObj(Vec2 newSpawnPos)
    {
        if (PigGameBase.editorActive)
        {
            objList = objListEditor;
        }
        else
        {
            objList = objListGame;
        }
        for (int i = 0; i < objList.Length; ++i)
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
    /// Always uses the game pool. LoadLevelData fills pos, so Launch is passed the instance's own
    /// position.
    /// </summary>
    public static OctopusBoss LaunchObj(StringReader scanner, bool verbose)
    {
        objList = objListGame;
        for (int i = 0; i < objList.Length; ++i)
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
    /// Resets every field for reuse from the pool, places the arm slots, spawns the first-stage
    /// arms and ends in STATE_SETUP_WAIT. The arrays are rebuilt each launch, so earlier armPos
    /// vectors are not kept.
    /// </summary>
    public void Launch(Vec2 newPos)
    {
        canDrawRed = false;
        specialAttribute = 20;
        Spawn();
        partType = -1;
        pos.set(newPos);
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        stuckInsideSameCount = 0;
        hadPlayerCollision = false;
        // Replaces the -.3 initializer, so each spin turns at .04 degrees per time unit.
        spinSpeed = .04f;
        // armPos indices 0..3 are first-stage arms and 4..7 last-stage arms; lastArmsOffset is the
        // boundary. Every slot starts at the body; in the editor they stay there.
        lastArmsOffset = firstStageArms.Length;
        armPos = new Vec2[firstStageArms.Length + lastStageArms.Length];
        armAngle = new float[armPos.Length];
        for (int i = 0; i < armPos.Length; ++i)
        {
            armPos[i] = new Vec2(pos);
        }
        sunkOfCur.set(0f);
        lt.set(pos);
        lt.y += 10;
        PigGameObj.scrapVec1.set(lt);
        PigGameObj.scrapVec1.subtract(pos);

        angle = 0;
        spinAngle = 0;
        skullAngle = 0;

        workingBomb = null;
        bombShoveTimer.readyUp();
        bombThrowTimer.reset();
        fireCounter = 0;
        fishStateTime = 0f;
        gunStateTime = 0f;
        lastFishState = -1;

        fireReady = false;

        sinkingAlpha = 1f;
        redColor = 1f;
        playerWasDamaged = 0;

        SetGunIntroSubState(GUN_INTRO_NONE);

        Scale(defaultScale);
        armSpinOutwardsDist = firstArmDist;
        if (!PigGameBase.editorActive)
        {
            // 6.28318548 is two pi, so with eight slots baseArmAngle is pi/4 (45°). First-stage
            // slots i = 0..3 get (2i - 1) * 45°, that is -45°, 45°, 135° and 225°, at radius 544.
            // Last-stage slots i = 4..7 get 2i * 45°, that is 0°, 90°, 180° and 270° after
            // wrapping, at radius 512. The first four arms sit on the diagonals and the last four
            // on the axes.
            baseArmAngle = 6.28318548f / armPos.Length;
            for (int i = 0; i < armPos.Length; ++i)
            {
                if (i < lastArmsOffset)
                {
                    armAngle[i] = (2 * i * baseArmAngle - baseArmAngle) + MathHelp.toRadians(angle);
                    MathHelp.AngToVector(armAngle[i], PigGameObj.scrapVec1);
                    PigGameObj.scrapVec1.multiply(firstArmDist);
                    PigGameObj.scrapVec1.add(pos);
                    armPos[i] = new Vec2(PigGameObj.scrapVec1);
                }
                if (i >= lastArmsOffset)
                {
                    armAngle[i] = (2 * i * baseArmAngle) + MathHelp.toRadians(angle);
                    MathHelp.AngToVector(armAngle[i], PigGameObj.scrapVec1);
                    PigGameObj.scrapVec1.multiply(lastArmDist);
                    PigGameObj.scrapVec1.add(pos);
                    armPos[i] = new Vec2(PigGameObj.scrapVec1);
                }
            }
        }

        // Stage one starts with the bandana down, the first pattern chosen by FireReset and nine
        // points of health.
        attackStage = STAGE_ONE;
        bandanaAnim = PlayAnimExternal(ANIMS_BANDANA, playSpeed);
        angryTimer.reset();
        FireReset();
        subHealth = OCTO_BOSS_SUB_HEALTH;
        health = OCTO_BOSS_SUB_HEALTH * 3;
        // Each arm spawns START_ARM_DIST (380) out along its slot angle and then moves toward its
        // slot. In the editor armAngle is all zeros, so all four spawn on the same side.
        for (int i = 0; i < firstStageArms.Length; ++i)
        {
            MathHelp.AngToVector(armAngle[i], PigGameObj.scrapVec1);
            PigGameObj.scrapVec1.multiply(START_ARM_DIST);
            PigGameObj.scrapVec1.add(pos);
            firstStageArms[i] = OctopusBossArm.LaunchObj(PigGameObj.scrapVec1);
            firstStageArms[i].targetPos.set(armPos[i]);
            firstStageArms[i].SetBoss(this);
        }
        hitCooldown.readyUp();
        canDrawRed = true;
        CollOn();
        vel.set(0f);
        // STATE_SETUP_WAIT aims at the nearest player on the first gameplay frame and then goes
        // idle.
        SetState(STATE_SETUP_WAIT);
        oldPos.set(pos);
        lastSpawnPos.set(pos);
        oldVel.set(vel);
        fishAnim = null;
        gunAnim = null;
        SetForceDrawAlways();
    }

    /// <summary>
    /// Builds one animation with explicit row and column ends, then stores its shared data in
    /// spriteAnimShared so a later call with the same index can reuse it.
    /// </summary>
    void InitAnim(int newAnimIndex, bool newLooping,
        int rowEnd, int columnEnd,
        Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight,
            0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// The boss reports that it cannot be eaten.
    /// </summary>
    public override bool EatenByPig(Player newEaterPlayer)
    {
        return false;
    }

    /// <summary>
    /// Counts a hit only for damage with flag 32, a damager and an instigator of class type 810,
    /// and only outside the spin, camera, stage-change, damage, dying and deleted states. In prep
    /// it counts only during the first spinPrepTime. It always returns false, and a counted hit
    /// starts the shake, the cooldown, a short game freeze and STATE_OCTO_DAMAGE_HIT.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo)
    {
        if (damageInfo.HasDamage(32) &&
            currentState != STATE_DYING &&
            currentState != STATE_DELETED &&
            currentState != STATE_OCTO_SPIN &&
            currentState != STATE_CAMERA_START &&
            currentState != STATE_CAMERA_END &&
            currentState != STATE_ATTACK_STAGE_CHANGE_PRE &&
            currentState != STATE_ATTACK_STAGE_CHANGE &&
            currentState != STATE_OCTO_DAMAGE_HIT)
        {
            if (currentState != STATE_OCTO_SPIN_PREP || currentStateTime < spinPrepTime)
            {
                if (currentState != STATE_OCTO_SPIN_END)
                {
                    if (damageInfo.damager != null && damageInfo.instigator != null)
                    {
                        if (damageInfo.instigator.classType == 810)
                        {
                            shakeSize = 24f;
                            totalTime = 0f;
                            PigGameObj.scrapVec1.set(damageInfo.damager.pos);
                            PigGameObj.scrapVec1.subtract(pos);
                            shakeSide = true;
                            // The shake axis follows the larger component of the damager's offset.
                            // For example, a damager at (+100, +20) from the centre shakes the
                            // boss sideways, and one at (+20, -100) shakes it up and down.
                            if (Mathf.Abs(PigGameObj.scrapVec1.x) > Mathf.Abs(PigGameObj.scrapVec1.y))
                            {
                                shakePos.set(shakeSize, 0f);
                            }
                            else
                            {
                                shakeSide = false;
                                shakePos.set(0f, shakeSize);
                            }
                            hitCooldown.reset();
                            // The fish is only visible from stage two on, so only then does it
                            // turn dizzy.
                            if (attackStage > STAGE_ONE)
                            {
                                SetFishAnims(ANIMS_FISH_DIZZY);
                            }
                            MidGame.staticMidGame.SetWaitFrames(MidGame.bossDamageWaitFrames);
                            SetState(STATE_OCTO_DAMAGE_HIT);
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Handles only the first wall contact in a frame; Update clears hadWallCollision each frame.
    /// Starting inside a wall, the first time reflects the velocity from the saved position, and a
    /// repeat or a player contact restores both position and velocity. Otherwise the body is pushed
    /// back by the gap between the hit point and the line end and reflected.
    /// </summary>
    public override void HitWallBounce(CollHit collHit)
    {
        if (!hadWallCollision)
        {
            if (collHit.startInside)
            {
                if (stuckInsideSameCount == 0 && !hadPlayerCollision)
                {
                    ++stuckInsideSameCount;
                    pos.set(oldPos);
                    MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceFactor, collHit.friction);
                }
                else
                {
                    pos.set(oldPos);
                    vel.set(oldVel);
                }
            }
            else
            {
                pushVec.set(collHit.pos);
                pushVec.subtract(PigGameObj.lineEndPos);
                pos.add(pushVec);
                MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceFactor, collHit.friction);
            }
        }
        else
        {
            pos.set(oldPos);
        }
        hadWallCollision = true;
    }

    public override bool HitPlayerCheck(Player player)
    {
        return false;
    }

    /// <summary>
    /// Stops the current voice first. A randomNum above 1 picks one of that many variants, and 0 or
    /// 1 plays the sound itself.
    /// </summary>
    public void PlaySoundVoice(int newIndex, int randomNum)
    {
        StopSound(talkingSoundId);
        if (randomNum > 1)
        {
            talkingSoundId = PigGameObj.PlaySoundRand(newIndex, randomNum, 1f);
        }
        else
        {
            talkingSoundId = PigGameObj.PlaySound(newIndex, 1f);
        }
    }

    /// <summary>
    /// Deletes both arm sets, stops the voice and drops references, then deletes the base and
    /// forces STATE_DELETED after it.
    /// </summary>
    public override void SetDeleted()
    {
        StopSound(talkingSoundId);
        for (int i = 0; i < firstStageArms.Length; ++i)
        {
            if (firstStageArms[i] != null)
            {
                firstStageArms[i].SetDeleted();
            }
        }
        for (int i = 0; i < lastStageArms.Length; ++i)
        {
            if (lastStageArms[i] != null)
            {
                lastStageArms[i].SetDeleted();
            }
        }
        fishAnim = null;
        gunAnim = null;
        workingBomb = null;
        canDrawRed = false;
        base.SetDeleted();
        SetState(STATE_DELETED);
    }

    /// <summary>
    /// Called when the camera sequence ends. It takes one point from both health counters, and when
    /// subHealth runs out it refills it and raises attackStage. Entering stage two lifts the
    /// bandana and restarts throwing, and entering stage three spawns the last-stage arms. At zero
    /// health it deletes the boss instead.
    /// </summary>
    public void NextStage()
    {
        angryTimer.reset();
        --subHealth;
        --health;
        if (subHealth <= 0)
        {
            subHealth = OCTO_BOSS_SUB_HEALTH;
            ++attackStage;
        }
        FireReset();
        if (health > 0)
        {
            switch (attackStage)
            {
                case STAGE_TWO:
                    // True only on the call that raised the stage, because subHealth was just
                    // refilled.
                    if (subHealth == OCTO_BOSS_SUB_HEALTH)
                    {
                        PigGameObj.PlaySound(MidGame.OCTO_PATCH_SLIDE_SOUND);
                        bandanaAnim = PlayAnimExternal(ANIMS_BANDANA_UP, playSpeed);
                        throwCount = 0;
                        fireCounter = 0;
                        bombThrowTimer.reset();
                    }
                    break;
                case STAGE_THREE:
                    if (subHealth == OCTO_BOSS_SUB_HEALTH)
                    {
                        for (int i = 0; i < lastStageArms.Length; ++i)
                        {
                            MathHelp.AngToVector(armAngle[i + lastArmsOffset], PigGameObj.scrapVec1);
                            PigGameObj.scrapVec1.multiply(START_ARM_DIST);
                            PigGameObj.scrapVec1.add(pos);
                            lastStageArms[i] = OctopusBossArm.LaunchObj(PigGameObj.scrapVec1);
                            // Arms are checked for null here because their pool may be full.
                            if (lastStageArms[i] != null)
                            {
                                lastStageArms[i].targetPos.set(armPos[i + lastArmsOffset]);
                                lastStageArms[i].SetBoss(this);
                            }
                        }
                        SetFishAnims(ANIMS_FISH_DIZZY);
                    }
                    break;
            }
        }
        else
        {
            SetDeleted();
        }
    }

    /// <summary>
    /// Balls with special attribute 12 or 30 take one point of type 4 damage from the boss, except
    /// while it is spinning, in late prep or in spin end.
    /// </summary>
    public override void BallHit(BallObj otherBallObj)
    {
        if (otherBallObj.specialAttribute == 12 || otherBallObj.specialAttribute == 30)
        {
            if (currentState != STATE_OCTO_SPIN && (currentState != STATE_OCTO_SPIN_PREP || currentStateTime < spinPrepTime) &&
                currentState != STATE_OCTO_SPIN_END)
            {
                DamageInfo.staticDamage.damageType = 4;
                DamageInfo.staticDamage.damageAmount = 1;
                DamageInfo.staticDamage.instigator = this;
                otherBallObj.DamageHit(DamageInfo.staticDamage);
            }
        }
    }

    /// <summary>
    /// Pushes the body out of every overlapping solid wall object and adds a bounce. Each overlap
    /// gives a point hitDist from the wall along a slightly randomised direction, and the body
    /// moves to the average of those points. A wall broken by DamageWall is not counted. For
    /// example, two walls giving points (0, 400) and (400, 0) move the body to (200, 200).
    /// </summary>
    public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
    {
        CollHelp.finalCollHit.Reset();
        pushVec.set(0, 0);
        normalVec.set(0, 0);
        int pushVecCount = 0;
        for (int i = 0; i < wallListCurr; ++i)
        {
            PigGameObj otherObj = wallList[i];
            if (otherObj != null && otherObj.CollOn() && (otherObj.collFlags & 1) != 0 && !otherObj.Deleted())
            {
                PigGameObj.scrapVec1.set(pos);
                PigGameObj.scrapVec1.subtract(otherObj.pos);
                float hitDist = hitWidthHalf + otherObj.hitWidthHalf;
                if (PigGameObj.scrapVec1.length() < hitDist && !PigGameObj.scrapVec1.isZero())
                {
                    PigGameObj.scrapVec1.normalize();
                    // A random offset up to .2 tilts the push direction so the body does not
                    // settle exactly between walls.
                    MathHelp.RandVector2(PigGameObj.scrapVec2, CalnoLioBase.Rand, .2f);
                    PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
                    if (!PigGameObj.scrapVec1.isZero())
                    {
                        PigGameObj.scrapVec1.normalize();
                        PigGameObj.scrapVec1.multiply(hitDist);
                        FlashEffects(otherObj.pos);
                        DamageWall(otherObj);
                        if (brokeBlock)
                        {
                            brokeBlock = false;
                        }
                        else
                        {
                            normalVec.add(PigGameObj.scrapVec1);
                            PigGameObj.scrapVec1.add(otherObj.pos);
                            ++pushVecCount;
                            pushVec.add(PigGameObj.scrapVec1);
                        }
                    }
                }
            }
        }
        if (pushVecCount > 0)
        {
            pushVec.multiply(1.0f / pushVecCount);
            normalVec.multiply(1.0f / pushVecCount);
            pos.set(pushVec);
            if (!normalVec.isZero())
            {
                normalVec.normalize();
                // The bounce speed is random between wallHitSpeedBounce and twice that, along the
                // averaged normal.
                normalVec.multiply(wallHitSpeedBounce + (float)(CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce));
                vel.add(normalVec);
            }
        }
    }

    /// <summary>
    /// Every 300 puts one large splash just past the tip of each of the eight under arms, including
    /// spinAngle so the ring turns with the body.
    /// </summary>
    void UpdateSplashTimer(float timestep)
    {
        splashTimer.update(timestep);
        if (splashTimer.isReady())
        {
            splashTimer.reset();
            for (int i = 0; i < underArmObjs.Length; ++i)
            {
                PigGameObj.scrapDrawVec1.set(underArmOffsetDist[i] * armExtendMod + 15, 0);
                PigGameObj.scrapDrawVec1.multiply(scale);
                float ffAngle = angle + underArmOffsetAngle[i] + spinAngle;
                MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(ffAngle));
                PigGameObj.scrapDrawVec1.add(pos);
                FxInfoPack.staticPack.Clear();
                FxInfoPack.staticPack.startPos.set(PigGameObj.scrapDrawVec1);
                FxInfoPack.staticPack.spawnRangeX = 10;
                FxInfoPack.staticPack.spawnRangeY = 10;
                FxInfoPack.staticPack.fxType = 3;
                FxInfoPack.staticPack.newIdleAnimIndex = 0;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.startScale = 2f + (float)CalnoLioBase.Rand.NextDouble();
                FxInfoPack.staticPack.endScale = 3;
                FxChunksGeneralHuge.LaunchGroupSpread(1);
            }
        }
    }

    /// <summary>
    /// Plays the sink splash sound at random gaps of 250 to 500 and adds a splash every 50 anywhere
    /// within 450 of the centre (1.5 times the half width of 300).
    /// </summary>
    void UpdateSinkingSplash(float timestep)
    {
        subSplashSoundTimer.update(timestep);
        if (subSplashSoundTimer.isReady())
        {
            subSplashSoundTimer.reset((float)(CalnoLioBase.Rand.NextDouble() * 250) + 250);
            PigGameObj.PlaySound(MidGame.OCTO_SINK_SPLASH_SOUND);
        }
        subSplashTimer.update(timestep);
        if (subSplashTimer.isReady())
        {
            subSplashTimer.reset();
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pos);
            FxInfoPack.staticPack.spawnRangeX = .5f * 3 * hitWidthHalf;
            FxInfoPack.staticPack.spawnRangeY = .5f * 3 * hitHeightHalf;
            FxInfoPack.staticPack.newIdleAnimIndex = 3;
            FxInfoPack.staticPack.lifetime = 3000;
            FxInfoPack.staticPack.startScale = 3f;
            FxInfoPack.staticPack.endScale = 3f;
            FxChunksGeneralHuge.LaunchGroupSpread(1);
        }
    }

    /// <summary>
    /// Same splash rhythm and area as the sinking splash but with fx animation 2 and no sound, for
    /// the fully submerged spin.
    /// </summary>
    void UpdateSubmergedSplash(float timestep)
    {
        subSplashTimer.update(timestep);
        if (subSplashTimer.isReady())
        {
            subSplashTimer.reset();
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pos);
            FxInfoPack.staticPack.spawnRangeX = .5f * 3 * hitWidthHalf;
            FxInfoPack.staticPack.spawnRangeY = .5f * 3 * hitHeightHalf;
            FxInfoPack.staticPack.newIdleAnimIndex = 2;
            FxInfoPack.staticPack.lifetime = 3000;
            FxInfoPack.staticPack.startScale = 3f;
            FxInfoPack.staticPack.endScale = 3f;
            FxChunksGeneralHuge.LaunchGroupSpread(1);
        }
    }

    void BodyAnims(float timestep)
    {
        underArmAnimTime += timestep;
        extraHeadAnimTime += timestep;
    }

    /// <summary>
    /// With testFire it reports whether fireCounter has passed the last pattern for the stage.
    /// Without it, it reports whether throwCount has reached the cap of the current pattern. Stage
    /// one matches no throw term and returns false.
    /// </summary>
    bool AtMaxTest(bool testFire)
    {
        if (testFire)
        {
            return (attackStage >= STAGE_THREE && fireCounter >= FIRE_MAX_STAGE_3) ||
                (attackStage <= STAGE_TWO && fireCounter >= FIRE_MAX_STAGE_2);
        }
        return (attackStage >= STAGE_THREE && fireCounter == FIRE_FOLLOW && throwCount >= THROW_MAX_STAGE_3_FOLLOW) ||
            (attackStage >= STAGE_THREE && fireCounter == FIRE_RANDOM && throwCount >= THROW_MAX_STAGE_3_RANDOM) ||
            (attackStage >= STAGE_THREE && fireCounter == FIRE_SPREAD && throwCount >= THROW_MAX_STAGE_3_SPREAD) ||
            (attackStage == STAGE_TWO && throwCount >= THROW_MAX_STAGE_2);
    }

    /// <summary>
    /// Only from stage two, with the fish shown and fireReady set by UpdateFish. FOLLOW and RANDOM
    /// throw every 250 and restart the fish animation each time, and SPREAD throws every 1000. Once
    /// the cap is reached FireReset picks the next pattern. For example, stage two FOLLOW gives 8
    /// throws 250 apart, then 5000 before the next pattern.
    /// </summary>
    void FireShotTest(float timestep)
    {
        if (fishAnim != null && attackStage >= STAGE_TWO)
        {
            bombThrowTimer.update(timestep);
            if (bombThrowTimer.isReady() && fireReady)
            {
                if ((fireCounter == FIRE_FOLLOW || fireCounter == FIRE_RANDOM) && !AtMaxTest(false))
                {
                    ++throwCount;
                    bombThrowTimer.reset(250);
                    fishAnim.CurrentFrame(0);
                    fishAnim.ResetTimeAccumulator();
                    FireShot();
                }
                else if (fireCounter == FIRE_SPREAD && !AtMaxTest(false))
                {
                    ++throwCount;
                    bombThrowTimer.reset(1000);
                    FireShot();
                }
                else
                {
                    FireReset();
                }
            }
        }
    }

    /// <summary>
    /// Moves to the next pattern, wrapping as set by AtMaxTest(true), and waits for the fish to
    /// signal fireReady again before the first throw.
    /// </summary>
    public void FireReset()
    {
        throwCount = 0;
        ++fireCounter;
        if (AtMaxTest(true))
        {
            fireCounter = 0;
        }
        bombThrowTimer.reset();
        fireReady = false;
    }

    /// <summary>
    /// Every bomb leaves from the fish position. FOLLOW aims at the nearest player. RANDOM picks a
    /// random direction and a landing point 256 to 512 from the body centre. SPREAD throws four
    /// bombs at points 128 from the player at 0°, 90°, 180° and 270°.
    /// </summary>
    public void FireShot()
    {
        switch (fireCounter)
        {
            case FIRE_FOLLOW:
                {
                    PigGameObj.scrapVec1.set(MidGame.ClosestCurrentPlayer(pos).getTargetingPos());
                    PigGameObj.scrapVec1.subtract(pos);
                    float aimAngle = MathHelp.VectorToAng(PigGameObj.scrapVec1);
                    PigGameObj.scrapDrawVec1.set(1f, 0f);
                    MathHelp.RotateVector(PigGameObj.scrapDrawVec1, aimAngle);
                    PigGameObj.scrapDrawVec2.set(fishOffset);
                    PigGameObj.scrapDrawVec2.multiply(scale);
                    MathHelp.RotateVector(PigGameObj.scrapDrawVec2, MathHelp.toRadians(angle + fishOffsetAngle));
                    PigGameObj.scrapDrawVec2.add(pos);
                    BombBall followBomb = BombBall.LaunchObj(PigGameObj.scrapDrawVec2.x, PigGameObj.scrapDrawVec2.y, 0f,
                        PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, true, 12, this);
                    if (followBomb != null)
                    {
                        followBomb.LaunchByPillbug(MidGame.ClosestCurrentPlayer(pos).getTargetingPos());
                        PigGameObj.PlaySound(MidGame.BUG_THROW_SOUND);
                    }
                }
                break;
            case FIRE_RANDOM:
                {
                    float throwAngle = (float)(CalnoLioBase.Rand.NextDouble() * 2 * Mathf.PI);
                    PigGameObj.scrapDrawVec1.set(1f, 0f);
                    MathHelp.RotateVector(PigGameObj.scrapDrawVec1, throwAngle);
                    PigGameObj.scrapDrawVec2.set(fishOffset);
                    PigGameObj.scrapDrawVec2.multiply(scale);
                    MathHelp.RotateVector(PigGameObj.scrapDrawVec2, MathHelp.toRadians(angle + fishOffsetAngle));
                    PigGameObj.scrapDrawVec2.add(pos);
                    PigGameObj.scrapDrawVec3.set(384f, 0f);
                    // 384 plus a random value from -128 to 128.
                    float distOfs = (float)(CalnoLioBase.Rand.NextDouble() * 256) - 128f;
                    PigGameObj.scrapDrawVec3.add(distOfs, 0f);
                    MathHelp.RotateVector(PigGameObj.scrapDrawVec3, throwAngle);
                    PigGameObj.scrapDrawVec3.add(pos);
                    BombBall randomBomb = BombBall.LaunchObj(PigGameObj.scrapDrawVec2.x, PigGameObj.scrapDrawVec2.y, 0f,
                        PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, true, 12, this);
                    if (randomBomb != null)
                    {
                        randomBomb.LaunchByPillbug(PigGameObj.scrapDrawVec3);
                        PigGameObj.PlaySound(MidGame.BUG_THROW_SOUND);
                    }
                }
                break;
            case FIRE_SPREAD:
                for (int i = 0; i < LOOP_END; ++i)
                {
                    PigGameObj.scrapVec1.set(128f, 0f);
                    MathHelp.RotateVector(PigGameObj.scrapVec1, Mathf.PI / 2 * i);
                    PigGameObj.scrapVec1.add(MidGame.ClosestCurrentPlayer(pos).getTargetingPos());
                    PigGameObj.scrapVec1.subtract(pos);
                    float spreadAngle = MathHelp.VectorToAng(PigGameObj.scrapVec1);
                    PigGameObj.scrapDrawVec1.set(1f, 0f);
                    MathHelp.RotateVector(PigGameObj.scrapDrawVec1, spreadAngle);
                    PigGameObj.scrapDrawVec2.set(fishOffset);
                    PigGameObj.scrapDrawVec2.multiply(scale);
                    MathHelp.RotateVector(PigGameObj.scrapDrawVec2, MathHelp.toRadians(angle + fishOffsetAngle));
                    PigGameObj.scrapDrawVec2.add(pos);
                    PigGameObj.scrapDrawVec3.set(128f, 0f);
                    MathHelp.RotateVector(PigGameObj.scrapDrawVec3, Mathf.PI / 2 * i);
                    PigGameObj.scrapDrawVec3.add(MidGame.ClosestCurrentPlayer(pos).getTargetingPos());
                    BombBall spreadBomb = BombBall.LaunchObj(PigGameObj.scrapDrawVec2.x, PigGameObj.scrapDrawVec2.y, 0f,
                        PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, true, 12, this);
                    if (spreadBomb != null)
                    {
                        spreadBomb.LaunchByPillbug(PigGameObj.scrapDrawVec3);
                        PigGameObj.PlaySound(MidGame.BUG_THROW_SOUND);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Looks at balls within 256 of the centre, stopping at the first null entry. A bomb last spat
    /// by something not of class type 810, or any bomb during early prep or spin end, is pushed
    /// away unless it is jumping or the boss is spinning.
    /// </summary>
    public void ShoveBombs()
    {
        float bombDist = 0f;
        PigGameObj[] nearBalls = MidGame.CurrentLevel().CircleHitBalls(pos, 256f, -1, -1, 809);
        for (int i = 0; i < nearBalls.Length && nearBalls[i] != null; ++i)
        {
            workingBomb = (BombBall)nearBalls[i];
            if (workingBomb.lastSpitterObj == null ||
                workingBomb.lastSpitterObj.classType != 810 ||
                (currentState == STATE_OCTO_SPIN_PREP && currentStateTime < spinPrepTime) ||
                currentState == STATE_OCTO_SPIN_END)
            {
                if (workingBomb.currentState != STATE_JUMPING && currentState != STATE_OCTO_SPIN)
                {
                    PigGameObj.scrapVec1.set(nearBalls[i].pos);
                    PigGameObj.scrapVec1.subtract(pos);
                    bombDist = PigGameObj.scrapVec1.length();
                    PigGameObj.scrapVec1.normalize();
                    // Normalised and scaled to 32 / distance, so nearer bombs are pushed harder:
                    // .25 at 128 and 1 at 32. Stage three applies the push twice.
                    PigGameObj.scrapVec1.multiply(32f / bombDist);
                    workingBomb.AddExternalVelocity(PigGameObj.scrapVec1);
                    if (attackStage >= STAGE_THREE)
                    {
                        workingBomb.AddExternalVelocity(PigGameObj.scrapVec1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves lt 1.5% and targetPos2 1.15% of the way toward the nearest player on each call. The
    /// facing follows lt and the skull follows targetPos2, so the skull trails the body and both
    /// settle on the player.
    /// </summary>
    void UpdateTarget()
    {
        PigGameObj.scrapVec2.set(lt);
        targetPlayer = MidGame.ClosestCurrentPlayer(pos);
        float lerpAmount = .015f;
        lt.set(MathHelp.Lerp(lt.x, targetPlayer.getTargetingPos().x, lerpAmount),
            MathHelp.Lerp(lt.y, targetPlayer.getTargetingPos().y, lerpAmount));
        PigGameObj.scrapVec1.set(lt);
        PigGameObj.scrapVec1.subtract(pos);
        if (PigGameObj.scrapVec1 != Vec2.ZERO)
        {
            angle = MathHelp.toDegrees(MathHelp.VectorToAng(PigGameObj.scrapVec1));
        }
        lerpAmount = .0115f;
        targetPos2.set(MathHelp.Lerp(targetPos2.x, targetPlayer.getTargetingPos().x, lerpAmount),
            MathHelp.Lerp(targetPos2.y, targetPlayer.getTargetingPos().y, lerpAmount));
        PigGameObj.scrapVec1.set(targetPos2);
        PigGameObj.scrapVec1.subtract(pos);
        if (PigGameObj.scrapVec1 != Vec2.ZERO)
        {
            skullAngle = MathHelp.toDegrees(MathHelp.VectorToAng(PigGameObj.scrapVec1));
        }
    }

    /// <summary>
    /// percDone 1 snaps to SPIN_ANG_DEFAULT, and smaller values ease toward it. Both aim points are
    /// parked 100 below the body.
    /// </summary>
    void UpdateTargetSpinPrep(float percDone)
    {
        angle = MathHelp.Lerp(angle, SPIN_ANG_DEFAULT, percDone);
        skullAngle = MathHelp.Lerp(skullAngle, SPIN_ANG_DEFAULT, percDone);
        lt.set(0f, 100f);
        lt.add(pos);
        targetPos2.set(lt);
    }

    /// <summary>
    /// Places each live arm's slot on a circle. The radius goes up and down with spinAngle, from
    /// MIN_ARM_DIST at 0° to its peak at 180°. With START_ARM_DIST 380 and lastArmDist 512: 96 at
    /// 0°, 0.5 * 892 + 96 = 542 at 90°, 988 at 180°, and 542 again at 270°. In idle spinAngle is 0,
    /// so slots sit at radius 96.
    /// </summary>
    void UpdateArmSpin()
    {
        float spinPerc = 0f;
        if (spinAngle < 180f)
        {
            spinPerc = Mathf.Abs(spinAngle / 180f);
            armSpinOutwardsDist = spinPerc * (START_ARM_DIST + lastArmDist) + MIN_ARM_DIST;
        }
        if (spinAngle >= 180f)
        {
            spinPerc = 1f - Mathf.Abs((spinAngle - 180f) / 180f);
            armSpinOutwardsDist = spinPerc * (START_ARM_DIST + lastArmDist) + MIN_ARM_DIST;
        }
        for (int i = 0; i < armPos.Length; ++i)
        {
            if (i < lastArmsOffset && firstStageArms[i] != null)
            {
                // Same angle layout as Launch, turned by the facing plus spinAngle.
                armAngle[i] = (2 * i * baseArmAngle - baseArmAngle) + MathHelp.toRadians(angle + spinAngle);
                MathHelp.AngToVector(armAngle[i], PigGameObj.scrapVec1);
                PigGameObj.scrapVec1.multiply(armSpinOutwardsDist);
                PigGameObj.scrapVec1.add(pos);
                armPos[i].set(PigGameObj.scrapVec1);
                firstStageArms[i].targetPos.set(armPos[i]);
            }
            if (i >= lastArmsOffset && attackStage >= 3 && lastStageArms[i - lastArmsOffset] != null)
            {
                armAngle[i] = (2 * i * baseArmAngle) + MathHelp.toRadians(angle + spinAngle);
                MathHelp.AngToVector(armAngle[i], PigGameObj.scrapVec1);
                PigGameObj.scrapVec1.multiply(armSpinOutwardsDist);
                PigGameObj.scrapVec1.add(pos);
                armPos[i].set(PigGameObj.scrapVec1);
                lastStageArms[i - lastArmsOffset].targetPos.set(armPos[i]);
            }
        }
    }

    /// <summary>
    /// Keeps each arm on its current bearing from the body but sets its target radius to 380 + .5 *
    /// 512 + 96 = 732. An arm exactly at the centre has no bearing and is left alone.
    /// </summary>
    void UpdateArmSpinOutwards()
    {
        float outwardsMod = .5f;
        armSpinOutwardsDist = START_ARM_DIST + outwardsMod * lastArmDist + MIN_ARM_DIST;
        for (int i = 0; i < armPos.Length; ++i)
        {
            if (i < lastArmsOffset && firstStageArms[i] != null)
            {
                PigGameObj.scrapVec1.set(firstStageArms[i].pos);
                PigGameObj.scrapVec1.subtract(pos);
                if (!PigGameObj.scrapVec1.isZero())
                {
                    PigGameObj.scrapVec1.normalize();
                    PigGameObj.scrapVec1.multiply(armSpinOutwardsDist);
                    PigGameObj.scrapVec1.add(pos);
                    armPos[i].set(PigGameObj.scrapVec1);
                    firstStageArms[i].targetPos.set(armPos[i]);
                }
            }
            if (i >= lastArmsOffset && attackStage >= 3 && lastStageArms[i - lastArmsOffset] != null)
            {
                PigGameObj.scrapVec1.set(lastStageArms[i - lastArmsOffset].pos);
                PigGameObj.scrapVec1.subtract(pos);
                if (!PigGameObj.scrapVec1.isZero())
                {
                    PigGameObj.scrapVec1.normalize();
                    PigGameObj.scrapVec1.multiply(armSpinOutwardsDist);
                    PigGameObj.scrapVec1.add(pos);
                    armPos[i].set(PigGameObj.scrapVec1);
                    lastStageArms[i - lastArmsOffset].targetPos.set(armPos[i]);
                }
            }
        }
    }

    /// <summary>
    /// False during the camera, stage-change and damage-hit states, and true otherwise.
    /// </summary>
    public bool ArmsCanAttack()
    {
        if (currentState == STATE_CAMERA_START ||
            currentState == STATE_ATTACK_STAGE_CHANGE_PRE ||
            currentState == STATE_ATTACK_STAGE_CHANGE ||
            currentState == STATE_OCTO_DAMAGE_HIT ||
            currentState == STATE_CAMERA_END)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The editor skips animation and shake updates. Gameplay logic runs only while the level is
    /// running, and the collision rect and the playerWasDamaged countdown are updated every call.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        // The timestep scaled by lm drives the state timers. UpdateGun takes frameTime and uses
        // the step without lm.
        float aTimestep = frameTime.GetStep() * lm;
        if (!PigGameBase.editorActive)
        {
            base.Update(frameTime);
            if (leftEyeAnim != null)
            {
                leftEyeAnim.Update(frameTime);
                rightEyeAnim.Update(frameTime);
                mouthAnim.Update(frameTime);
                for (int i = 0; i < underArmObjs.Length; ++i)
                {
                    underArmObjs[i].Update(frameTime);
                }
                for (int i = 0; i < extraHeadObjs.Length; ++i)
                {
                    extraHeadObjs[i].Update(frameTime);
                }
            }
            BodyAnims(aTimestep);
            hitCooldown.update(aTimestep);
            if (shakeSize > 0)
            {
                totalTime += aTimestep;
                // The sine moves the body on the axis chosen in DamageHit while shakeSize shrinks
                // to zero.
                if (shakeSide)
                {
                    shakePos.set(shakeSize * Mathf.Sin(1.2f * totalTime), 0f);
                }
                else
                {
                    shakePos.set(0, shakeSize * Mathf.Sin(1.2f * totalTime));
                }
                shakeSize -= aTimestep * shakeSpeed;
            }
            if (attackStage >= STAGE_TWO && fishAnim != null)
            {
                fishAnim.Update(frameTime);
            }
        }
        float oldTime = currentStateTime;
        currentStateTime += aTimestep;
        if (PigGameBase.staticGame.LevelGameplayRunning())
        {
            // The tint drops to .2 at once while the cooldown runs, then eases back to 1 by 10%
            // per frame.
            if (!hitCooldown.isReady() && canDrawRed)
            {
                redColor = .2f;
            }
            else
            {
                redColor = Mathf.Lerp(redColor, 1f, .1f);
            }
            if (!hadWallCollision)
            {
                stuckInsideSameCount = 0;
            }
            else
            {
                hadWallCollision = false;
            }
            hadPlayerCollision = false;

            // The snapshot is skipped while stuck, so HitWallBounce keeps returning the body to
            // its last free position.
            if (stuckInsideSameCount == 0)
            {
                oldPos.set(pos);
                oldVel.set(vel);
            }
            float speed = vel.length();
            // The fish and gun chains advance before the state logic, so a fish change made here
            // is visible to the state code this frame.
            UpdateFish(aTimestep);
            UpdateGun(frameTime);
            switch (currentState)
            {
                case STATE_IDLE:
                    // Above flySpeed the body slows; at or below it the speed is kept.
                    if (speed > flySpeed) // Resistance
                    {
                        speed = MathHelp.Decel(speed, aTimestep, decelMag);
                        vel.normalize();
                        vel.multiply(speed);
                    }

                    if (angryTimer.isReady())
                    {
                        SetState(STATE_OCTO_SPIN_PREP);
                    }

                    if (bombShoveTimer.isReady())
                    {
                        ShoveBombs();
                    }

                    FireShotTest(aTimestep);
                    WatchBounds();

                    angryTimer.update(aTimestep);
                    bombShoveTimer.update(aTimestep);
                    UpdateSplashTimer(aTimestep);
                    UpdateTarget();
                    UpdateArmSpin();
                    break;
                case STATE_SETUP_WAIT: // Get Center Aimed At Player
                    // Aims both aim points straight at the player so the first idle frame starts
                    // facing them.
                    targetPlayer = MidGame.ClosestCurrentPlayer(pos);
                    lt.set(targetPlayer.getTargetingPos());
                    targetPos2.set(targetPlayer.getTargetingPos());
                    speed = MathHelp.Decel(speed, aTimestep, decelMag);
                    vel.normalize();
                    vel.multiply(speed);
                    SetState(STATE_IDLE);
                    WatchBounds();
                    break;
                case STATE_PLAYER_HIT:
                    SetState(STATE_IDLE);
                    speed = MathHelp.Decel(speed, aTimestep, decelMag);
                    vel.normalize();
                    vel.multiply(speed);
                    WatchBounds();
                    break;
                // Prep runs in three phases. With spinPrepTime 2500: before 2500 the facing turns
                // toward SPIN_ANG_DEFAULT, from 2500 to 5000 the body fades and sinks, and at 5000
                // the spin starts. At 3750 the alpha is 1 - 1250 / 2500 = .5 and the sink offset
                // is 32.
                case STATE_OCTO_SPIN_PREP:
                    speed = MathHelp.Decel(speed, aTimestep, decelMag);
                    vel.normalize();
                    vel.multiply(speed);

                    if (currentStateTime >= spinPrepTime * 2)
                    {
                        SetState(STATE_OCTO_SPIN);
                    }
                    else if (currentStateTime >= spinPrepTime)
                    {
                        // Already hidden fish are left alone, so the SetState switch to DARK is
                        // not undone.
                        if (fishAnim != null && fishAnim.AnimIndex() != ANIMS_FISH_GOING_IN && fishAnim.AnimIndex() != ANIMS_FISH_DARK)
                        {
                            SetFishAnims(ANIMS_FISH_GOING_IN);
                        }
                        sinkingAlpha = 1f - (currentStateTime - spinPrepTime) / spinPrepTime;
                        sunkOfCur.y = Mathf.Lerp(0, sunkOfMax.y, (currentStateTime - spinPrepTime) / spinPrepTime);
                        UpdateSinkingSplash(aTimestep);
                        angle = SPIN_ANG_DEFAULT;
                        skullAngle = SPIN_ANG_DEFAULT;
                        UpdateArmSpin();
                    }
                    else
                    {
                        UpdateTargetSpinPrep(currentState / spinPrepTime);
                        UpdateArmSpin();
                    }

                    if (bombShoveTimer.isReady())
                    {
                        ShoveBombs();
                    }

                    WatchBounds();

                    // The shove timer is advanced twice per frame in this state.
                    bombShoveTimer.update(aTimestep);
                    bombShoveTimer.update(aTimestep);
                    break;
                case STATE_OCTO_SPIN:
                    speed = MathHelp.Decel(speed, aTimestep, decelMag);
                    vel.normalize();
                    vel.multiply(speed);
                    spinAngle += (aTimestep * spinSpeed);
                    // At most one turn is counted per frame, which holds while spinSpeed times the
                    // timestep stays under 360.
                    if (spinAngle >= 360)
                    {
                        spinAngle -= 360;
                        ++spinCount;
                    }
                    // A hurt player ends the spin at once, otherwise it ends after spinCountMax
                    // turns.
                    if (playerWasDamaged > 0)
                    {
                        SetState(STATE_OCTO_SPIN_END);
                    }
                    else
                    {
                        if (spinCount >= spinCountMax)
                        {
                            SetState(STATE_OCTO_SPIN_END);
                        }
                    }
                    UpdateSubmergedSplash(aTimestep);
                    WatchBounds();
                    UpdateArmSpin();
                    break;
                case STATE_OCTO_SPIN_END:
                    speed = MathHelp.Decel(speed, aTimestep, decelMag);
                    vel.normalize();
                    vel.multiply(speed);
                    // Eases spinAngle back toward 0 by 5% per frame while the body rises.
                    spinAngle = MathHelp.Lerp(spinAngle, 0, .05f);
                    if (currentStateTime >= spinPrepTime)
                    {
                        spinAngle = 0;
                        sinkingAlpha = 1f;
                        sunkOfCur.set(0f);
                        SetState(STATE_IDLE);
                        // basePos is set to each arm's current position so the arms resume from
                        // where the spin left them.
                        for (int i = 0; i < armPos.Length; ++i)
                        {
                            if (i < lastArmsOffset && firstStageArms[i] != null)
                            {
                                firstStageArms[i].SetState(STATE_IDLE);
                                firstStageArms[i].spinWait = false;
                                firstStageArms[i].basePos.set(firstStageArms[i].pos);
                            }
                            if (i >= lastArmsOffset && attackStage >= 3 && lastStageArms[i - lastArmsOffset] != null)
                            {
                                lastStageArms[i - lastArmsOffset].SetState(STATE_IDLE);
                                lastStageArms[i - lastArmsOffset].spinWait = false;
                                lastStageArms[i - lastArmsOffset].basePos.set(lastStageArms[i - lastArmsOffset].pos);
                            }
                        }
                    }
                    else
                    {
                        // Fades back in and rises over spinPrepTime, the reverse of the sinking
                        // phase of prep.
                        sinkingAlpha = currentStateTime / spinPrepTime;
                        sunkOfCur.y = Mathf.Lerp(sunkOfMax.y, 0, currentStateTime / spinPrepTime);
                        UpdateSinkingSplash(aTimestep);
                    }

                    if (bombShoveTimer.isReady())
                    {
                        ShoveBombs();
                    }

                    WatchBounds();

                    bombShoveTimer.update(aTimestep);
                    bombShoveTimer.update(aTimestep);
                    UpdateArmSpinOutwards();
                    break;
                case STATE_OCTO_DAMAGE_HIT:
                    UpdateSplashTimer(aTimestep);
                    UpdateArmSpinOutwards();
                    // After the 2000 cooldown the hit is settled: the last point starts dying, a
                    // hit that leaves subHealth above zero returns to idle, and the third hit of a
                    // stage starts the camera sequence that ends in NextStage.
                    if (hitCooldown.isReady())
                    {
                        if (health == 1)
                        {
                            SetState(STATE_DYING);
                        }
                        else if (subHealth > 1)
                        {
                            --subHealth;
                            --health;
                            SetState(STATE_IDLE);
                        }
                        else
                        {
                            // The player is held while the camera moves to the boss.
                            MidGame.CurrentPlayer().StartCameraWait();
                            cameraStartPos.set(MidGame.CurrentPlayer().pos);
                            SetState(STATE_CAMERA_START);
                        }
                    }
                    break;
                case STATE_CAMERA_START:
                    UpdateArmSpinOutwards();
                    UpdateTargetSpinPrep(currentState / cameraStartPauseTime);
                    MidGame.mouseDrawCursorReset = false;
                    // Over 1500 the camera moves from the player to 200 below the boss centre.
                    float percDone = currentStateTime / cameraStartPauseTime;
                    cameraPos.x = MathHelp.Lerp(cameraStartPos.x, pos.x, percDone);
                    cameraPos.y = MathHelp.Lerp(cameraStartPos.y, pos.y + cameraYOfs, percDone);
                    PigGameBase.camera2D.FollowPos(cameraPos,
                        MidGame.CurrentLevel().levelExtentsMin,
                        MidGame.CurrentLevel().levelExtentsMax);
                    if (currentStateTime > cameraStartPauseTime)
                    {
                        NextStage();
                        SetState(STATE_ATTACK_STAGE_CHANGE_PRE);
                        if (attackStage == STAGE_THREE)
                        {
                            SetFishAnims(ANIMS_FISH_ANGRY);
                        }
                    }
                    break;
                // Stage two: the camera zooms to 1.25, at 200 the fish hides (with lastFishState
                // cleared, so UpdateFish shows the eyes next), and at 1200 the stage change
                // starts. Stage three waits 1000 and restarts the gun intro.
                case STATE_ATTACK_STAGE_CHANGE_PRE:
                    UpdateArmSpinOutwards();
                    if (attackStage == STAGE_TWO)
                    {
                        PigGameBase.camera2D.ZoomTargetThisFrame(closeCameraZoom);
                        if (oldTime < bandanaPreTime && currentStateTime >= bandanaPreTime && attackStage == STAGE_TWO)
                        {
                            SetFishAnims(ANIMS_FISH_DARK);
                            lastFishState = -1;
                        }
                        if (currentStateTime >= bandanaMoveTime + bandanaPreTime)
                        {
                            SetState(STATE_ATTACK_STAGE_CHANGE);
                        }
                    }
                    else
                    {
                        if (currentStateTime > 1000f)
                        {
                            SetState(STATE_ATTACK_STAGE_CHANGE);
                            SetGunIntroSubState(0);
                        }
                    }
                    break;
                // Stage two keeps zooming until 2000 and ends once past 3000 with the fish idle.
                // The fish reaches idle through DARK (1500), EYES (1850), COMING_OUT, then ANGRY
                // (2000). Stage three starts the gun intro and ends once it reaches DONE.
                case STATE_ATTACK_STAGE_CHANGE:
                    if (attackStage == STAGE_TWO)
                    {
                        if (currentStateTime < attackStageTime3 - 1000)
                        {
                            PigGameBase.camera2D.ZoomTargetThisFrame(closeCameraZoom);
                        }
                        if (currentStateTime > attackStageTime2 && fishAnim != null && fishAnim.AnimIndex() == ANIMS_FISH_IDLE)
                        {
                            SetState(STATE_CAMERA_END);
                        }
                    }
                    else // first time
                    {
                        // The fish goes in, and UpdateFish carries it through DARK and COMING_OUT
                        // to IDLE with FISH_HOLD set. After fishGunIntroTime it throws, and after
                        // fishGunThrowTime the gun attaches.
                        switch (gunIntroSubStage)
                        {
                            case GUN_INTRO_NONE:
                                SetGunIntroSubState(GUN_INTRO_FISH_GET);
                                SetFishAnims(ANIMS_FISH_GOING_IN);
                                break;
                        }
                        if (gunIntroSubStage == GUN_INTRO_DONE)
                        {
                            SetState(STATE_CAMERA_END);
                        }
                    }
                    break;
                case STATE_CAMERA_END:
                    MidGame.mouseDrawCursorReset = false;
                    if (currentStateTime > cameraEndPauseTime)
                    {
                        // The player gets control back with 1000 of invincibility.
                        MidGame.CurrentPlayer().EndCameraWait();
                        MidGame.staticMidGame.SetPlayerInvincibility(1000);
                        SetState(STATE_IDLE);
                    }
                    break;
                // Every 250 it switches between an explosion within 128 of the centre and
                // exploding one remaining arm, first-stage arms first. When no arm is left, the
                // next such tick adds the final explosion, shakes the camera and deletes the boss.
                case STATE_DYING:
                    if (fishAnim.AnimIndex() != ANIMS_FISH_ANGRY)
                    {
                        SetFishAnims(ANIMS_FISH_ANGRY);
                    }
                    MidGame.staticMidGame.SetPlayerInvincibility(700);
                    dyingTimer.update(aTimestep);
                    if (dyingTimer.isReady())
                    {
                        dyingTimer.reset();
                        dyingBombCenter = !dyingBombCenter;
                        if (dyingBombCenter)
                        {
                            MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 128);
                            PigGameObj.scrapVec1.add(pos);
                            ExplosionBig.LaunchObj(this, PigGameObj.scrapVec1);
                        }
                        else
                        {
                            bool wallDestroyed = false;
                            for (int i = 0; i < firstStageArms.Length; ++i)
                            {
                                if (firstStageArms[i] != null && !firstStageArms[i].Deleted())
                                {
                                    firstStageArms[i].ExplodeMe();
                                    wallDestroyed = true;
                                    break;
                                }
                            }
                            if (wallDestroyed)
                            {
                                // This break leaves the switch, so only one arm explodes per tick
                                // and the speed clamp below still runs.
                                break;
                            }
                            for (int i = 0; i < lastStageArms.Length; ++i)
                            {
                                if (lastStageArms[i] != null && !lastStageArms[i].Deleted())
                                {
                                    lastStageArms[i].ExplodeMe();
                                    wallDestroyed = true;
                                    break;
                                }
                            }
                            if (wallDestroyed)
                            {
                                break;
                            }
                            ExplosionBig.LaunchObj(this, pos);
                            PigGameBase.camera2D.CameraShake(250, 20);
                            PigGameObj.PlaySoundRand(MidGame.BIG_EXPLODE_SOUND1, 2);
                            SetDeleted();
                        }
                    }
                    break;
            }
            // Speed is capped at suckInSpeedMax after every state.
            if (speed > suckInSpeedMax) // Resistance
            {
                speed = suckInSpeedMax;
                vel.normalize();
                vel.multiply(speed);
            }
        }
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        // Counts down every call; only values above zero are tested.
        --playerWasDamaged;
    }

    /// <summary>
    /// Three pale yellow flashes within 50 of startPos, used where the body grinds against a wall.
    /// </summary>
    void FlashEffects(Vec2 startPos)
    {
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(startPos);
        FxInfoPack.staticPack.spawnRangeX = 50;
        FxInfoPack.staticPack.spawnRangeY = 50;
        FxInfoPack.staticPack.newIdleAnimIndex = 0;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.newRed = 1f;
        FxInfoPack.staticPack.newGreen = 1f;
        FxInfoPack.staticPack.newBlue = .5f;
        FxInfoPack.staticPack.newAlpha = .7f;
        FxInfoPack.staticPack.startScale = 2;
        FxInfoPack.staticPack.endScale = 3;
        FlashObj.LaunchGroupSpread(3);
    }

    /// <summary>
    /// Turns the aim by 90° and launches sparks within 60° of that direction: none at the lowest
    /// particle option, 2 at the middle one and 6 above it.
    /// </summary>
    public override void SparksShower(Vec2 aimVec, Vec2 startPos)
    {
        sparkVec.set(aimVec);
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
        {
            MathHelp.RotateVector(sparkVec, 3.14159274f / 2);
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(startPos);
            FxInfoPack.staticPack.speedAdd = .8f;
            FxInfoPack.staticPack.speedMin = .05f;
            FxInfoPack.staticPack.launchAngleRange = 60f;
            FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(sparkVec));
            FxInfoPack.staticPack.launchAngleIsVel = true;
            FxInfoPack.staticPack.newIdleAnimIndex = FxLongSparks.ANIMS_SPARK_IDLE;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = true;
            FxInfoPack.staticPack.startScale = scale.x;
            FxInfoPack.staticPack.spinSpeedAdd = 0;
            FxInfoPack.staticPack.spinSpeedMin = 0;
            FxInfoPack.staticPack.endScale = scale.x;
            FxInfoPack.staticPack.lifetime = 1000;
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
            {
                FxLongSparks.LaunchGroupSpread(6);
            }
            else
            {
                FxLongSparks.LaunchGroupSpread(2);
            }
        }
    }

    /// <summary>
    /// The offset is scaled, rotated by the current angle field and added to pos, while artAngle
    /// only rotates the sprite. A non-zero shake amplitude replaces scale with a sine pulse around
    /// defaultScale: amplitudes -.1 and .1 give x and y swinging in opposite phase between 2.9 and
    /// 3.1. flipY -1 mirrors the sprite vertically for the other half of a symmetric part.
    /// </summary>
    void DrawAttach(Vec2 attachOfs, float attachScale, SpriteAnim drawSprite, float flipY,
        float scaleShakeOfsX, float scaleShakeOfsY, float animTime, float animSpeed, Vec2 useOrigin, float artAngle)
    {
        // attachOfs may be scrapDrawVec1 itself, as DrawGun passes it, so it is read here before
        // the vector is reused.
        PigGameObj.scrapDrawVec1.set(attachOfs.x, attachOfs.y);
        PigGameObj.scrapDrawVec1.multiply(scale);
        float adjAngle = angle;
        MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(adjAngle));
        PigGameObj.scrapDrawVec1.add(pos);
        if (scaleShakeOfsX != 0 || scaleShakeOfsY != 0)
        {
            float animSizeX = scaleShakeOfsX * Mathf.Sin(animTime * animSpeed) + defaultScale;

            float animSizeY = scaleShakeOfsY * Mathf.Sin(animTime * animSpeed) + defaultScale;

            PigGameObj.scrapDrawVec2.set(animSizeX, animSizeY);
        }
        else
        {
            PigGameObj.scrapDrawVec2.set(scale);
        }
        PigGameObj.scrapDrawVec2.y *= flipY;
        PigGameObj.scrapDrawVec2.multiply(attachScale);
        drawSprite.Draw(PigGameObj.scrapDrawVec1, artAngle, useOrigin, PigGameObj.scrapDrawVec2, color, 0);
    }

    /// <summary>
    /// Positions use angle, which Draw has already turned by spinAngle, while the sprites turn with
    /// skullAngle plus spinAngle. Each arm pulses by .2 around defaultScale, with a phase shifted
    /// .1 per index and y a further 3 behind. Shadows are drawn black at octoShadowAlpha, moved by
    /// shadowOfsHigh.
    /// </summary>
    void DrawUnderArmObjs(bool shadows)
    {
        for (int i = 0; i < underArmObjs.Length; ++i)
        {
            PigGameObj.scrapDrawVec1.set(underArmOffsetDist[i] * armExtendMod, 0);
            PigGameObj.scrapDrawVec1.multiply(scale);
            float adjAngle = angle + underArmOffsetAngle[i];
            float animAngle = (skullAngle + spinAngle) + underArmOffsetAngle[i];
            MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(adjAngle));
            PigGameObj.scrapDrawVec1.add(pos);

            float animSizeX = .2f * Mathf.Sin(underArmAnimTime * underArmAnimSpeed + .1f * i + armOfsTime) + defaultScale;

            float animSizeY = .2f * Mathf.Sin(underArmAnimTime * underArmAnimSpeed + .1f * i + 3 + armOfsTime) + defaultScale;

            PigGameObj.scrapDrawVec2.set(animSizeX, animSizeY);
            if (shadows)
            {
                PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfsHigh);
                underArmObjs[i].Draw(PigGameObj.scrapDrawVec1, animAngle, origin, PigGameObj.scrapDrawVec2, 0, 0, 0, octoShadowAlpha, 0);
            }
            else
            {
                underArmObjs[i].Draw(PigGameObj.scrapDrawVec1, animAngle, origin, PigGameObj.scrapDrawVec2, color, 0);
            }
        }
    }

    /// <summary>
    /// Lumps pulse like the under arms with a phase step of .15 per index. Their shadows use the
    /// higher shadowOfsExtraHigh offset.
    /// </summary>
    void DrawExtraHeadObjs(bool shadows)
    {
        for (int i = 0; i < extraHeadObjs.Length; ++i)
        {
            PigGameObj.scrapDrawVec1.set(extraHeadOffsetDist[i], 0);
            PigGameObj.scrapDrawVec1.multiply(scale);
            float adjAngle = angle + extraHeadOffsetAngle[i];
            MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(adjAngle));
            PigGameObj.scrapDrawVec1.add(pos);

            float animSizeX = .2f * Mathf.Sin(extraHeadAnimTime * extraHeadAnimSpeed + .15f * i) + defaultScale;

            float animSizeY = .2f * Mathf.Sin(extraHeadAnimTime * extraHeadAnimSpeed + .15f * i + 3) + defaultScale;

            PigGameObj.scrapDrawVec2.set(animSizeX, animSizeY);
            if (shadows)
            {
                PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfsExtraHigh);
                extraHeadObjs[i].Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, 0, 0, 0, octoShadowAlpha, 0);
            }
            else
            {
                extraHeadObjs[i].Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color, 0);
            }
        }
    }

    /// <summary>
    /// Only from stage three with a gun animation. angle is turned by fishOffsetAngle for the draw
    /// and restored after it. Holding, the gun sits at the fish; thrown, it moves from fishOffset
    /// to gunOffset with the fly offset added; otherwise it sits at gunOffset.
    /// </summary>
    void DrawGun()
    {
        if (attackStage >= STAGE_THREE)
        {
            if (gunAnim != null)
            {
                float holdAngle = angle;
                angle += fishOffsetAngle;
                switch (gunIntroSubStage)
                {
                    case GUN_INTRO_FISH_HOLD:
                        DrawAttach(fishOffset, 1f, gunAnim, 1f, -headAnimScale, headAnimScale,
                            extraHeadAnimTime, extraHeadAnimSpeed, origin, angle);
                        break;
                    case GUN_INTRO_FISH_THROW:
                        // fishStateTime was restarted when the hold animation and the throw began
                        // together, so this runs from 0 to 1 over the throw. At .5 the gun is
                        // halfway and turned an extra 180°.
                        float fishPerc = fishStateTime / fishGunThrowTime;
                        PigGameObj.scrapDrawVec1.set(fishOffset);
                        PigGameObj.scrapDrawVec1.lerp(gunOffset, fishPerc);
                        PigGameObj.scrapDrawVec1.y += gunOffsetFlyY;
                        float extraAngle = 360 * (1f - fishPerc);
                        DrawAttach(PigGameObj.scrapDrawVec1, 1f, gunAnim, 1f, -headAnimScale, headAnimScale,
                                extraHeadAnimTime, extraHeadAnimSpeed, origin, angle + extraAngle);
                        break;
                    default:
                        DrawAttach(gunOffset, 1f, gunAnim, 1f, -headAnimScale, headAnimScale,
                          extraHeadAnimTime, extraHeadAnimSpeed, origin, angle);
                        break;
                }
                angle = holdAngle;
            }
        }
    }

    /// <summary>
    /// drawComplete prevents a second draw of the same frame. Shadows are drawn first at the real
    /// position; then the sink offset and alpha, the shake offset and the red tint are applied to
    /// the parts drawn after them, and pos, angle and alpha are restored at the end.
    /// </summary>
    public override void Draw()
    {
        if (!drawComplete)
        {
            float holdAngle = angle;
            angle += spinAngle;
            DrawUnderArmObjs(true);
            DrawExtraHeadObjs(true);
            // oldPos holds pos here so the sink and shake offsets added below can be undone.
            oldPos.set(pos);
            float greenHold = Green();
            float blueHold = Blue();
            float alphaHold = Alpha();
            if (currentState == STATE_OCTO_SPIN_PREP || currentState == STATE_OCTO_SPIN || currentState == STATE_OCTO_SPIN_END)
            {
                pos.add(sunkOfCur);
                Alpha(sinkingAlpha);
            }
            DrawUnderArmObjs(false);
            DrawExtraHeadObjs(false);
            DrawAttach(headOfs, 1f, headAnim, 1f, headAnimScale, headAnimScale,
                extraHeadAnimTime, extraHeadAnimSpeed, origin, angle);

            // Jaw, skull, bandana, fish and gun turn with the skull facing and are the only parts
            // that shake.
            angle = skullAngle + spinAngle;
            if (shakeSize > 0)
            {
                pos.add(shakePos);
            }
            if (!hitCooldown.isReady() && canDrawRed)
            {
                Green(redColor);
                Blue(redColor);
            }
            // The jaw is hidden during the spin. Each jaw and skull is drawn twice, the second
            // time mirrored with flipY -1.
            if (currentState != STATE_OCTO_SPIN)
            {
                DrawAttach(jawOffset, 1f, jawAnim, 1f, headAnimScale, headAnimScale,
                   extraHeadAnimTime, extraHeadAnimSpeed, skullOrigin, angle);

                DrawAttach(jawOffset, 1f, jawAnim, -1f, headAnimScale, headAnimScale,
                   extraHeadAnimTime, extraHeadAnimSpeed, skullOrigin, angle);
            }

            DrawAttach(skullOffset, 1f, skullAnim, 1f, headAnimScale, headAnimScale,
                extraHeadAnimTime, extraHeadAnimSpeed, skullOrigin, angle);

            DrawAttach(skullOffset, 1f, skullAnim, -1f, headAnimScale, headAnimScale,
                extraHeadAnimTime, extraHeadAnimSpeed, skullOrigin, angle);
            // Green and blue are restored before the bandana, so only the jaw and skull show the
            // red tint.
            Green(greenHold);
            Blue(blueHold);
            DrawAttach(bandanaOffset, 1f, bandanaAnim, 1f, headAnimScale, headAnimScale,
                extraHeadAnimTime, extraHeadAnimSpeed, origin, angle);
            if (attackStage >= STAGE_TWO && fishAnim != null)
            {
                float holdAngle2 = angle;
                angle += fishOffsetAngle;
                DrawAttach(fishOffset, 1f, fishAnim, 1f, -headAnimScale, headAnimScale,
                   extraHeadAnimTime, extraHeadAnimSpeed, origin, angle);
                angle = holdAngle2;
            }

            DrawGun();
            Alpha(alphaHold);
            pos.set(oldPos);
            angle = holdAngle;
            drawComplete = true;
        }
    }

    void UpdateEyeTorch()
    {
        float holdAngle = angle;
        PigGameObj.scrapVec1.set(torchOffset);
        PigGameObj.scrapVec1.multiply(scale);
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(holdAngle));
        PigGameObj.scrapVec1.add(pos);
    }

    /// <summary>
    /// Runs from stage three with a gun animation. Idle: the timer is held at zero in the spin,
    /// hit, dying and camera states; after the intro it starts a shot once gunStateTime passes
    /// 3000; during the throw it moves the gun along its arc. When the pre-shot animation ends it
    /// fires a spike ball at the nearest player and returns to idle once the shot animation ends.
    /// </summary>
    void UpdateGun(FrameTime frameTime)
    {
        float aTimestep = frameTime.GetStep();
        if (attackStage >= STAGE_THREE)
        {
            gunStateTime += aTimestep;
            if (gunAnim != null)
            {
                gunAnim.Update(frameTime);
                switch (gunAnim.AnimIndex())
                {
                    case ANIMS_GUN_IDLE:
                    case ANIMS_GUN_IDLE_HEAD:
                        if (currentState == STATE_OCTO_SPIN ||
                            currentState == STATE_OCTO_SPIN_PREP ||
                            currentState == STATE_OCTO_SPIN_END ||
                            currentState == STATE_OCTO_DAMAGE_HIT ||
                            currentState == STATE_DYING ||
                            currentState == STATE_DELETED ||
                            currentState == STATE_CAMERA_START ||
                            currentState == STATE_CAMERA_END
                            )
                        {
                            gunStateTime = 0;
                        }
                        else
                        {
                            if (gunIntroSubStage == GUN_INTRO_DONE)
                            {
                                if (gunStateTime > gunShootTime)
                                {
                                    SetGunAnims(ANIMS_GUN_SHOOT_PRE);
                                }
                            }
                            else if (gunIntroSubStage == GUN_INTRO_FISH_THROW)
                            {
                                gunFlySpeed += aTimestep * gunFlyYAcc;
                                gunOffsetFlyY += aTimestep * gunFlySpeed;
                            }
                        }
                        break;
                    case ANIMS_GUN_SHOOT_PRE:
                        if (gunAnim.AnimDone())
                        {
                            PigGameObj.scrapDrawVec1.set(1f, 0f);
                            // The muzzle and direction use the same -90° turn as DrawGun, so the
                            // ball leaves from where the gun is drawn.
                            MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(angle + fishOffsetAngle));
                            PigGameObj.scrapDrawVec2.set(gunOffset);
                            PigGameObj.scrapDrawVec2.multiply(scale);
                            MathHelp.RotateVector(PigGameObj.scrapDrawVec2, MathHelp.toRadians(angle + fishOffsetAngle));
                            PigGameObj.scrapDrawVec2.add(pos);

                            SpikeBall spikeBall = SpikeBall.LaunchObj(PigGameObj.scrapDrawVec2.x, PigGameObj.scrapDrawVec2.y, 0f,
                                PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, true, 8, this);
                            PigGameObj.scrapDrawVec3.set(MidGame.ClosestCurrentPlayer(pos).getTargetingPos());
                            spikeBall.LaunchByPillbug(PigGameObj.scrapDrawVec3);
                            PigGameObj.PlaySound(MidGame.CANNON_SHOOT_SOUND);

                            FxInfoPack.staticPack.Clear();
                            FxInfoPack.staticPack.startPos.set(PigGameObj.scrapDrawVec2);
                            FxInfoPack.staticPack.velLaunchAngle = angle;
                            FxInfoPack.staticPack.decelSpeed = .0005f;
                            FxInfoPack.staticPack.spawnRangeX = 16;
                            FxInfoPack.staticPack.spawnRangeY = 16;
                            FxInfoPack.staticPack.speedAdd = 1;
                            FxInfoPack.staticPack.speedMin = .1f;
                            FxInfoPack.staticPack.launchAngleRange = 10f;
                            FxInfoPack.staticPack.launchAngleIsVel = true;
                            FxInfoPack.staticPack.newIdleAnimIndex = 16;
                            // Two bursts of debris, light grey then dark grey, each 8 chunks above
                            // the middle particle option and 3 otherwise.
                            float red = .9f;
                            FxInfoPack.staticPack.newRed = red;
                            FxInfoPack.staticPack.newGreen = red;
                            FxInfoPack.staticPack.newBlue = red;

                            FxInfoPack.staticPack.spinSpeedAdd = .005f;
                            FxInfoPack.staticPack.spinSpeedMin = .005f;
                            FxInfoPack.staticPack.startScale = 4;
                            FxInfoPack.staticPack.endScale = 4;
                            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
                            {
                                FxChunksGeneralBig.LaunchGroupSpread(8);
                            }
                            else
                            {
                                FxChunksGeneralBig.LaunchGroupSpread(3);
                            }
                            red = .4f;
                            FxInfoPack.staticPack.newRed = red;
                            FxInfoPack.staticPack.newGreen = red;
                            FxInfoPack.staticPack.newBlue = red;
                            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
                            {
                                FxChunksGeneralBig.LaunchGroupSpread(8);
                            }
                            else
                            {
                                FxChunksGeneralBig.LaunchGroupSpread(3);
                            }
                            SetGunAnims(ANIMS_GUN_SHOOT);
                        }
                        break;
                    case ANIMS_GUN_SHOOT: // back to idle
                        if (gunAnim.AnimDone())
                        {
                            SetGunAnims(ANIMS_GUN_IDLE_HEAD);
                        }
                        break;
                }
            }
        }
    }

    void CheckPlayerDamage()
    {
        // Gives a five-frame window in which the spin ends and the fish laughs.
        if (MidGame.AnyPlayerHurt())
        {
            playerWasDamaged = 5;
        }
    }

    /// <summary>
    /// Advances the fish chain from stage two on. Each timed animation switches after its time
    /// limit, and each non-looping one switches when AnimDone reports the end. DARK goes to
    /// COMING_OUT, or to EYES during the stage change. COMING_OUT after EYES gives ANGRY, or
    /// BOMB_IDLE in spin end, and after DARK gives BOMB_IDLE. BOMB_IDLE starts the throw animation
    /// for the current pattern.
    /// </summary>
    void UpdateFish(float timestep)
    {
        CheckPlayerDamage();
        if (attackStage >= STAGE_TWO)
        {
            fishStateTime += timestep;
            if (fishAnim != null)
            {
                switch (fishAnim.AnimIndex())
                {
                    case ANIMS_FISH_DARK:
                        if (fishStateTime >= fishDarkTime)
                        {
                            switch (lastFishState)
                            {
                                case ANIMS_FISH_GOING_IN:
                                    SetFishAnims(ANIMS_FISH_COMING_OUT);
                                    break;
                                default:
                                    if (currentState == STATE_ATTACK_STAGE_CHANGE_PRE || currentState == STATE_ATTACK_STAGE_CHANGE)
                                    {
                                        SetFishAnims(ANIMS_FISH_EYES);
                                    }
                                    else
                                    {
                                        SetFishAnims(ANIMS_FISH_COMING_OUT);
                                    }
                                    break;
                            }
                        }
                        break;
                    case ANIMS_FISH_EYES:
                        if (fishStateTime >= fishBlinkTime)
                        {
                            SetFishAnims(ANIMS_FISH_COMING_OUT);
                        }
                        blinkTimer.update(timestep);
                        if (blinkTimer.isReady())
                        {
                            blinkTimer.reset();
                            PlaySoundVoice(MidGame.FISH_BLINKS_SOUND, 0);
                        }
                        break;
                    case ANIMS_FISH_COMING_OUT:
                        if (fishAnim.AnimDone())
                        {
                            // During the gun intro the fish comes out holding the gun. After this
                            // SetFishAnims call lastFishState is COMING_OUT, so the switch below
                            // makes no further change.
                            if (gunIntroSubStage == GUN_INTRO_FISH_GET)
                            {
                                SetFishAnims(ANIMS_FISH_IDLE);
                                SetGunIntroSubState(GUN_INTRO_FISH_HOLD);
                            }
                            switch (lastFishState)
                            {
                                case ANIMS_FISH_EYES:
                                    if (currentState == STATE_OCTO_SPIN_END)
                                    {
                                        SetFishAnims(ANIMS_FISH_BOMB_IDLE);
                                    }
                                    else
                                    {
                                        SetFishAnims(ANIMS_FISH_ANGRY);
                                    }
                                    break;
                                case ANIMS_FISH_DARK:
                                    SetFishAnims(ANIMS_FISH_BOMB_IDLE);
                                    break;
                            }
                        }
                        break;
                    case ANIMS_FISH_ANGRY:
                        if (fishStateTime >= fishAngryTime)
                        {
                            SetFishAnims(ANIMS_FISH_IDLE);
                        }
                        break;
                    case ANIMS_FISH_LAUGHING:
                        if (fishStateTime >= fishLaughTime)
                        {
                            SetFishAnims(ANIMS_FISH_IDLE);
                        }
                        break;
                    case ANIMS_FISH_IDLE:
                        if (gunIntroSubStage == GUN_INTRO_FISH_HOLD)
                        {
                            if (fishStateTime >= fishGunIntroTime)
                            {
                                SetFishAnims(ANIMS_FISH_MULTI_THROW_HOLD);
                                SetGunIntroSubState(GUN_INTRO_FISH_THROW);
                            }
                        }
                        else
                        {
                            if (fishStateTime >= fishIdleTime)
                            {
                                SetFishAnims(ANIMS_FISH_GOING_IN);
                            }
                        }
                        break;
                    case ANIMS_FISH_BOMB_IDLE:
                        // Throwing waits until the spin cycle is over.
                        if (fishStateTime >= fishBombIdleTime &&
                            currentState != STATE_OCTO_SPIN_PREP &&
                            currentState != STATE_OCTO_SPIN &&
                            currentState != STATE_OCTO_SPIN_END)
                        {
                            switch (fireCounter)
                            {
                                case FIRE_FOLLOW:
                                    SetFishAnims(ANIMS_FISH_SINGLE_THROW);
                                    fishAnim.SetPlaySpeed(playSpeed * 1.6f * 1f);
                                    break;
                                case FIRE_RANDOM:
                                    SetFishAnims(ANIMS_FISH_SINGLE_THROW);
                                    fishAnim.SetPlaySpeed(playSpeed * 1.6f * 1f);
                                    break;
                                case FIRE_SPREAD:
                                    SetFishAnims(ANIMS_FISH_MULTI_THROW);
                                    fishAnim.CurrentFrame(1);
                                    fishAnim.SetPlaySpeed(playSpeed * .42f * 1f);
                                    break;
                            }
                            // fireReady lets FireShotTest throw. readyUp followed by reset(125)
                            // means the first bomb leaves 125 after the throw animation starts.
                            fireReady = true;
                            bombThrowTimer.readyUp();
                            bombThrowTimer.reset(125);
                        }
                        break;
                    case ANIMS_FISH_SINGLE_THROW:
                    case ANIMS_FISH_MULTI_THROW:
                    case ANIMS_FISH_MULTI_THROW_HOLD:
                        if (gunIntroSubStage == GUN_INTRO_FISH_THROW && fishStateTime > fishGunThrowTime)
                        {
                            SetGunIntroSubState(GUN_INTRO_ATTACHING);
                            SetFishAnims(ANIMS_FISH_IDLE);
                        }
                        else
                        {
                            // Once the cap is hit the fish goes idle only on frame 0, so a throw
                            // animation is not cut off partway through.
                            if (AtMaxTest(false))
                            {
                                if (fishAnim.CurrentFrame() == 0)
                                {
                                    SetFishAnims(ANIMS_FISH_IDLE);
                                }
                            }
                        }
                        break;
                    case ANIMS_FISH_DIZZY:
                        if (hitCooldown.isReady())
                        {
                            SetFishAnims(ANIMS_FISH_IDLE);
                        }
                        break;
                    case ANIMS_FISH_GOING_IN:
                        if (fishAnim.AnimDone())
                        {
                            SetFishAnims(ANIMS_FISH_DARK);
                        }
                        break;
                }
                // A hurt player makes the fish laugh, but only from these calmer animations.
                if (playerWasDamaged > 0)
                {
                    int ANIMSTATE = fishAnim.AnimIndex();
                    if (
                        ANIMSTATE == ANIMS_FISH_MULTI_THROW ||
                        ANIMSTATE == ANIMS_FISH_SINGLE_THROW ||
                        ANIMSTATE == ANIMS_FISH_IDLE ||
                        ANIMSTATE == ANIMS_FISH_BOMB_IDLE ||
                        ANIMSTATE == ANIMS_FISH_ANGRY
                    )
                    {
                        SetFishAnims(ANIMS_FISH_LAUGHING);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Empty override; Draw draws the shadows itself through DrawUnderArmObjs(true) and
    /// DrawExtraHeadObjs(true).
    /// </summary>
    public override void DrawShadow()
    {

    }

    static float octoShadowAlpha = .1f;
    /// <summary>
    /// Gun fly acceleration. The throw start speed is derived from it so the arc comes back to zero
    /// after fishGunThrowTime.
    /// </summary>
    static float gunFlyYAcc = .0005f;
    /// <summary>
    /// Degrees added to the facing for the fish and gun, so their offsets and shot directions are
    /// turned a quarter turn.
    /// </summary>
    static float fishOffsetAngle = -90f;
    /// <summary>
    /// Time the gun idles before each shot.
    /// </summary>
    static float gunShootTime = 3000;
    static float closeCameraZoom = 1.25f;

    static float blockBrokeCanSlowTime = 6000;
    static float blockBrokeSlowSpeed = .2f;
    static float blockBrokeDecel = .05f;

    static float newShadowOfs = 16;
    static float acc = .0005f;

    static float playerHitTime = 4000f;

    static float initialWaitTime = 2000f;

    /// <summary>
    /// Stage two's stage change ends after attackStageTime2, and its camera zoom stops 1000 before
    /// attackStageTime3.
    /// </summary>
    static float attackStageTime2 = 3000f;
    static float attackStageTime3 = 3000f;

    /// <summary>
    /// Stage two hides the fish after bandanaPreTime and starts the stage change after
    /// bandanaPreTime plus bandanaMoveTime, 1200 in total.
    /// </summary>
    static float bandanaPreTime = 200f;
    static float bandanaMoveTime = 1000f;

    static float closePlayerDist = 550f;
    /// <summary>
    /// The constructor overwrites this with 380 as soon as any instance exists.
    /// </summary>
    static float START_ARM_DIST = 256f;
    /// <summary>
    /// Inner radius of the arm circle in UpdateArmSpin, and part of the outward radius in
    /// UpdateArmSpinOutwards.
    /// </summary>
    static float MIN_ARM_DIST = 96f;

    /// <summary>
    /// cameraStartPauseTime is the length of the camera move, cameraEndPauseTime the hold before
    /// control returns, and cameraYOfs the offset below the body the camera moves to.
    /// </summary>
    static float cameraStartPauseTime = 1500;
    static float cameraEndPauseTime = 1000;
    static float cameraYOfs = 200;

    /// <summary>
    /// Scale set in Launch and the centre of every sine pulse in the draw helpers.
    /// </summary>
    static float defaultScale = 3f;

    /// <summary>
    /// fishGunThrowTime is the length of the gun throw, and fishGunIntroTime how long the fish
    /// holds the gun before throwing it.
    /// </summary>
    static float fishGunThrowTime = 800f;
    static float fishGunIntroTime = 1000f;

    static int angleOfsFade = 3;
    static float alphaFade = .1f;
    static float alphaFadeStart = .3f;
}
