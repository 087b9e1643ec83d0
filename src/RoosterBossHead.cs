/*
 * Runs the head of a rooster boss as a pooled game object. Its face state machine stretches a neck
 * to peck at a nearby player or ball, fires eye lasers in timed volleys, and plays hurt, angry,
 * egg-laying and dying reactions. StaticLoad builds separate pools of twelve heads for the game
 * and the editor. LaunchObj takes a deleted head, registers it with the current level and calls
 * Launch, which resets it to the idle face. Each Update advances faceStateTime and acts on
 * faceState, while public methods such as SetFaceAngry, TakeDamage and DoFaceSuperShot switch
 * faces from outside. DrawPart renders the neck segments and the head from bodySegmentLen, which
 * the peck states grow and shrink.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Face state, timers and parts belong to each instance. Tuning values, sprite data and the object
/// pools are static and shared by all heads.
/// </summary>
public sealed class RoosterBossHead : RoosterBossBase {
    /// <summary>
    /// Equals the seven ANIMS_HEAD indices 0 to 6 and the length of the anim arrays made below.
    /// </summary>
    private const int ANIMS_MAX = 7;

    public RoosterBossHead() {
        classType = 858;
        anims = new SpriteAnim[7];
        spriteAnimShared = new SpriteAnimShared[7];
        cellWidth = 32;
        cellHeight = 32;
        // hitSize is a static on RoosterBossBase, shared beyond this instance. The half extents
        // become 80 by 80, so hitWidthSquared is 80 * 80 = 6400.
        RoosterBossBase.hitSize = 80f;
        hitWidthHalf = RoosterBossBase.hitSize;
        hitHeightHalf = hitWidthHalf;
        worldType = 8;
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
        attackDamageType = 292;
        suctionBallMag = 0f;
        lu = 0.002f;
        // Two slots, left then right eye. They stay empty until SetFaceState fills them from the
        // per-stage eye parts, so Launch has to run before any laser or super-shot code reads
        // them.
        eyeBallParts = new BossPart[2];
    }

    public void SetFaceIdle() {
        SetFaceState(FACE_STATE_IDLE);
    }

    public void SetFaceAngry() {
        SetFaceState(FACE_STATE_ANGRY);
    }

    /// <summary>
    /// Egg laying can only start from the idle face, and the return value tells the caller whether
    /// it began. Update has no case for this face, so it stays until another SetFace call.
    /// </summary>
    public bool SetFaceLayEgg() {
        if (faceState == FACE_STATE_IDLE) {
            SetFaceState(FACE_STATE_LAY_EGG);
            return true;
        }

        return false;
    }

    public void SetFacePreDying() {
        SetFaceState(FACE_STATE_PRE_DYING);
    }

    public void SetFaceDying() {
        SetFaceState(FACE_STATE_DYING);
    }

    /// <summary>
    /// Central face switch. Every call restarts faceStateTime at zero, so the timed checks in
    /// Update measure from here. A state without a case, such as FACE_STATE_DO_LASERS, changes only
    /// faceState and the timer, and keeps the current head anim and eye angles.
    /// </summary>
    private void SetFaceState(int newState) {
        faceState = newState;
        faceStateTime = 0f;
        switch (faceState) {
            case FACE_STATE_HURT:
                headAnimCurrent = anims[ANIMS_HEAD_HURT];
                PigGameObj.PlaySound(MidGame.ROOSTER_BOSS_HURT_SOUND);
                break;
            case FACE_STATE_ANGRY:
                headAnimCurrent = anims[ANIMS_HEAD_ANGRY];
                headAnimCurrent.PlayAnim(1f);
                PigGameObj.PlaySound(MidGame.ROOSTER_BOSS_ANGRY_SOUND);
                break;
            case FACE_STATE_LAY_EGG:
                headAnimCurrent = anims[ANIMS_HEAD_LAY_EGG];
                headAnimCurrent.PlayAnim(1f);
                PigGameObj.PlaySound(MidGame.ROOSTER_BOSS_LAYEGGS_SOUND);
                break;
            // Restarts the short gap timer that Update counts down before returning to
            // FACE_STATE_DO_LASERS.
            case FACE_STATE_DO_LASERS_WAIT:
                eyeballShootTimerSub.reset();
                break;
            case FACE_STATE_IDLE:
                headAnimCurrent = anims[ANIMS_HEAD_UP];
                // Rebinds the eye slots to the parts for currentStage, which has to lie in 0..2
                // because each part array holds three entries. The angles are zeroed so the eyes
                // face straight ahead again after a spin or a track.
                eyeBallParts[0] = partEyeLeft[currentStage];
                eyeBallParts[1] = partEyeRight[currentStage];
                for (int i = 0; i < eyeBallParts.Length; i++) {
                    eyeBallParts[i].angle = 0f;
                }

                break;
            case FACE_STATE_PRE_DYING:
                // Stops any talk sound first. The new id is kept, so a later TryTalking can stop
                // this sound too.
                StopSound(talkingSoundId);
                talkingSoundId = PigGameObj.PlaySound(MidGame.BOSS_PIG_PRE_BARF_SOUND1, 1f);
                eyeBallParts[0] = partEyeLeft[currentStage];
                eyeBallParts[1] = partEyeRight[currentStage];
                break;
            case FACE_STATE_DYING:
                eyeBallParts[0] = partEyeLeft[currentStage];
                eyeBallParts[1] = partEyeRight[currentStage];
                break;
            case FACE_STATE_PULL_BACK:
                StartSquishInX(1.5f, 0.5f);
                break;
            case FACE_STATE_ATTACK_MOVE:
                PigGameObj.PlaySound(MidGame.ROOSTER_BOSS_HEADSTRETCH_SOUND);
                break;
            case FACE_STATE_PECK_HIT:
                PigGameObj.PlaySound(MidGame.ROOSTER_BOSS_HEADSTRIKE_SOUND);
                headAnimCurrent = anims[ANIMS_HEAD_PECK_DOWN];
                StartSquishInY(2f, 0.5f);
                break;
            case FACE_STATE_PECK_RETURN:
                headAnimCurrent = anims[ANIMS_HEAD_UP];
                break;
            case FACE_STATE_SUPER_SHOT:
                // Clears the regular-shot count that ReadyForSuperShot checks. Starts the eyes
                // mirrored at plus and minus 100 degrees, and Update then spins them apart. This
                // case reuses whatever parts eyeBallParts already holds.
                regularShotCount = 0;
                superShotAngle = 100f;
                eyeBallParts[0].angle = superShotAngle;
                eyeBallParts[1].angle = -superShotAngle;
                superShotCount = 0;
                break;
            case FACE_STATE_TRACK_PLAYER_LASERS:
                // Resets the same counters but leaves the eye angles to Update, which aims both
                // eyes at a player every frame.
                regularShotCount = 0;
                superShotCount = 0;
                eyeballShootTimerSub.reset();
                break;
        }
    }

    /// <summary>
    /// Body state switch, kept separate from the face state. It clears lastSpitterObj and restarts
    /// currentStateTime. Only STATE_PLAYER_HIT has a side effect: it tells roosterBoss that this
    /// part hit a player. The other listed states just record the value.
    /// </summary>
    public override void SetState(int newState) {
        lastSpitterObj = null;
        currentState = newState;
        currentStateTime = 0f;
        switch (currentState) {
            case STATE_PLAYER_HIT:
                roosterBoss.PartHitPlayer();
                break;
            case STATE_MOVE_LEFT:
            case STATE_MOVE_DOWN:
            case STATE_MOVE_RIGHT:
            case STATE_MOVE_UP:
            case STATE_RETURN_START:
            case STATE_IDLE:
            case STATE_START_UP:
                break;
        }
    }

    public void TryTalking() {
        // Stops the last talk sound by its stored id before starting a new random one, so talk
        // lines started here do not stack.
        StopSound(talkingSoundId);
        talkingSoundId = PigGameObj.PlaySoundRand(MidGame.BOSS_PIG_TALK_SOUND3, 5, 1f);
    }

    public void DoFaceSuperShot() {
        // Chooses between the tracking volley and the spinning volley. Both return to the idle
        // face after superShotCountMax shots.
        if (doPlayerTrackLasers) {
            SetFaceState(FACE_STATE_TRACK_PLAYER_LASERS);
        } else {
            SetFaceState(FACE_STATE_SUPER_SHOT);
        }
    }

    private void UpdateEating(float timestep) {
    }

    public override void SetDeleted() {
        base.SetDeleted();
    }

    /// <summary>
    /// Builds the game pool and the editor pool of twelve heads once, loading sprite anims for each
    /// head. On every call it marks all heads deleted so they are free to launch. objList is left
    /// pointing at the editor pool, and LaunchObj reselects the list before it searches.
    /// </summary>
    public static void StaticLoad() {
        if (spriteSheet == null) {
            spriteSheet = new SpriteSheet("data/playeranims.png");
        }

        if (objListGame == null) {
            objListGame = new RoosterBossHead[12];
            for (int i = 0; i < objListGame.Length; i++) {
                objListGame[i] = new RoosterBossHead();
                objListGame[i].LoadContent();
            }

            objListEditor = new RoosterBossHead[12];
            for (int i = 0; i < objListEditor.Length; i++) {
                objListEditor[i] = new RoosterBossHead();
                objListEditor[i].LoadContent();
            }
        }

        objList = objListGame;
        for (int i = 0; i < objList.Length; i++) {
            objList[i].SetDeleted();
        }

        objList = objListEditor;
        for (int i = 0; i < objList.Length; i++) {
            objList[i].SetDeleted();
        }
    }

    /// <summary>
    /// Builds the seven sprite anims from one sheet. cellWidth and cellHeight are set before each
    /// constructor call because they are passed in as the cell size. Head cells are 128 by 80, side
    /// by side in the row at y 80 starting at x 1024, each one 128 past the last. The two-frame
    /// angry strip, 1408 to 1664, ends where the lay-egg strip begins. Neck cells are 64 by 64 in
    /// the row at y 0.
    /// </summary>
    public override void LoadContent() {
        int index = ANIMS_HEAD_UP;
        cellWidth = 128;
        cellHeight = 80;
        anims[index] = new SpriteAnim(spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0,
            new Point(1024, 80), 1, animTimePerFrame);
        index = ANIMS_HEAD_PECK_DOWN;
        cellWidth = 128;
        cellHeight = 80;
        anims[index] = new SpriteAnim(spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0,
            new Point(1152, 80), 1, animTimePerFrame);
        index = ANIMS_HEAD_HURT;
        cellWidth = 128;
        cellHeight = 80;
        anims[index] = new SpriteAnim(spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0,
            new Point(1280, 80), 1, animTimePerFrame);
        index = ANIMS_HEAD_ANGRY;
        cellWidth = 128;
        cellHeight = 80;
        anims[index] = new SpriteAnim(spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0,
            new Point(1408, 80), 2, animTimePerFrame);
        index = ANIMS_HEAD_LAY_EGG;
        cellWidth = 128;
        cellHeight = 80;
        anims[index] = new SpriteAnim(spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0,
            new Point(1664, 80), 2, animTimePerFrame);
        index = ANIMS_HEAD_NECK_UP;
        cellWidth = 64;
        cellHeight = 64;
        anims[index] = new SpriteAnim(spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0,
            new Point(1376, 0), 1, animTimePerFrame);
        index = ANIMS_HEAD_NECK_OUT;
        cellWidth = 64;
        cellHeight = 64;
        anims[index] = new SpriteAnim(spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0,
            new Point(1440, 0), 1, animTimePerFrame);
        // DrawPart draws every neck segment with this one anim.
        neckAnim = anims[ANIMS_HEAD_NECK_UP];
        neckAnim.PlayAnim(playSpeed);
        // Ears pivot near their corner (0.2, 0.2) and eyes about their centre (0.5, 0.5), so the
        // angles set by the laser states turn the eyes in place. The loop bound comes from
        // partEarLeft, and all four arrays hold three stage entries.
        for (int i = 0; i < partEarLeft.Length; i++) {
            partEarLeft[i].origin = new Vec2(0.2f, 0.2f);
            partEarLeft[i].usesOrigin = true;
            partEarRight[i].origin = new Vec2(0.2f, 0.2f);
            partEarRight[i].usesOrigin = true;
            partEyeLeft[i].origin = new Vec2(0.5f, 0.5f);
            partEyeLeft[i].usesOrigin = true;
            partEyeRight[i].origin = new Vec2(0.5f, 0.5f);
            partEyeRight[i].usesOrigin = true;
        }

        // Restores the 32 by 32 cell size set in the constructor, after the per-anim sizes above.
        cellWidth = 32;
        cellHeight = 32;
        headAnimCurrent = anims[ANIMS_HEAD_UP];
        PlayAnim(ANIMS_HEAD_UP, playSpeed);
        defaultScaleX = RoosterBossBase.defaultScale;
        scale.set(defaultScaleX);
        squishScale.set(defaultScaleX, defaultScaleX);
        origin.set(0.5f, 0.5f);
    }

    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames) {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet,
            cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// Takes the first deleted head, from the pool for the current mode, that the level accepts
    /// (GetNewPillBugObj returns zero or more). It launches that head at newSpawnPos and returns
    /// it. It returns null when no pooled head is both free and accepted.
    /// </summary>
    public static RoosterBossHead LaunchObj(Vec2 newSpawnPos) {
        if (PigGameBase.editorActive) {
            objList = objListEditor;
        } else {
            objList = objListGame;
        }

        for (int i = 0; i < objList.Length; i++) {
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0) {
                objList[i].Launch(newSpawnPos);
                return objList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Level-file variant. It always uses the game pool, reads the head's saved data from scanner
    /// first, then launches at the pos that data loaded.
    /// </summary>
    public static RoosterBossHead LaunchObj(StringReader scanner, bool verbose) {
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++) {
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0) {
                objList[i].LoadLevelData(scanner, verbose);
                objList[i].Launch(objList[i].pos);
                return objList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Resets a pooled head for reuse. Spawn runs before pos and the collision rect are set.
    /// SetFaceState(FACE_STATE_IDLE) comes after the body reset, which binds the eye slots for
    /// currentStage before any laser code reads them. kh and lastSpawnPos both start at the spawn
    /// point. The head registers itself as headSegment, with partHead as its left part.
    /// </summary>
    public void Launch(Vec2 newPos) {
        specialAttribute = 20;
        Spawn();
        partType = -1;
        pos.set(newPos);
        angle = 0f;
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        stuckInsideSameCount = 0;
        hadPlayerCollision = false;
        regularShotCount = 0;
        lv.reset();
        lw.set(0f);
        talkingSoundId = 0L;
        defaultScaleX = RoosterBossBase.defaultScale;
        scale.set(defaultScaleX);
        squishScale.set(defaultScaleX, defaultScaleX);
        CollOn(true);
        vel.set(0f);
        // Update turns STATE_SETUP_WAIT into STATE_IDLE on the first frame that gameplay runs.
        SetState(STATE_SETUP_WAIT);
        SetFaceState(FACE_STATE_IDLE);
        kh.set(pos);
        lastSpawnPos.set(pos);
        oldVel.set(vel);
        partLeft = partHead;
        headSegment = this;
    }

    public bool SuperShotDone() {
        // True once neither volley face is active, whether the volley finished or another face
        // change cut it short.
        return faceState != FACE_STATE_SUPER_SHOT && faceState != FACE_STATE_TRACK_PLAYER_LASERS;
    }

    public bool ReadyForSuperShot() {
        // Example: with regularShotCountDoSuper 3, the head needs three finished regular volleys
        // and at least 1500 of idle faceStateTime. Any pull-back at a nearby target resets that
        // idle time.
        if (faceState == FACE_STATE_IDLE && faceStateTime >= 1500f && regularShotCount >= regularShotCountDoSuper) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Always refuses, so no eater can take the head.
    /// </summary>
    public override bool EatenByPig(Player newEaterPlayer) {
        return false;
    }

    /// <summary>
    /// These empty overrides give the head no pillbug-to-pillbug hits, no wall bounce and no wall
    /// tests.
    /// </summary>
    public override void OtherPillbugHit(PillBugBase otherPillbug) {
    }

    public override void HitWallBounce(CollHit collHit) {
    }

    public override void WallTestAll(PigGameObj[] wallList, int wallListCurr) {
    }

    /// <summary>
    /// A ball touching the head outside the pull-back and attack-move faces takes 1 damage and is
    /// knocked away. Balls with specialAttribute 52, jumping balls and captured balls are ignored.
    /// The shared DamageInfo.staticDamage is cleared first so no field from an earlier hit carries
    /// over.
    /// </summary>
    public override void BallHit(BallObj otherBallObj) {
        if (faceState != FACE_STATE_PULL_BACK && faceState != FACE_STATE_ATTACK_MOVE &&
            otherBallObj.specialAttribute != 52 && !otherBallObj.isJumping() && !otherBallObj.IsCaptured()) {
            DamageInfo.staticDamage.Clear();
            DamageInfo.staticDamage.instigator = this;
            DamageInfo.staticDamage.damager = this;
            DamageInfo.staticDamage.attackDir.set(otherBallObj.vel);
            DamageInfo.staticDamage.attackPos.set(pos);
            DamageInfo.staticDamage.damageAmount = 1;
            DamageInfo.staticDamage.damageType = 32;
            otherBallObj.DamageHit(DamageInfo.staticDamage);
            int jumpSpaceCount = 6;
            // The facing is roosterBoss.angle plus the head angle, in degrees, times pi/180
            // (0.017453292). The ball is moved 50 units along that direction, plus a random offset
            // scaled by 16, then starts a 6-space jump in the same direction.
            MathHelp.AngToVector(0.017453292f * (roosterBoss.angle + angle), PigGameObj.scrapVec1);
            PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
            PigGameObj.scrapVec2.multiply(50f);
            PigGameObj.scrapVec2.add(pos);
            MathHelp.RandVector2(PigGameObj.scrapDrawVec1, CalnoLioBase.Rand, 16f);
            PigGameObj.scrapVec2.add(PigGameObj.scrapDrawVec1);
            otherBallObj.Pos(PigGameObj.scrapVec2);
            otherBallObj.StartJumpBlocks(PigGameObj.scrapVec2, PigGameObj.scrapVec1, jumpSpaceCount);
        }
    }

    /// <summary>
    /// Spawns two shrinking flashes at attackPos through the shared FxInfoPack.staticPack. The
    /// first scales from 6 to 0 over flashTimeUse. The second, tinted with green 0.4, scales from 5
    /// to 0 over flashTimeUse + 50. The pack is not cleared between the two launches, so the second
    /// keeps the first one's startPos and anim index. Example: flashTimeUse 300 gives lifetimes of
    /// 300 and 350.
    /// </summary>
    private void FlashAttack(Vec2 attackPos, float flashTimeUse) {
        PigGameObj.scrapDrawVec1.set(attackPos);
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(PigGameObj.scrapDrawVec1);
        FxInfoPack.staticPack.newIdleAnimIndex = 4;
        FxInfoPack.staticPack.startScale = 6f;
        FxInfoPack.staticPack.endScale = 0f;
        FxInfoPack.staticPack.lifetime = flashTimeUse;
        FxInfoPack.staticPack.newOwner = this;
        FlashObj.LaunchGroupSpread(1);
        FxInfoPack.staticPack.newGreen = 0.4f;
        FxInfoPack.staticPack.startScale = 5f;
        FxInfoPack.staticPack.endScale = 0f;
        FxInfoPack.staticPack.lifetime = flashTimeUse + 50f;
        FxInfoPack.staticPack.newOwner = this;
        FlashObj.LaunchGroupSpread(1);
    }

    /// <summary>
    /// Fires one laser from each eye for every active, undeleted player, so two players double the
    /// shots. The direction is (1, 0) rotated by the eye angle plus the head angle. With
    /// alternateShooting set, only the eye chosen by shootLeft fires per player, and the loop
    /// breaks after it. eyeballShootSub counts calls, not shots.
    /// </summary>
    private void CheckEyeballShoot() {
        for (int i = 0; i < MidGame.staticMidGame.playerList.Length; i++) {
            Player player = MidGame.staticMidGame.playerList[i];
            if (player.activeInLevel && !player.Deleted()) {
                for (int j = 0; j < eyeBallParts.Length; j++) {
                    PigGameObj.scrapVec1.set(eyeBallParts[j].lastDrawPos);
                    if (!alternateShooting || (shootLeft && j == 0) || (!shootLeft && j == 1)) {
                        PigGameObj.scrapDrawVec1.set(eyeBallParts[j].lastDrawPos);
                        PigGameObj.scrapDrawVec2.set(1f, 0f);
                        float f = eyeBallParts[j].angle + angle;
                        MathHelp.RotateVector(PigGameObj.scrapDrawVec2, MathHelp.toRadians(f));
                        WallSpaceBigBlock.SpawnOtherBalls(PigGameObj.scrapDrawVec1, angle, PigGameObj.scrapDrawVec2,
                            true, 48, this, 1, 19);
                        PigGameObj.PlaySoundRand(MidGame.BOSS_PIG_LASER_SOUND1, 2);
                        // Flips after every shot. Example with alternateShooting set: shootLeft
                        // true fires eye 0 and becomes false, so the next call fires eye 1.
                        shootLeft = !shootLeft;
                        if (alternateShooting) {
                            break;
                        }
                    }
                }
            }
        }

        eyeballShootSub++;
    }

    public bool HeadAttacking() {
        // Covers the forward strike and its return, but not the pull-back wind-up.
        return faceState == FACE_STATE_ATTACK_MOVE || faceState == FACE_STATE_PECK_HIT ||
               faceState == FACE_STATE_PECK_RETURN;
    }

    public bool WingsOut() {
        // The wings are out from the wind-up through the hit, and back in once the peck returns.
        return faceState == FACE_STATE_PULL_BACK || faceState == FACE_STATE_ATTACK_MOVE ||
               faceState == FACE_STATE_PECK_HIT;
    }

    public bool TailUp() {
        // The tail is up only while the peck lands and returns.
        return faceState == FACE_STATE_PECK_HIT || faceState == FACE_STATE_PECK_RETURN;
    }

    public float WingsForwardPos() {
        // How far the neck reaches beyond its idle length: 400 - 128 = 272 at a full peck, -60 -
        // 128 = -188 fully pulled back, and 0 at rest.
        return bodySegmentLen - bodySegLenIdle;
    }

    public void TakeDamage() {
        // Update eases the neck back to idle, and leaves the hurt face after 2000 once the camera
        // has stopped moving.
        SetFaceState(FACE_STATE_HURT);
    }

    public bool FaceIsHurt() {
        return faceState == FACE_STATE_HURT;
    }

    /// <summary>
    /// Damages walls along a diagonal segment through pos, from offset (+d, -d) to (-d, +d) with d
    /// = blockSizeDouble, rotated by the head angle. The second query tests the same segment traced
    /// from the opposite end with a larger range. LevelObj.MAXCOLLISIONDISTANCESQUARED is a shared
    /// static: each query widens it (512 squared, then 2048 squared), and it goes back to 65536,
    /// which is 256 squared, right after.
    /// </summary>
    private void UpdateWallAttack() {
        PigGameObj pigGameObj = null;
        float startOffsetX = PigGameObj.blockSizeDouble;
        float endOffsetX = PigGameObj.blockSizeDouble;
        float startOffsetY = PigGameObj.blockSizeDouble;
        float endOffsetY = PigGameObj.blockSizeDouble;
        int collCheckFlags = 128 + 8;
        PigGameObj.scrapVec1.set(startOffsetX, -startOffsetY);
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
        PigGameObj.lineStartPos.set(pos);
        PigGameObj.lineStartPos.add(PigGameObj.scrapVec1);
        PigGameObj.scrapVec1.set(-endOffsetX, endOffsetY);
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
        PigGameObj.lineEndPos.set(pos);
        PigGameObj.lineEndPos.add(PigGameObj.scrapVec1);
        LevelObj.MAXCOLLISIONDISTANCESQUARED = 262144f;
        pigGameObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos,
            collHitFlags, 0, collCheckFlags, -1, -1, -1, false, false, false, this);
        LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
        if (pigGameObj != null) {
            // normalVec takes the rotated end offset still held in scrapVec1, then the hit object
            // is damaged.
            normalVec.set(PigGameObj.scrapVec1);
            DamageWall(pigGameObj);
        }

        pigGameObj = null;
        PigGameObj.scrapVec1.set(-startOffsetX, startOffsetY);
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
        PigGameObj.lineStartPos.set(pos);
        PigGameObj.lineStartPos.add(PigGameObj.scrapVec1);
        PigGameObj.scrapVec1.set(endOffsetX, -endOffsetY);
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
        PigGameObj.lineEndPos.set(pos);
        PigGameObj.lineEndPos.add(PigGameObj.scrapVec1);
        LevelObj.MAXCOLLISIONDISTANCESQUARED = 4194304f;
        pigGameObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos,
            collHitFlags, 0, collCheckFlags, -1, -1, -1, false, false, false, this);
        LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
        if (pigGameObj != null) {
            normalVec.set(PigGameObj.scrapVec1);
            DamageWall(pigGameObj);
        }
    }

    /// <summary>
    /// Per-frame driver, with step being the frame step times lm. In the editor the base update,
    /// squish, anim and part updates are skipped, but currentStateTime still advances and the
    /// collision rect is still refreshed. Face logic runs only while level gameplay runs and no
    /// movie plays. Body state logic needs only gameplay to be running.
    /// </summary>
    public override void Update(FrameTime frameTime) {
        float step = frameTime.GetStep() * lm;
        if (!PigGameBase.editorActive) {
            base.Update(frameTime);
            UpdateSquish(frameTime);
            if (headAnimCurrent != null) {
                headAnimCurrent.Update(frameTime);
            }

            partHead.Update(step);
            partNeck.Update(step);
        }

        currentStateTime += step;
        if (PigGameBase.staticGame.LevelGameplayRunning()) {
            if (!MidGame.movieActive) {
                // Kept so the laser states can find the frame on which faceStateTime crosses
                // laserFlashWaitTime.
                float prevFaceStateTime = faceStateTime;
                faceStateTime += step;
                switch (faceState) {
                    case FACE_STATE_IDLE:
                        // A target player wins over a ball: once roosterBoss returns a player, no
                        // ball is checked, even if that player is out of range. Either target
                        // closer than attackDist 400 starts the pull-back.
                        targetPlayer = roosterBoss.GetTargetPlayer();
                        targetBall = roosterBoss.GetTargetBall();
                        if (targetPlayer != null) {
                            if (targetPlayer.pos.distance(pos) < attackDist) {
                                SetFaceState(FACE_STATE_PULL_BACK);
                            }
                        } else if (targetBall != null && targetBall.pos.distance(pos) < attackDist) {
                            SetFaceState(FACE_STATE_PULL_BACK);
                        }

                        break;
                    case FACE_STATE_PULL_BACK:
                        // Example from the idle length 128: the neck shrinks by 0.25 per step unit
                        // and is near 3 when pullbackHoldTime 500 passes. The snap to -60
                        // therefore comes from the timer, not from reaching the limit.
                        if (bodySegmentLen > bodySegLenPullBack) {
                            bodySegmentLen -= step * headMoveBackSpeed;
                        }

                        if (faceStateTime > pullbackHoldTime) {
                            bodySegmentLen = bodySegLenPullBack;
                            SetFaceState(FACE_STATE_ATTACK_MOVE);
                        }

                        break;
                    case FACE_STATE_ATTACK_MOVE:
                        // Walls along the head's path are damaged on every frame of the strike. At
                        // 2.2 per step unit the neck grows from -60 to 400 in about 209 units. It
                        // then clamps at 400 and switches to the peck hit, with a 300-long flash
                        // 100 units ahead along the facing.
                        UpdateWallAttack();
                        if (bodySegmentLen < bodySegLenPeckHit) {
                            bodySegmentLen += step * headMoveSpeed;
                        } else {
                            bodySegmentLen = bodySegLenPeckHit;
                            SetFaceState(FACE_STATE_PECK_HIT);
                            PigGameObj.scrapVec1.set(100f, 0f);
                            MathHelp.RotateVector(PigGameObj.scrapVec1,
                                0.017453292f * (roosterBoss.angle + angle));
                            PigGameObj.scrapVec1.add(pos);
                            FlashAttack(PigGameObj.scrapVec1, 300f);
                        }

                        break;
                    case FACE_STATE_PECK_HIT:
                        if (faceStateTime > peckHitWaitTime) {
                            SetFaceState(FACE_STATE_PECK_RETURN);
                        }

                        break;
                    case FACE_STATE_PECK_RETURN:
                        float returnSpeedScale = 1f;
                        // In attack stages above 1 the head returns three times faster. The trip
                        // from 400 to 128 takes 272 / 0.75, about 363 units, instead of 1088, and
                        // the hold check drops to 500 / 3, about 167. The else branch means the
                        // idle face starts only once the neck is at or below bodySegLenIdle.
                        if (pBManager.AttackStage() > 1) {
                            returnSpeedScale = 3f;
                        }

                        if (bodySegmentLen > bodySegLenIdle) {
                            bodySegmentLen -= step * headMoveBackSpeed * returnSpeedScale;
                        } else if (faceStateTime > pullbackHoldTime / returnSpeedScale) {
                            PigGameObj.PlaySound(MidGame.ROOSTER_BOSS_TAILSWISH_SOUND);
                            bodySegmentLen = bodySegLenIdle;
                            SetFaceState(FACE_STATE_IDLE);
                        }

                        break;
                    case FACE_STATE_ANGRY:
                        // Each time lv reports ready, lw gets a random vector scaled by shakeDist
                        // plus shakeDistExtra times faceStateTime / 2000. At 1000, half the extra
                        // is added. DrawPart offsets the drawn head by lw.
                        lv.update(step);
                        if (lv.isReady()) {
                            lv.reset();
                            float angryShakeRampTime = 2000f;
                            float extraShake = PillBugBase.shakeDistExtra * (faceStateTime / angryShakeRampTime);
                            MathHelp.RandVector2(lw, CalnoLioBase.Rand, PillBugBase.shakeDist + extraShake);
                        }

                        break;
                    case FACE_STATE_HURT:
                        // Closes 10% of the gap to the idle length on every Update call, whatever
                        // the step.
                        bodySegmentLen = Mathf.Lerp(bodySegmentLen, bodySegLenIdle, 0.1f);
                        if (faceStateTime > 2000f && !pBManager.MovingCamera()) {
                            SetFaceState(FACE_STATE_IDLE);
                        }

                        break;
                    case FACE_STATE_SUPER_SHOT:
                        // prevFaceStateTime holds faceStateTime from before this frame, so the flash fires
                        // exactly once, on the frame that crosses laserFlashWaitTime. The flash
                        // lasts until the shot: 220 - 70 = 150 ms here.
                        if (prevFaceStateTime < laserFlashWaitTime && faceStateTime >= laserFlashWaitTime) {
                            for (int i = 0; i < eyeBallParts.Length; i++) {
                                PigGameObj.scrapVec1.set(eyeBallParts[i].lastDrawPos);
                                if (!alternateShooting || (shootLeft && i == 0) || (!shootLeft && i == 1)) {
                                    FlashAttack(eyeBallParts[i].lastDrawPos, laserShootWaitTimeSuper - laserFlashWaitTime);
                                }
                            }
                        }

                        // Because faceStateTime drops by 220 after each shot, it restarts below
                        // 70. So the flash fires again in every cycle, and the eyes hold still for
                        // its first 70.
                        if (faceStateTime >= laserFlashWaitTime) {
                            superShotAngle += step * superShotSpin;
                            eyeBallParts[0].angle = superShotAngle;
                            eyeBallParts[1].angle = -superShotAngle;
                        }

                        // Subtracting rather than zeroing keeps any overshoot, so shots stay 220
                        // apart on average. Example: 24 shots at 220 each last about 5280 before
                        // SetFaceState(0), the idle face. alternateShooting is cleared here, so
                        // later regular volleys fire both eyes unless something sets it again.
                        if (faceStateTime >= laserShootWaitTimeSuper) {
                            alternateShooting = false;
                            CheckEyeballShoot();
                            superShotCount++;
                            faceStateTime -= laserShootWaitTimeSuper;
                            if (superShotCount >= superShotCountMax) {
                                SetFaceState(0);
                            }
                        }

                        break;
                    case FACE_STATE_TRACK_PLAYER_LASERS:
                        // Same flash timing as the spinning volley.
                        if (prevFaceStateTime < laserFlashWaitTime && faceStateTime >= laserFlashWaitTime) {
                            for (int i = 0; i < eyeBallParts.Length; i++) {
                                PigGameObj.scrapVec1.set(eyeBallParts[i].lastDrawPos);
                                if (!alternateShooting || (shootLeft && i == 0) || (!shootLeft && i == 1)) {
                                    FlashAttack(eyeBallParts[i].lastDrawPos, laserShootWaitTimeSuper - laserFlashWaitTime);
                                }
                            }
                        }

                        // superShotAngle still advances but is not applied to the eyes. Both eyes
                        // aim at the player closest to the left eye. The aim is converted to
                        // degrees and the head angle subtracted, because CheckEyeballShoot adds
                        // the head angle back when it fires.
                        superShotAngle += step * superShotSpin;
                        Player player = MidGame.ClosestCurrentPlayer(eyeBallParts[0].lastDrawPos);
                        PigGameObj.scrapVec1.set(player.pos);
                        PigGameObj.scrapVec1.subtract(eyeBallParts[0].lastDrawPos);
                        float eyeAimAngle = MathHelp.VectorToAng(PigGameObj.scrapVec1);
                        eyeBallParts[0].angle = MathHelp.toDegrees(eyeAimAngle) - angle;
                        PigGameObj.scrapVec1.set(player.pos);
                        PigGameObj.scrapVec1.subtract(eyeBallParts[1].lastDrawPos);
                        eyeAimAngle = MathHelp.VectorToAng(PigGameObj.scrapVec1);
                        eyeBallParts[1].angle = MathHelp.toDegrees(eyeAimAngle) - angle;
                        if (faceStateTime >= laserShootWaitTimeSuper) {
                            alternateShooting = false;
                            CheckEyeballShoot();
                            superShotCount++;
                            faceStateTime -= laserShootWaitTimeSuper;
                            if (superShotCount >= superShotCountMax) {
                                SetFaceState(0);
                            }
                        }

                        break;
                    case FACE_STATE_DO_LASERS_WAIT:
                        // Short gap of 50 between shots of one regular volley, then back to
                        // FACE_STATE_DO_LASERS with its faceStateTime at zero.
                        eyeballShootTimerSub.update(step);
                        if (eyeballShootTimerSub.isReady()) {
                            SetFaceState(FACE_STATE_DO_LASERS);
                        }

                        break;
                    case FACE_STATE_DO_LASERS:
                        // Regular volley timing: the flash starts at 70 and lasts 800 - 70 = 730,
                        // up to the shot at laserShootWaitTime 800.
                        if (prevFaceStateTime < laserFlashWaitTime && faceStateTime >= laserFlashWaitTime) {
                            for (int i = 0; i < eyeBallParts.Length; i++) {
                                PigGameObj.scrapVec1.set(eyeBallParts[i].lastDrawPos);
                                if (!alternateShooting || (shootLeft && i == 0) || (!shootLeft && i == 1)) {
                                    FlashAttack(eyeBallParts[i].lastDrawPos, laserShootWaitTime - laserFlashWaitTime);
                                }
                            }
                        }

                        if (faceStateTime >= laserShootWaitTime) {
                            CheckEyeballShoot();
                            // eyeballShootSub was raised inside CheckEyeballShoot. With
                            // eyeballShootSubMax 1 the first shot ends the volley: the counter is
                            // cleared, regularShotCount grows toward regularShotCountDoSuper, and
                            // the face goes idle. A larger maximum loops through the wait state
                            // for more shots.
                            if (eyeballShootSub >= eyeballShootSubMax) {
                                eyeballShootTimer.reset();
                                eyeballShootSub = 0;
                                regularShotCount++;
                                SetFaceState(0);
                            } else {
                                SetFaceState(FACE_STATE_DO_LASERS_WAIT);
                            }
                        }

                        break;
                    case FACE_STATE_PRE_DYING:
                        float dyingGrowTime = 1500f;
                        // Grows the head from defaultScaleX to dyingScale 3.5 over 1500.
                        // Mathf.Lerp clamps its fraction to 0..1, so the scale holds at 3.5
                        // afterwards; at 750 it sits halfway.
                        float dyingGrowScale = Mathf.Lerp(defaultScaleX, dyingScale, faceStateTime / dyingGrowTime);
                        scale.set(dyingGrowScale);
                        squishScale.set(dyingGrowScale, dyingGrowScale);
                        lv.update(step);
                        if (lv.isReady()) {
                            lv.reset();
                            // The whole shake is scaled by currentStateTime / 1500, which uses the
                            // body state's time. The extra distance ramps with face time as in the
                            // angry face.
                            float shakeRamp = currentStateTime / dyingGrowTime;
                            float extraShake = PillBugBase.shakeDistExtra * (faceStateTime / dyingGrowTime);
                            MathHelp.RandVector2(lw, CalnoLioBase.Rand, shakeRamp * (PillBugBase.shakeDist + extraShake));
                        }

                        break;
                    case FACE_STATE_DYING:
                        lv.update(step);
                        if (lv.isReady()) {
                            lv.reset();
                            // While dying, the shake is a random vector scaled by 1.
                            MathHelp.RandVector2(lw, CalnoLioBase.Rand, 1f);
                        }

                        break;
                }
            }

            switch (currentState) {
                case STATE_SETUP_WAIT:
                    // Launch leaves the body in STATE_SETUP_WAIT, and it moves to idle here on the
                    // first running frame.
                    SetState(STATE_IDLE);
                    break;
                case STATE_IDLE:
                case STATE_START_UP:
                    break;
            }
        }

        // The flash point sits 48 units above the centre. The collision rect follows pos every
        // frame, even in the editor.
        headFlashPos.set(pos.x, pos.y - 48f);
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }

    public override void DrawPart() {
        // pos is saved into kh, moved by lw while the game is not paused, and restored at the end.
        // The shake therefore only changes where this frame is drawn.
        kh.set(pos);
        if (!MidGame.staticMidGame.frameTime.Paused()) {
            pos.add(lw);
        }

        PigGameBase.debugDraw.DrawCircle(pos, hitWidthHalf, 1f, 1f, 0f);
        // Four neck segments are drawn from the farthest to the nearest, so the nearer ones cover
        // the rest. Example with bodySegmentLen 128: spacing is 0.25 * 128 / 4 = 8, offsets are
        // -32, -24, -16 and -8, and angles from i * 20 - 50 + 12.8 are 22.8, 2.8, -17.2 and -37.2.
        int neckSegmentCount = 4;
        float neckSegmentSpacing = 0.25f * bodySegmentLen / neckSegmentCount;
        for (int i = neckSegmentCount - 1; i >= 0; i--) {
            partNeck.posOffset.x = -neckSegmentSpacing * i - neckSegmentSpacing;
            partNeck.angle = i * 20f - 50f + bodySegmentLen * 0.1f;
            DrawAttach(true, partNeck, neckAnim);
        }

        // The head offset is reset to (-20, 0) on each draw before lw is added, so the shake does
        // not build up across frames. The head is drawn last, over the neck.
        partHead.posOffset.set(-20f, 0f);
        if (!MidGame.staticMidGame.frameTime.Paused()) {
            partHead.posOffset.add(lw);
        }

        DrawAttach(true, partHead, headAnimCurrent);
        drawComplete = true;
        pos.set(kh);
    }

    /// <summary>
    /// Neck length targets for the peck: 128 at rest, -60 fully wound up, 400 at the strike.
    /// </summary>
    private static float bodySegLenIdle = 128f;
    private static float bodySegLenPullBack = -60f;
    private static float bodySegLenPeckHit = 400f;
    /// <summary>
    /// Neck speeds in length per step unit: 2.2 forward, 0.25 back. pullbackHoldTime ends the
    /// wind-up and gates the return to idle, peckHitWaitTime holds the strike, and attackDist is
    /// the range that starts a peck.
    /// </summary>
    private static float headMoveSpeed = 2.2f;
    private static float headMoveBackSpeed = 0.25f;
    private static float pullbackHoldTime = 500f;
    private static float peckHitWaitTime = 400f;
    private static float attackDist = 400f;
    private static SpriteSheet spriteSheet = null;
    private static SpriteAnimShared[] spriteAnimShared = null;
    private int currentStage;
    private SpriteAnim headAnimCurrent;
    private SpriteAnim neckAnim;
    public float playSpeed = 0.4f;
    public DelayTimer eyeballShootTimer = new DelayTimer(2500f);
    protected int eyeballShootSub;
    /// <summary>
    /// Gap between shots of one regular volley. eyeballShootSub counts calls against
    /// eyeballShootSubMax.
    /// </summary>
    public DelayTimer eyeballShootTimerSub = new DelayTimer(50f);
    public int eyeballShootSubMax = 1;
    protected int regularShotCount;
    /// <summary>
    /// Regular volleys needed before ReadyForSuperShot returns true.
    /// </summary>
    public int regularShotCountDoSuper = 3;
    private float superShotAngle;
    /// <summary>
    /// Added to superShotAngle per step unit while spinning; the two eyes turn in opposite
    /// directions.
    /// </summary>
    private float superShotSpin = 0.09f;
    private int superShotCount;
    /// <summary>
    /// Shots fired by each super or tracking volley.
    /// </summary>
    public int superShotCountMax = 24;
    public bool doPlayerTrackLasers;
    public bool canTrackPlayer;
    /// <summary>
    /// When set, regular volleys fire one eye at a time. Super and tracking volleys clear it.
    /// </summary>
    public bool alternateShooting;
    private long talkingSoundId;
    private bool shootLeft = true;
    private DelayTimer chunkTimer = new DelayTimer(60f);
    /// <summary>
    /// Indices into anims and spriteAnimShared; they have to stay within the seven slots made in
    /// the constructor.
    /// </summary>
    public static int ANIMS_HEAD_UP = 0;
    public static int ANIMS_HEAD_PECK_DOWN = 1;
    public static int ANIMS_HEAD_HURT = 2;
    public static int ANIMS_HEAD_ANGRY = 3;
    public static int ANIMS_HEAD_NECK_UP = 4;
    public static int ANIMS_HEAD_NECK_OUT = 5;
    public static int ANIMS_HEAD_LAY_EGG = 6;
    public const int objMax = 12;
    /// <summary>
    /// Points at whichever pool StaticLoad or LaunchObj used last.
    /// </summary>
    private static RoosterBossHead[] objList;
    private static RoosterBossHead[] objListGame;
    private static RoosterBossHead[] objListEditor;
    /// <summary>
    /// Laser timing: the eye flash starts at 70, a regular shot fires at 800, and super or tracking
    /// shots come every 220.
    /// </summary>
    private static float laserFlashWaitTime = 70f;
    private static float laserShootWaitTime = 800f;
    private static float laserShootWaitTimeSuper = 220f;
    /// <summary>
    /// Face state ids. SetFaceState(0) in Update selects FACE_STATE_IDLE.
    /// </summary>
    public const int FACE_STATE_IDLE = 0;
    public const int FACE_STATE_PULL_BACK = 1;
    public const int FACE_STATE_ATTACK_MOVE = 2;
    public const int FACE_STATE_PECK_HIT = 3;
    public const int FACE_STATE_PECK_RETURN = 4;
    public const int FACE_STATE_DO_LASERS = 5;
    public const int FACE_STATE_DO_LASERS_WAIT = 6;
    public const int FACE_STATE_SUPER_SHOT = 7;
    public const int FACE_STATE_TRACK_PLAYER_LASERS = 8;
    public const int FACE_STATE_HURT = 9;
    public const int FACE_STATE_ANGRY = 10;
    public const int FACE_STATE_LAY_EGG = 11;
    public const int FACE_STATE_PRE_DYING = 21;
    public const int FACE_STATE_DYING = 22;
    protected int faceState;
    /// <summary>
    /// Restarts at zero on every SetFaceState. In the volley states it also drops by one shot
    /// interval after each shot.
    /// </summary>
    private float faceStateTime;
    /// <summary>
    /// Scale reached at the end of the pre-dying growth.
    /// </summary>
    private float dyingScale = 3.5f;
    /// <summary>
    /// Head and neck parts are updated with step in Update and placed in DrawPart.
    /// </summary>
    private BossPart partHead = new BossPart(new Vec2(-20f, 0f), 0f, 0.005f, 0.005f, 0.15f, 0.05f, 1f, -1f);
    private BossPart partNeck = new BossPart(new Vec2(-32f, 0f), 0f, 0.005f, 0.005f, 0.15f, 0.05f, 1f, -1f);

    /// <summary>
    /// Slot 0 is the left eye and slot 1 the right, bound to the current stage's parts.
    /// </summary>
    public BossPart[] eyeBallParts;
    private float jawOffsetX;
    private static float[] jawOffsetXEatMax = new float[] {-40f, -50f, -60f};
    private static float jawOffsetXEatMin = 0f;
    private BossPart[] partJawRight = new BossPart[] {
        new BossPart(new Vec2(46f, 0f), 0f, 0.004f, 0.004f, 0.1f, 0.05f, 1f, 1f),
        new BossPart(new Vec2(64f, 0f), 0f, 0.004f, 0.004f, 0.1f, 0.05f, 1f, 1f),
        new BossPart(new Vec2(64f, 0f), 0f, 0.004f, 0.004f, 0.1f, 0.05f, 1f, 1f)
    };

    private BossPart[] partJawLeft = new BossPart[] {
        new BossPart(new Vec2(46f, 0f), 0f, 0.004f, 0.004f, 0.1f, 0.05f, 1f, -1f),
        new BossPart(new Vec2(64f, 0f), 0f, 0.004f, 0.004f, 0.1f, 0.05f, 1f, -1f),
        new BossPart(new Vec2(64f, 0f), 0f, 0.004f, 0.004f, 0.1f, 0.05f, 1f, -1f)
    };

    /// <summary>
    /// Per-stage part sets indexed by currentStage, three stages each. Left and right entries
    /// mirror across y, with -1 or 1 as the last argument.
    /// </summary>
    private BossPart[] partEarLeft = new BossPart[] {
        new BossPart(new Vec2(-24f, -50f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, -1f),
        new BossPart(new Vec2(-30f, -64f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, -1f),
        new BossPart(new Vec2(-44f, -80f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, -1f)
    };

    private BossPart[] partEarRight = new BossPart[] {
        new BossPart(new Vec2(-20f, 50f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, 1f),
        new BossPart(new Vec2(-26f, 64f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, 1f),
        new BossPart(new Vec2(-40f, 80f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, 1f)
    };

    /// <summary>
    /// The eyes sit farther from the centre line as the stage rises: 30, then 48, then 65 units.
    /// </summary>
    private BossPart[] partEyeLeft = new BossPart[] {
        new BossPart(new Vec2(4f, -30f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, -1f),
        new BossPart(new Vec2(4f, -48f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, -1f),
        new BossPart(new Vec2(4f, -65f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, -1f)
    };

    private BossPart[] partEyeRight = new BossPart[] {
        new BossPart(new Vec2(4f, 30f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, 1f),
        new BossPart(new Vec2(4f, 48f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, 1f),
        new BossPart(new Vec2(4f, 65f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, 1f)
    };
}
