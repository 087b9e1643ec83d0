/// <summary>
/// Runs one tail piece of a rooster boss. The tail pushes players back on contact, and it can be
/// damaged by a player's boost attack while the head segment reports its tail up. StaticLoad must
/// run before LaunchObj. It builds two fixed pools of objMax instances, one for gameplay and one
/// for the editor, and each launch takes the first deleted slot that the current level accepts. A
/// damage hit fires shake, particles, flashes, a sound and wait frames, then holds
/// STATE_ROOSTER_DAMAGE_HIT until hitCooldown is ready, after which the tail goes idle and calls
/// pBManager.TakeDamage. Update ticks animation and sub-parts outside the editor and runs the state
/// machine only while gameplay is running.
/// </summary>
public sealed class RoosterBossTail : RoosterBossBase
{
    /// <summary>
    /// Playback speed handed to PlayAnim(0, playSpeed) at the end of LoadContent.
    /// </summary>
    public float playSpeed = 0.4f;

    /// <summary>
    /// Each left/right pair differs only in its last constructor argument (1 against -1), which
    /// makes them mirror images. The under pair is always drawn with underAnim. The top pair is
    /// what Launch assigns to partLeft/partRight, and it is drawn with one of the two tail
    /// animations.
    /// </summary>
    private BossPart partUnderLeft = new BossPart(new Vec2(0, 0), 0, 0.004f, 0.001f, 0.1f, 0.1f, 1, 1);
    private BossPart partUnderRight = new BossPart(new Vec2(0, 0), 0, 0.004f, 0.001f, 0.1f, 0.1f, 1, -1);

    private BossPart partTopLeft = new BossPart(new Vec2(0, 0), 0, 0.004f, 0.001f, 0.1f, 0.1f, 1, 1);
    private BossPart partTopRight = new BossPart(new Vec2(0, 0), 0, 0.004f, 0.001f, 0.1f, 0.1f, 1, -1);

    /// <summary>
    /// Shared by all instances and loaded once by StaticLoad. It must exist before LoadContent
    /// runs, because every SpriteAnim built there reads from it.
    /// </summary>
    private static SpriteSheet spriteSheet = null;
    /// <summary>
    /// Each constructor call replaces this static array with a new one, so all instances see the
    /// array made by the last construction.
    /// </summary>
    private static SpriteAnimShared[] spriteAnimShared;
    private SpriteAnim underAnim = null;
    private SpriteAnim tailAnim = null;
    private SpriteAnim tailAnimUp = null;
    private SpriteAnim flashAnim = null;

    /// <summary>
    /// Counts only in STATE_IDLE. It is reset only when a glow is launched, so while the tail is
    /// down it stays ready and the glow fires on the first idle frame the tail comes up.
    /// </summary>
    DelayTimer flashTimer = new DelayTimer(1000);
    /// <summary>
    /// Reset on each damage hit, and its readiness ends STATE_ROOSTER_DAMAGE_HIT, so it sets how
    /// long the damaged state lasts. Launch readies it.
    /// </summary>
    public DelayTimer hitCooldown = new DelayTimer(2000);

    /// <summary>
    /// Slot indices into anims and spriteAnimShared. LoadContent uses the literals 0 to 3, which
    /// match these constants, and ANIMS_MAX (4) sizes both arrays.
    /// </summary>
    private const int ANIMS_UNDER_BALL = 0;
    private const int ANIMS_COVER_TAIL = ANIMS_UNDER_BALL + 1;
    private const int ANIMS_OPEN_TAIL = ANIMS_COVER_TAIL + 1;
    private const int ANIMS_FLASH = ANIMS_OPEN_TAIL + 1;
    private const int ANIMS_MAX = ANIMS_FLASH + 1;

    /// <summary>
    /// A state id defined by this class. Entering it calls headSegment.TakeDamage, and DamageHit
    /// refuses new hits while it is current.
    /// </summary>
    private const int STATE_ROOSTER_DAMAGE_HIT = 516;

    /// <summary>
    /// While the tail is damaged, one feather burst is launched each time this timer becomes ready,
    /// then the timer is reset.
    /// </summary>
    DelayTimer feathersTimer = new DelayTimer(80);

    /// <summary>
    /// Size of each of the two pools, so StaticLoad creates 24 instances in total.
    /// </summary>
    public const int objMax = 12;
    /// <summary>
    /// Points at whichever pool was used last. StaticLoad and both LaunchObj overloads reassign it
    /// before they scan.
    /// </summary>
    private static RoosterBossTail[] objList;
    private static RoosterBossTail[] objListGame;
    private static RoosterBossTail[] objListEditor;

    /// <summary>
    /// The hit radius is hitSize, 100, in both axes, so hitWidthSquared is 10000. The 32x32 cell
    /// size is overwritten by LoadContent.
    /// </summary>
    public RoosterBossTail()
    {
        classType = 860;

        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

        cellWidth = 32;
        cellHeight = 32;

        hitSize = 100;
        hitWidthHalf = hitSize;
        hitHeightHalf = hitWidthHalf;
        worldType = 8;
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
        suctionBallMag = 0;
        flySpeed = 0.4f;
        damageOnTouch = false;
    }

    /// <summary>
    /// The base state change runs first. Only the damage state adds behaviour here: one
    /// headSegment.TakeDamage call per entry. The other cases do nothing.
    /// </summary>
    public override void SetState(int newState)
    {
        base.SetState(newState);

        switch (currentState)
        {
            case STATE_ROOSTER_DAMAGE_HIT:
                headSegment.TakeDamage();
                break;
            case STATE_ATTACK_STAGE_CHANGE:
                break;
            case STATE_ATTACK_STAGE_CHANGE_PRE:
                break;
            case STATE_IDLE:
                break;
            case STATE_START_UP:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Calling this again does not reload anything. The sheet and the pools are created only when
    /// missing. Every call marks all 24 pooled instances deleted, which frees every slot, and
    /// leaves objList pointing at the editor pool. The sheet is loaded first because LoadContent
    /// builds animations from it.
    /// </summary>
    public static void StaticLoad()
    {

        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/playeranims.png");
        }

        if (objListGame == null)
        {
            objListGame = new RoosterBossTail[objMax];

            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new RoosterBossTail();
                objListGame[i].LoadContent();
            }

            objListEditor = new RoosterBossTail[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new RoosterBossTail();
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
    /// Builds four single-row animations from fixed regions of the shared sheet. cellWidth and
    /// cellHeight change between builds, so the instance is left with the last values, 48x64. The
    /// origin (0.5, 0) anchors drawing at the top centre.
    /// </summary>
    public override void LoadContent()
    {
        int spriteWidth = 32;
        int animIndex = 0;

        cellWidth = 64;
        cellHeight = 64;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1024, 160), 1, animTimePerFrame);

        underAnim = anims[animIndex];
        underAnim.PlayAnim();

        animIndex = 1;
        cellWidth = 64;
        cellHeight = 96;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1088, 160), 1, animTimePerFrame);

        tailAnim = anims[animIndex];
        tailAnim.PlayAnim();

        animIndex = 2;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1152, 160), 1, animTimePerFrame);

        tailAnimUp = anims[animIndex];
        tailAnimUp.PlayAnim();

        animIndex = 3;
        cellWidth = 48;
        cellHeight = 64;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1056, 1344), 1, animTimePerFrame);

        // ANIMS_FLASH equals 3, the index just filled.
        flashAnim = anims[ANIMS_FLASH];
        flashAnim.PlayAnim();

        PlayAnim(0, playSpeed);
        scale.set(defaultScale);
        origin.set(0.5f, 0);

        SetForceDrawAlways();
    }

    /// <summary>
    /// Scans the pool in index order. A deleted slot is launched only if the level registers it (a
    /// result of 0 or more). If the level refuses a slot, the scan moves on. Returns null when no
    /// slot is both free and accepted.
    /// </summary>
    public static RoosterBossTail LaunchObj(Vec2 newSpawnPos)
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
            if (objList[i].Deleted())
            {
                if (MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
                {
                    objList[i].Launch(newSpawnPos);
                    return objList[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Level-file variant. It always uses the game pool. LoadLevelData fills pos from the reader
    /// before Launch, and Launch then uses that pos as the spawn point.
    /// </summary>
    public static RoosterBossTail LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted())
            {
                if (MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
                {
                    objList[i].LoadLevelData(scanner, verbose);
                    objList[i].Launch(objList[i].pos);

                    return objList[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Puts the tail into STATE_SETUP_WAIT, which the next gameplay Update turns into STATE_IDLE.
    /// The collision rect must be found from the new pos before UpdateCollExtents. kh, lastSpawnPos
    /// and oldVel all start from the spawn position and zero velocity.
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
        hitCooldown.readyUp();

        damageOnTouch = false;

        CollOn(true);

        vel.set(0);
        SetState(STATE_SETUP_WAIT);

        kh.set(pos);
        lastSpawnPos.set(pos);
        oldVel.set(vel);

        partLeft = partTopLeft;
        partRight = partTopRight;

        SetForceDrawAlways();
    }

    /// <summary>
    /// Stores the new animation's sharedData back into the static array, so instances built later
    /// can pass it to their own SpriteAnim.
    /// </summary>
    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }


    /// <summary>
    /// The tail can never be eaten.
    /// </summary>
    public override bool EatenByPig(Player newEaterPlayer)
    {
        return false;
    }

    /// <summary>
    /// For each live player, tests circle overlap. The distance between centres must be under the
    /// sum of both hitWidthHalf values and must not be zero. At most one contact per player is
    /// counted, so the averaging divides by 1. For example, with the tail's 100 and a player's 20,
    /// a player 90 units away overlaps.
    /// </summary>
    public override void PlayerTestAll(Player[] playerList, int playerListCurr)
    {
        // Deleted or dying tails neither collide nor take damage.
        if (deleted || currentState == STATE_DYING)
        {
            return;
        }

        for (int i = 0; i < playerListCurr; i++)
        {
            Player testP = playerList[i];

            if (testP != null)
            {
                if (testP.CollOn() && CanCheckPlayerColl(testP) && !isJumping() && !testP.Deleted())
                {
                    CollHelp.finalCollHit.Reset();

                    PigGameObj.pushVec.set(0, 0);
                    normalVec.set(0, 0);

                    int collCount = 0;

                    PigGameObj.scrapVec1.set(this.pos);
                    PigGameObj.scrapVec1.subtract(testP.pos);
                    float len = PigGameObj.scrapVec1.length();
                    float desiredDist = this.hitWidthHalf + testP.hitWidthHalf;

                    // A zero offset is skipped because the direction could not be normalised.
                    if (PigGameObj.scrapVec1.length() < (this.hitWidthHalf + testP.hitWidthHalf) && !PigGameObj.scrapVec1.isZero())
                    {
                        PigGameObj.scrapVec1.normalize();
                        PigGameObj.scrapVec1.multiply(this.hitWidthHalf + testP.hitWidthHalf);
                        normalVec.add(PigGameObj.scrapVec1);
                        PigGameObj.scrapVec1.add(testP.pos);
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
                            // scrapVec1 pointed from the player to the tail, so the negated normal
                            // points from the tail toward the player. Its length is random in
                            // [wallHitSpeedBounce, 2 x wallHitSpeedBounce).
                            normalVec.multiply(-(wallHitSpeedBounce + (float)(CalnoLioBase.Rand.NextDouble()) * wallHitSpeedBounce));

                            // A boosting player always has the boost cancelled, even when
                            // DamageHit ignores the hit because the tail is down.
                            if (testP.IsBoostingAttack())
                            {
                                PigGameObj.scrapVec1.set(testP.pos);
                                PigGameObj.scrapVec1.subtract(pos);
                                if (!PigGameObj.scrapVec1.isZero())
                                {
                                    PigGameObj.scrapVec1.normalize();
                                }


                                MathHelp.AngToVector(MathHelp.toRadians(angle + 180), PigGameObj.scrapVec2);
                                float testDot = Vec2.dot(PigGameObj.scrapVec1, PigGameObj.scrapVec2);

                                DamageInfo.staticDamage.Clear();
                                DamageInfo.staticDamage.instigator = testP;
                                DamageInfo.staticDamage.damager = testP;
                                DamageInfo.staticDamage.attackDir.set(testP.mainVel);
                                DamageInfo.staticDamage.attackPos.set(testP.pos);
                                DamageInfo.staticDamage.damageAmount = 1;
                                DamageInfo.staticDamage.damageType = 2;

                                DamageHit(DamageInfo.staticDamage);

                                testP.SpecialBoostCancel();
                            }

                            // Every overlapping player is pushed, whether or not they were
                            // attacking.
                            PlayerTouchNoDamage(testP, normalVec);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Acts only when the tail is alive, not already damaged, not deleted, and the head segment
    /// reports its tail up. It returns true even when the hit is ignored.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo)
    {
        if (currentState != STATE_DYING && currentState != STATE_ROOSTER_DAMAGE_HIT && headSegment.TailUp() && !deleted)
        {
            PigGameBase.camera2D.CameraShake(300, 6);

            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
            {
                FxInfoPack.staticPack.Clear();

                // The offset is zero, so the rotation leaves it unchanged and the chunks start at
                // pos.
                PigGameObj.scrapVec2.set(0, 0);
                MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(angle));
                PigGameObj.scrapVec2.add(pos);

                FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
                FxInfoPack.staticPack.speedMin = 0.25f;
                FxInfoPack.staticPack.decelSpeed = 0.0004f;

                FxInfoPack.staticPack.spawnRangeX = 10;
                FxInfoPack.staticPack.spawnRangeY = 10;
                FxInfoPack.staticPack.launchAngleRange = 360;
                FxInfoPack.staticPack.launchAngleIsVel = true;

                FxInfoPack.staticPack.newIdleAnimIndex = 20;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.randomizeFrame = false;

                FxInfoPack.staticPack.lifetime = 2000;

                FxInfoPack.staticPack.playSpeed = 2f;
                FxInfoPack.staticPack.endAlpha = 1f;
                FxInfoPack.staticPack.startScale = 5;
                FxInfoPack.staticPack.endScale = 2f;

                // The chunk count follows the particle option: 6 above SOME, 2 at SOME, and none
                // at LEAST, which the outer check skips.
                if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
                {
                    FxChunksGeneralBig.LaunchGroupSpread(6);
                }
                else
                {
                    FxChunksGeneralBig.LaunchGroupSpread(2);
                }
            }

            PigGameObj.scrapVec2.set(pos);
            MakeFlash(6, PigGameObj.scrapVec2);

            // Three smaller flashes land at random points within 128 units of the central flash.
            for (int i = 0; i < 3; i++)
            {
                MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 128);
                PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
                MakeFlash(5, PigGameObj.scrapVec1);
            }

            PigGameObj.PlaySound(MidGame.PLAYER_ATTACKED_BOSS_SOUND, 1);

            // Pauses the game for the boss-hit wait frames. The cooldown reset then starts the
            // damaged period that Update ends.
            MidGame.staticMidGame.SetWaitFrames(MidGame.bossDamageWaitFrames);
            hitCooldown.reset();

            // Entering this state is what calls headSegment.TakeDamage, through SetState.
            SetState(STATE_ROOSTER_DAMAGE_HIT);
        }

        return true;
    }

    /// <summary>
    /// True only during the damaged period, from a hit until hitCooldown is ready again.
    /// </summary>
    public bool TailDamaged()
    {
        return currentState == STATE_ROOSTER_DAMAGE_HIT;
    }

    public override void Update(FrameTime frameTime)
    {
        // step is the frame step scaled by lm. Every timer and the state time here advance by it.
        float step = frameTime.GetStep() * lm;

        // In the editor, the base update, animations and sub-part motion are skipped. State time
        // still advances and the collision rect is still refreshed.
        if (!PigGameBase.editorActive)
        {
            base.Update(frameTime);

            // Only underAnim and tailAnim are ticked here. The null check covers instances whose
            // LoadContent has not run.
            if (underAnim != null)
            {
                underAnim.Update(frameTime);
                tailAnim.Update(frameTime);
            }

            partUnderLeft.Update(step);
            partUnderRight.Update(step);

            partTopLeft.Update(step);
            partTopRight.Update(step);
        }

        currentStateTime += step;

        if (!PigGameBase.editorActive && PigGameBase.staticGame.LevelGameplayRunning())
        {
            hitCooldown.update(step);

            switch (currentState)
            {
                case STATE_IDLE:
                    {
                        flashTimer.update(step);

                        if (flashTimer.isReady())
                        {
                            // The glow point is 50 units behind the tail along its angle: (-50, 0)
                            // rotated, then offset by pos.
                            lastDrawPos.set(-50, 0);
                            MathHelp.RotateVector(lastDrawPos, MathHelp.toRadians(angle));
                            lastDrawPos.add(pos);

                            if (headSegment.TailUp())
                            {
                                flashTimer.reset();

                                FxInfoPack.staticPack.Clear();
                                FxInfoPack.staticPack.newIdleAnimIndex = 4;
                                FxInfoPack.staticPack.fxType = 3;
                                FxInfoPack.staticPack.attachMatchAngle = false;
                                FxInfoPack.staticPack.newOwner = this;
                                FxInfoPack.staticPack.startScale = 5;
                                FxInfoPack.staticPack.endScale = 13;
                                FxInfoPack.staticPack.startPos.set(lastDrawPos);
                                FxInfoPack.staticPack.lifetime = 400;
                                FlashObj.LaunchGroupSpread(1);

                                // The pack is not cleared between the two launches. The second
                                // flash keeps the first one's anim index, owner and attachment,
                                // and changes only its type, scale, position and lifetime.
                                FxInfoPack.staticPack.fxType = 0;
                                FxInfoPack.staticPack.startScale = 8;
                                FxInfoPack.staticPack.endScale = 1;
                                FxInfoPack.staticPack.startPos.set(lastDrawPos);
                                FxInfoPack.staticPack.lifetime = 400;
                                FlashObj.LaunchGroupSpread(1);
                            }
                        }
                    }
                    break;
                case STATE_ROOSTER_DAMAGE_HIT:
                    {
                        PigGameBase.camera2D.CameraShake(300, 6);
                        feathersTimer.update(step);

                        if (feathersTimer.isReady())
                        {
                            feathersTimer.reset();

                            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
                            {
                                FxInfoPack.staticPack.Clear();

                                PigGameObj.scrapVec1.set(-100, 0);
                                // The feather origin is 100 units behind, rotated by the sum of
                                // the whole boss's angle and this tail's angle.
                                MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(roosterBoss.angle + angle));
                                PigGameObj.scrapVec1.add(pos);

                                FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
                                FxInfoPack.staticPack.spawnRangeX = 128;
                                FxInfoPack.staticPack.spawnRangeY = 128;
                                FxInfoPack.staticPack.speedAdd = 0.4f;
                                FxInfoPack.staticPack.speedMin = 0.3f;
                                FxInfoPack.staticPack.decelSpeed = 0.0005f;

                                FxInfoPack.staticPack.acc.set(0, 0.00003f);

                                FxInfoPack.staticPack.launchAngleRange = 360;
                                FxInfoPack.staticPack.launchAngleIsVel = true;

                                FxInfoPack.staticPack.newIdleAnimIndex = 21;
                                FxInfoPack.staticPack.newLoopingAnim = false;
                                FxInfoPack.staticPack.randomizeFrame = true;

                                FxInfoPack.staticPack.startScale = 3f;
                                FxInfoPack.staticPack.spinSpeedAdd = 0.03f;
                                FxInfoPack.staticPack.spinSpeedMin = 0.01f;

                                FxInfoPack.staticPack.endScale = 0;
                                FxInfoPack.staticPack.lifetime = 3500;

                                if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
                                {
                                    // Rand.Next(2) + 3 gives 3 or 4 chunks at the highest particle
                                    // setting.
                                    FxChunksGeneralBig.LaunchGroupSpread(CalnoLioBase.Rand.Next(2) + 3);
                                }
                                else
                                {
                                    FxChunksGeneralBig.LaunchGroupSpread(2);
                                }
                            }
                        }

                        // The damaged period ends with exactly one pBManager.TakeDamage call as
                        // the tail returns to idle.
                        if (hitCooldown.isReady())
                        {
                            SetState(STATE_IDLE);
                            pBManager.TakeDamage();
                        }
                    }

                    break;
                // Player-hit and setup states are transient and fall through to idle on the next
                // gameplay frame.
                case STATE_PLAYER_HIT:
                    SetState(STATE_IDLE);
                    break;
                case STATE_SETUP_WAIT:
                    SetState(STATE_IDLE);
                    break;
                case STATE_DYING:
                    SetDeleted();
                    break;
                default:
                    break;
            }
        }

        // Recomputed every frame, including in the editor, so collision follows any change to pos.
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }

    /// <summary>
    /// Launches three yellow-tinted (1, 1, 0.5), 70%-alpha flashes scattered within 50 units of
    /// startPos, growing from scale 2 to 3.
    /// </summary>
    private void FlashEffects(Vec2 startPos)
    {
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(startPos);
        FxInfoPack.staticPack.spawnRangeX = 50;
        FxInfoPack.staticPack.spawnRangeY = 50;

        FxInfoPack.staticPack.newIdleAnimIndex = 0;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.newRed = 1f;
        FxInfoPack.staticPack.newGreen = 1f;
        FxInfoPack.staticPack.newBlue = 0.5f;
        FxInfoPack.staticPack.newAlpha = 0.7f;

        FxInfoPack.staticPack.startScale = 2f;
        FxInfoPack.staticPack.endScale = 3f;

        FlashObj.LaunchGroupSpread(3);
    }

    /// <summary>
    /// The drawComplete flag limits drawing to once until it is cleared. The under pair is drawn
    /// before the top pair, so the tail lies over it. The top sprite is the raised one only while
    /// the head segment reports its tail up.
    /// </summary>
    public override void DrawPart()
    {
        if (!drawComplete)
        {
            PigGameBase.debugDraw.DrawCircle(pos, hitWidthHalf, 1, 0, 1);

            DrawAttachPair(partUnderRight, partUnderLeft, underAnim, true);

            if (headSegment.TailUp())
            {
                DrawAttachPair(partTopRight, partTopLeft, tailAnimUp, true);
            }
            else
            {
                DrawAttachPair(partTopRight, partTopLeft, tailAnim, true);
            }

            drawComplete = true;
        }
    }
}
