/*
 * Runs a pooled pill bug enemy that swallows tennis balls, grows with each one, and gives them
 * back when hurt. StaticLoad builds two fixed pools once, one for gameplay and one for the editor.
 * LaunchObj reuses a deleted slot and calls Launch to reset it. Tennis balls reach CollHitThisBall
 * and player contact reaches PlayerTestAll, while DamageHit and Update drive a state cycle: eat,
 * then either turn into a bowling ball at the ball limit, or shake, cry and spit balls out one per
 * spit animation until empty. Draw layers belly, body, arms, legs and a remaining-ball counter
 * around a temporarily shaken position.
 */
using UnityEngine;
using System.IO;

public sealed class PillBugGlutton : PillBugBase
{
    /// <summary>
    /// Size of each of the two pools, so at most ten gluttons can be live at once in gameplay and
    /// ten in the editor.
    /// </summary>
    public const int objMax = 10;
    /// <summary>
    /// Points at whichever pool was selected last; LaunchObj re-points it on each call, and the
    /// static counting helpers read whatever it currently holds.
    /// </summary>
    public static PillBugGlutton[] objList;
    private static PillBugGlutton[] objListGame;
    private static PillBugGlutton[] objListEditor;

    /// <summary>
    /// Slots in anims; LoadContent fills indices 0 to 5 and the arrays are sized 13.
    /// </summary>
    protected static int ANIM_REG = 0;
    protected static int ANIM_SPIT = 1;
    protected static int ANIMS_EAT = 2;
    protected static int ANIMS_LEGS = 3;
    protected static int ANIMS_ARMS_LEFT = 4;
    protected static int ANIMS_BELLY = 5;

    /// <summary>
    /// Part offsets from the body centre before mirroring and growth scaling; Draw negates x when
    /// the bug faces left and multiplies by the growth factor.
    /// </summary>
    private Vec2 bellyOfs = new Vec2(6, 12);
    private Vec2 armsLeftOfs = new Vec2(-20, 18);
    private Vec2 legsOfs = new Vec2(28, 28);
    private SpriteAnim bellyAnim;
    private SpriteAnim armsLeftAnim;
    private SpriteAnim legsAnim;
    public static SpriteSheet spriteSheet = null;
    private static SpriteAnimShared[] spriteAnimShared = null;
    private static float playSpeed = 0.5f;
    /// <summary>
    /// Shared with PillBugOnFoot, so both bug kinds start at the same size.
    /// </summary>
    private static float defaultScale = PillBugOnFoot.defaultScale;
    /// <summary>
    /// Largest shake offset, reached when a prep state's timer reaches its limit; the offset grows
    /// linearly with time spent in the state.
    /// </summary>
    private static float shakeDist = 25;
    private static float shakeMaxAngle = 25;
    /// <summary>
    /// Ball limit: CollHitThisBall refuses tennis balls past it, and reaching it in STATE_EAT_FULL
    /// starts the bowling ball conversion.
    /// </summary>
    public static int ballsEatenMax = 10;

    /// <summary>
    /// Paces how often a new random shake offset is picked while in a prep state, in the same time
    /// units as the frame step.
    /// </summary>
    private DelayTimer shakeTimer = new DelayTimer(30);
    private Vec2 shakePos = new Vec2(0);
    /// <summary>
    /// Length of STATE_SHAKE_PREP before the bug turns to STATE_SCARED and starts spitting.
    /// </summary>
    private static float spitPrepTime = 1500;
    /// <summary>
    /// Length of STATE_ADVANCE_PREP before ConvertToBowlingBall runs.
    /// </summary>
    private static float convertTime = 500;

    /// <summary>
    /// Paces tear bursts while shaking before a spit.
    /// </summary>
    private DelayTimer tearsFxTimer = new DelayTimer(150);

    /// <summary>
    /// Balls currently held; it drives draw scale, hit radius, the counter text and whether the
    /// spit cycle continues.
    /// </summary>
    private int ballsEaten;

    // this bug's names for the base states
    const int STATE_NORMAL = STATE_IDLE;
    const int STATE_EAT_FULL = STATE_EAT;
    const int STATE_SHAKE_PREP = STATE_SPIT_PREP;
    const int STATE_ADVANCE_PREP = STATE_SPIT_CONVERT;

    // sound ids MidGame registers the glutton sounds under
    static class SoundInfo
    {
        public const int PEBBUG_GLUTTON_EAT_FINISH = MidGame.GLUTTON_EAT_SOUND;
        public const int PEBBUG_GLUTTON_SPIT_PREP = MidGame.GLUTTON_BARF_PREP_SOUND;
        public const int PEBBUG_GLUTTON_SPIT = MidGame.GLUTTON_SPIT_SOUND;
        public const int PEBBUG_GLUTTON_GLOMB = MidGame.GLUTTON_BALL_CONVERT_SOUND;
        public const int PEBBUG_GLUTTON_FORM = MidGame.GLUTTON_BALL_CONVERT_BACK_SOUND;
        public const int PEBBUG_GLUTTON_HURT = MidGame.GLUTTON_HURT_SOUND;
    }

    // footprints go to the floor decal layer (fxType 3)
    static class DecalInfo
    {
        public const int TYPE_FOOTSTEPS = 3;
    }

    /// <summary>
    /// Base hit radius 22 gives hitWidthSquared 484; CollHitThisBall widens it as balls are eaten.
    /// Touching the bug deals no damage, and no suction pull is applied.
    /// </summary>
    public PillBugGlutton()
    {
        classType = 117;
        damageOnTouch = false;
        anims = new SpriteAnim[13];
        spriteAnimShared = new SpriteAnimShared[13];
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 22;
        hitHeightHalf = hitWidthHalf;
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
        worldType = 7;
        collIgnoreFlags = 0;
        suctionBallMag = 0;
        flySpeed = 0.4f;
    }

    /// <summary>
    /// The first switch reads currentState before base.SetState, so it sees the state being left.
    /// Leaving either prep state clears the shake timer and offset, so the bug stops jittering in
    /// the next state.
    /// </summary>
    public override void SetState(int newState)
    {
        switch (currentState)
        {
            case STATE_ADVANCE_PREP:
            case STATE_SHAKE_PREP:
                shakeTimer.reset();
                shakePos.set(0);
                break;
        }

        base.SetState(newState);

        // The second switch reads currentState after base.SetState. Entering STATE_ADVANCE_PREP
        // has no case, so the eat animation from STATE_EAT_FULL keeps playing through the
        // conversion shake.
        switch (currentState)
        {
            case STATE_NORMAL:
                PlayAnim(ANIM_REG, playSpeed);
                shakeTimer.reset();
                shakePos.set(0);
                break;
            case STATE_EAT_FULL:
                PlayAnim(ANIMS_EAT, playSpeed);
                // Sounds play only while the bug is on screen.
                if (OnScreen())
                {
                    PigGameObj.PlaySound(SoundInfo.PEBBUG_GLUTTON_EAT_FINISH);
                }
                break;
            case STATE_SHAKE_PREP:
                PlayAnim(ANIMS_EAT, playSpeed);
                if (OnScreen())
                {
                    PigGameObj.PlaySoundBarf(SoundInfo.PEBBUG_GLUTTON_SPIT_PREP);
                }
                break;
            case STATE_SPIT:
                PlayAnim(ANIM_SPIT, playSpeed);
                if (OnScreen())
                {
                    PigGameObj.PlaySound(SoundInfo.PEBBUG_GLUTTON_SPIT);
                }
                break;
            case STATE_SCARED:
                PlayAnim(ANIMS_EAT, playSpeed);
                break;
        }
    }

    /// <summary>
    /// Each part has its own cell size, so cellWidth and cellHeight are set before each group of
    /// SpriteAnim calls; they keep the last values (16) afterward. Source cells are addressed in
    /// 32-pixel columns and 16-pixel rows of the shared sheet.
    /// </summary>
    public override void LoadContent()
    {
        int root = 32;
        cellWidth = root;
        cellHeight = 48;
        int ind = 0;
        // Index 0 is ANIM_REG: a looping two-frame idle; the eat and spit animations below are
        // single, non-looping frames so AnimDone can end their states.
        anims[ind] = new SpriteAnim(spriteAnimShared[ind], ind, true, spriteSheet, cellWidth, cellHeight, 0, new Point(root * 25, 44 * 16), 2, animTimePerFrame);

        ind = ANIMS_EAT;
        anims[ind] = new SpriteAnim(spriteAnimShared[ind], ind, false, spriteSheet, cellWidth, cellHeight, 0, new Point(root * 27, 44 * 16), 1, animTimePerFrame);

        ind = ANIM_SPIT;
        anims[ind] = new SpriteAnim(spriteAnimShared[ind], ind, false, spriteSheet, cellWidth, cellHeight, 0, new Point(root * 28, 44 * 16), 1, animTimePerFrame);

        cellWidth = 64;
        cellHeight = 64;
        ind = ANIMS_BELLY;
        anims[ind] = new SpriteAnim(spriteAnimShared[ind], ind, true, spriteSheet, cellWidth, cellHeight, 0, new Point(root * 21, 44 * 16), 2, animTimePerFrame);

        cellWidth = 16;
        cellHeight = 16;
        ind = ANIMS_ARMS_LEFT;
        anims[ind] = new SpriteAnim(spriteAnimShared[ind], ind, true, spriteSheet, cellWidth, cellHeight, 0, new Point(root * 25, 47 * 16), 1, animTimePerFrame);

        ind = ANIMS_LEGS;
        anims[ind] = new SpriteAnim(spriteAnimShared[ind], ind, true, spriteSheet, cellWidth, cellHeight, 0, new Point(root * 25 + 16, 47 * 16), 1, animTimePerFrame);

        // Belly, arms and legs are played as separate external anims so Draw can place and scale
        // them independently of currentAnim.
        bellyAnim = PlayAnimExternal(ANIMS_BELLY, playSpeed);
        armsLeftAnim = PlayAnimExternal(ANIMS_ARMS_LEFT, playSpeed);
        legsAnim = PlayAnimExternal(ANIMS_LEGS, playSpeed);

        PlayAnim(ANIM_REG, playSpeed);

        // Launch overwrites this position before the bug is used.
        pos.x = 600;
        pos.y = 600;
        Scale(defaultScale);
        origin.set(0.5f);
    }
    
    /// <summary>
    /// May be called more than once: the sheet and pools are created only on the first call, but
    /// every call marks all twenty instances deleted. objList is left pointing at the editor pool.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/playeranims.png");
        }

        if (objListGame == null)
        {
            objListGame = new PillBugGlutton[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new PillBugGlutton();
                objListGame[i].LoadContent();
            }

            objListEditor = new PillBugGlutton[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new PillBugGlutton();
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
    /// Returns the first deleted slot in the pool for the current mode that the current level
    /// accepts, after Launch resets it at newSpawnPos; returns null when no slot qualifies.
    /// </summary>
    public static PillBugGlutton LaunchObj(Vec2 newSpawnPos)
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
            // GetNewPillBugObj is asked only for deleted slots, and a negative result skips the
            // slot and keeps searching.
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
            {
                objList[i].Launch(newSpawnPos);
                return objList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Level loading always uses the gameplay pool. LoadLevelData fills this slot's fields,
    /// including pos, before Launch, so the bug launches where the data placed it.
    /// </summary>
    public static PillBugGlutton LaunchObj(StringReader scanner, bool verbose)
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
    /// Scans from currIndex for a live glutton in the current level that holds at least one ball
    /// and returns its index, or -1. Passing the last result plus one walks every such glutton in
    /// turn.
    /// </summary>
    public static int GetFirstBalls(int currIndex)
    {
        for (int i = currIndex; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel()
                && objList[i].ballsEaten > 0)
            {
                return i;
            }
        }

        return -1;
    }

    public override int GetBallCount()
    {
        return ballsEaten;
    }

    /// <summary>
    /// Any number of held balls counts as one, so a glutton full of balls adds 1 to the arrow
    /// total, not its ball count.
    /// </summary>
    public override int GetBallCountForArrow()
    {
        if (GetBallCount() >= 1)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Counts live gluttons in the current level that hold any ball, via GetBallCountForArrow;
    /// three gluttons holding 4, 0 and 2 balls give 2.
    /// </summary>
    public static int ActiveYellowBallCount()
    {
        int ball = 0;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] == null || objList[i].Deleted() || objList[i].currentLevel != MidGame.CurrentLevel())
            {
                continue;
            }

            ball += objList[i].GetBallCountForArrow();
        }

        return ball;        
    }

    /// <summary>
    /// Sums held balls over live gluttons in the current level; the same 4, 0 and 2 give 6.
    /// </summary>
    public static int ActiveBallCount()
    {
        int ball = 0;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] == null || objList[i].Deleted() || objList[i].currentLevel != MidGame.CurrentLevel())
            {
                continue;
            }

            ball += objList[i].ballsEaten;
        }

        return ball;
    }

    /// <summary>
    /// Balls are taken only while idle or eating; in the prep, scared and spit states they pass
    /// through.
    /// </summary>
    public override void BallHit(BallObj ballObj)
    {
        if (currentState == STATE_NORMAL ||
            currentState == STATE_EAT_FULL)
        {
            CollHitThisBall(ballObj);
        }
    }

    /// <summary>
    /// Writes the shared static FxInfoPack before launching, so its fields must be set immediately
    /// before FlashObj reads them.
    /// </summary>
    private void DoFlash()
    {
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(pos);
        FxInfoPack.staticPack.newIdleAnimIndex = 0;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.newAlpha = 0.7f;
        FxInfoPack.staticPack.startScale = 3;
        FxInfoPack.staticPack.endScale = 5;
        FlashObj.LaunchGroupSpread(1);
    }

    /// <summary>
    /// The bug is deleted only if the bowling ball pool returned a ball. If it returned null, the
    /// bug stays in STATE_ADVANCE_PREP and Update tries again every frame, since the state time
    /// stays past convertTime.
    /// </summary>
    private void ConvertToBowlingBall()
    {
        BowlingBall newBall = BowlingBall.LaunchObj(pos.x, pos.y, 0, 0, 0, false, 32, null);
        if (newBall != null)
        {
            if (OnScreen())
            {
                PigGameObj.PlaySound(SoundInfo.PEBBUG_GLUTTON_GLOMB);
            }
            newBall.SetSafeSpawnPos(newBall.pos);
            newBall.SetGluttonType();
            DoFlash();

            SetDeleted();
        }
    }

    /// <summary>
    /// Scale() runs with an unsigned size, so the sign of scale.x is saved first and restored to
    /// keep a left-facing bug facing left. Example: 4 balls give defaultScale + 0.2.
    /// </summary>
    private void UpdateScale()
    {
        bool spinNeg = scale.x < 0;
        Scale(defaultScale + ballsEaten * 0.05f);
        if (spinNeg)
        {
            scale.x = -scale.x;
        }

    }

    /// <summary>
    /// A tennis ball below the limit is absorbed, and the size and hit radius grow: after 3 balls
    /// hitWidthHalf is 25 and hitWidthSquared 625. At the limit the ball is ignored. Other balls
    /// hurt the bug only when they carry either trail attribute, through DamageHit. Returns true in
    /// every case.
    /// </summary>
    public override bool CollHitThisBall(BallObj ballObj)
    {
        if (ballObj.classType == BallObj.TYPE_TENNIS)
        {
            if (ballsEaten < ballsEatenMax)
            {
                ((TennisBall)ballObj).BallGoesInTarget(this, true);
                ballsEaten++;
                UpdateScale();

                hitWidthHalf = 22 + ballsEaten;
                hitHeightHalf = hitWidthHalf;
                hitWidthSquared = hitWidthHalf * hitWidthHalf;

                SetState(STATE_EAT_FULL);
            }
        }
        else
        {
            if (ballObj.specialAttribute == BallObj.ATTRIB_DOOMINOTRAIL || ballObj.specialAttribute == BallObj.ATTRIB_DOOMINOTRAIL_WALLMODE)
            {
                DamageInfo.staticDamage.Clear();
                DamageInfo.staticDamage.instigator = ballObj;
                DamageInfo.staticDamage.attackDir.set(ballObj.vel);
                DamageInfo.staticDamage.attackPos.set(ballObj.pos);
                DamageInfo.staticDamage.damageAmount = 1;
                DamageInfo.staticDamage.damageType = DamageInfo.TYPE_SUFFOCATE;
                DamageHit(DamageInfo.staticDamage);
            }
        }

        return true;
    }

    /// <summary>
    /// Pushes each player out of the bug's circle, or lets a boosting player damage it. Only one
    /// contact is tested per player, so collCount is 0 or 1 and the averaging divides by 1.
    /// </summary>
    public override void PlayerTestAll(Player[] playerList, int playerListCurr)
    {
        for (int pID = 0; pID < playerListCurr; pID++)
        {
            Player playerTest = playerList[pID];
            if (playerTest == null || !playerTest.CollOn() || !CanCheckPlayerColl(playerTest) || playerTest.Deleted())
            {
                continue;
            }

            CollHelp.finalCollHit.Reset();
            PigGameObj.pushVec.set(0);
            normalVec.set(0);
            int collCount = 0;

            PigGameObj.scrapVec1.set(pos);
            PigGameObj.scrapVec1.subtract(playerTest.pos);

            // Overlap uses the sum of the two half widths as a circle radius; with 22 and 10, a
            // player 20 units away is inside the 32-unit radius.
            float rad = hitWidthHalf + playerTest.hitWidthHalf;

            // A zero offset is skipped because it has no direction to normalize.
            if (PigGameObj.scrapVec1.length() < rad && !PigGameObj.scrapVec1.isZero())
            {
                PigGameObj.scrapVec1.normalize();
                PigGameObj.scrapVec1.multiply(rad);
                normalVec.add(PigGameObj.scrapVec1);
                PigGameObj.scrapVec1.add(playerTest.pos);
                collCount++;

                PigGameObj.pushVec.add(PigGameObj.scrapVec1);
            }

            if (collCount > 0)
            {
                PigGameObj.pushVec.multiply(1.0f / collCount);
                normalVec.multiply(1.0f / collCount);

                if (!normalVec.isZero())
                {
                    normalVec.normalize();
                    // Negating the glutton-ward direction makes the push point away from the bug,
                    // with a random speed from one to two times wallHitSpeedBounce.
                    normalVec.multiply(-(wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce));

                    // A boosting player that is not barfing has its boost stopped and deals 1
                    // general damage instead of being pushed.
                    if (playerTest.IsBoostingAttack() && !playerTest.IsBarfingState())
                    {
                        playerTest.StopBoostFromWallHit();

                        DamageInfo.staticDamage.Clear();
                        DamageInfo.staticDamage.instigator = playerTest;
                        DamageInfo.staticDamage.damager = playerTest;
                        DamageInfo.staticDamage.attackDir.set(playerTest.mainVel);
                        DamageInfo.staticDamage.attackPos.set(playerTest.pos);
                        DamageInfo.staticDamage.damageAmount = 1;
                        DamageInfo.staticDamage.damageType = DamageInfo.TYPE_GENERAL;
                        DamageHit(DamageInfo.staticDamage);
                    }
                    else
                    {
                        playerTest.AddExternalVelocity(normalVec);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Sets a full stomach and goes straight into the pre-spit shake, so the bug will spit out all
    /// ballsEatenMax balls through the scared and spit cycle.
    /// </summary>
    public void SetSpitPrepAfterBallForm()
    {
        ballsEaten = ballsEatenMax;

        SetState(STATE_SHAKE_PREP);
        DoFlash();
        if (OnScreen())
        {
            PigGameObj.PlaySound(SoundInfo.PEBBUG_GLUTTON_FORM);
        }
    }

    /// <summary>
    /// Damage is ignored while the bug is shaking, spitting or scared, so a hit cannot restart the
    /// sequence. A bug holding balls starts the pre-spit shake; an empty bug only plays the scared
    /// state. Returns true only when the hit was taken.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo)
    {
        bool hit = false;
        
        if (damageInfo.damageAmount > 0 && 
            currentState != STATE_SHAKE_PREP && 
            currentState != STATE_ADVANCE_PREP && 
            currentState != STATE_SPIT && 
            currentState != STATE_SCARED)
        {
            if (ballsEaten > 0)
            {
                // The hurt sound is skipped when a floor damager did the damage.
                if (damageInfo.damager == null || !damageInfo.damager.floorDamager)
                {
                    if (OnScreen())
                    {
                        PigGameObj.PlaySound(SoundInfo.PEBBUG_GLUTTON_HURT);
                    }
                }

                SetState(STATE_SHAKE_PREP);
            }
            else
            {
                SetState(STATE_SCARED);
            }

            hit = true;
        }

        return hit;
    }

    /// <summary>
    /// Resets a pooled instance for a new life: empties the stomach, clears movement and collision
    /// bookkeeping, and restores the base hit width. The collision rect is computed before
    /// hitWidthHalf is restored to 22.
    /// </summary>
    public void Launch(Vec2 newPos)
    {
        ballsEaten = 0;
        specialAttribute = 20;
        Spawn();
        partType = -1;

        pos.set(newPos);
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        stuckInsideSameCount = 0;
        hadPlayerCollision = false;

        hitWidthHalf = 22;
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
        lastHitPillBug = null;

        CollOn(true);

        vel.set(0);
        // kh holds the undisturbed position that Draw restores after adding the shake offset.
        kh.set(pos);
        lastSpawnPos.set(pos);

        oldVel.set(vel);

        // In the editor no state is entered, so the state machine stays idle and only the idle
        // animation plays.
        if (!PigGameBase.editorActive)
        {
            // Adds 360 up to ten times while the angle is negative; angle is then set to 0 below
            // regardless.
            for (int i = 0; angle < 0 && i < 10; i++)
            {
                angle += 360;
            }
            SetState(STATE_NORMAL);
        }
        else
        {
            PlayAnim(ANIM_REG, playSpeed);
        }

        angle = 0;

        UpdateScale();
    }

    /// <summary>
    /// Being barfed on has no effect on this bug.
    /// </summary>
    public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
    {
    }

    /// <summary>
    /// Spits one held ball out of the mouth corner: the offset (hitWidthHalf, -hitWidthHalf) is
    /// used both as the launch point relative to the body and as the ball's velocity, mirrored in x
    /// when facing left. With hitWidthHalf 25 facing right the ball starts at pos + (25, -25).
    /// </summary>
    private void BarfEatenBall()
    {
        if (ballsEaten <= 0)
        {
            return;
        }

        ballsEaten--;
        UpdateScale();

        PigGameObj.scrapVec2.set(hitWidthHalf, -hitWidthHalf);
        if (scale.x < 0)
        {
            PigGameObj.scrapVec2.set(-hitWidthHalf, -hitWidthHalf);
        }

        PigGameObj.scrapVec1.set(pos);
        PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);

        TennisBall.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, 0, PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, true, 1, this);

        // Splash and chunk particles spread around -45 degrees, or -135 when mirrored, matching
        // the spit direction.
        float groundAng = -45;
        if (scale.x < 0)
        {
            groundAng = -135;
        }

        PigGameObj.lineStartPos.set(PigGameObj.scrapVec1);
        PigGameObj.lineEndPos.set(PigGameObj.scrapVec1);
        // Start and end are the same point, so this checks for floor under the spit point; a splat
        // decal is left only when floor is found and the barf effects setting is above its lowest
        // level.
        if (MidGame.CurrentLevel().LineHitFloorObjs(PigGameObj.lineStartPos, PigGameObj.lineEndPos,
            0, 25, -1, -1) != null && MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
        {
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
            FxInfoPack.staticPack.spawnRangeX = 20;
            FxInfoPack.staticPack.spawnRangeY = 20;
            FxInfoPack.staticPack.launchAngle = groundAng;
            FxInfoPack.staticPack.launchAngleRange = 50;
            FxInfoPack.staticPack.newIdleAnimIndex = 0;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = true;

            float baseColorVal = 0.65f;
            float colorRand = 0.05f;
            FxInfoPack.staticPack.newRed = baseColorVal + (float)CalnoLioBase.Rand.NextDouble() * colorRand;
            FxInfoPack.staticPack.newGreen = baseColorVal + (float)CalnoLioBase.Rand.NextDouble() * colorRand;
            FxInfoPack.staticPack.newBlue = baseColorVal + (float)CalnoLioBase.Rand.NextDouble() * colorRand;

            FxInfoPack.staticPack.startScale = 2;
            FxInfoPack.staticPack.fxType = DecalInfo.TYPE_FOOTSTEPS;
            FxInfoPack.staticPack.endScale = 2;
            FxInfoPack.staticPack.lifetime = 20000;
            FxDecalsGeneral.LaunchNew();
        }

        if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
        {
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
            FxInfoPack.staticPack.speedAdd = 0.1f;
            FxInfoPack.staticPack.speedMin = 0.02f;
            FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
            FxInfoPack.staticPack.spinSpeedMin = 0.05f;
            FxInfoPack.staticPack.velLaunchAngle = groundAng;
            FxInfoPack.staticPack.launchAngleRange = 90;
            FxInfoPack.staticPack.newIdleAnimIndex = 23;
            FxInfoPack.staticPack.playSpeed = 0.1f;
            FxInfoPack.staticPack.newLoopingAnim = true;
            FxInfoPack.staticPack.randomizeFrame = true;
            FxInfoPack.staticPack.startScale = 3;
            FxInfoPack.staticPack.endScale = 0;
            FxInfoPack.staticPack.lifetime = 3000;

            // The first chunk group is 5 pieces at settings above BARF_OPTION_SOME, otherwise 2.
            if (MidGame.barfOption > MidGame.BARF_OPTION_SOME)
            {
                FxChunksGeneral.LaunchGroupSpread(5);
            }
            else
            {
                FxChunksGeneral.LaunchGroupSpread(2);
            }

            FxInfoPack.staticPack.speedAdd = 0.2f;
            FxInfoPack.staticPack.speedMin = 0.01f;
            FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
            FxInfoPack.staticPack.spinSpeedMin = 0.05f;
            FxInfoPack.staticPack.velLaunchAngle = groundAng;
            FxInfoPack.staticPack.launchAngleRange = 90;
            FxInfoPack.staticPack.newIdleAnimIndex = 23;
            FxInfoPack.staticPack.playSpeed = 0.1f;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = true;
            FxInfoPack.staticPack.startScale = 4;
            FxInfoPack.staticPack.endScale = 0;
            FxInfoPack.staticPack.lifetime = 3500;

            // Five more chunks each get a slightly higher deceleration, from 0.00015 at i = 0 to
            // 0.00023 at i = 4, so they come to rest at staggered distances.
            for (int i = 0; i < 5; i++)
            {
                FxInfoPack.staticPack.decelSpeed = 0.00002f * i + 0.00015f;
                FxChunksGeneral.LaunchGroupSpread(1);
            }
        }
    }

    /// <summary>
    /// Each time the 150-unit timer fires, drops tears from both sides of the body: one burst
    /// starts 16 units out at 180 degrees and the mirror burst at 0 degrees. tearCount tears per
    /// side fall at the highest particle setting, one per side otherwise, and none at the lowest.
    /// </summary>
    void TearsFxUpdate(float timestep, int tearCount)
    {
        tearsFxTimer.update(timestep);

        if (tearsFxTimer.isReady())
        {
            tearsFxTimer.reset();

            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
            {
                float rotAngleDeg = 180;
                float outerRad = 16;
                float accDistSqr = 0.0005f;

                FxInfoPack.staticPack.Clear();
                MathHelp.AngToVector(MathHelp.toRadians(rotAngleDeg), PigGameObj.scrapVec1);
                FxInfoPack.staticPack.startPos.set(pos);
                FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1.x * outerRad, PigGameObj.scrapVec1.y * outerRad);
                FxInfoPack.staticPack.speedMin = 0.3f;
                // A small positive y acceleration makes the tears fall after launch.
                FxInfoPack.staticPack.acc.set(0, accDistSqr);
                FxInfoPack.staticPack.velLaunchAngle = rotAngleDeg;
                FxInfoPack.staticPack.launchAngle = rotAngleDeg;
                FxInfoPack.staticPack.launchAngleRange = 70;
                FxInfoPack.staticPack.newIdleAnimIndex = 33;
                FxInfoPack.staticPack.newLoopingAnim = true;
                FxInfoPack.staticPack.startScale = 1;
                FxInfoPack.staticPack.endScale = 2;
                FxInfoPack.staticPack.spinRandomDir = false;
                FxInfoPack.staticPack.lifetime = 600;

                if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
                {
                    FxChunksGeneral.LaunchGroupSpread(tearCount, FxFallParticles.fxList);
                }
                else
                {
                    FxChunksGeneral.LaunchGroupSpread(1, FxFallParticles.fxList);
                }

                // Only position and angle are changed for the second burst; the other fields keep
                // the values set for the first.
                FxInfoPack.staticPack.startPos.set(pos);
                FxInfoPack.staticPack.velLaunchAngle = rotAngleDeg - 180;
                MathHelp.AngToVector(MathHelp.toRadians(FxInfoPack.staticPack.velLaunchAngle), PigGameObj.scrapVec1);
                FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1.x * outerRad, PigGameObj.scrapVec1.y * outerRad);
                FxInfoPack.staticPack.launchAngle = FxInfoPack.staticPack.velLaunchAngle;

                if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
                {
                    FxChunksGeneral.LaunchGroupSpread(tearCount, FxFallParticles.fxList);
                }
                else
                {
                    FxChunksGeneral.LaunchGroupSpread(1, FxFallParticles.fxList);
                }
            }

        }
    }

    /// <summary>
    /// Base movement runs only outside the editor, while the state machine below runs only when
    /// level gameplay is running; oldTime is kept so STATE_SPIT can detect crossing its launch
    /// time.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        float step = frameTime.GetStep() * lm;

        if (!PigGameBase.editorActive)
        {
            base.Update(frameTime);
        }

        if (PigGameBase.staticGame.LevelGameplayRunning())
        {
            float oldTime = currentStateTime;
            currentStateTime += step;

            switch (currentState)
            {
                case STATE_NORMAL:
                    break;


                //embiggen
                case STATE_EAT_FULL:
                    // At the limit, eating leads to the bowling ball conversion instead of back to
                    // idle.
                    if (AnimDone())
                    {
                        if (ballsEaten >= ballsEatenMax)
                        {
                            SetState(STATE_ADVANCE_PREP);
                        }
                        else
                        {


                            SetState(STATE_NORMAL);
                        }
                    }
                    break;

                case STATE_ADVANCE_PREP:
                    shakeTimer.update(step);
                    if (shakeTimer.isReady())
                    {
                        shakeTimer.reset();
                        // Shake grows with time in the state: at 250 of the 500 convert time,
                        // progress is 0.5 and the offset size is 12.5.
                        float progress = currentStateTime / convertTime;
                        MathHelp.RandVector2(shakePos, CalnoLioBase.Rand, progress * shakeDist);
                    }

                    if (currentStateTime >= convertTime)
                    {
                        ConvertToBowlingBall();
                    }
                    break;
                case STATE_SHAKE_PREP:
                    TearsFxUpdate(step, 2);

                    shakeTimer.update(step);

                    if (shakeTimer.isReady())
                    {
                        shakeTimer.reset();
                        // Same shake ramp over 1500; at 750 the offset size is 12.5.
                        float progress = currentStateTime / spitPrepTime;
                        MathHelp.RandVector2(shakePos, CalnoLioBase.Rand, progress * shakeDist);
                    }

                    if (currentStateTime >= spitPrepTime)
                    {
                        SetState(STATE_SCARED);
                    }
                    break;

                // Scared and spit alternate: each pass through STATE_SPIT returns one ball, so a
                // bug holding 3 balls spits three times before going back to STATE_NORMAL.
                case STATE_SCARED:
                    if (AnimDone())
                    {
                        if (ballsEaten > 0)
                        {
                            SetState(STATE_SPIT);
                        }
                        else
                        {
                            SetState(STATE_NORMAL);
                        }
                    }
                    break;
                case STATE_SPIT:
                    float ballLaunchFrame = 50;
                    // The check fires only on the frame that crosses 50, so exactly one ball is
                    // spat per spit animation even across several frames.
                    if (oldTime < ballLaunchFrame && currentStateTime >= ballLaunchFrame)
                    {
                        BarfEatenBall();
                    }

                    if (AnimDone())
                    {
                        if (ballsEaten > 0)
                        {
                            SetState(STATE_SCARED);
                        }
                        else
                        {
                            SetState(STATE_NORMAL);
                        }
                    }
                    break;
            }
        }

    }

    /// <summary>
    /// Runs at most once per frame through drawComplete. pos is saved to kh, shifted by the shake
    /// offset while not paused, and restored at the end, so the shake is only visual and never
    /// moves the collision position.
    /// </summary>
    public override void Draw()
    {
        if (!drawComplete)
        {
            kh.set(pos);
            if (!MidGame.staticMidGame.frameTime.Paused())
            {
                pos.add(shakePos);
            }

            // Parts spread and the belly grows with held balls: 5 balls give 1.5, placing the
            // belly at (9, 18) from centre when facing right.
            float embiggenScale = 1 + ballsEaten * (0.1f);

            float bellyScale = embiggenScale;
            float scaleX = Mathf.Abs(scale.x);

            // The belly is drawn twice: first as a shadow behind the body at shadowOfsHigh, then
            // in colour over the body.
            if (ballsEaten > 0)
            {
                if (scale.x < 0)
                {
                    PigGameObj.scrapDrawVec1.set(-bellyOfs.x, bellyOfs.y);
                    bellyScale = -bellyScale;
                }
                else
                {
                    PigGameObj.scrapDrawVec1.set(bellyOfs.x, bellyOfs.y);
                }
                PigGameObj.scrapDrawVec1.multiply(embiggenScale);
                PigGameObj.scrapDrawVec1.add(pos);

                PigGameObj.scrapDrawVec2.set(bellyScale, embiggenScale);
                PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfsHigh);
                bellyAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
            }

            DrawSpriteAnimCameraShadow(currentAnim, 0, PigGameObj.shadowOfsHigh, cellWidth, cellHeight);
            currentAnim.Draw(pos, angle, origin, scale, color, 0);

            if (ballsEaten > 0)
            {
                if (scale.x < 0)
                {
                    PigGameObj.scrapDrawVec1.set(-bellyOfs.x, bellyOfs.y);

                }
                else
                {
                    PigGameObj.scrapDrawVec1.set(bellyOfs.x, bellyOfs.y);
                }
                PigGameObj.scrapDrawVec1.multiply(embiggenScale);
                PigGameObj.scrapDrawVec1.add(pos);


                PigGameObj.scrapDrawVec2.set(bellyScale, embiggenScale);
                bellyAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color, 0);
            }



            // Arms and legs are stretched in x only: facing right they use the body's unsigned x
            // scale, and facing left they use -embiggenScale. Their y scale stays at defaultScale.
            scaleX = Mathf.Abs(scale.x);
            bellyScale = embiggenScale;
            if (scale.x < 0)
            {
                PigGameObj.scrapDrawVec1.set(-armsLeftOfs.x, armsLeftOfs.y);
                scaleX = -bellyScale;
            }
            else
            {
                PigGameObj.scrapDrawVec1.set(armsLeftOfs.x, armsLeftOfs.y);
            }
            PigGameObj.scrapDrawVec1.multiply(embiggenScale);
            PigGameObj.scrapDrawVec1.add(pos);

            PigGameObj.scrapDrawVec2.set(scaleX, defaultScale);
            armsLeftAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color, 0);

            // scaleX keeps the value set for the arms, which matches here because both branches
            // test the same sign.
            if (scale.x < 0)
            {
                PigGameObj.scrapDrawVec1.set(-legsOfs.x, legsOfs.y);
                scaleX = -bellyScale;
            }
            else
            {
                PigGameObj.scrapDrawVec1.set(legsOfs.x, legsOfs.y);
            }
            PigGameObj.scrapDrawVec1.multiply(embiggenScale);
            PigGameObj.scrapDrawVec1.add(pos);

            PigGameObj.scrapDrawVec2.set(scaleX, defaultScale);
            legsAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color, 0);



            Player p = MidGame.CurrentPlayer();
            // The remaining-ball counter shows outside the editor when the current player is
            // within 1000 units and the stomach is not full.
            if (!PigGameBase.editorActive)
            {
                float showValTop = 1000;
                float showValBot = 700;
                float dist = p.pos.distance(pos);
                if (dist < showValTop)
                {
                    float alpha = 1;

                    int remainBalls = ballsEatenMax - ballsEaten;
                    if (remainBalls > 0)
                    {

                        // The text shrinks with distance: full 0.9 size within 700, 0.45 at 850,
                        // near zero at 1000.
                        float distAlpha = (dist - showValBot) / (showValTop - showValBot);
                        if (distAlpha < 0)
                        {
                            distAlpha = 0;
                        }

                        float bottomY = -32;
                        float yOfs = 0;
                        PigGameBase.fontDrawer.SetColor(PigGameButton.solnoroGreen_Red, PigGameButton.solnoroGreen_Green, PigGameButton.solnoroGreen_Blue, alpha);
                        PigGameObj.scrapDrawVec1.set(pos);
                        PigGameObj.scrapDrawVec1.x += yOfs;
                        PigGameObj.scrapDrawVec1.subtract(8, bottomY + 0.5f * yOfs);

                        PigGameBase.fontDrawer.Clear();
                        PigGameBase.fontDrawer.AppendLocal("" + remainBalls);
                        PigGameBase.fontDrawer.angle = 0;
                        PigGameBase.fontDrawer.Scale(0.9f * (1 - distAlpha));
                        PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, PigGameButton.solnoroGreen_Red, PigGameButton.solnoroGreen_Green, PigGameButton.solnoroGreen_Blue, 2, 5);
                        // The font scale is set back to 0.9 for the next user of the shared
                        // fontDrawer.
                        PigGameBase.fontDrawer.Scale(0.9f);
                    }

                }
            }

            drawComplete = true;

            pos.set(kh);
        }
    }
}
