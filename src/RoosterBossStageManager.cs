/*
 * Runs a three-part boss made of a head, a body and a tail segment, drawn from two fixed pools of
 * twelve objects: one pool for gameplay and one for the editor. LaunchObj takes the first deleted
 * slot that the level accepts. Launch resets health to 9 with a sub-health of 3, and entering the
 * setup-wait state builds and links the three segments. All three segments share the manager's
 * boss reference. Update then drives a state machine each frame: while idle it aims at a nearby
 * player or ball, and from attack stage 1 on it lays bramble eggs at intervals. TakeDamage
 * advances the attack stage every three hits and plays a camera cutscene; at the last point of
 * health the boss explodes, reports itself dead and deletes itself, its segments and the boss
 * manager.
 */
using System.IO;
using UnityEngine;

public class RoosterBossStageManager : RoosterBossBase
{
    public RoosterBossStageManager()
    {
    }

    /// <summary>
    /// Clears the segment links before base.Spawn runs, then drops both targets and the carried
    /// ball type. It also places lt 100 units off pos on y; lt is the point UpdateTarget aims the
    /// angle at, so a fresh spawn starts with a defined aim.
    /// </summary>
    public override void Spawn()
    {
        nextSegment = null;
        prevSegment = null;
        headSegment = null;
        base.Spawn();
        hasBallType = -1;
        targetPlayer = null;
        targetBall = null;
        this.lt.set(this.pos.x, this.pos.y + 100f);
    }

    /// <summary>
    /// Empty override, so barf hits do nothing to the manager itself.
    /// </summary>
    public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
    {
    }

    /// <summary>
    /// Returns -1 before the first launch, 0 after Launch, and at most 2, because TakeDamage stops
    /// raising it once it reaches 2.
    /// </summary>
    public int AttackStage()
    {
        return this.attackStage;
    }

    public virtual void NextStage()
    {
    }

    /// <summary>
    /// Builds both pools only on the first call; every call, including the first, then marks all
    /// slots in both pools deleted. This SetDeleted override also deletes any segments a slot still
    /// owns. objList is left pointing at the editor pool, and each LaunchObj reassigns it before
    /// use.
    /// </summary>
    public static void StaticLoad()
    {
        if (RoosterBossStageManager.objListGame == null)
        {
            RoosterBossStageManager.objListGame = new RoosterBossStageManager[12];
            for (int i = 0; i < RoosterBossStageManager.objListGame.Length; i++)
            {
                RoosterBossStageManager.objListGame[i] = new RoosterBossStageManager();
                RoosterBossStageManager.objListGame[i].LoadContent();
            }
            RoosterBossStageManager.objListEditor = new RoosterBossStageManager[12];
            for (int j = 0; j < RoosterBossStageManager.objListEditor.Length; j++)
            {
                RoosterBossStageManager.objListEditor[j] = new RoosterBossStageManager();
                RoosterBossStageManager.objListEditor[j].LoadContent();
            }
        }
        RoosterBossStageManager.objList = RoosterBossStageManager.objListGame;
        for (int k = 0; k < RoosterBossStageManager.objList.Length; k++)
        {
            RoosterBossStageManager.objList[k].SetDeleted();
        }
        RoosterBossStageManager.objList = RoosterBossStageManager.objListEditor;
        for (int l = 0; l < RoosterBossStageManager.objList.Length; l++)
        {
            RoosterBossStageManager.objList[l].SetDeleted();
        }
    }

    /// <summary>
    /// Picks the editor or game pool, then launches the first slot that is deleted and that the
    /// level accepts (a result of zero or more from GetNewPillBugObj). The &amp;&amp; means the
    /// level is only asked about deleted slots. Returns null when all 12 slots are live or the
    /// level refuses each free one.
    /// </summary>
    public static RoosterBossStageManager LaunchObj(Vec2 newSpawnPos, RoosterBossManager newBoss)
    {
        if (PigGameBase.editorActive)
        {
            RoosterBossStageManager.objList = RoosterBossStageManager.objListEditor;
        }
        else
        {
            RoosterBossStageManager.objList = RoosterBossStageManager.objListGame;
        }
        for (int i = 0; i < RoosterBossStageManager.objList.Length; i++)
        {
            if (RoosterBossStageManager.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(RoosterBossStageManager.objList[i]) >= 0)
            {
                RoosterBossStageManager.objList[i].Launch(newSpawnPos, newBoss);
                return RoosterBossStageManager.objList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Level-load path: always uses the game pool, reads the slot's data from the scanner, then
    /// calls the one-argument Launch with the pos that the loading just set. Returns null if no
    /// slot is free and accepted.
    /// </summary>
    public static RoosterBossStageManager LaunchObj(StringReader scanner, bool verbose)
    {
        RoosterBossStageManager.objList = RoosterBossStageManager.objListGame;
        for (int i = 0; i < RoosterBossStageManager.objList.Length; i++)
        {
            if (RoosterBossStageManager.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(RoosterBossStageManager.objList[i]) >= 0)
            {
                RoosterBossStageManager.objList[i].LoadLevelData(scanner, verbose);
                RoosterBossStageManager.objList[i].Launch(RoosterBossStageManager.objList[i].pos);
                return RoosterBossStageManager.objList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Spawn has to run first, because it clears the links and targets that the following lines
    /// then set.
    /// </summary>
    public void Launch(Vec2 newPos, RoosterBossManager newBoss)
    {
        this.specialAttribute = 20;
        this.Spawn();
        this.attackStage = 0;
        this.pos.set(newPos);
        this.startPos.set(this.pos);
        this.lastDirection = 0;
        this.health = 9;
        this.subHealth = 3;
        // pBManager must be set before entering STATE_SETUP_WAIT, because that state copies it
        // into every segment it creates.
        this.pBManager = newBoss;
        this.SetState(STATE_SETUP_WAIT);
        this.CollOn(false);
        this.vel.set(0f);
        this.SetForceDrawAlways();
        this.targetPlayer = null;
        this.targetBall = null;
    }

    /// <summary>
    /// Places the next egg on a circle of radius 250 around pos, spacing the eggs evenly by
    /// layEggMax and offsetting them by 50 degrees from the current angle. For example, with
    /// layEggMax 2 the step is 180, so the eggs appear at angle+50 and angle+230.
    /// </summary>
    public void LaunchEgg()
    {
        float eggAngleStep = 360f / (float)this.layEggMax;
        float joinDispPos = (float)this.layEggCount * eggAngleStep + 50f;
        PigGameObj.scrapDrawVec2.set(250f, 0f);
        // 0.017453292 converts degrees to radians for RotateVector.
        MathHelp.RotateVector(PigGameObj.scrapDrawVec2, 0.017453292f * (this.angle + joinDispPos));
        // The normalised offset becomes the egg's launch direction, so each egg heads straight out
        // from the centre.
        PigGameObj.scrapDrawVec1.set(PigGameObj.scrapDrawVec2);
        PigGameObj.scrapDrawVec1.normalize();
        PigGameObj.scrapDrawVec2.add(this.pos);
        // Passes attribute 52, the same value GetBallClosest skips, so the boss never picks its
        // own eggs as ball targets.
        BrambleBall brambleBall = BrambleBall.LaunchObj(PigGameObj.scrapDrawVec2.x, PigGameObj.scrapDrawVec2.y, 0f, PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, true, 52, this);
        if (brambleBall != null)
        {
            PigGameObj.PlaySoundRand(MidGame.BIRD_NEST_RUSTLE1_SOUND, 3);
            brambleBall.SetSafeSpawnPos(PigGameObj.scrapDrawVec2.x, PigGameObj.scrapDrawVec2.y);
            PigGameObj.PlaySound(MidGame.BUG_THROW_SOUND);
        }
        // The count rises even when LaunchObj returns null, so a failed launch still uses up one
        // of the layEggMax slots.
        this.layEggCount++;
    }

    /// <summary>
    /// Shifts the direction history only when the direction actually changes, so repeated calls
    /// with the same value leave lastDirection and secondLastDirection untouched.
    /// </summary>
    public void SetCurrentDirection(int passedDir)
    {
        if (passedDir != this.currentDirection)
        {
            this.secondLastDirection = this.lastDirection;
            this.lastDirection = this.currentDirection;
            this.currentDirection = passedDir;
        }
    }

    public override void PartHitPlayer()
    {
    }

    /// <summary>
    /// Deletes each segment the manager owns and drops every reference to them before the base
    /// deletion. Because the array is set to null, a second call skips the loop.
    /// </summary>
    public override void SetDeleted()
    {
        if (this.bodySegments != null)
        {
            for (int i = 0; i < this.bodySegments.Length; i++)
            {
                if (this.bodySegments[i] != null)
                {
                    this.bodySegments[i].SetDeleted();
                    this.bodySegments[i] = null;
                }
            }
            this.bodySegments = null;
            this.myHead = null;
            this.myBody = null;
        }
        base.SetDeleted();
    }

    /// <summary>
    /// Picks the closest player within 550 as the target, unless the current ball target is nearer
    /// than that player, in which case the player target is dropped. A jumping player is not newly
    /// picked, but an earlier target is kept.
    /// </summary>
    protected void FindPlayerTarget()
    {
        Player player = MidGame.ClosestCurrentPlayer(this.pos);
        if (player != null)
        {
            float playerDist = player.pos.distance(this.pos);
            if (playerDist <= RoosterBossStageManager.attackTargetRadiusPlayer)
            {
                if (this.targetBall != null && this.targetBall.pos.distance(this.pos) < playerDist)
                {
                    this.targetPlayer = null;
                }
                else if (!player.isJumping())
                {
                    this.targetPlayer = player;
                }
            }
        }
        // The release radius of 700 is larger than the 550 used to pick, so a target near the edge
        // does not flicker on and off. Release is only checked while the head is neither attacking
        // nor hurt.
        if (this.headSegment != null && !this.headSegment.HeadAttacking() && !this.headSegment.FaceIsHurt() && this.targetPlayer != null)
        {
            if (this.targetPlayer.Deleted())
            {
                this.targetPlayer = null;
            }
            else if (this.targetPlayer.pos.distance(this.pos) > RoosterBossStageManager.attackTargetRadiusReleasePlayer)
            {
                this.targetPlayer = null;
            }
        }
    }

    /// <summary>
    /// Scans the level's ball list for the nearest live ball on this level that is not jumping, not
    /// captured and not an egg (attribute 52). Comparing squared distances avoids square roots. The
    /// starting bound of 100000000 equals 10000 squared, so balls further than 10000 away are never
    /// returned; if none qualify, it returns null.
    /// </summary>
    public BallObj GetBallClosest(Vec2 testPos)
    {
        BallObj[] ballList = MidGame.CurrentLevel().ballList;
        BallObj closestBall = null;
        BallObj prevClosestBall = null;
        if (ballList != null)
        {
            int closestIndex = -1;
            float closestDistSq = 100000000f;
            for (int i = 0; i < ballList.Length; i++)
            {
                if (ballList[i] != null && !ballList[i].Deleted() && ballList[i].currentLevel == this.currentLevel && !ballList[i].isJumping() && ballList[i].specialAttribute != 52 && !ballList[i].IsCaptured())
                {
                    float distSq = testPos.distanceSquared(ballList[i].pos);
                    if (distSq < closestDistSq)
                    {
                        closestDistSq = distSq;
                        closestIndex = i;
                        prevClosestBall = closestBall;
                        closestBall = ballList[closestIndex];
                    }
                }
            }
            if (closestIndex > -1)
            {
                return ballList[closestIndex];
            }
        }
        return null;
    }

    protected void FindBallTarget()
    {
        // A new search runs unless the current target is both jumping and captured. Any qualifying
        // closer ball within 700 then replaces the old target.
        if (this.targetBall == null || !this.targetBall.isJumping() || !this.targetBall.IsCaptured())
        {
            BallObj ballClosest = this.GetBallClosest(this.pos);
            if (ballClosest != null && ballClosest.pos.distance(this.pos) <= RoosterBossStageManager.attackTargetRadius)
            {
                this.targetBall = ballClosest;
            }
        }
        // Same release rules as for players, plus leaving this level, with a release radius of 850
        // against a pick radius of 700.
        if (this.headSegment != null && !this.headSegment.HeadAttacking() && !this.headSegment.FaceIsHurt() && this.targetBall != null)
        {
            if (this.targetBall.Deleted())
            {
                this.targetBall = null;
            }
            else if (this.targetBall.currentLevel != this.currentLevel)
            {
                this.targetBall = null;
            }
            else if (this.targetBall.pos.distance(this.pos) > RoosterBossStageManager.attackTargetRadiusRelease)
            {
                this.targetBall = null;
            }
        }
    }

    /// <summary>
    /// A player target wins over a ball target. lt moves 10% of the remaining distance toward the
    /// target on each call, regardless of timestep. With no target, lt stays put and only the angle
    /// is refreshed.
    /// </summary>
    protected void UpdateTarget(float timestep)
    {
        float amount = 0.1f;
        if (this.targetPlayer != null)
        {
            this.lt.lerp(this.targetPlayer.pos, amount);
        }
        else if (this.targetBall != null)
        {
            this.lt.lerp(this.targetBall.pos, amount);
        }
        PigGameObj.scrapVec1.set(this.lt);
        PigGameObj.scrapVec1.subtract(this.pos);
        // 57.29578 converts the radians from VectorToAng into degrees, which is the unit LaunchEgg
        // expects for angle.
        this.angle = 57.29578f * MathHelp.VectorToAng(PigGameObj.scrapVec1);
    }

    /// <summary>
    /// Picks a random spread between -22.5 and 22.5 degrees. The spawn point is hitWidthHalf along
    /// the rotated x axis from pos, pushed 160 further on y, and the direction is (0,1) rotated by
    /// the same spread.
    /// </summary>
    protected override void SpitBarfBlob()
    {
        float value = (float)CalnoLioBase.Rand.NextDouble() * 45f - 22.5f;
        PigGameObj.scrapVec1.set(this.hitWidthHalf, 0f);
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(value));
        PigGameObj.scrapVec1.add(this.pos);
        PigGameObj.scrapVec1.add(0f, 160f);
        PigGameObj.scrapVec2.set(0f, 1f);
        MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(value));
        BarfBlob barfBlob = BarfBlob.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, value, PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, true, this);
        if (barfBlob != null)
        {
            barfBlob.SetMadeByPillbug();
            // Blobs from this boss fly at half their normal speed.
            barfBlob.flySpeed *= 0.5f;
            this.PlaySoundInRangeRandBarf(MidGame.BOSS_PIG_BARF_SOUND1, 3, 1000f, 200f);
            this.SpitBarfBlobFx(PigGameObj.scrapVec1);
        }
    }

    public override void SetState(int newState)
    {
        // The base call runs first so that currentState holds the new state for the switch below;
        // collision on the manager itself is switched off after every state change.
        base.SetState(newState);
        this.CollOn(false);
        switch (this.currentState)
        {
            // Builds the head, body and tail at pos and shifts each one on x by -index ×
            // bodySegLen[index]. With lengths 128, 0 and -164 the offsets are 0, 0 and +328, so
            // only the tail starts apart from the others.
            case STATE_SETUP_WAIT:
            {
                this.bombThrowCount = 0;
                this.bombWaitTimer.reset();
                int segmentCount = RoosterBossStageManager.ANIMS_BODY_MAX;
                this.bodySegments = new RoosterBossBase[segmentCount];
                int segmentIndex = PART_HEAD;
                this.bodySegments[segmentIndex] = RoosterBossHead.LaunchObj(this.pos);
                this.bodySegments[segmentIndex].bodySegmentLen = this.bodySegLen[segmentIndex];
                PigGameObj.scrapVec1.set((float)(-(float)segmentIndex * this.bodySegLen[segmentIndex]), 0f);
                PigGameObj.scrapVec1.add(this.pos);
                this.bodySegments[segmentIndex].pos.set(PigGameObj.scrapVec1);
                this.bodySegments[segmentIndex].collOn = true;
                this.bodySegments[segmentIndex].roosterBoss = this;
                this.myHead = (RoosterBossHead)this.bodySegments[segmentIndex];
                segmentIndex = PART_BODY;
                this.bodySegments[segmentIndex] = RoosterBossBody.LaunchObj(this.pos);
                this.bodySegments[segmentIndex].bodySegmentLen = this.bodySegLen[segmentIndex];
                PigGameObj.scrapVec1.set((float)(-(float)segmentIndex * this.bodySegLen[segmentIndex]), 0f);
                PigGameObj.scrapVec1.add(this.pos);
                this.bodySegments[segmentIndex].pos.set(PigGameObj.scrapVec1);
                this.bodySegments[segmentIndex].collOn = true;
                this.bodySegments[segmentIndex].roosterBoss = this;
                this.myBody = (RoosterBossBody)this.bodySegments[segmentIndex];
                segmentIndex = PART_TAIL;
                this.bodySegments[segmentIndex] = RoosterBossTail.LaunchObj(this.pos);
                this.bodySegments[segmentIndex].bodySegmentLen = this.bodySegLen[segmentIndex];
                PigGameObj.scrapVec1.set((float)(-(float)segmentIndex * this.bodySegLen[segmentIndex]), 0f);
                PigGameObj.scrapVec1.add(this.pos);
                this.bodySegments[segmentIndex].pos.set(PigGameObj.scrapVec1);
                this.bodySegments[segmentIndex].collOn = true;
                this.bodySegments[segmentIndex].roosterBoss = this;
                this.myTail = (RoosterBossTail)this.bodySegments[segmentIndex];
                // Links the segments into a chain (head to body to tail and back), and gives each
                // one the head and the boss manager. Index 0 must be the head, because the cast to
                // RoosterBossHead depends on it.
                for (int i = 0; i < this.bodySegments.Length; i++)
                {
                    if (i + 1 < this.bodySegments.Length)
                    {
                        this.bodySegments[i].nextSegment = this.bodySegments[i + 1];
                    }
                    if (i - 1 >= 0)
                    {
                        this.bodySegments[i].prevSegment = this.bodySegments[i - 1];
                    }
                    this.bodySegments[i].headSegment = (RoosterBossHead)this.bodySegments[0];
                    this.bodySegments[i].pBManager = this.pBManager;
                }
                this.headSegment = (RoosterBossHead)this.bodySegments[0];
                break;
            }
            // Targets are cleared so that the cutscene starts without an aim; only the idle state
            // looks for new targets.
            case STATE_ATTACK_STAGE_CHANGE_PRE:
                this.headSegment.SetFaceAngry();
                this.targetPlayer = null;
                this.targetBall = null;
                break;
            // Each entry toggles isReturning and records the start point for the return lerp. Only
            // the head and body receive this state, then the manager moves on at once to
            // STATE_MOVE_UP or STATE_MOVE_DOWN, depending on the toggled flag.
            case STATE_RETURN_START:
                this.isReturning = !this.isReturning;
                this.rFPos.set(this.pos);
                this.bodySegments[0].SetState(this.currentState);
                this.bodySegments[1].SetState(this.currentState);

                if (this.isReturning)
                {
                    this.SetState(STATE_MOVE_UP);
                }
                else
                {
                    this.SetState(STATE_MOVE_DOWN);
                }
                break;
            // Each return to idle restarts egg laying from zero, so the 10000 egg-start delay
            // counts again from this point.
            case STATE_IDLE:

                this.layEggCount = 0;
                this.layEggStateStartTimer.reset();
                this.layEggTimer.reset();
                this.myHead.SetFaceIdle();
                this.flySpeed = RoosterBossStageManager.flySpeedMove;
                break;
            // bombThrowCount counts entries into this state; Update holds off further bombs once
            // it reaches bombThrowMax.
            case STATE_DO_BOMBS:
                this.bombTimer.reset();
                this.bombThrowCount++;
                break;
            case STATE_PRE_DYING:
                this.myHead.SetFacePreDying();
                PigGameBase.camera2D.CameraShake(250f, 20f);
                break;
            case STATE_DYING:
                this.myHead.SetFaceDying();
                ExplosionBig.LaunchObj(this, this.pos);
                PigGameBase.camera2D.CameraShake(250f, 20f);
                PigGameObj.PlaySoundRand(MidGame.BIG_EXPLODE_SOUND1, 2, 1f);
                break;
        }
    }

    /// <summary>
    /// For each active player within 2200 of the head, the camera eases toward the midpoint between
    /// them. Within 800 it first eases toward a point 90% of the way to the head. Calls run in
    /// player-list order, so with several players the last qualifying one is followed last.
    /// </summary>
    private void FocusOnBoss()
    {
        for (int i = 0; i < MidGame.staticMidGame.playerList.Length; i++)
        {
            Player player = MidGame.staticMidGame.playerList[i];
            if (player.activeInLevel && !player.Deleted())
            {
                float headDist = Vec2.distance(player.pos, this.headSegment.pos);
                if (headDist < 800f)
                {
                    PigGameObj.scrapVec1.set(player.pos);
                    PigGameObj.scrapVec1.lerp(this.headSegment.pos, 0.9f);
                    PigGameBase.camera2D.FollowPos(PigGameObj.scrapVec1, currentLevel.levelExtentsMin, currentLevel.levelExtentsMax, 0.020000001f);
                }
                if (headDist < 2200f)
                {
                    PigGameObj.scrapVec1.set(player.pos);
                    PigGameObj.scrapVec1.add(this.headSegment.pos);
                    PigGameObj.scrapVec1.multiply(0.5f);
                    PigGameBase.camera2D.FollowPos(PigGameObj.scrapVec1, currentLevel.levelExtentsMin, currentLevel.levelExtentsMax, 0.040000003f);
                }
            }
        }
    }

    /// <summary>
    /// Every time the timer passes 180 it sets off a big explosion at a random offset from pos
    /// (RandVector2 with 350). The timer is reset to zero, so any overshoot is lost. Player
    /// invincibility is renewed on every call, so players cannot be hurt while the boss is dying.
    /// </summary>
    public void DoDyingExplosions(float timestep)
    {
        this.dyingExplodeTimer += timestep;
        if (this.dyingExplodeTimer > RoosterBossStageManager.dyingExplodeTimeMax)
        {
            this.dyingExplodeTimer = 0f;
            MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 350f);
            PigGameObj.scrapVec1.add(this.pos);
            ExplosionBig.LaunchObj(this, PigGameObj.scrapVec1);
            PigGameBase.camera2D.CameraShake(250f, 20f);
            PigGameObj.PlaySoundRand(MidGame.BIG_EXPLODE_SOUND1, 2, 1f);
        }
        MidGame.staticMidGame.SetPlayerInvincibility(1500f);
        this.chunkTimer.update(timestep);
        // Every 60 units it spreads a group of large debris chunks over a 250 by 200 area around
        // pos.
        if (this.chunkTimer.isReady())
        {
            this.chunkTimer.reset();
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(this.pos.x, this.pos.y);
            FxInfoPack.staticPack.spawnRangeX = 250f;
            FxInfoPack.staticPack.spawnRangeY = 200f;
            FxInfoPack.staticPack.speedAdd = 0.9f;
            FxInfoPack.staticPack.speedMin = 0.2f;
            FxInfoPack.staticPack.decelSpeed = 0.0005f;
            FxInfoPack.staticPack.acc.set(0f, 0.00003f);
            FxInfoPack.staticPack.launchAngleRange = 360f;
            FxInfoPack.staticPack.launchAngleIsVel = true;
            FxInfoPack.staticPack.newIdleAnimIndex = 21;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = true;
            FxInfoPack.staticPack.startScale = 3f;
            FxInfoPack.staticPack.spinSpeedAdd = 0.03f;
            FxInfoPack.staticPack.spinSpeedMin = 0.01f;
            FxInfoPack.staticPack.endScale = 0f;
            FxInfoPack.staticPack.lifetime = 3500f;
            FxChunksGeneralBig.LaunchGroupSpread(CalnoLioBase.Rand.Next(2) + 3);
        }
    }

    /// <summary>
    /// Trace from health 9 and sub-health 3: hits 1 and 2 return to idle, and hit 3 drops
    /// sub-health to 0 and raises the stage to 1. Hit 6 raises it to 2, and hit 9 finds health at 1
    /// and goes straight to dying. That makes nine hits in total.
    /// </summary>
    public void TakeDamage()
    {
        if (this.health == 1)
        {
            this.SetState(STATE_DYING);
            return;
        }
        if (this.subHealth > 1)
        {
            this.subHealth--;
            this.health--;
            this.SetState(STATE_IDLE);
            return;
        }
        this.subHealth--;
        this.health--;
        // Stage 1 lays 2 eggs per round and stage 2 lays 4. Sub-health refills to 3, and the
        // camera cutscene is started from the camera's current position.
        if (this.subHealth <= 0 && this.attackStage < 2)
        {
            this.attackStage++;
            if (this.attackStage == 1)
            {
                this.layEggMax = 2;
            }
            else
            {
                this.layEggMax = 4;
            }
            this.subHealth = 3;
            MidGame.CurrentPlayer().StartCameraWait();
            this.cameraStartPos.set(PigGameBase.camera2D.pos);
            this.SetState(STATE_CAMERA_START);
        }
    }

    /// <summary>
    /// True during the four cutscene states that run in order from camera start through the stage
    /// change to camera end.
    /// </summary>
    public bool MovingCamera()
    {
        return this.currentState == STATE_CAMERA_START || this.currentState == STATE_ATTACK_STAGE_CHANGE_PRE || this.currentState == STATE_ATTACK_STAGE_CHANGE || this.currentState == STATE_CAMERA_END;
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        // Every timer and the state time below advance by this step, which is the frame step
        // scaled by lm.
        float step = frameTime.GetStep() * this.lm;
        this.oldTime = this.currentStateTime;
        this.currentStateTime += step;
        // currentStateTime keeps advancing outside gameplay, but no state logic runs, so a state
        // that is waiting on time can change on the first running frame.
        if (PigGameBase.staticGame.LevelGameplayRunning())
        {
            // While flashCount is above zero, it fires one flash effect every 30 units, shaking
            // the camera when the boss is on screen or in multiplayer. A playerNum of -1 gives a
            // white flash; otherwise the flash takes that player's colour.
            if (this.flashCount > 0)
            {
                this.flashTimer.update(step);
                if (this.flashTimer.isReady())
                {
                    if (this.OnScreen() || MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER)
                    {
                        PigGameBase.camera2D.CameraShake(500f, 10f);
                    }
                    this.flashTimer.reset();
                    FxInfoPack.staticPack.Clear();
                    FxInfoPack.staticPack.startPos.set(this.flashPos);
                    FxInfoPack.staticPack.newIdleAnimIndex = 0;
                    FxInfoPack.staticPack.newLoopingAnim = false;
                    if (this.playerNum == -1)
                    {
                        FxInfoPack.staticPack.newRed = 1f;
                        FxInfoPack.staticPack.newGreen = 1f;
                        FxInfoPack.staticPack.newBlue = 1f;
                        FxInfoPack.staticPack.newAlpha = 1f;
                    }
                    else
                    {
                        FxInfoPack.staticPack.newRed = Player.pigColors[this.playerNum].r;
                        FxInfoPack.staticPack.newGreen = Player.pigColors[this.playerNum].g;
                        FxInfoPack.staticPack.newBlue = Player.pigColors[this.playerNum].b;
                        FxInfoPack.staticPack.newAlpha = Player.pigColors[this.playerNum].a;
                    }
                    FxInfoPack.staticPack.startScale = 3f;
                    FxInfoPack.staticPack.endScale = 1f;
                    FlashObj.LaunchGroupSpread(1);
                    this.flashCount--;
                }
            }
            this.attachWiggleAngleTime += step;
            float speed = this.vel.length();
            // The wall-collision flag is consumed each frame. Without a collision the stuck count
            // returns to zero, and kh and oldVel take new copies of pos and vel only while that
            // count is zero.
            if (this.hadWallCollision)
            {
                this.hadWallCollision = false;
            }
            else
            {
                this.stuckInsideSameCount = 0;
            }
            this.hadPlayerCollision = false;
            if (this.stuckInsideSameCount == 0)
            {
                this.kh.set(this.pos);
                this.oldVel.set(this.vel);
            }
            // Outside the bomb state, bombTimer advances until bombThrowMax throws have been made.
            // After that, bombWaitTimer (3000) must run out before the count resets and bombTimer
            // can advance again.
            if (currentState != STATE_DO_BOMBS)
            {
                if (this.bombThrowCount >= this.bombThrowMax)
                {
                    this.bombWaitTimer.update(step);
                    if (this.bombWaitTimer.isReady())
                    {
                        this.bombThrowCount = 0;
                        this.bombWaitTimer.reset();
                    }
                }
                else
                {
                    this.bombTimer.update(step);
                }
            }
            this.FocusOnBoss();
            switch (this.currentState)
            {
                // Sets up the head's shooting once, then goes straight to idle, so setup lasts a
                // single update.
                case STATE_SETUP_WAIT:
                    this.myHead.alternateShooting = true;
                    this.myHead.eyeballShootSubMax = 3;
                    this.myHead.regularShotCountDoSuper = 1000;
                    this.myHead.superShotCountMax = 8;
                    this.myHead.eyeballShootTimerSub.Delay(1000f);
                    this.myHead.canTrackPlayer = true;
                    this.myHead.doPlayerTrackLasers = true;
                    PigGameObj.PlaySound(MidGame.ROOSTER_BOSS_START_SOUND);
                    this.SetState(STATE_IDLE);
                    break;
                case STATE_IDLE:
                    // Retargeting pauses while the head is attacking or hurt. The player check
                    // runs before the ball check, so it compares against the ball target left from
                    // the previous frame.
                    if (this.headSegment != null && !this.headSegment.HeadAttacking() && !this.headSegment.FaceIsHurt())
                    {
                        this.FindPlayerTarget();
                        this.FindBallTarget();
                        this.UpdateTarget(step);
                    }
                    // From stage 1 on, after the 10000 start timer, it counts bramble walls on
                    // this level up to 500 and bramble balls up to 6. If either limit is reached,
                    // the timer restarts. Otherwise it asks the head to show its egg face, and
                    // only a true answer switches to STATE_LAY_EGG; a false answer leaves the
                    // timer ready, so it tries again next frame.
                    if (this.attackStage > 0)
                    {
                        this.layEggStateStartTimer.update(step);
                        if (this.layEggStateStartTimer.isReady())
                        {
                            int brambleCount = 0;
                            int brambleMax = 500;
                            foreach (WallBrambles wallBrambles in WallBrambles.objList)
                            {
                                if (wallBrambles != null && !wallBrambles.Deleted() && wallBrambles.currentLevel == this.currentLevel)
                                {
                                    brambleCount++;
                                    if (brambleCount >= brambleMax)
                                    {
                                        break;
                                    }
                                }
                            }
                            if (brambleCount >= brambleMax)
                            {
                                this.layEggStateStartTimer.reset();
                            }
                            else
                            {
                                int brambleBallCount = 0;
                                int brambleBallMax = 6;
                                foreach (BrambleBall brambleBall in BrambleBall.objList)
                                {
                                    if (brambleBall != null && !brambleBall.Deleted() && brambleBall.currentLevel == this.currentLevel)
                                    {
                                        brambleBallCount++;
                                        if (brambleBallCount >= brambleBallMax)
                                        {
                                            break;
                                        }
                                    }
                                }
                                if (brambleBallCount >= brambleBallMax)
                                {
                                    this.layEggStateStartTimer.reset();
                                }
                                else if (this.headSegment.SetFaceLayEgg())
                                {
                                    this.layEggStateStartTimer.reset();
                                    this.SetState(STATE_LAY_EGG);
                                }
                            }
                        }
                    }
                    break;
                // One egg every 800 units, and the tick after the last egg returns to idle. With
                // layEggMax 2, eggs come at 800 and 1600 and idle follows at 2400.
                case STATE_LAY_EGG:
                    this.layEggTimer.update(step);
                    if (this.layEggTimer.isReady())
                    {
                        this.layEggTimer.reset();
                        if (this.layEggCount == this.layEggMax)
                        {
                            this.SetState(STATE_IDLE);
                        }
                        else
                        {
                            this.LaunchEgg();
                        }
                    }
                    break;
                // Bombs take priority over moving whenever they are enabled and bombTimer is
                // ready; otherwise isReturning chooses the move direction.
                case STATE_PICK_MOVE:
                    if (this.shootsBombs && this.bombTimer.isReady())
                    {
                        this.SetState(STATE_DO_BOMBS);
                    }
                    else if (this.isReturning)
                    {
                        this.SetState(STATE_MOVE_UP);
                    }
                    else
                    {
                        this.SetState(STATE_MOVE_DOWN);
                    }
                    break;
                case STATE_RETURN_START:
                    // Moves linearly from rFPos back to startPos over moveTimeReturn (2000), so at
                    // 1000 it is halfway. After that it holds at startPos, sets every segment idle
                    // each frame, and goes idle once moveTime (9000) has passed.
                    if (this.currentStateTime < this.moveTimeReturn)
                    {
                        this.pos.x = MathHelp.Lerp(this.rFPos.x, this.startPos.x, this.currentStateTime / this.moveTimeReturn);
                        this.pos.y = MathHelp.Lerp(this.rFPos.y, this.startPos.y, this.currentStateTime / this.moveTimeReturn);
                    }
                    else
                    {
                        this.pos.set(this.startPos);
                        for (int i = 0; i < this.bodySegments.Length; i++)
                        {
                            this.bodySegments[i].SetState(STATE_IDLE);
                        }
                        if (this.currentStateTime > this.moveTime)
                        {
                            this.SetState(STATE_IDLE);
                        }
                    }
                    break;
                // Pans the camera from where it was when the stage changed to the boss's pos over
                // cameraStartPauseTime (800), then starts the angry pre-change phase.
                case STATE_CAMERA_START:
					MidGame.mouseDrawCursorReset = false;
                    this.cameraPos.x = MathHelp.Lerp(this.cameraStartPos.x, this.pos.x, this.currentStateTime / RoosterBossStageManager.cameraStartPauseTime);
                    this.cameraPos.y = MathHelp.Lerp(this.cameraStartPos.y, this.pos.y, this.currentStateTime / RoosterBossStageManager.cameraStartPauseTime);
                    PigGameBase.camera2D.FollowPos(this.cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
                    if (this.currentStateTime > RoosterBossStageManager.cameraStartPauseTime)
                    {
                        this.SetState(STATE_ATTACK_STAGE_CHANGE_PRE);
                    }
                    break;
                case STATE_ATTACK_STAGE_CHANGE_PRE:
                    // Each time lv is ready, lw receives a new random vector built from half of
                    // PillBugBase.shakeDist; after 1000 units the stage change itself begins.
                    this.lv.update(step);
                    if (this.lv.isReady())
                    {
                        this.lv.reset();
                        MathHelp.RandVector2(this.lw, CalnoLioBase.Rand, 0.5f * PillBugBase.shakeDist);
                    }
                    if (this.currentStateTime > 1000f)
                    {
                        this.SetState(STATE_ATTACK_STAGE_CHANGE);
                    }
                    break;
                case STATE_ATTACK_STAGE_CHANGE:
                    // Eases lt toward a point 300 from pos on y. With the targets cleared,
                    // UpdateTarget only turns the angle toward lt.
                    PigGameObj.scrapVec1.set(0f, 300f);
                    PigGameObj.scrapVec1.add(this.pos);
                    this.lt.lerp(this.lt, PigGameObj.scrapVec1, 0.001f * step);
                    this.UpdateTarget(step);
                    float stageChangeShakeTime = 3000f;
                    this.lv.update(step);
                    if (this.lv.isReady())
                    {
                        this.lv.reset();
                        // The shake grows with time: at 0 the magnitude is shakeDist, and at 3000
                        // it reaches 2 × shakeDist + shakeDistExtra, when the state moves on to
                        // STATE_CAMERA_END.
                        float shakeRamp = this.currentStateTime / stageChangeShakeTime;
                        float extraShake = PillBugBase.shakeDistExtra;
                        MathHelp.RandVector2(this.lw, CalnoLioBase.Rand, shakeRamp * (PillBugBase.shakeDist + extraShake) + PillBugBase.shakeDist);
                    }
                    if (this.currentStateTime > stageChangeShakeTime)
                    {
                        this.SetState(STATE_CAMERA_END);
                    }
                    break;
                case STATE_CAMERA_END:
					MidGame.mouseDrawCursorReset = false;
                    // After 500 units it releases the camera wait, gives players 700 of
                    // invincibility and goes idle. It then tries egg laying at once instead of
                    // waiting for the 10000 timer.
                    if (this.currentStateTime > RoosterBossStageManager.cameraEndPauseTime)
                    {
                        MidGame.CurrentPlayer().EndCameraWait();
                        MidGame.staticMidGame.SetPlayerInvincibility(700f);
                        this.headSegment.SetFaceIdle();
                        this.SetState(STATE_IDLE);
                        if (this.headSegment.SetFaceLayEgg())
                        {
                            this.layEggStateStartTimer.reset();
                            this.SetState(STATE_LAY_EGG);
                        }
                    }
                    break;
                case STATE_PLAYER_HIT:
                    if (this.currentStateTime > 4000f)
                    {
                        this.SetState(STATE_IDLE);
                    }
                    break;
                // After 1000 units it deletes the boss manager and then itself. The return stops
                // the method right after SetDeleted has cleared the segments.
                case STATE_DELETED:
                    if (this.currentStateTime > 1000f)
                    {
                        this.pBManager.SetDeleted();
                        this.SetDeleted();
                        return;
                    }
                    break;
                case STATE_PRE_DYING:
                    if (this.currentStateTime > RoosterBossStageManager.preDyingTime)
                    {
                        this.SetState(STATE_DYING);
                    }
                    break;
                // Explosions run every frame until dyingTime (5000); then the game is told that
                // the boss is dead and deletion starts.
                case STATE_DYING:
                    this.DoDyingExplosions(step);
                    if (this.currentStateTime > RoosterBossStageManager.dyingTime)
                    {
                        MidGame.staticMidGame.BossIsDead();
                        this.SetState(STATE_DELETED);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The guard stops repeated calls from restarting the death sequence once pre-dying or dying
    /// has begun, or after deletion.
    /// </summary>
    private void StartDying()
    {
        if (this.currentState != STATE_PRE_DYING && this.currentState != STATE_DYING && !this.deleted)
        {
            this.SetState(STATE_PRE_DYING);
            this.MakeBarfDecalBig();
        }
    }

    /// <summary>
    /// Draws all shadows first, from tail to head, so that no shadow covers a part. The parts
    /// follow in the order body, tail, head, which leaves the head on top. drawComplete blocks a
    /// second draw until it is cleared.
    /// </summary>
    public override void DrawFromManager()
    {
        if (!this.drawComplete && this.currentState != STATE_DELETED)
        {
            for (int i = this.bodySegments.Length - 1; i >= 0; i--)
            {
                this.bodySegments[i].DrawPartShadow();
            }
            this.bodySegments[1].DrawPart();
            this.bodySegments[2].DrawPart();
            this.bodySegments[0].DrawPart();
            PigGameBase.debugDraw.DrawPoint(this.pos, 5f, 1f, 0f, 0f);
            this.drawComplete = true;
        }
    }

    /// <summary>
    /// Matches the literal 12 used to size both pools in StaticLoad.
    /// </summary>
    public const int objMax = 12;

    /// <summary>
    /// Segment count for the array built in STATE_SETUP_WAIT; it must stay at 3 to match the three
    /// PART_ indices.
    /// </summary>
    private static int ANIMS_BODY_MAX = 3;

    /// <summary>
    /// Points at whichever pool was selected last; each LaunchObj reassigns it before use.
    /// </summary>
    private static RoosterBossStageManager[] objList;

    private static RoosterBossStageManager[] objListGame;

    private static RoosterBossStageManager[] objListEditor;

    public RoosterBossBase[] bodySegments;

    /// <summary>
    /// Per-segment x spacing, indexed by PART_HEAD, PART_BODY and PART_TAIL; each value is
    /// multiplied by its own negated index to get that segment's start offset.
    /// </summary>
    public int[] bodySegLen = new int[]
    {
        128,
        0,
        -164
    };

    private const int PART_HEAD = 0;

    private const int PART_BODY = 1;

    private const int PART_TAIL = 2;

    private int stateToDirConvert = 302;

    /// <summary>
    /// -1 until Launch sets it to 0; TakeDamage raises it to at most 2.
    /// </summary>
    protected int attackStage = -1;

    private static float sideWallTestDist = 256f;

    private static float preDyingTime = 1500f;

    private static float dyingTime = 5000f;

    protected static float dyingExplodeTimeMax = 180f;

    protected static float dyingTimeTrigger = 200f;

    public const int STATE_CAMERA_START = 406;

    public const int STATE_CAMERA_END = 407;

    private static int flashMax = 1;

    private static float flySpeedMove = 0.1f;

    private static float flySpeedAttack = 0.05f;

    private static float flySpeedHitPlayer = 0.05f;

    private static float acc = 0.0004f;

    private float wanderDist = 384f;

    private float minSpeed = 0.05f;

    private static float targetYOffset = -384f;

    /// <summary>
    /// Pick and release radii for targets. Each release radius is larger than its pick radius, so a
    /// target near the edge is not picked and dropped every frame.
    /// </summary>
    private static float attackTargetRadiusPlayer = 550f;

    private static float attackTargetRadiusReleasePlayer = 700f;

    private static float attackTargetRadius = 700f;

    private static float attackTargetRadiusRelease = 850f;

    public const int STATE_PRE_DYING = 410;

    public const int STATE_LAY_EGG = 411;

    public int currentDirection;

    public int lastDirection;

    public int secondLastDirection;

    private bool isReturning;

    private DelayTimer chunkTimer = new DelayTimer(60f);

    private DelayTimer talkStartTimer = new DelayTimer(10000f);

    protected float dyingExplodeTimer;

    private const int DEFAULT_BOSS_SUB_HEALTH_ROOSTER = 3;

    private const int DEFAULT_BOSS_HEALTH_ROOSTER = 9;

    protected int eyeballShootMax = 1;

    private float oldTime;

    public RoosterBossHead myHead;

    private RoosterBossBody myBody;

    private RoosterBossTail myTail;

    private float idleTime = 500f;

    private float moveTime = 9000f;

    private float moveTimeReturn = 2000f;

    private float eatingTime = 1700f;

    private float moveTimeDown = 800f;

    private float barfingBigTime = 1700f;

    private static float moveLerp = 0.1f;

    private bool movePause;

    private DelayTimer moveTimer = new DelayTimer(500f);

    protected static float cameraStartPauseTime = 800f;

    protected static float cameraEndPauseTime = 500f;

    protected Vec2 cameraPos = new Vec2();

    protected Vec2 cameraStartPos = new Vec2();

    /// <summary>
    /// Delay from entering idle before egg laying is tried, in the same step units used by Update.
    /// </summary>
    private DelayTimer layEggStateStartTimer = new DelayTimer(10000f);

    private DelayTimer layEggTimer = new DelayTimer(800f);

    private float layEggAngle;

    /// <summary>
    /// Eggs per laying round; TakeDamage sets it to 2 or 4 whenever the attack stage changes.
    /// </summary>
    private int layEggMax = 3;

    private int layEggCount;

    protected Vec2[] bombOffset = new Vec2[]
    {
        new Vec2(50f, 50f),
        new Vec2(-50f, 50f)
    };

    private Vec2 flashPos = new Vec2(0f);

    private int flashCount;

    private DelayTimer flashTimer = new DelayTimer(30f);

    private float scaleBeforeReset = RoosterBossBase.defaultScale;

    private int fatRemoveBarf = 2;

    private float fatBeforeReset = 1f;

    private float fatBeforeEat = 1f;

    private float fatAfterEat = 1f;

    private float fatAfterBarf = 1f;

    private float attachWiggleAngleTime;

    private Vec2 moveTargetPos = new Vec2();

    /// <summary>
    /// Must be ready before STATE_PICK_MOVE chooses the bomb state; STATE_DO_BOMBS resets it.
    /// </summary>
    protected DelayTimer bombTimer = new DelayTimer(2000f);

    protected int bombThrowCount;

    protected DelayTimer bombWaitTimer = new DelayTimer(3000f);

    protected bool shootsBombs;

    /// <summary>
    /// Number of bomb rounds allowed before bombWaitTimer has to run out.
    /// </summary>
    protected int bombThrowMax = 5;
}
