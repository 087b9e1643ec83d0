/*
 * A pooled tail segment of a segmented centipede boss, with an animated shield made of left and
 * right parts that open and close. StaticLoad builds two fixed pools, one for gameplay and one for
 * the editor, and marks every entry deleted. LaunchObj then reuses a deleted entry that the
 * current level accepts and calls Launch, which puts it in a persist state that Update turns into
 * STATE_CONTINUE_SEGMENTS on the next running frame. SetState picks the shield's target angle for
 * each state, and Update eases the shield toward it. A boosting player who touches the tail calls
 * DamageHit, which plays hit effects and enters STATE_BARF_TRANSFER; the dying state passes death
 * on to nextSegment.
 */
using UnityEngine;
using System.Xml.Serialization;

public sealed class CentiTail : CentiBase
{
    /// <summary>
    /// Shared by all instances and loaded once by StaticLoad before any LaunchObj or LoadContent
    /// call.
    /// </summary>
    private static SpriteSheet spriteSheet = null;

    private static SpriteAnimShared[] spriteAnimShared = null;

    SpriteAnim underAnim = null;
    SpriteAnim topAnim = null;
    SpriteAnim shieldAnim = null;
    SpriteAnim flashAnim = null;

    /// <summary>
    /// Points at whichever pool was selected most recently: objListGame or objListEditor.
    /// </summary>
    private static CentiTail[] objList;
    private static CentiTail[] objListGame;
    private static CentiTail[] objListEditor;
    /// <summary>
    /// Fixed size of each pool, so at most six tails can be active at once in gameplay and six in
    /// the editor.
    /// </summary>
    public const int objMax = 6;

    private const int ANIMS_UNDER = 0;
    private const int ANIMS_MIDDLE = 1;
    private const int ANIMS_SHIELD = 2;
    private const int ANIMS_FLASH = 3;
    private const int ANIMS_MAX = 4;

    /// <summary>
    /// Tail-specific state ids. They sit at 299 and above so they stay apart from the ids that
    /// CentiBase uses, such as STATE_DYING and STATE_BARF_TRANSFER.
    /// </summary>
    private const int STATE_SHIELD_CLOSED_WAIT = 299;
    private const int STATE_BARF_WAITFIRST = 300;
    private const int STATE_CONTINUE_SEGMENTS = 301;
    private const int STATE_CONTINUE_SEGMENTS_PERSIST = 302;
    private const int STATE_START_ACTION_DELAY = 303;
    private const int STATE_START_ACTION_PERSIST = 304;

    public float playSpeed = 0.4f;

    private float shieldExtraDist;

    /// <summary>
    /// Current shield opening in degrees. Update eases it toward shieldAngleTarget, which SetState
    /// sets.
    /// </summary>
    private float shieldAngle;
    private float shieldAngleTarget;

    /// <summary>
    /// The shield parts sit 44 units behind the body origin and the under parts 64 units behind.
    /// Each left/right pair differs only in the seventh argument, -1 versus 1, which mirrors the
    /// pair.
    /// </summary>
    BossPart partShieldLeft = new BossPart(new Vec2(-44, 0), 0, 0.004f, 0.001f, 0.01f, 0.01f, -1, 1);
    BossPart partShieldRight = new BossPart(new Vec2(-44, 0), 0, 0.004f, 0.001f, 0.01f, 0.01f, 1, 1);

    BossPart partUnderLeft = new BossPart(new Vec2(-64, 0), 0, 0.004f, 0.001f, 0.01f, 0.01f, -1, 1);
    BossPart partUnderRight = new BossPart(new Vec2(-64, 0), 0, 0.004f, 0.001f, 0.01f, 0.01f, 1, 1);
    BossPart partTopLeft = new BossPart(new Vec2(0, 0), 0, 0.004f, 0.001f, 0.01f, 0.01f, -1, 1);
    BossPart partTopRight = new BossPart(new Vec2(0, 0), 0, 0.004f, 0.001f, 0.01f, 0.01f, 1, 1);

    public CentiTail()
    {
        this.classType = EditObj.CENTIPEDE_TAIL_CLASS;

        this.anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

        this.cellWidth = 32;
        this.cellHeight = 32;
        this.hitWidthHalf = CentiBase.hitSize;
        this.hitHeightHalf = this.hitWidthHalf;

        worldType = 1;

        // Squared radius kept for distance checks; for example, a half size of 40 gives 1600.
        this.hitWidthSquared = this.hitWidthHalf * this.hitWidthHalf;
        this.suctionBallMag = 0f;

        this.flySpeed = 0.4f;
        this.bodySegmentLen = 96f;

        damageOnTouch = false;
    }


    /// <summary>
    /// Runs the base transition first so currentState already holds newState when the switch below
    /// reads it.
    /// </summary>
    public override void SetState(int newState)
    {
        base.SetState(newState);
        switch (this.currentState)
        {
            case CentiTail.STATE_SHIELD_CLOSED_WAIT:
                // Closes the shield and clears both transfer counts, then tells nextSegment it
                // needs a barf with zero regular and zero spike balls.
                shieldAngleTarget = shieldAngleClosed;
                this.ballCountTransferRegular = 0;
                this.ballCountTransferSpike = 0;
                this.nextSegment.NeedsBarf(this.ballCountTransferRegular, this.ballCountTransferSpike);
                break;
            case CentiTail.STATE_BARF_WAITFIRST:
                shieldAngleTarget = shieldAngleClosed;
                break;
            case CentiTail.STATE_BARF_TRANSFER:
                shieldAngleTarget = shieldAngleClosed;
                break;
            case CentiTail.STATE_CONTINUE_SEGMENTS:
                shieldAngleTarget = shieldAngleOpen;
                break;
            case CentiTail.STATE_START_ACTION_DELAY:
                break;
        }
    }

    /// <summary>
    /// Must run before LaunchObj. The sprite sheet and both pools are created only on the first
    /// call, but every call marks all twelve entries deleted. objList ends up pointing at the
    /// editor pool.
    /// </summary>
    public static void StaticLoad()
    {
        if (CentiTail.spriteSheet == null)
        {
            CentiTail.spriteSheet = new SpriteSheet("data/levelobjs.png");
        }
        if (CentiTail.objListGame == null)
        {
            CentiTail.objListGame = new CentiTail[CentiTail.objMax];
            for (int i = 0; i < CentiTail.objListGame.Length; i++)
            {
                CentiTail.objListGame[i] = new CentiTail();
                CentiTail.objListGame[i].LoadContent();
            }

            CentiTail.objListEditor = new CentiTail[CentiTail.objMax];
            for (int i = 0; i < CentiTail.objListEditor.Length; i++)
            {
                CentiTail.objListEditor[i] = new CentiTail();
                CentiTail.objListEditor[i].LoadContent();
            }
        }

        CentiTail.objList = CentiTail.objListGame;
        for (int i = 0; i < CentiTail.objList.Length; i++)
        {
            CentiTail.objList[i].SetDeleted();
        }
        CentiTail.objList = CentiTail.objListEditor;
        for (int i = 0; i < CentiTail.objList.Length; i++)
        {
            CentiTail.objList[i].SetDeleted();
        }
    }

    /// <summary>
    /// Builds the four layer animations (under, middle/top, shield, flash), each with its own cell
    /// size and its own origin on the shared sheet. cellWidth and cellHeight keep the last values
    /// set here, 48 by 64.
    /// </summary>
    public override void LoadContent()
    {
        int animIndex = 32;
        int animIndexCurr = 0;

        cellWidth = 48;
        cellHeight = 64;
        this.anims[animIndexCurr] = new SpriteAnim(CentiTail.spriteAnimShared[animIndexCurr], animIndexCurr, true, CentiTail.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(896, 1344), 1, this.animTimePerFrame);
        underAnim = this.anims[0];
        underAnim.PlayAnim(1f);
        animIndexCurr = 1;

        cellWidth = 112;
        cellHeight = 96;
        this.anims[animIndexCurr] = new SpriteAnim(CentiTail.spriteAnimShared[animIndexCurr], animIndexCurr, true, CentiTail.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(944, 1344), 1, this.animTimePerFrame);
        topAnim = this.anims[1];
        topAnim.PlayAnim(1f);
        animIndexCurr = 2;

        cellWidth = 96;
        cellHeight = 64;
        this.anims[animIndexCurr] = new SpriteAnim(CentiTail.spriteAnimShared[animIndexCurr], animIndexCurr, true, CentiTail.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(800, 1344), 1, this.animTimePerFrame);
        shieldAnim = this.anims[2];
        shieldAnim.PlayAnim(1f);
        animIndexCurr = 3;

        cellWidth = 48;
        cellHeight = 64;
        this.anims[animIndexCurr] = new SpriteAnim(CentiTail.spriteAnimShared[animIndexCurr], animIndexCurr, true, CentiTail.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1056, 1344), 1, this.animTimePerFrame);
        flashAnim = this.anims[3];
        flashAnim.PlayAnim(1f);

        // Plays the middle layer at playSpeed, 0.4.
        PlayAnim(1, playSpeed);

        this.scale.set(2f);
        // Origin (0.5, 0) centres the sprite horizontally and anchors it at the top edge; it is
        // drawn at twice its size.
        this.origin.set(0.5f, 0f);
        SetForceDrawAlways();
    }

    /// <summary>
    /// Uses the editor pool while the editor is active and the game pool otherwise. Takes the first
    /// deleted entry for which the current level's GetNewPillBugObj returns a non-negative value,
    /// because the &amp;&amp; short-circuits so that call is made only for deleted entries. Returns
    /// null when no entry qualifies.
    /// </summary>
    public static CentiTail LaunchObj(Vec2 newSpawnPos)
    {
        if (PigGameBase.editorActive)
        {
            CentiTail.objList = CentiTail.objListEditor;
        }
        else
        {
            CentiTail.objList = CentiTail.objListGame;
        }
        for (int i = 0; i < CentiTail.objList.Length; i++)
        {
            if (CentiTail.objList[i].Deleted() && (!PigGameBase.editorActive && MidGame.CurrentLevel().GetNewPillBugObj(CentiTail.objList[i]) >= 0 || (PigGameBase.editorActive && MidGame.CurrentLevel().GetNewPillBugObj(CentiTail.objList[i]) >= 0)))
            {
                CentiTail.objList[i].Launch(newSpawnPos);
                return CentiTail.objList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Always takes from the game pool, even in the editor. The entry first reads its level data
    /// from scanner, then launches at this.pos as that data left it.
    /// </summary>
    public static CentiTail LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        CentiTail.objList = CentiTail.objListGame;
        for (int i = 0; i < CentiTail.objList.Length; i++)
        {
            if (CentiTail.objList[i].Deleted() && (!PigGameBase.editorActive && MidGame.CurrentLevel().GetNewPillBugObj(CentiTail.objList[i]) >= 0 || (PigGameBase.editorActive && MidGame.CurrentLevel().GetNewPillBugObj(CentiTail.objList[i]) >= 0)))
            {
                CentiTail.objList[i].LoadLevelData(scanner, verbose);
                CentiTail.objList[i].Launch(CentiTail.objList[i].pos);
                return CentiTail.objList[i];
            }
        }
        return null;
    }

    public void Launch(Vec2 newPos)
    {
        // Spawn runs before pos is set, so anything Spawn does works on the old position.
        this.specialAttribute = 20;
        this.Spawn();
        this.partType = -1;
        this.pos.set(newPos);
        this.angle = 0f;
        // The collision rectangle is rebuilt from the new position before collision is switched
        // back on.
        this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
        this.UpdateCollExtents();
        this.stuckInsideSameCount = 0;
        this.hadPlayerCollision = false;
        this.CollOn(true);
        this.vel.set(0f);
        // Starts in the persist state; Update changes it to STATE_CONTINUE_SEGMENTS on the first
        // frame in which gameplay is running.
        this.SetState(CentiTail.STATE_CONTINUE_SEGMENTS_PERSIST);
        // kh, lastSpawnPos and oldVel are recorded after pos and vel are reset, so they hold the
        // launch position and zero velocity.
        this.kh.set(this.pos);
        this.lastSpawnPos.set(this.pos);
        this.oldVel.set(this.vel);

        // The top parts act as this segment's left and right attachments.
        this.partLeft = partTopLeft;
        this.partRight = partTopRight;
        SetForceDrawAlways();
    }

    

    /// <summary>
    /// Builds an animation from an explicit frame range, then stores its sharedData back into the
    /// static array so later instances can reuse the same shared data.
    /// </summary>
    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        this.anims[newAnimIndex] = new SpriteAnim(CentiTail.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, CentiTail.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
        CentiTail.spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// A tail can never be eaten.
    /// </summary>
    public override bool EatenByPig(Player newEaterPlayer)
    {
        return false;
    }

    /// <summary>
    /// Does nothing for a deleted or dying tail. It checks only the first playerListCurr entries
    /// and skips players that are null, deleted or have collision off, and also skips everyone
    /// while this tail is jumping.
    /// </summary>
    public override void PlayerTestAll(Player[] playerList, int playerListCurr)
    {
        if (this.deleted || this.currentState == STATE_DYING)
        {
            return;
        }
        for (int i = 0; i < playerListCurr; i++)
        {
            Player player = playerList[i];
            if (player != null && player.CollOn() && this.CanCheckPlayerColl(player) && !this.isJumping() && !player.Deleted())
            {
                CollHelp.finalCollHit.Reset();
                PigGameObj.pushVec.set(0f, 0f);
                this.normalVec.set(0f, 0f);
                int iter = 0;
                PigGameObj.scrapVec1.set(this.pos);
                PigGameObj.scrapVec1.subtract(player.pos);
                float dist = PigGameObj.scrapVec1.length();
                float sumHalf = this.hitWidthHalf + player.hitWidthHalf;
                // A circle overlap test on the two half-widths. For example, half sizes 40 and 16
                // give a sum of 56, so a distance of 50 counts as contact. A zero distance is
                // skipped, since it cannot be normalised.
                if (PigGameObj.scrapVec1.length() < sumHalf && !PigGameObj.scrapVec1.isZero())
                {
                    PigGameObj.scrapVec1.normalize();
                    PigGameObj.scrapVec1.multiply(sumHalf);
                    // normalVec points from the player toward the tail with length sumHalf, and
                    // pushVec becomes the point that lies sumHalf from the player in that
                    // direction.
                    this.normalVec.add(PigGameObj.scrapVec1);
                    PigGameObj.scrapVec1.add(player.pos);
                    iter++;
                    PigGameObj.pushVec.add(PigGameObj.scrapVec1);
                }
                // At most one contact is added, so iter is 0 or 1 and the averaging below divides
                // by 1.
                if (iter > 0)
                {
                    PigGameObj.pushVec.multiply(1f / (float)iter);
                    this.normalVec.multiply(1f / (float)iter);
                    if (!this.normalVec.isZero())
                    {
                        this.normalVec.normalize();
                        // Reverses normalVec so it points from the tail toward the player. Its
                        // length is random in [b, 2b), where b is wallHitSpeedBounce, because
                        // NextDouble returns a value in [0, 1).
                        this.normalVec.multiply(-(this.wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * this.wallHitSpeedBounce));
                        // Only a boosting player damages the tail, for 1 point of damage type 2
                        // coming from the player's position and velocity. The player is pushed
                        // back in every contact case, whether or not it was boosting.
                        if (player.IsBoostingAttack())
                        {
                            PigGameObj.scrapVec1.set(player.pos);
                            PigGameObj.scrapVec1.subtract(this.pos);
                            if (!PigGameObj.scrapVec1.isZero())
                            {
                                PigGameObj.scrapVec1.normalize();
                            }
                            MathHelp.AngToVector(MathHelp.toRadians(this.angle+180f), PigGameObj.scrapVec2);

                            float dot = Vec2.dot(PigGameObj.scrapVec1, PigGameObj.scrapVec2);
                            DamageInfo.staticDamage.Clear();
                            DamageInfo.staticDamage.instigator = player;
                            DamageInfo.staticDamage.damager = player;
                            DamageInfo.staticDamage.attackDir.set(player.mainVel);
                            DamageInfo.staticDamage.attackPos.set(player.pos);
                            DamageInfo.staticDamage.damageAmount = 1;
                            DamageInfo.staticDamage.damageType = 2;
                            this.DamageHit(DamageInfo.staticDamage);
                        }
                        this.PlayerTouchNoDamage(player, this.normalVec);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ignored while the tail is already in STATE_BARF_TRANSFER or dying, or when it is deleted, so
    /// repeated hits during the transfer have no effect. Returns true in every case.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo)
    {
        if (this.currentState != CentiTail.STATE_BARF_TRANSFER && this.currentState != CentiTail.STATE_DYING && !this.deleted)
        {
            PigGameBase.camera2D.CameraShake(300f, 1f);
            if(MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
            {
                FxInfoPack.staticPack.Clear();
                // The point 100 units behind the tail: (-100, 0) is rotated by the tail's angle
                // and then offset by pos.
                PigGameObj.scrapVec2.set(-100, 0);
                MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(this.angle));
                PigGameObj.scrapVec2.add(this.pos);
                FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
                FxInfoPack.staticPack.speedMin = 0.25f;
                FxInfoPack.staticPack.decelSpeed = 0.0004f;
                FxInfoPack.staticPack.spawnRangeX = 10;
                FxInfoPack.staticPack.spawnRangeY = 10;
                FxInfoPack.staticPack.launchAngleRange = 360f;
                FxInfoPack.staticPack.launchAngleIsVel = true;
                FxInfoPack.staticPack.newIdleAnimIndex = 20;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.randomizeFrame = false;
                FxInfoPack.staticPack.lifetime = 2000;
                FxInfoPack.staticPack.playSpeed = 2f;
                FxInfoPack.staticPack.endAlpha = 1f;
                FxInfoPack.staticPack.startScale = 5f;
                FxInfoPack.staticPack.endScale = 2f;
                // Six chunks at the highest particle setting and two at the middle one. No chunks
                // are made when particleOption is at its least.
                if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
                {
                    FxChunksGeneralBig.LaunchGroupSpread(6);
                }
                else
                {
                    FxChunksGeneralBig.LaunchGroupSpread(2);
                }
            }
            

            // One size-6 flash, then three size-5 flashes, each offset by a random vector of scale
            // 128 from scrapVec2.
            this.MakeFlash(6f, PigGameObj.scrapVec2);


            for (int i = 0; i < 3; i++)
            {
                MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 128f);
                PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
                this.MakeFlash(5f, PigGameObj.scrapVec1);
            }
            
            // Holds the game for the boss-damage wait frames, plays the hit sound, then moves to
            // STATE_BARF_TRANSFER, which SetState closes the shield for.
            MidGame.staticMidGame.SetWaitFrames(MidGame.bossDamageWaitFrames);
            PigGameObj.PlaySound(MidGame.PLAYER_ATTACKED_BOSS_SOUND, 1f);
            
            this.SetState(CentiTail.STATE_BARF_TRANSFER);
        }
        return true;
    }

    public override void Update(FrameTime frameTime)
    {
        // Scales the frame step by lm, so all timers and parts below advance in scaled time.
        float stepLen = frameTime.GetStep() * this.lm;
        if (!PigGameBase.editorActive)
        {
            base.Update(frameTime);
            if (underAnim != null)
            {
                this.underAnim.Update(frameTime);
                this.topAnim.Update(frameTime);
                this.shieldAnim.Update(frameTime);
            }
            partShieldLeft.Update(stepLen);
            partShieldRight.Update(stepLen);
            partUnderLeft.Update(stepLen);
            partUnderRight.Update(stepLen);
            partTopLeft.Update(stepLen);
            partTopRight.Update(stepLen);

            // Covers 30% of the remaining gap each frame. For example, going from closed (10)
            // toward open (-45), the first frame gives 10 + 0.3 × (-55) = -6.5. The left part
            // takes the negated angle so the two halves mirror each other.
            this.shieldAngle = Mathf.Lerp(shieldAngle, shieldAngleTarget, 0.3f);
            this.partShieldLeft.angle = -shieldAngle;
            this.partShieldRight.angle = shieldAngle;
        }
        // State time advances even in the editor, but the state logic below runs only while
        // gameplay is running.
        this.currentStateTime += stepLen;
        if (!PigGameBase.editorActive && PigGameBase.staticGame.LevelGameplayRunning())
        {
            switch (this.currentState)
            {
                case CentiTail.STATE_CONTINUE_SEGMENTS:

                    flashTimer.update(stepLen);
                    // On each flashTimer period (1000), two flashes appear 100 units behind the
                    // tail: an attached one that grows from 5 to 13, then a second that shrinks
                    // from 8 to 1. The pack is not cleared between the two launches, so the second
                    // flash keeps the owner and anim index set for the first.
                    if (flashTimer.isReady())
                    {
                        lastDrawPos.set(-100f, 0);
                        MathHelp.RotateVector(lastDrawPos, MathHelp.toRadians(angle));
                        lastDrawPos.add(this.pos);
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

                        FxInfoPack.staticPack.fxType = 0;
                        FxInfoPack.staticPack.startScale = 8;
                        FxInfoPack.staticPack.endScale = 1;
                        FxInfoPack.staticPack.startPos.set(lastDrawPos);
                        FxInfoPack.staticPack.lifetime = 400;

                        FlashObj.LaunchGroupSpread(1);
                    }



                    break;
                case CentiTail.STATE_CONTINUE_SEGMENTS_PERSIST:
                    this.SetState(CentiTail.STATE_CONTINUE_SEGMENTS);
                    break;
                case CentiTail.STATE_START_ACTION_PERSIST:
                    this.SetState(CentiTail.STATE_CONTINUE_SEGMENTS);
                    break;
                // After 10000 scaled time units with the shield closed, the tail goes back to
                // STATE_CONTINUE_SEGMENTS, which reopens the shield.
                case CentiTail.STATE_SHIELD_CLOSED_WAIT:
                    if (this.currentStateTime > 10000f)
                    {
                        this.SetState(CentiTail.STATE_CONTINUE_SEGMENTS);
                    }
                    break;
                case CentiTail.STATE_DYING:

                    DoDyingExplosions(stepLen);

                    // Once past dyingTimeTrigger, the death spreads to nextSegment if there is
                    // one; the tail deletes itself after dyingTime.
                    if (this.currentStateTime > CentiBase.dyingTimeTrigger && this.nextSegment != null)
                    {
                        this.nextSegment.StartDying();
                    }
                    if (this.currentStateTime > CentiBase.dyingTime)
                    {
                        this.SetDeleted();
                    }
                    break;
            }
        }
        // Refreshed every frame, in the editor too, so collision follows any change made to pos.
        this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
        this.UpdateCollExtents();
    }

    /// <summary>
    /// Launches three yellowish, semi-transparent flashes spread over a 50 by 50 area around
    /// startPos.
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

    public override void DrawPart()
    {
        // The drawComplete flag stops the tail from drawing again while it stays set.
        if (!this.drawComplete)
        {
            PigGameBase.debugDraw.DrawCircle(this.pos, this.hitWidthHalf, 1f, 0f, 1f);
            // Layer order: under parts, then both shield halves, then the top pair last, so the
            // top is drawn over the shield.
            DrawAttachPair(partUnderRight, partUnderLeft, underAnim, true);
            DrawAttach(false, partShieldLeft, shieldAnim);
            DrawAttach(false, partShieldRight, shieldAnim);
            DrawAttachPair(partTopRight, partTopLeft, topAnim, true);
            this.drawComplete = true;
        }
    }

    private float shieldExtensionDist = 32f;
    private float shieldExtendTargetDist = 32f;
    /// <summary>
    /// Sets the period for the trailing flashes in STATE_CONTINUE_SEGMENTS.
    /// </summary>
    DelayTimer flashTimer = new DelayTimer(1000);

    private static float acc = 0.0005f;
    /// <summary>
    /// Shield target angles in degrees: 10 when closed and -45 when open. Update mirrors each
    /// target between the left and right halves.
    /// </summary>
    private static float shieldAngleClosed = 10f;
    private static float shieldAngleOpen = -45f;
}
