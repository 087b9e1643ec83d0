using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public sealed class OctopusBossArm : PillBugBase
{
    /// <summary>
    /// Slots in the per-instance anims array: one arm segment sprite, right and left tip sprites,
    /// and right and left blade sprites. ANIMS_MAX sizes that array and the shared-data array.
    /// </summary>
    const int ANIMS_ARM = 0;
    const int ANIMS_TIP_RIGHT = 1;
    const int ANIMS_TIP_LEFT = 2;
    const int ANIMS_BLADE_RIGHT = 3;
    const int ANIMS_BLADE_LEFT = 4;
    
    const int ANIMS_MAX = 5;

    /// <summary>
    /// One sheet shared by every instance; StaticLoad loads it only when it is still null.
    /// </summary>
    static SpriteSheet spriteSheet = null;

    static SpriteAnimShared[] spriteAnimShared = null;
    /// <summary>
    /// These three point into anims. armAnim is fixed, while SetArmAnimState points tipAnim and
    /// bladeAnim at the right or left sprites.
    /// </summary>
    SpriteAnim armAnim = null;
    SpriteAnim tipAnim = null;
    SpriteAnim bladeAnim = null;

    /// <summary>
    /// Arm animation states pick the rotation curve in DrawArm. The two PRE states are the slight
    /// wind-up lean used during STATE_ATTACK_WAIT and STATE_OCTO_SPIN, and they are also the only
    /// states that switch the tip and blade to a side.
    /// </summary>
    const int ARM_ANIM_BIG_WAVE = 0;
    const int ARM_ANIM_SWING_LEFT = 1;
    const int ARM_ANIM_SWING_RIGHT = 2;
    const int ARM_ANIM_WIGGLE = 3;
    
    const int ARM_ANIM_SWING_LEFT_PRE = 4;
    const int ARM_ANIM_SWING_RIGHT_PRE = 5;
    int armAnimState;
    /// <summary>
    /// Time since the last SetArmAnimState; during the held part of a swing, Update subtracts each
    /// step back out so this value stays frozen.
    /// </summary>
    float armAnimStateTime;

    /// <summary>
    /// Number of arm segments drawn. It grows by one per armGrowTimer tick and shrinks by one per
    /// armShrinkTimer tick, and it is 0 after Launch and in STATE_GONE.
    /// </summary>
    int armLength;

    /// <summary>
    /// World distances: wakeupDist lets STATE_GONE start rising, attackCheckDist lets idle start an
    /// attack, and attackHitDist is the x offset from pos where a swing's explosion lands.
    /// </summary>
    static float wakeupDist = 750;
    static float attackCheckDist = 500;
    static float attackHitDist = 250;

    /// <summary>
    /// Steering accelerations added per unit of timestep toward targetPos; spinAcc is used only in
    /// STATE_OCTO_SPIN, so the arm turns harder while spinning.
    /// </summary>
    static float acc = 0.00075f;
    static float spinAcc = 0.004f;
    public float playSpeed = 0.4f;
    float wiggleSpeed = 0.005f;
    /// <summary>
    /// armMax is re-rolled in Launch to 10 through 13 and is the length the arm grows back to
    /// outside spin. spinMax is the length it shrinks to while spinning. armMaxFull is the draw cap
    /// and the reference for the segment scale taper.
    /// </summary>
    int armMax = 10;
    int spinMax = 1;
    int armMaxFull = 14;

    /// <summary>
    /// Phases of one swing. ATTACK_DOWN lasts until DrawArm sees the swing angle stop growing.
    /// ATTACK_DOWN_STUCK holds the pose for swingAttackPause. ATTACK_BACK_UP lasts until the angle
    /// crosses zero, and then the arm returns to idle.
    /// </summary>
    const int ATTACK_DOWN = 0;
    const int ATTACK_DOWN_STUCK = 1;
    const int ATTACK_BACK_UP = 2;

    int swingAttackTurnAround = 0;

    static float playerHitTime = 4000;
    static float initialWaitTime = 2000;

    /// <summary>
    /// DelayTimers are advanced with update(timestep), tested with isReady and restarted with
    /// reset. The swing hold, the swish-sound spacing during spin and the floor splash interval use
    /// these three.
    /// </summary>
    DelayTimer swingAttackPause = new DelayTimer(300);
    DelayTimer swishSoundTimer = new DelayTimer(200);
    DelayTimer splashTimer = new DelayTimer(300);

    /// <summary>
    /// Scratch vector, reused by HitWallBounce for its push-out and by WallTestAll to sum pushed
    /// positions.
    /// </summary>
    Vec2 pushVec = new Vec2();

    /// <summary>
    /// Pool size per list. objList is whichever list was last selected and is left pointing there
    /// between calls.
    /// </summary>
    public const int objMax = 26;
    static OctopusBossArm[] objList;
    static OctopusBossArm[] objListGame;
    static OctopusBossArm[] objListEditor;

    /// <summary>
    /// Normalized pivots handed to the sprite draws: segments pivot near their left end, tips and
    /// blades a quarter of the way in.
    /// </summary>
    private static Vec2 armOrigin = new Vec2(0.1f, 0.5f);
    private static Vec2 bladeOrigin = new Vec2(0.25f, 0.5f);
    /// <summary>
    /// armAnimTime accumulates in BodyAnims and drives the per-segment scale shimmer; armAnimSpeed
    /// is its rate inside the sine.
    /// </summary>
    float armAnimTime;
    float armAnimSpeed = 0.006f;

    /// <summary>
    /// Swing angle from the previous DrawArm call, compared against the current angle to find the
    /// turnaround; SetArmAnimState zeroes it so a new swing does not compare against an old curve.
    /// </summary>
    float armRotAngAddOld = 0;
    static float closePlayerDist = 550;
    /// <summary>
    /// Amplitudes of the bob around basePos that is used while no boss owns the arm.
    /// </summary>
    static float moveAroundOfsX = 15f;
    static float moveAroundOfsY = 8f;
    float armMoveAroundTimeX;
    float armMoveAroundTimeY;
    float moveAroundSpeedX = 0.003f;
    float moveAroundSpeedY = 0.002f;
    static int angleOfsFade = 3;
    static float alphaFade = 0.1f;
    static float alphaFadeStart = 0.3f;
    /// <summary>
    /// Spacing between segment centers before scaling; DrawArm reduces it by 0.5 for each later
    /// segment.
    /// </summary>
    float armOffsetDist = 12f;
    /// <summary>
    /// Per-frame guards: updateComplete stops a second Update in one frame, and drawCompleteOther
    /// stops a second full-arm draw. PostDraw clears both.
    /// </summary>
    bool drawCompleteOther = false;
    bool updateComplete = false;

    /// <summary>
    /// armGrowTimer paces growth, bossHitTimer sets the minimum gap between spin damage hits on
    /// players, diveTimer sets how long the arm stays under after shrinking to zero, and
    /// armShrinkTimer paces shrinking.
    /// </summary>
    DelayTimer armGrowTimer = new DelayTimer(180);
    DelayTimer bossHitTimer = new DelayTimer(500);
    DelayTimer diveTimer = new DelayTimer(1000);
    DelayTimer armShrinkTimer = new DelayTimer(50);

    /// <summary>
    /// ownerBoss is consulted through ArmsCanAttack before each attack. With no owner the arm
    /// attacks on its own.
    /// </summary>
    public OctopusBoss ownerBoss = null;

    /// <summary>
    /// hasOctopus is set only by SetBoss and cleared by Launch. It switches idle movement from
    /// bobbing to steering, allows diving, and makes STATE_GONE wake at once.
    /// </summary>
    public bool hasOctopus = false;

    /// <summary>
    /// Extra reach added to the touch distance in PlayerTestAll and in the stuck-player check in
    /// Update.
    /// </summary>
    float hitbuffer = 32f;
    public int maxDistOut = 960;

    /// <summary>
    /// Spin state IDs are public so code outside this class can put the arm into them; spinWait is
    /// another outside request that idle and attack consume by entering STATE_OCTO_SPIN_PREP.
    /// </summary>
    public const int STATE_OCTO_SPIN_PREP = 313;

    public const int STATE_OCTO_SPIN = 314;
    public const int STATE_OCTO_SPIN_END = 315;
    const int STATE_SPAWNING0 = 440;
    const int STATE_GONE = 441;
    const int STATE_REMOVING = 442;

    /// <summary>
    /// The arm takes the boss arm class for itself, and line tests skip both this class and the
    /// boss class.
    /// </summary>
    const int CLASS_SHELL_TANK_ARM = EditObj.OCTOPUS_BOSS_ARM_CLASS;
    const int CLASS_SHELL_TANK_SHELL = EditObj.OCTOPUS_BOSS_CLASS;

    /// <summary>
    /// True while submerged. Collision is off while it is set, and only ToggleDiving changes it
    /// after Launch.
    /// </summary>
    bool isDiving = false;

    public bool spinWait = false;

    /// <summary>
    /// spinSpeed caps speed in STATE_OCTO_SPIN; decelMag is the rate handed to MathHelp.Decel in
    /// every braking step.
    /// </summary>
    float spinSpeed = 0.7f;
    float decelMag = 0.0005f;

    /// <summary>
    /// sparkRadius is how far toward a bomb the spark burst starts; sparkTimer limits bursts to one
    /// per 60 units of timestep.
    /// </summary>
    float sparkRadius = 32f;
    DelayTimer sparkTimer = new DelayTimer(60);
    /// <summary>
    /// Extra blade rotation in degrees during STATE_OCTO_SPIN. With a speed of 1 it grows by
    /// exactly the timestep each frame, and it is reset in STATE_OCTO_SPIN_PREP.
    /// </summary>
    float attackSpinAngle = 0f;
    float attackSpinAngleSpeed = 1f;
    /// <summary>
    /// basePos is the anchor that bobbing oscillates around and that steering keeps in sync with
    /// pos. targetPos is the steering goal, and SetState snaps pos back to basePos on entering
    /// STATE_OCTO_SPIN.
    /// </summary>
    public Vec2 basePos = new Vec2();
    public Vec2 targetPos = new Vec2();
    /// <summary>
    /// lastArmPos is the last segment drawn; the two work vectors carry the running chain position
    /// through DrawArm.
    /// </summary>
    Vec2 lastArmPos = new Vec2();
    Vec2 armWorkVec1 = new Vec2();
    Vec2 armWorkVec2 = new Vec2();

    /// <summary>
    /// Sets the class and collision shape for a fresh pool instance; sprites are built later in
    /// LoadContent and per-life state in Launch.
    /// </summary>
    public OctopusBossArm()
    {
        classType = CLASS_SHELL_TANK_ARM; // use same signals
        
        damageOnTouch = false;

        // have to alloc world/editor BECAUSE the anims get setup in perm memory
        // so don't we don't want to keep redoing those allocations over and over
        anims = new SpriteAnim[ANIMS_MAX];
        // anims is per instance, but the shared-data array is static, so each constructor call
        // replaces it with a new empty array before LoadContent reads from it.
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

        cellWidth = 32;
        cellHeight = 32;
        // The half extent takes the full 32-pixel cell width, so the hit square is 64 wide and
        // hitWidthSquared becomes 1024.
        hitWidthHalf = cellWidth; // guard block code with this
        hitHeightHalf = hitWidthHalf;
        worldType = 4;
        hitWidthSquared = hitWidthHalf * hitWidthHalf;

        // Damage type carried by the spin hits that PlayerTestAll deals.
        attackDamageType = 4;

        suctionBallMag = 0f;

        flySpeed = 0.05f;

        soundMaxDist = 800;
        soundFullVolume = 400;
    }

    /// <summary>
    /// Every state change restarts the curve at time 0 and forgets the previous angle. Only the two
    /// PRE states pick a side, so the SWING state that follows a PRE state keeps the blade and tip
    /// that the PRE state chose.
    /// </summary>
    void SetArmAnimState(int newState)
    {
        armAnimState = newState;
        armAnimStateTime = 0;
        armRotAngAddOld = 0;
        if (armAnimState == ARM_ANIM_SWING_RIGHT_PRE)
        {
            bladeAnim = anims[ANIMS_BLADE_RIGHT];
            bladeAnim.PlayAnim(1);
            tipAnim = anims[ANIMS_TIP_RIGHT];
            tipAnim.PlayAnim(1);
        }
        else if (armAnimState == ARM_ANIM_SWING_LEFT_PRE)
        {
            bladeAnim = anims[ANIMS_BLADE_LEFT];
            bladeAnim.PlayAnim(1);
            tipAnim = anims[ANIMS_TIP_LEFT];
            tipAnim.PlayAnim(1);
        }

    }
    public override void SetState(int newState)
    {
        // The base call must run first so that currentState already holds newState for the switch.
        base.SetState(newState);
        switch (currentState)
        {
            case STATE_IDLE:
                // no checks for player distance yet
                targetPlayer = MidGame.ClosestCurrentPlayer(pos);
                SetArmAnimState(ARM_ANIM_WIGGLE);
                break;
            case STATE_PLAYER_HIT:
                
                break;
            case STATE_ATTACK_WAIT:
                // Entering the wait runs one touch test right away; if the arm is already diving,
                // it goes straight back to idle instead of winding up.
                PlayerTestAll(MidGame.staticMidGame.playerListAll, MidGame.staticMidGame.playerListAll.Length);
                if(isDiving)
                    SetState(STATE_IDLE);
                break;
            case STATE_GONE:
                // The arm is fully retracted while gone and regrows one segment at a time in
                // STATE_STARTING.
                armLength = 0;
                break;
            case STATE_ATTACK:
                // Each swing starts in the down phase with a fresh hold timer; the swing sound is
                // scaled by camera distance.
                swingAttackTurnAround = ATTACK_DOWN;
                swingAttackPause.reset();
                float fVolume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
                PigGameObj.PlaySound(MidGame.OCTOPUS_ARM_SWING1_SOUND, fVolume);
                break;

            case STATE_OCTO_SPIN_PREP:
                attackSpinAngle = 0;
                break;
            case STATE_OCTO_SPIN:
                swishSoundTimer.reset();
                // Snaps pos back onto the anchor, dropping any bob offset, before spin movement
                // starts.
                pos.set(basePos);
                break;
        }
    }

    /// <summary>
    /// Builds both pools the first time it is called, each instance with its own sprites. Every
    /// call then marks all instances in both pools deleted, which also puts each one in
    /// STATE_REMOVING. objList is left on the editor pool.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteSheet == null)
            spriteSheet = new SpriteSheet("data/levelobjs.png");

        if (objListGame == null)
        {
            objListGame = new OctopusBossArm[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new OctopusBossArm();
                objListGame[i].LoadContent();
            }

            objListEditor = new OctopusBossArm[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new OctopusBossArm();
                objListEditor[i].LoadContent();
            }
        }

        // Both pools are cleared in turn, so the game pool and the editor pool start each load
        // empty.
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
            objList[i].SetDeleted();

        objList = objListEditor;
        for (int i = 0; i < objList.Length; i++)
            objList[i].SetDeleted();

    }

    /// <summary>
    /// Builds the five sprite animations from fixed 32-pixel cells of the shared sheet, for example
    /// the segment at (22×32, 28×32) = (704, 896). cellWidth and cellHeight are changed temporarily
    /// for each sprite, and Launch later sets them to 256.
    /// </summary>
    public override void LoadContent()
    {
        int aWH = 32;
        // arm
        Int32 animIndex = ANIMS_ARM;
        cellWidth = aWH;
        cellHeight = aWH;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],
            animIndex, true, spriteSheet, cellWidth, cellHeight, 0,
            new Point(22 * aWH, 28 * aWH), 1, animTimePerFrame);

        // Until SetArmAnimState picks a side, the right tip and right blade are the active ones.
        armAnim = anims[0];
        armAnim.PlayAnim(1);

        // tip right
        animIndex = ANIMS_TIP_RIGHT;
        cellWidth = aWH * 2;
        cellHeight = aWH;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],
            animIndex, true, spriteSheet, cellWidth, cellHeight, 0,
            new Point(18 * aWH, 28 * aWH), 1, animTimePerFrame);

        tipAnim = anims[1];
        tipAnim.PlayAnim(1);

        // tip left
        animIndex = ANIMS_TIP_LEFT;
        cellWidth = aWH * 2;
        cellHeight = aWH;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],
            animIndex, true, spriteSheet, cellWidth, cellHeight, 0,
            new Point(20 * aWH, 28 * aWH), 1, animTimePerFrame);

        // blade right
        animIndex = ANIMS_BLADE_RIGHT;
        cellWidth = 80;
        cellHeight = aWH;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],
            animIndex, true, spriteSheet, cellWidth, cellHeight, 0,
            new Point(560, 848), 1, animTimePerFrame);

        bladeAnim = anims[animIndex];
        bladeAnim.PlayAnim(1);

        // blade left
        animIndex = ANIMS_BLADE_LEFT;
        cellWidth = 80;
        cellHeight = aWH;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],
            animIndex, true, spriteSheet, cellWidth, cellHeight, 0,
            new Point(560, 816), 1, animTimePerFrame);

        // These pose and position defaults hold only until Launch sets the real spawn position.
        PlayAnim(0, playSpeed);
        pos.x = 600;
        pos.y = 600;
        scale.set(2f);
        origin.set(0.5f);
    }


    /// <summary>
    /// Selects the pool by editor state and takes the first deleted instance that the level accepts
    /// as a pillbug, registers it again as an other-object, and launches it at newSpawnPos. Returns
    /// null if every instance is busy or the level refuses.
    /// </summary>
    public static OctopusBossArm LaunchObj(Vec2 newSpawnPos)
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
            if (objList[i].Deleted() &&
                MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
            {
                MidGame.CurrentLevel().GetNewOtherObj(objList[i]);
                objList[i].Launch(newSpawnPos);
                return objList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Level-file variant: it uses only the game pool, reads the instance's data from the scanner
    /// first, and then launches it at the position that was just read.
    /// </summary>
    public static OctopusBossArm LaunchObj(StringReader scanner, bool verbose)
    {
        objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() &&
                MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
            {
                MidGame.CurrentLevel().GetNewOtherObj(objList[i]);
                objList[i].LoadLevelData(scanner, verbose);
                objList[i].Launch(objList[i].pos);
                return objList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Resets all per-life state so a reused pool instance starts clean.
    /// </summary>
    public void Launch(Vec2 newPos)
    {
        specialAttribute = 20;
        Spawn();
        partType = -1;
        pos.set(newPos);
        angle = 0;
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        stuckInsideSameCount = 0;
        hadPlayerCollision = false;
        spinWait = false;
        isDiving = false;
        ownerBoss = null;
        hasOctopus = false;
        armLength = 0;
        // Next(4) returns 0 to 3, so each arm's full length is 10, 11, 12 or 13 segments, and
        // wiggleSpeed falls between 0.004 and 0.005.
        armMax = 10 + CalnoLioBase.Rand.Next(4);
        wiggleSpeed = 0.004f + ((float)CalnoLioBase.Rand.NextDouble()) * 0.001f;
        CollOn(true);
        vel.set(0);
        // The state is set before the arm animation, so STATE_SPAWNING0 starts with the big-wave
        // curve.
        SetState(STATE_SPAWNING0);
        SetArmAnimState(ARM_ANIM_BIG_WAVE);
        // A randomized first splash interval so that many arms do not splash on the same frame.
        splashTimer.resetRand(1f);
        bossHitTimer.readyUp();
        sparkTimer.readyUp();

        // kh is the restore point that wall collisions snap back to; it starts at the spawn
        // position.
        kh.set(pos);
        lastSpawnPos.set(pos);

        // Random bob phases between 0 and 5000 keep neighbouring arms from bobbing in sync.
        armMoveAroundTimeX = (float)CalnoLioBase.Rand.NextDouble() * 5000;
        armMoveAroundTimeY = (float)CalnoLioBase.Rand.NextDouble() * 5000;

        basePos.set(pos);
        oldVel.set(vel);

        // Applies the bob at time 0 right away, so pos starts offset from basePos by the sine of
        // the random phases.
        UpdateMoveAroundPos(0);


        // Done last so that the shape settings above use the hit size from the constructor.
        cellWidth = 256;
        cellHeight = 256;
    }

    /// <summary>
    /// Attaches the arm to a boss. From then on idle steers toward targetPos instead of bobbing,
    /// diving becomes possible, and the collision groups are set for boss use.
    /// </summary>
    public void SetBoss(OctopusBoss newBoss)
    {
        ownerBoss = newBoss;
        hasOctopus = true;
        collHitFlags = (CollisionInfo.GROUP_1 | CollisionInfo.GROUP_13);
        collFlags = (1 << 7);
    }

    /// <summary>
    /// Builds an animation with row and column limits and copies its shared data back into the
    /// static array, so later instances can reuse it.
    /// </summary>
    void InitAnim(int newAnimIndex, bool newLooping,
        int rowEnd, int columnEnd,
        Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
            newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0,
            rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// Arms can never be eaten.
    /// </summary>
    public override bool EatenByPig(Player newEaterPlayer)
    {
        return false;
    }

    /// <summary>
    /// Reports true for damage carrying flag 32 and false otherwise; the arm changes none of its
    /// own state either way.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo)
    {
        // gets hit and shields it right off?
        if (damageInfo.HasDamage(32))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resolves a wall hit once per frame using the restore point kh. The first overlap that began
    /// inside a wall restores kh and reflects vel, but only while the stuck count is 0 and no
    /// player was touched. A repeated overlap restores both kh and oldVel. A hit from outside
    /// pushes pos back by the gap between the hit point and the shared lineEndPos, then reflects
    /// vel. Any further hit in the same frame just snaps back to kh, and Update clears
    /// hadWallCollision.
    /// </summary>
    public override void HitWallBounce(CollHit collHit)
    {
        if (!hadWallCollision)
        {
            if (collHit.startInside)
            {
                if (stuckInsideSameCount == 0 && !hadPlayerCollision)
                {
                    stuckInsideSameCount++;
                    // only unstick, don bounce when we are stuck inside
                    pos.set(kh);
                    MathHelp.ReflectVector(vel, collHit.normal, vel,
                        collHit.bounceFactor, collHit.friction);
                }
                else
                {
                    pos.set(kh);
                    vel.set(oldVel);
                }
            }
            else
            {
                pushVec.set(collHit.pos);
                pushVec.subtract(PigGameObj.lineEndPos);
                pos.add(pushVec);
                MathHelp.ReflectVector(vel, collHit.normal, vel,
                collHit.bounceFactor, collHit.friction);
            }
        }
        else
        {
            // second collision hit? set back to last position
            pos.set(kh);
        }

        hadWallCollision = true;
    }

    /// <summary>
    /// Keeps arms from stacking. It reacts only to other arms and adds a unit vector pointing away
    /// from the other arm to vel; arms at the same exact spot are skipped because the away
    /// direction would be zero.
    /// </summary>
    public override void OtherPillbugHit(PillBugBase otherPillbug)
    {
        if (otherPillbug.classType == CLASS_SHELL_TANK_ARM)
        {

            PigGameObj.scrapVec1.set(pos);
            PigGameObj.scrapVec1.subtract(otherPillbug.pos);

            if (!PigGameObj.scrapVec1.isZero())
            {
                PigGameObj.scrapVec1.normalize();


                // if we are going against the direction of the other pillbug
                // rotate our direction counter clockwise in perpendicular from
                // other pillbug direction
                PigGameObj.scrapDrawVec1.set(PigGameObj.scrapVec1);
                PigGameObj.scrapDrawVec1.multiply(-1);

                PigGameObj.scrapDrawVec2.set(vel);
                PigGameObj.scrapDrawVec2.normalize();

                float dot = PigGameObj.scrapDrawVec1.dot(PigGameObj.scrapDrawVec2);

                // A dot product of 0.7 or more means vel points within about 45 degrees of the
                // other arm. That case gets an extra sideways push, rotated a quarter turn from
                // the difference between the two unit vectors, so the arms slide past each other
                // instead of meeting head on.
                if (dot >= 0.7f)
                {
                    PigGameObj.scrapDrawVec1.subtract(PigGameObj.scrapDrawVec2);
                    PigGameObj.scrapDrawVec1.normalize();
                    MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.PI_OVER_2);
                    // CCW
                    vel.add(PigGameObj.scrapDrawVec1);
                }

                vel.add(PigGameObj.scrapVec1);

            }
        }
    }

    /// <summary>
    /// A stuck player triggers a dive; returning false reports no hit through this path.
    /// </summary>
    public override bool HitPlayerCheck(Player player)
    {
        if (player.IsStuck() && !isDiving)
        {
            ToggleDiving(true);
        }
        return false;
    }

    /// <summary>
    /// Touch test against every live player. The limit is the sum of both half widths plus
    /// hitbuffer, so two 32-wide halves give 32 + 32 + 32 = 96. No touch is tested while diving.
    /// </summary>
    public override void PlayerTestAll(Player[] playerList, int playerListCurr)
    {
        // if the player is close to this guy, hit them no matter what
        // and if they are within our usual hitbox (only really for swinging attack)

        for (int i = 0; i < playerListCurr; i++)
        {
            Player workingPlayer = playerList[i];
            if (workingPlayer != null && workingPlayer.CollOn() &&
                CanCheckPlayerColl(workingPlayer) &&
                            !workingPlayer.Deleted())
            {
                CollHelp.finalCollHit.Reset();
                normalVec.set(0);

                PigGameObj.scrapVec1.set(pos);
                PigGameObj.scrapVec1.subtract(workingPlayer.pos);
                // extra buffer to damage player
                float hitDistSumWidth = hitWidthHalf + workingPlayer.hitWidthHalf + hitbuffer;
                if (PigGameObj.scrapVec1.length() < hitDistSumWidth && !isDiving)
                {
                    // pos minus player position points from the player to the arm, so the negated,
                    // scaled normal points at the player, with a size between one and two times
                    // wallHitSpeedBounce.
                    normalVec.set(PigGameObj.scrapVec1);
                    normalVec.normalize();
                    normalVec.multiply(-(wallHitSpeedBounce +
                        (float)CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce));

                    // hit player as if the player got hit in the back
                    if (currentState == STATE_OCTO_SPIN)
                    {
                        // Spin hits deal 1 damage no more often than once per bossHitTimer
                        // interval, even when the touch lasts many frames.
                        if (bossHitTimer.isReady())
                        {
                            bossHitTimer.reset();
                            DamageInfo.staticDamage.Clear();
                            DamageInfo.staticDamage.instigator = this;
                            DamageInfo.staticDamage.damager = this;
                            DamageInfo.staticDamage.attackPos.set(pos);
                            DamageInfo.staticDamage.attackDir.set(normalVec);
                            DamageInfo.staticDamage.damageAmount = 1;
                            DamageInfo.staticDamage.damageType = attackDamageType;
                            workingPlayer.DamageHit(DamageInfo.staticDamage);
                        }
                    }
                    // Every touch shoves the player, whatever the state, and a stuck player also
                    // makes the arm dive.
                    PlayerTouchNoDamage(workingPlayer, normalVec);

                    if (workingPlayer.IsStuck())
                    {
                        ToggleDiving(true);
                    }

                }
            }
        }
    }

    /// <summary>
    /// Changes dive state only in idle or the spin states, and only for boss-owned arms; a request
    /// that matches the current state does nothing. Collision goes off for the dive and back on
    /// when the arm surfaces.
    /// </summary>
    public void ToggleDiving(bool setToDive)
    {
        if (currentState == STATE_IDLE || 
            currentState == STATE_OCTO_SPIN_PREP
            || currentState == STATE_OCTO_SPIN
            || currentState == STATE_OCTO_SPIN_END)
        {

            if (hasOctopus)
            {
                if (!isDiving && setToDive)
                {
                    CollOn(false);
                    isDiving = true;
                }
                else if (isDiving && !setToDive)
                {
                    CollOn(true);
                    isDiving = false;
                }
            }
        }
    }

    /// <summary>
    /// Casts a line from the restore point kh to one half width past pos along vel, skipping the
    /// boss and arm classes. Returns true when no wall object lies in the way, and draws the line
    /// for debugging.
    /// </summary>
    bool TestMove()
    {
        PigGameObj.lineStartPos.set(kh);

        PigGameObj.lineEndPos.set(vel);
        PigGameObj.lineEndPos.normalize();
        PigGameObj.lineEndPos.multiply(hitWidthHalf);
        PigGameObj.lineEndPos.add(pos);

        PigGameObj testObj = MidGame.CurrentLevel().LineHitWallObjs6(
            PigGameObj.lineStartPos,
            PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags, CLASS_SHELL_TANK_SHELL,
            CLASS_SHELL_TANK_ARM, -1);

        PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos,
            PigGameObj.lineEndPos, 1, 0.3f, 0.3f);

        if (testObj != null)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Arrival is an axis-aligned box: the arm counts as arrived only when both axis gaps are under
    /// 4 units, so a gap of (3, -3.9) arrives and a gap of (4, 0) does not. On arrival the anchor
    /// snaps exactly onto targetPos.
    /// </summary>
    bool TestTargDist()
    {
        PigGameObj.scrapVec1.set(targetPos);
        PigGameObj.scrapVec1.subtract(pos);
        if (PigGameObj.scrapVec1.x < 4 && PigGameObj.scrapVec1.x > -4 &&
            PigGameObj.scrapVec1.y < 4 && PigGameObj.scrapVec1.y > -4)
        {
            basePos.set(targetPos);
            return true;
        }

        return false;
    }

    public override void SetDeleted()
    {
        base.SetDeleted();
        // STATE_REMOVING has no case in Update, so a deleted arm does nothing until it is launched
        // again.
        SetState(STATE_REMOVING);
    }

    /// <summary>
    /// Always starts the bomb's fuse, but shows sparks at most once per sparkTimer interval.
    /// </summary>
    void BombHit(BombBall workingBomb)
    {
        workingBomb.StartExplodeTimer();
        if (sparkTimer.isReady())
        {


            PigGameObj.scrapVec1.set(pos);
            PigGameObj.scrapVec1.subtract(workingBomb.pos);
            if (!PigGameObj.scrapVec1.isZero())
            {
                PigGameObj.scrapVec1.normalize();
                // scrapVec2 is the unit direction from the bomb to the arm, and the burst starts
                // sparkRadius from pos on the bomb's side.
                PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
                PigGameObj.scrapVec1.multiply(-(sparkRadius));
                PigGameObj.scrapVec1.add(pos);
                BombSparksShower(PigGameObj.scrapVec2, PigGameObj.scrapVec1);

                sparkTimer.reset();
            }
        }
    }

    /// <summary>
    /// Four sparks spread over a 100-degree cone around aimVec, shown only above the SOME particle
    /// setting.
    /// </summary>
    public void BombSparksShower(Vec2 aimVec, Vec2 startPos)
    {
        sparkVec.set(aimVec);
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
        {
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(startPos);
            FxInfoPack.staticPack.speedAdd = 0.03f;
            FxInfoPack.staticPack.speedMin = 0.05f;
            FxInfoPack.staticPack.launchAngleRange = 100;
            FxInfoPack.staticPack.velLaunchAngle =
                (MathHelp.toDegrees(
                MathHelp.VectorToAng(sparkVec)));
            FxInfoPack.staticPack.launchAngleIsVel = true;
            FxInfoPack.staticPack.newIdleAnimIndex = 12;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = false;
            FxInfoPack.staticPack.startScale = scale.x;
            FxInfoPack.staticPack.spinSpeedAdd = 0;
            FxInfoPack.staticPack.spinSpeedMin = 0;
            FxInfoPack.staticPack.endScale = scale.x;
            FxInfoPack.staticPack.lifetime = 600;
            FxChunksGeneral.LaunchGroupSpread(4);
        }
    }

    /// <summary>
    /// Only bomb balls matter, and only during STATE_OCTO_SPIN, when the spinning blade sets them
    /// off.
    /// </summary>
    public override void BallHit(BallObj otherBallObj)
    {
        if (otherBallObj.specialAttribute == BallObj.ATTR_BOMB || otherBallObj.specialAttribute == BallObj.ATTR_BOMB_RESPAWN)
        {
            if(currentState == STATE_OCTO_SPIN)
                BombHit((BombBall)otherBallObj);
        }
    }

    // different from block wall test all because it pushes our octoball around
    public override void WallTestAll(PigGameObj[] wallList, Int32 wallListCurr)
    {
        // Pushes the arm out of overlapping blocks in wall group 1. For each block, the direction
        // away from the block's center is jittered by a random vector of up to 0.2 and scaled to
        // the sum of the half widths, which gives a position just touching that block. The final
        // pos is the average of those positions over all blocks touched.
        CollHelp.finalCollHit.Reset();
        pushVec.set(0);
        normalVec.set(0);
        int pushVecsCurr = 0;
        for (int i = 0; i < wallListCurr; i++)
        {
            // wall is the block that we are possibly colliding with
            PigGameObj w = wallList[i];
            if (w != null && w.CollOn() &&
                (w.collFlags & CollisionInfo.GROUP_1) != 0 &&
                !w.Deleted())
            {
                PigGameObj.scrapVec1.set(pos);
                PigGameObj.scrapVec1.subtract(w.pos);
                // sum of widths to help with collision detection
                float hitDistSumWidth = hitWidthHalf + w.hitWidthHalf;
                // A zero gap is skipped because there is no direction to push in.
                if (PigGameObj.scrapVec1.length() < hitDistSumWidth && !PigGameObj.scrapVec1.isZero())
                {
                    // basic push mag from collision w center block to our center
                    PigGameObj.scrapVec1.normalize();

                    // bounce off pillbug by a random amount
                    // because on wall slide touching blocks cause big motion?
                    MathHelp.RandVector2(PigGameObj.scrapVec2, CalnoLioBase.Rand, 0.2f);
                    PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
                    if (!PigGameObj.scrapVec1.isZero())
                    {
                        PigGameObj.scrapVec1.normalize();
                        PigGameObj.scrapVec1.multiply(hitDistSumWidth);

                        // A block broken by this touch adds no push, and the shared brokeBlock
                        // flag is cleared for the next block.
                        DamageWall(w);
                        if (brokeBlock)
                        {
                            brokeBlock = false;
                        }
                        else
                        {

                            // normal vec in the direction of away from push vecs
                            normalVec.add(PigGameObj.scrapVec1);
                            PigGameObj.scrapVec1.add(w.pos);
                            pushVecsCurr++;
                            pushVec.add(PigGameObj.scrapVec1);
                        }
                    }
                }
            }
        }


        if (pushVecsCurr > 0)
        {
            // Averaging: two touching blocks whose push-out positions are P1 and P2 put the arm at
            // (P1 + P2) / 2, and the averaged normal then gives a bounce of one to two times
            // wallHitSpeedBounce.
            pushVec.multiply(1f / pushVecsCurr);
            normalVec.multiply(1f / pushVecsCurr);
            pos.set(pushVec);
            if (!normalVec.isZero())
            {
                normalVec.normalize();
                normalVec.multiply(wallHitSpeedBounce +
                    (float)CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce);

                vel.add(normalVec);
            }
        }
    }

    /// <summary>
    /// Each time splashTimer fires, two floor decals are placed within 15 units of pos. newOwner is
    /// set to this arm only for the first launch and cleared before the second, so only the first
    /// decal is tied to the arm.
    /// </summary>
    void UpdateSplashTimer(float timestep)
    {
        splashTimer.update(timestep);
        if (splashTimer.isReady())
        {
            splashTimer.reset();

            // creates a blob floating away
            FxInfoPack.staticPack.Clear();
            PigGameObj.scrapDrawVec1.set(pos);

            FxInfoPack.staticPack.startPos.set(PigGameObj.scrapDrawVec1);
            FxInfoPack.staticPack.spawnRangeX = 15;
            FxInfoPack.staticPack.spawnRangeY = 15;
            FxInfoPack.staticPack.fxType = FxInfoPack.FX_TYPE_DECAL_FLOOR;
            FxInfoPack.staticPack.newIdleAnimIndex = 0;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.startScale = 2f + (float)CalnoLioBase.Rand.NextDouble();
            FxInfoPack.staticPack.endScale = 3;
            FxInfoPack.staticPack.newOwner = this;
            FxChunksGeneralHuge.LaunchGroupSpread(1);
            FxInfoPack.staticPack.newOwner = null;
            FxChunksGeneralHuge.LaunchGroupSpread(1);
            
        }
    }

    /// <summary>
    /// Advances only the shimmer clock; Update calls it only outside the editor.
    /// </summary>
    void BodyAnims(float timestep)
    {
        armAnimTime += timestep;
    }

    /// <summary>
    /// Sets the arm length for this frame. While diving, it shrinks one segment per 50 units until
    /// it reaches 0, then waits diveTimer before resurfacing. Otherwise the goal is armMax, or
    /// spinMax in STATE_OCTO_SPIN_PREP and STATE_OCTO_SPIN. For example, entering spin at 12
    /// segments takes 11 shrink steps, or 550 units, to reach 1.
    /// </summary>
    void handleArmLength(float timestep)
    {
        if (isDiving)
        {

            if (armLength > 0)
            {
                armShrinkTimer.update(timestep);
                if (armShrinkTimer.isReady())
                {
                    armShrinkTimer.reset();
                    armLength--;
                    BubbleFlashEffects(pos);
                }

            }
            else
            {
                diveTimer.update(timestep);
                if (diveTimer.isReady())
                {
                    diveTimer.reset();
                    ToggleDiving(false);
                }
            }
        }
        else
        {
            // STATE_OCTO_SPIN_END is not in the spin list, so the arm starts growing back toward
            // armMax there, at one segment per 180 units.
            if (((currentState != STATE_OCTO_SPIN && 
                currentState != STATE_OCTO_SPIN_PREP && 
                armLength < armMax) || 
                ((currentState == STATE_OCTO_SPIN || 
                currentState == STATE_OCTO_SPIN_PREP) && 
                armLength < spinMax)))
            {
                armGrowTimer.update(timestep);
                if (armGrowTimer.isReady())
                {

                    armGrowTimer.reset();
                    armLength++;
                    UpdateSinkingSplash();
                }
            }
            else if(currentState == STATE_OCTO_SPIN_PREP || 
                currentState == STATE_OCTO_SPIN)
            {
                if(armLength > spinMax)
                {
                    armShrinkTimer.update(timestep);
                    if (armShrinkTimer.isReady())
                    {
                        armShrinkTimer.reset();
                        armLength--;
                        BubbleFlashEffects(pos);
                    }
                }
            }
        }
    }

    /// <summary>
    /// For arms without a boss only: eases targetPos 1% per call toward the nearest player and
    /// turns angle to face it. In Update targetPos was just set to the first player's position, so
    /// each frame's ease starts from there.
    /// </summary>
    void UpdateTarget()
    {
        if (!hasOctopus)
        {
            targetPlayer = MidGame.ClosestCurrentPlayer(pos);
            if (targetPlayer != null)
            {
                float targSpeedMag = 0.01f;
                targetPos.set(MathHelp.Lerp(targetPos.x, 
                    targetPlayer.getTargetingPos().x, targSpeedMag),
                    MathHelp.Lerp(targetPos.y, 
                    targetPlayer.getTargetingPos().y, targSpeedMag));

                PigGameObj.scrapVec1.set(targetPos);
                PigGameObj.scrapVec1.subtract(pos);
                if (PigGameObj.scrapVec1 != Vec2.ZERO)
                    angle = MathHelp.toDegrees(MathHelp.VectorToAng(PigGameObj.scrapVec1));
                
            }
        }
    }

    /// <summary>
    /// Bobs pos around basePos by up to 15 units in x and 8 in y. With rates of 0.003 and 0.002,
    /// the two periods are about 2094 and 3142 units of timestep, so the path drifts instead of
    /// repeating quickly. pos is overwritten outright, so any velocity movement is discarded.
    /// </summary>
    void UpdateMoveAroundPos(float timestep)
    {
        armMoveAroundTimeX += timestep;
        armMoveAroundTimeY += timestep;
        float xOfs = (moveAroundOfsX) * UnityEngine.Mathf.Sin(
            armMoveAroundTimeX * moveAroundSpeedX);

        float yOfs = (moveAroundOfsY) * UnityEngine.Mathf.Sin(
            armMoveAroundTimeY * moveAroundSpeedY);


        pos.set(basePos.x + xOfs, basePos.y + yOfs);
    }

    /// <summary>
    /// Movement for STATE_OCTO_SPIN_PREP and STATE_OCTO_SPIN_END. Before arrival it brakes the
    /// inherited currSpeed down toward flySpeed and accelerates toward targetPos. After arrival it
    /// brakes toward zero. It then moves pos by vel times timestep.
    /// </summary>
    void UpdateSpeed(float timestep)
    {
        if (!TestTargDist())
        {
            if(currSpeed > flySpeed)
            {
                currSpeed = MathHelp.Decel(currSpeed, timestep, decelMag);
                vel.normalize();
                vel.multiply(currSpeed);
            }

            PigGameObj.scrapVec1.set(targetPos);
            PigGameObj.scrapVec1.subtract(pos);

            if (!PigGameObj.scrapVec1.isZero())
            {
                PigGameObj.scrapVec1.normalize();
                PigGameObj.scrapVec1.multiply(acc * timestep);
                vel.add(PigGameObj.scrapVec1);

            }
        }
        else
        {
            if(currSpeed > 0)
            {
                currSpeed = MathHelp.Decel(currSpeed, timestep, decelMag);
                vel.normalize();
                vel.multiply(currSpeed);
            }
        }
        pos.add(timestep * vel.x, timestep * vel.y);

        PigGameBase.debugDraw.DrawLine(pos,
            targetPos, 1, 0.3f, 1f);
    }

    /// <summary>
    /// Plays only when the arm is on screen, at full volume.
    /// </summary>
    void PlaySwishSound()
    {
        if(this.OnScreen())
        {
            // manually play sound
            float fVolume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
            long soundId = PigGameObj.PlaySound(
            MidGame.OCTO_BLADE_SWISH_SOUND, 1);
        }        
    }

    /// <summary>
    /// Big explosion, camera shake and sound, then the arm goes back to its pool through
    /// SetDeleted.
    /// </summary>
    public void ExplodeMe()
    {
        ExplosionBig.LaunchObj(this, pos);
        PigGameBase.camera2D.CameraShake(250, 20);
        PigGameObj.PlaySoundRand(MidGame.BIG_EXPLODE_SOUND1, 2, 1f);
        SetDeleted();
    }

    public override void Update(FrameTime frameTime)
    {
        bool storyMovieCanAnimate = MidGame.staticMidGame.StoryMoviePlaying();
        bool canUpdate = storyMovieCanAnimate || MidGame.staticMidGame.LevelGameplayRunning();

        // Runs once per frame, and only while a story movie plays or gameplay is running. The step
        // is scaled by lm.
        if (!updateComplete && canUpdate)
        {
            float timestep = frameTime.GetStep() * lm;
            currentStateTime += timestep;
            // The editor skips the base update, the sprite animation and the shimmer clock, so
            // placed arms stay still.
            if (!PigGameBase.editorActive)
            {
                base.Update(frameTime);

                if (armAnim != null)
                {
                    armAnim.Update(frameTime);
                    tipAnim.Update(frameTime);
                    bladeAnim.Update(frameTime);
                    
                }

                BodyAnims(timestep);
            }

            if (!PigGameBase.editorActive)
            {
                armAnimStateTime += timestep;
                switch(armAnimState)
                {
                    case ARM_ANIM_BIG_WAVE:
                        break;
                    case ARM_ANIM_SWING_RIGHT:
                        // While the swing is held, the step is subtracted back out so the blade
                        // stays at its extreme angle. When swingAttackPause fires, the swing moves
                        // to the back-up phase and the curve resumes.
                        if (swingAttackTurnAround == ATTACK_DOWN_STUCK)
                        {
                            armAnimStateTime -= timestep;
                            swingAttackPause.update(timestep);
                            if (swingAttackPause.isReady())
                            {
                                swingAttackPause.reset();
                                swingAttackTurnAround = ATTACK_BACK_UP;
                            }
                        }
                        break;
                    case ARM_ANIM_SWING_LEFT:
                        if (swingAttackTurnAround == ATTACK_DOWN_STUCK)
                        {
                            armAnimStateTime -= timestep;
                            swingAttackPause.update(timestep);
                            if (swingAttackPause.isReady())
                            {
                                swingAttackPause.reset();
                                swingAttackTurnAround = ATTACK_BACK_UP;
                            }
                        }
                        
                        break;
                    case ARM_ANIM_WIGGLE:
                        break;
                    
                }
            }

            if(canUpdate)
            {
                // reset this position for collision detection
                UpdateSplashTimer(timestep);

                bossHitTimer.update(timestep);
                sparkTimer.update(timestep);

                // The stuck count is cleared only after a frame with no wall hit. The restore
                // point kh and oldVel are refreshed only while not stuck, so they stay outside the
                // wall.
                if (!hadWallCollision)
                {
                    stuckInsideSameCount = 0;
                }
                else
                {
                    hadWallCollision = false;
                }
                hadPlayerCollision = false;

                // if our velocity setting gets confused by stuff pushing us around
                // that shouldn't be blocks, we don't really want to continue
                if (stuckInsideSameCount == 0)
                {
                    kh.set(pos);
                    oldVel.set(vel);
                }

                if (!hasOctopus)
                {
                    // Arms without a boss aim at the first player; boss-owned arms keep whatever
                    // targetPos they were given.
                    targetPos.set(MidGame.staticMidGame.playerList[0].pos);
                }

                // The speed is taken before the state logic; the branches below may brake it, and
                // the caps after the switch use the braked value.
                float speed = vel.length();
                switch (currentState)
                {
                    case STATE_IDLE:

                        // A pending spin request wins over everything else in idle.
                        if (spinWait)
                        {
                            spinWait = false;
                            SetState(STATE_OCTO_SPIN_PREP);
                        }
                        else
                        {
                            if (hasOctopus)
                            {
                                // A boss-owned arm brakes down toward flySpeed and steers toward
                                // targetPos until TestTargDist reports arrival. After arrival pos
                                // is no longer moved, although vel is kept. basePos follows pos so
                                // a later spin starts from here.
                                if (speed > flySpeed)
                                {
                                    speed = MathHelp.Decel(speed, timestep, decelMag);
                                    vel.normalize();
                                    vel.multiply(speed);
                                }

                                if (!TestTargDist()) 
                                {
                                    PigGameObj.scrapVec1.set(targetPos);
                                    PigGameObj.scrapVec1.subtract(pos);

                                    if (!PigGameObj.scrapVec1.isZero())
                                    {
                                        PigGameObj.scrapVec1.normalize();
                                        PigGameObj.scrapVec1.multiply(acc * timestep);
                                        vel.add(PigGameObj.scrapVec1);

                                    }

                                    pos.add(timestep * vel.x, timestep * vel.y);
                                    PigGameBase.debugDraw.DrawLine(pos,
                                        targetPos, 1, 0.3f, 1f);
                                    basePos.set(pos);
                                }
                                handleArmLength(timestep);
                            }
                            else
                            {
                                UpdateMoveAroundPos(timestep);
                            }
                            WatchBounds();
                            UpdateTarget();

                            if (targetPlayer != null)
                            {
                                float distToPlayer = Vec2.distance(targetPlayer.getTargetingPos(), pos);
                                // A stuck player within touch range makes the arm dive even though
                                // no overlap test ran this frame.
                                if (distToPlayer < hitWidthHalf + targetPlayer.hitWidthHalf + hitbuffer && 
                                    targetPlayer.IsStuck() && !isDiving)
                                {
                                    ToggleDiving(true);
                                }

                                // Attacks start only at full length (armLength equal to armMax),
                                // within attackCheckDist, when not diving, and when the boss
                                // allows. The wind-up side follows the player's x relative to the
                                // arm.
                                if (!isDiving && distToPlayer < attackCheckDist && armLength == armMax)
                                {
                                    if (ownerBoss == null || ownerBoss.ArmsCanAttack())
                                    {
                                        SetState(STATE_ATTACK_WAIT); // pause for a little bit

                                        if (targetPlayer.getTargetingPos().x > pos.x)
                                            SetArmAnimState(ARM_ANIM_SWING_RIGHT_PRE);
                                        else
                                            SetArmAnimState(ARM_ANIM_SWING_LEFT_PRE);
                                    }
                                }
                            }
                        }
                        break;
                    case STATE_ATTACK_WAIT:
                        // After 1000 units the swing starts on the side chosen by the wind-up. If
                        // the boss forbids it, the check repeats every frame.
                        if (currentStateTime > 1000)
                        {
                            if (ownerBoss == null || ownerBoss.ArmsCanAttack())
                            {
                                SetState(STATE_ATTACK);
                                if (armAnimState == ARM_ANIM_SWING_RIGHT_PRE)
                                    SetArmAnimState(ARM_ANIM_SWING_RIGHT);
                                else
                                    SetArmAnimState(ARM_ANIM_SWING_LEFT);
                            }
                        }
                        break;
                    case STATE_ATTACK:
                        // A fallback exit after 2000 units; DrawArm usually returns the arm to
                        // idle earlier, when the swing crosses zero on the way back.
                        if (currentStateTime > 2000)
                        {
                            if (spinWait)
                            {
                                spinWait = false;
                                SetState(STATE_OCTO_SPIN_PREP);
                            }
                            else
                            {
                                SetState(STATE_IDLE);
                            }
                        }
                        break;
                    case STATE_GONE:
                        //if appear close by player, then enter idle state
                        float targPlayerDist = 0;
                        if (targetPlayer != null)
                        {
                            targPlayerDist = Vec2.distance(targetPlayer.getTargetingPos(), pos);
                        }
                        if (hasOctopus || targPlayerDist < wakeupDist)
                        {
                            SetState(STATE_STARTING);
                        }

                        if (storyMovieCanAnimate)
                        {
                            SetState(STATE_STARTING);
                        }
                        break;
                    case STATE_STARTING:
                        // grow and shrink?
                        armGrowTimer.update(timestep);
                        if (armGrowTimer.isReady())
                        {
                            armGrowTimer.reset();
                            armLength++;
                            BubbleFlashEffects(pos);
                            if (armLength >= armMax)
                            {
                                SetState(STATE_IDLE);
                            }
                        }
                        break;

                    case STATE_SPAWNING0:
                        // A short delay after Launch before the arm counts as gone and can wake.
                        if (canUpdate && currentStateTime > 50)
                        {
                            SetState(STATE_GONE);
                        }

                        WatchBounds();
                        break;
                    case STATE_PLAYER_HIT:
                        Debug.Log("OctopusBossArm:Update():STATE_PLAYER_HIT: This state shouldn't be called");
                        break;
                    case STATE_OCTO_SPIN_PREP:
                        // Both spin bracket states only travel and adjust length; basePos tracks
                        // pos so STATE_OCTO_SPIN starts where the preparation left off.
                        UpdateSpeed(timestep);
                        handleArmLength(timestep);
                        basePos.set(pos);
                        WatchBounds();
                        break;
                    case STATE_OCTO_SPIN_END:
                        UpdateSpeed(timestep);
                        handleArmLength(timestep);
                        basePos.set(pos);
                        WatchBounds();
                        break;

                    case STATE_OCTO_SPIN:
                        // The wind-up pose is re-chosen whenever the player crosses sides; the
                        // check against the current state keeps the side from restarting every
                        // frame.
                        if (targetPlayer.getTargetingPos().x > pos.x)
                        {
                            if (armAnimState != ARM_ANIM_SWING_RIGHT_PRE)
                                SetArmAnimState(ARM_ANIM_SWING_RIGHT_PRE);
                        }
                        else
                        {
                            if (armAnimState != ARM_ANIM_SWING_LEFT_PRE)
                                SetArmAnimState(ARM_ANIM_SWING_LEFT_PRE);
                        }

                        // spin clockwise
                        attackSpinAngle += timestep * attackSpinAngleSpeed;

                        swishSoundTimer.update(timestep);

                        if (swishSoundTimer.isReady())
                        {
                            swishSoundTimer.reset();
                            PlaySwishSound();
                        }
                        // Same steering as idle but with the stronger spinAcc, braking toward
                        // spinSpeed before arrival and toward zero after.
                        if (!TestTargDist())
                        {
                            if (speed > spinSpeed)
                            {
                                speed = MathHelp.Decel(speed, timestep, decelMag);
                                vel.normalize();
                                vel.multiply(speed);
                            }

                            PigGameObj.scrapVec1.set(targetPos);
                            PigGameObj.scrapVec1.subtract(pos);

                            if (!PigGameObj.scrapVec1.isZero())
                            {
                                PigGameObj.scrapVec1.normalize();
                                PigGameObj.scrapVec1.multiply(spinAcc * timestep);
                                vel.add(PigGameObj.scrapVec1);

                            }
                        }
                        else
                        {
                            if (speed > 0)
                            {
                                speed = MathHelp.Decel(speed, timestep, decelMag);
                                vel.normalize();
                                vel.multiply(speed);
                            }
                        }

                        pos.add(timestep * vel.x, timestep * vel.y);

                        PigGameBase.debugDraw.DrawLine(pos,
                            targetPos, 1, 0.3f, 1f);

                        handleArmLength(timestep);

                        basePos.set(pos);

                        WatchBounds();
                        break;
                }

                // Final speed caps: spinSpeed (0.7) during the spin and suckInSpeedMax otherwise.
                // For example, a speed of 0.9 during the spin leaves vel pointing the same way
                // with length 0.7.
                if (currentState == STATE_OCTO_SPIN)
                {
                    if (speed > spinSpeed)
                    {
                        speed = spinSpeed; // minimus max speed
                        vel.normalize();
                        vel.multiply(speed);
                    }
                }
                else
                {
                    if (speed > suckInSpeedMax)
                    {
                        speed = suckInSpeedMax; // minimus max speed
                        vel.normalize();
                        vel.multiply(speed);
                    }
                }
            }


            // The collision rectangle follows the final pos of this frame.
            collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
            UpdateCollExtents();
            updateComplete = true;

        }
    }

    /// <summary>
    /// Launches one large bubble chunk spread over the hit extents times the scale, 32 × 2 = 64
    /// units each way, above the LEAST particle setting.
    /// </summary>
    void UpdateSinkingSplash()
    {
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
        {
            // creates a blob floating away
            FxInfoPack.staticPack.Clear();

            // want it to start inside the block
            FxInfoPack.staticPack.startPos.set(pos);
            FxInfoPack.staticPack.spawnRangeX = hitWidthHalf * scale.x;
            FxInfoPack.staticPack.spawnRangeY = hitHeightHalf * scale.y;
            FxInfoPack.staticPack.newIdleAnimIndex = 3;
            FxInfoPack.staticPack.lifetime = 3000;
            FxInfoPack.staticPack.startScale = 3;
            FxInfoPack.staticPack.endScale = 3;
            FxChunksGeneralHuge.LaunchGroupSpread(1);

        }
    }

    /// <summary>
    /// Three white flashes within 35 units of startPos, shown only above the SOME particle setting.
    /// </summary>
    void BubbleFlashEffects(Vec2 startPos)
    {
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
        {
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(startPos);
            FxInfoPack.staticPack.spawnRangeX = 35;
            FxInfoPack.staticPack.spawnRangeY = 35;
            FxInfoPack.staticPack.newIdleAnimIndex = FlashObj.ANIMS_FLASH_WHITE;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.newRed = 1f;
            FxInfoPack.staticPack.newGreen = 1f;
            FxInfoPack.staticPack.newBlue = 1f;
            FxInfoPack.staticPack.newAlpha = 1f;
            FxInfoPack.staticPack.startScale = 1f;
            FxInfoPack.staticPack.endScale = 2f;
            FlashObj.LaunchGroupSpread(3);
        }
    }

    /// <summary>
    /// Sprays sparks a quarter turn from aimVec in a 60-degree cone: 6 of them above SOME, or 2 at
    /// the setting just above LEAST.
    /// </summary>
    public override void SparksShower(Vec2 aimVec, Vec2 startPos)
    {
        sparkVec.set(aimVec);
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
        {
            
            MathHelp.RotateVector(sparkVec, MathHelp.PI_OVER_2);

            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(startPos);
            FxInfoPack.staticPack.speedAdd = 0.8f;
            FxInfoPack.staticPack.speedMin = 0.05f;
            FxInfoPack.staticPack.launchAngleRange = 60;
            FxInfoPack.staticPack.velLaunchAngle =
                (MathHelp.toDegrees(
                MathHelp.VectorToAng(sparkVec)));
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
    /// Places a sprite at attachOfs, scaled by the arm scale, rotated by angle and moved to pos.
    /// With shake offsets set, the drawn scale is offset × sin(animTime × animSpeed) + 2 on each
    /// axis; otherwise the arm scale is used. Then the y scale is flipped by flipY and everything
    /// is multiplied by attachScale.
    /// </summary>
    void DrawAttach(Vec2 attachOfs, float attachScale, SpriteAnim drawSprite,
        float flipY, float scaleShakeOfsX, float scaleShakeOfsY,
        float animTime, float animSpeed)
    {
        PigGameObj.scrapDrawVec1.set(attachOfs.x, attachOfs.y);
        PigGameObj.scrapDrawVec1.multiply(scale);
        float curAngle = angle;
        MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(curAngle));
        PigGameObj.scrapDrawVec1.add(pos);

        if (scaleShakeOfsX != 0 || scaleShakeOfsY != 0)
        {
            // only do scale shake when in attack mode?
            float xOfs = (scaleShakeOfsX) * UnityEngine.Mathf.Sin(
                animTime * animSpeed) + 2;

            float yOfs = (scaleShakeOfsY) * UnityEngine.Mathf.Sin(
                animTime * animSpeed) + 2;
            PigGameObj.scrapDrawVec2.set(xOfs, yOfs);
        }
        else
        {
            PigGameObj.scrapDrawVec2.set(scale);
        }

        PigGameObj.scrapDrawVec2.y *= flipY;
        PigGameObj.scrapDrawVec2.multiply(attachScale);
        drawSprite.Draw(PigGameObj.scrapDrawVec1, curAngle, origin,
            PigGameObj.scrapDrawVec2, color);
    }

    /// <summary>
    /// Draws the arm as a chain from pos: each segment is placed one spacing along the running
    /// rotation from the previous one. It also runs the swing's hit logic, because the swing curve
    /// is evaluated here. limitArmCount caps how many segments are drawn, and the tip and blade are
    /// drawn only when it is above 1.
    /// </summary>
    void DrawArm(bool shadows, int limitArmCount)
    {

        float armRotAng = 9f * UnityEngine.Mathf.Sin(
            armAnimTime * 0.0006f);

        switch (armAnimState)
        {
            case ARM_ANIM_BIG_WAVE:
                armRotAng = 4f * UnityEngine.Mathf.Sin(
                        armAnimStateTime * 0.0008f);
                break;
            // The swing follows 10 × sin(t × 0.007) and peaks near t = 224. The first call that
            // sees the angle fall triggers the hit and an explosion attackHitDist to the right.
            // Further calls in the same frame see an equal angle and do not trigger again. On the
            // way back the angle crosses zero near t = 449, and the arm returns to idle from here.
            case ARM_ANIM_SWING_RIGHT:
                armRotAng = 10f * UnityEngine.Mathf.Sin(
                        armAnimStateTime * 0.007f);
                if (armRotAng < armRotAngAddOld && swingAttackTurnAround == ATTACK_DOWN)
                {
                    swingAttackTurnAround = ATTACK_DOWN_STUCK;
                    // start attacking to the right
                    float fVolume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
                    PigGameObj.PlaySoundRand(
                    MidGame.OCTOPUS_SPLASH1_SOUND, 2, fVolume);
                    PigGameObj.scrapDrawVec1.set(pos);
                    PigGameObj.scrapDrawVec1.x += attackHitDist;
                    Explosion.LaunchObj(this, PigGameObj.scrapDrawVec1, 3, 2);
                }
                if (armRotAng < 0 && swingAttackTurnAround == ATTACK_BACK_UP)
                {
                    SetState(STATE_IDLE);
                    
                }
                break;
            // The wind-up leans slightly, one degree at most, against the coming swing.
            case ARM_ANIM_SWING_RIGHT_PRE:
                    armRotAng = -1f * UnityEngine.Mathf.Sin(
                    armAnimStateTime * 0.0003f);
                break;
            // A mirror of the right swing. It compares absolute values because the curve is
            // negative, and it ends when the angle turns positive.
            case ARM_ANIM_SWING_LEFT:
                armRotAng = -10f * UnityEngine.Mathf.Sin(
                        armAnimStateTime * 0.007f);
                if (UnityEngine.Mathf.Abs(armRotAng) < UnityEngine.Mathf.Abs(armRotAngAddOld) 
                    && swingAttackTurnAround == ATTACK_DOWN)
                {
                    swingAttackTurnAround = ATTACK_DOWN_STUCK;
                    // start attacking to the left
                    float fVolume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
                    PigGameObj.PlaySoundRand(
                    MidGame.OCTOPUS_SPLASH1_SOUND, 2, fVolume);
                    PigGameObj.scrapDrawVec1.set(pos);
                    PigGameObj.scrapDrawVec1.x -= attackHitDist;
                    Explosion.LaunchObj(this, PigGameObj.scrapDrawVec1, 3, 2);
                }
                if (armRotAng > 0 && swingAttackTurnAround == ATTACK_BACK_UP)
                {
                    SetState(STATE_IDLE);

                }
                break;
            case ARM_ANIM_SWING_LEFT_PRE:
                armRotAng = 1f * UnityEngine.Mathf.Sin(
                    armAnimStateTime * 0.0003f);
                break;
            case ARM_ANIM_WIGGLE:
                break;
        }

        // Saved for the next call's turnaround test.
        armRotAngAddOld = armRotAng;

        float xProj = 0.1f;
        float xProjY = -0.8f;
        float baseArmRot = -90;
        float armOffsetDistTemp = armOffsetDist;

        float scaleModBase = 0.1f;
        float scaleModFullModNum = 2f;
        // The taper starts from the length: scaleMod = 2 − (14 − armLength) × 0.1. With 10
        // segments the first is drawn at about 1.6 and, at 0.1 less per segment, the tenth at
        // about 0.7.
        float scaleMod = scaleModFullModNum - (armMaxFull - armLength) * scaleModBase;

        float baseArmRotOfs = baseArmRot;

        armWorkVec1.set(pos);
        float extraArmDist = 0;
        float yProj = 0f;
        int j = 0;
        // j counts only segments actually drawn, so the first draw pass in Draw, with a limit of
        // 1, shows just the base segment at pos.
        for (int i = 0; (i < armLength && j < limitArmCount); i++)
        {
            j++; // only count iterations if we are actually using armLength
            if(i > 0)
            {
                // subarms angle away from previous arm as the x dist
                PigGameObj.scrapDrawVec1.set(armOffsetDistTemp, yProj);
            }
            else
            {
                PigGameObj.scrapDrawVec1.set(0, 0);
            }

            PigGameObj.scrapDrawVec1.multiply(scale);
            MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(baseArmRot));
            PigGameObj.scrapDrawVec1.add(armWorkVec1);
            armWorkVec1.set(PigGameObj.scrapDrawVec1);

            float shakeMag = 0.05f;
            // Each segment's scale shimmers by ±0.05, with the phase shifted 0.15 per segment so a
            // ripple runs along the arm; y is offset by 3 radians so it does not pulse in step
            // with x.
            float xProjScale = shakeMag * 
                UnityEngine.Mathf.Sin(armAnimTime * 
                armAnimSpeed + 0.15f * i) + scaleMod;

            float yProjScale = shakeMag * 
                UnityEngine.Mathf.Sin(armAnimTime * 
                armAnimSpeed + 0.15f * i + 3) + scaleMod;

            PigGameObj.scrapDrawVec2.set(xProjScale, yProjScale);

            // The shadow is skewed by the segment's height above pos: a segment 100 units above,
            // so a yDiff of −100, is drawn 10 left and 80 lower, in black at the light shadow
            // alpha.
            if (shadows)
            {
                // need to compute shadow offset for use later
                float yDiff = PigGameObj.scrapDrawVec1.y - pos.y;
                PigGameObj.scrapDrawVec1.x += xProj * yDiff;
                PigGameObj.scrapDrawVec1.y += xProjY * yDiff;

                armAnim.Draw(PigGameObj.scrapDrawVec1, baseArmRot,
                    armOrigin, PigGameObj.scrapDrawVec2, 0, 0, 0, PigGameObj.shadowAlphaLight);
            }
            else
            {
                
                armAnim.Draw(PigGameObj.scrapDrawVec1, baseArmRot,
                    armOrigin, PigGameObj.scrapDrawVec2, color);
            }

            lastArmPos.set(PigGameObj.scrapDrawVec1);
            armOffsetDistTemp = armOffsetDistTemp - 0.5f;

            extraArmDist += armOffsetDistTemp;
            
            scaleMod -= scaleModBase;
            // after we do this, we want to have either an arm or a blade at the end??
            switch (armAnimState)
            {
                case ARM_ANIM_BIG_WAVE:
                    baseArmRot += armRotAng;
                    break;
                case ARM_ANIM_SWING_RIGHT_PRE:
                    baseArmRot += armRotAng;
                    break;
                case ARM_ANIM_SWING_RIGHT:
                    baseArmRot += armRotAng;
                    break;
                case ARM_ANIM_SWING_LEFT_PRE:
                    baseArmRot += armRotAng;
                    break;
                case ARM_ANIM_SWING_LEFT:
                    baseArmRot += armRotAng;
                    break;
                case ARM_ANIM_WIGGLE:
                    float armWigRot = (10f + i * 2f) * 
                        UnityEngine.Mathf.Sin(wiggleSpeed * armAnimStateTime + i * 0.5f);
                    baseArmRot = armWigRot - 90;
                    break;
            }
        }

        // The tip sits 4 units closer than the last spacing and goes back to the full base scale
        // of 2, with the x shimmer halved; the blade goes 24 units further out at a fixed scale.
        if (limitArmCount > 1)
        {
            scaleMod = scaleModFullModNum;
            armOffsetDistTemp -= 4;

            PigGameObj.scrapDrawVec1.set(armOffsetDistTemp, yProj);
            PigGameObj.scrapDrawVec1.multiply(scale);
            MathHelp.RotateVector(
                PigGameObj.scrapDrawVec1, MathHelp.toRadians(baseArmRot));
            PigGameObj.scrapDrawVec1.add(armWorkVec1);
            armWorkVec1.set(PigGameObj.scrapDrawVec1);

            float shakeMag = 0.05f;
            float xProjScale = 0.5f * shakeMag * UnityEngine.Mathf.Sin(
                armAnimTime * armAnimSpeed + 0.15f) + scaleMod;

            float yProjScale = shakeMag * UnityEngine.Mathf.Sin(
                armAnimTime * armAnimSpeed + 0.15f + 3) + scaleMod;
            PigGameObj.scrapDrawVec2.set(xProjScale, yProjScale);

            if (shadows)
            {
                // need to compute shadow offset for use later
                float yDiff = PigGameObj.scrapDrawVec1.y - pos.y;
                PigGameObj.scrapDrawVec1.x += xProj * yDiff;
                PigGameObj.scrapDrawVec1.y += xProjY * yDiff;

                tipAnim.Draw(PigGameObj.scrapDrawVec1, baseArmRot,
                    bladeOrigin, PigGameObj.scrapDrawVec2, 0, 0, 0, PigGameObj.shadowAlphaLight);
            }
            else
            {
                tipAnim.Draw(PigGameObj.scrapDrawVec1, baseArmRot,
                    bladeOrigin, PigGameObj.scrapDrawVec2, color);
            } 

            armOffsetDistTemp += 24;

            PigGameObj.scrapDrawVec1.set(armOffsetDistTemp, yProj);
            PigGameObj.scrapDrawVec1.multiply(scale);
            MathHelp.RotateVector(
                PigGameObj.scrapDrawVec1, MathHelp.toRadians(baseArmRot));
            PigGameObj.scrapDrawVec1.add(armWorkVec1);
            armWorkVec1.set(PigGameObj.scrapDrawVec1);
            PigGameObj.scrapDrawVec2.set(scaleMod, scaleMod);

            // The shadow pass computes the blade position but draws no blade.
            if (shadows)
            {
                // need to compute shadow offset for use later
                float yDiff = PigGameObj.scrapDrawVec1.y - pos.y;
                PigGameObj.scrapDrawVec1.x += xProj * yDiff;
                PigGameObj.scrapDrawVec1.y += xProjY * yDiff;
            }
            else
            {
                // draw spin un there during spin attack
                if(currentState == STATE_OCTO_SPIN)
                {
                    baseArmRot += attackSpinAngle;
                    // think going close to 0 allows for range of spinning
                    float purpleScale = 0.8f;
                    float swordOfs = 30;
                    if (armAnimState == ARM_ANIM_SWING_LEFT || armAnimState == ARM_ANIM_SWING_LEFT_PRE)
                        swordOfs = -swordOfs;
                    bladeAnim.Draw(PigGameObj.scrapDrawVec1, baseArmRot - 2 * swordOfs,
                        bladeOrigin, PigGameObj.scrapDrawVec2, purpleScale, purpleScale, purpleScale,
                        0.5f * (1 - purpleScale) * Alpha()
                        );
                    purpleScale = 0.5f;
                    bladeAnim.Draw(PigGameObj.scrapDrawVec1, baseArmRot - swordOfs,
                        bladeOrigin, PigGameObj.scrapDrawVec2, purpleScale, purpleScale, purpleScale,
                        0.5f * (1 - purpleScale) * Alpha()
                        );

                }

                bladeAnim.Draw(PigGameObj.scrapDrawVec1, baseArmRot,
                    bladeOrigin, PigGameObj.scrapDrawVec2, color);

            }
        }
    }

    /// <summary>
    /// The first call in a frame, guarded by the inherited drawComplete flag, draws only the base
    /// segment. The full arm and its shadow are drawn once, in the DRAW_LIST_ABOVE_ALL_4 pass, up
    /// to armMaxFull segments. They are skipped only while the arm is diving and fully shrunk.
    /// </summary>
    public override void Draw()
    {
        if (!drawComplete)
        {
            DrawArm(false, 1);

            
            drawComplete = true;

        }
        else if (!drawCompleteOther)
        {
            if(LevelObj.drawListType == LevelObj.DRAW_LIST_ABOVE_ALL_4)
            {
                if (!isDiving || armLength > 0)
                {
                    DrawArm(true, armMaxFull);
                    DrawArm(false, armMaxFull);

                    drawCompleteOther = true;
                }
            }
            
        }

        PigGameBase.debugDraw.DrawLine(pos,
            targetPos, 1, 0.3f, 1f);
    }

    /// <summary>
    /// Empty because DrawArm draws its own skewed shadows.
    /// </summary>
    public override void DrawShadow()
    {
    }

    public override void PostDraw()
    {
        base.PostDraw();
        // Clearing these lets the next frame run Update and the full draw once again.
        drawCompleteOther = false;
        updateComplete = false;
    }
}
