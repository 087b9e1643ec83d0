/// <summary>
/// Runs a pooled ball that is launched or spat, spins, bounces off walls and, in its glutton form,
/// can shake and turn back into a PillBugGlutton. StaticLoad builds a fixed pool of instances once
/// and marks every one deleted. LaunchObj hands out the first free slot the current level accepts,
/// and Launch resets that slot's per-shot state. Each Update stores the old position in kh, moves
/// by vel and runs a small state machine (warp back, convert back, spit, idle). TestWalls then
/// casts three feeler lines from kh to the new position and bounces off whatever they hit. Draw
/// shifts pos by the shake offset only while drawing and restores it from kh.
/// </summary>
public sealed class BowlingBall : BallGrabObj
{
    /// <summary>
    /// While in this state, collision is off and Update pulls the ball toward safeSpawnPos;
    /// SetState and Update both switch collision around it.
    /// </summary>
    public const int STATE_WARP_BACK = 353;

    private static SpriteSheet spriteSheet;

    private static SpriteAnimShared[] spriteAnimShared;

    /// <summary>
    /// StaticLoad sizes the pool with the literal value 50, the same as this constant.
    /// </summary>
    public const int objMax = 50;

    public static BowlingBall[] objList;

    /// <summary>
    /// Shared by all balls: each Launch starts on this frame and then advances it, wrapping at the
    /// anim's frame count, so balls launched one after another start on different frames.
    /// </summary>
    private static int nextAnimFrame;

    /// <summary>
    /// After this much time in STATE_SPIT, lastSpitterObj is cleared.
    /// </summary>
    private static float lastSpitterTime = 500f;

    /// <summary>
    /// Length of the warp-back pull; the state ends once currentStateTime passes it.
    /// </summary>
    private static float warpBackTime = 1000f;

    /// <summary>
    /// The spit state falls back to STATE_IDLE after this much time.
    /// </summary>
    private static float spitFlyFastTime = 800f;

    /// <summary>
    /// Added to angle per time unit in every Update, in any state; a step of 16 adds 1.6.
    /// </summary>
    private static float spinSpeed = 0.1f;

    public const int ANIMS_HIGHLIGHTED = 2;

    /// <summary>
    /// Player size needed to eat a non-glutton ball; it also picks the highlighted anim and drives
    /// the counter drawn above the ball.
    /// </summary>
    public static int CARRY_SIZE = 10;

    public float playSpeed = 1f;

    private bool gluttonType;

    /// <summary>
    /// Set when the ball leaves STATE_SPIT; in idle it selects the gentler deceleration and the
    /// speed cap at bigSpitSpeed.
    /// </summary>
    private bool beenSpat;

    /// <summary>
    /// Static, so the tablet branch in the constructor changes the scale for every instance.
    /// </summary>
    private static float ballScale = 2f;

    private DelayTimer trailChunkTimer = new DelayTimer(50f);

    /// <summary>
    /// Direction of vel scaled to hitWidthHalf, used as the tip of the wall feeler lines; zero when
    /// vel is zero.
    /// </summary>
    private Vec2 forwardVec = new Vec2(0f);

    private Vec2 normalVec = new Vec2();

    private float wallHitSpeedBounce = 0.7f;

    private float gluttonDecelMag = 0.001f;

    /// <summary>
    /// Largest radius of the random shake offset, reached at the end of convert back.
    /// </summary>
    private static float shakeDist = 25f;

    private static float convertBackWaitTime = 1000f;

    /// <summary>
    /// A new random shake offset is picked each time this 30-unit timer runs out.
    /// </summary>
    private DelayTimer shakeTimer = new DelayTimer(30f);

    private Vec2 shakePos = new Vec2(0f);

    public BowlingBall()
    {
        // suckInSpeedMaxSquared is derived below as 0.4 * 0.4 = 0.16.
        suctionBallMag = 0.05f;
        suckInSpeedMax = 0.4f;
        suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
        if (MidGame.IsTablet())
        {
            ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
        }
        anims = new SpriteAnim[13];
        spriteAnimShared = new SpriteAnimShared[13];
        cellWidth = 64;
        cellHeight = 64;
        hitWidthHalf = 54f;
        hitHeightHalf = hitWidthHalf;
        worldType = 5;
        flySpeed = 0.3f;
        spitSpeed = 1f;
        // Adds bit 256, the same damage type BallHit deals to other balls.
        attackDamageType |= 256;
        classType = 822;
        doesFastDamage = true;
        ballMass = 5f;
        bounceEnergy = 0.95f;
    }

    public override float GetMyBallScale()
    {
        return ballScale;
    }

    /// <summary>
    /// May be called repeatedly: the sheet and the pool are created only the first time, but every
    /// call marks all slots deleted, which frees the whole pool.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/levelobjs.png");
        }
        if (objList == null)
        {
            objList = new BowlingBall[50];
            for (int i = 0; i < objList.Length; i++)
            {
                objList[i] = new BowlingBall();
                objList[i].LoadContent();
            }
        }
        for (int j = 0; j < objList.Length; j++)
        {
            objList[j].SetDeleted();
        }
    }

    /// <summary>
    /// Builds three single-frame anims. Index 0 is the normal ball at cell (31*32, 20*32) = (992,
    /// 640), index 2 is the highlighted ball and index 1 comes from the PillBugGlutton sheet. The
    /// ball starts playing anim 0.
    /// </summary>
    public override void LoadContent()
    {
        int offsetOld = 32;
        cellWidth = 64;
        cellHeight = 64;
        int loadAnimIndex = 0;
        anims[loadAnimIndex] = new SpriteAnim(spriteAnimShared[loadAnimIndex], loadAnimIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(31 * offsetOld, 20 * offsetOld), 1, animTimePerFrame);
        loadAnimIndex = 2;
        anims[loadAnimIndex] = new SpriteAnim(spriteAnimShared[loadAnimIndex], loadAnimIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1120, 384), 1, animTimePerFrame);
        loadAnimIndex = 1;
        anims[loadAnimIndex] = new SpriteAnim(spriteAnimShared[loadAnimIndex], loadAnimIndex, true, PillBugGlutton.spriteSheet, cellWidth, cellHeight, 0, new Point(736, 704), 1, animTimePerFrame);
        PlayAnim(0, playSpeed);
        pos.x = 600f;
        pos.y = 600f;
        scale.set(GetMyBallScale());
        origin.set(0.5f);
    }

    /// <summary>
    /// Returns 0 while the ball is being spat and the constructor's 0.05 otherwise.
    /// </summary>
    public override float SuctionBallMagFan()
    {
        if (currentState == STATE_SPIT)
        {
            return 0f;
        }
        return suctionBallMag;
    }

    /// <summary>
    /// The switch reads currentState before base.SetState replaces it, so it handles the state
    /// being left: collision is restored, shake is cleared or beenSpat is set. Collision is then
    /// turned off only when the new state is warp back.
    /// </summary>
    public override void SetState(int newState)
    {
        switch (currentState)
        {
            case STATE_WARP_BACK:
                CollOn(newCollOn: true);
                break;
            case STATE_CONVERT_BACK:
                shakeTimer.reset();
                shakePos.set(0f);
                break;
            case STATE_SPIT:
                beenSpat = true;
                break;
        }
        base.SetState(newState);
        if (currentState == STATE_WARP_BACK)
        {
            CollOn(newCollOn: false);
        }
    }

    /// <summary>
    /// Scans the pool in order. A slot is taken only if it is deleted and the level's GetNewBallObj
    /// returns 0 or more; null is returned when no slot qualifies, so callers must check for it.
    /// </summary>
    public static BowlingBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
    {
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0)
            {
                objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
                return objList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Resets one pooled slot for a new shot. pos is set before Spawn and kh is set after it, so
    /// the first feeler lines start at the spawn point.
    /// </summary>
    public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
    {
        playerNum = -1;
        partType = -1;
        specialAttribute = 32;
        gluttonType = false;
        pos.set(spawnPosX, spawnPosY);
        Spawn();
        kh.set(pos);
        angle = newAngle;
        hitWidthHalf = 54f;
        hitHeightHalf = hitWidthHalf;
        collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        beenSpat = false;
        shakeTimer.reset();
        shakePos.set(0f);
        vel.x = newDirX;
        vel.y = newDirY;
        // Only the direction of the input matters: (3, 4) becomes (0.6, 0.8), then (0.18, 0.24) at
        // flySpeed 0.3 or (0.6, 0.8) at spitSpeed 1.
        vel.normalize();
        if (spit)
        {
            vel.multiply(spitSpeed);
            SetState(STATE_SPIT);
        }
        else
        {
            vel.multiply(flySpeed);
            SetState(STATE_IDLE);
        }
        // Staggers the start frame using the shared nextAnimFrame counter.
        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;
        if (nextAnimFrame >= currentAnim.NumFrames())
        {
            nextAnimFrame = 0;
        }
        lastSpitterObj = newSpitterObj;
        originalSpitterObj = newSpitterObj;
        eaterPlayer = null;
        lastEaterPlayer = null;
        PlayAnim(0, playSpeed);
    }

    /// <summary>
    /// If the glutton sprite (anim 1) is playing when the spitter finishes, the ball also becomes
    /// glutton type.
    /// </summary>
    public override void FinishBallSpitter()
    {
        if (currentAnim.AnimIndex() == 1)
        {
            SetGluttonType();
        }
    }

    public void SetGluttonType()
    {
        gluttonType = true;
        PlayAnim(1, playSpeed);
    }

    /// <summary>
    /// Sends any ball that is not idle, converting or already warping back to warp back.
    /// </summary>
    public void ConveyorBumped(WallConveyor thisCon)
    {
        if (currentState != STATE_IDLE && currentState != STATE_CONVERT_BACK && currentState != STATE_WARP_BACK)
        {
            SetState(STATE_WARP_BACK);
        }
    }

    public override bool TrashCanCallFunction()
    {
        return false;
    }

    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// Snaps straight back to the last spawn position.
    /// </summary>
    public override void OutOfBounds()
    {
        Pos(lastSpawnPos);
    }

    /// <summary>
    /// Glutton balls also take collision changes from three more class types. All balls take them
    /// from their own class 822 and from 136, and from no other class.
    /// </summary>
    public override bool AcceptsCollisionChanges(BallObj otherBallObj)
    {
        if (gluttonType)
        {
            if (otherBallObj.classType == 813 || otherBallObj.classType == 804 || otherBallObj.classType == 827)
            {
                return base.AcceptsCollisionChanges(otherBallObj);
            }
        }
        if (otherBallObj.classType == 822 || otherBallObj.classType == 136)
        {
            return base.AcceptsCollisionChanges(otherBallObj);
        }
        return false;
    }

    /// <summary>
    /// Deals 1 damage of type 256 through the shared static DamageInfo, cleared first, to balls
    /// with flag 0x100. It does so only when moving faster than flySpeed and not captured. The
    /// glutton form never calls base.BallHit.
    /// </summary>
    public override void BallHit(BallObj otherBallObj)
    {
        if ((otherBallObj.classFlags & 0x100) != 0 && currSpeed > flySpeed && currentState != STATE_CAPTURED)
        {
            DamageInfo.staticDamage.Clear();
            DamageInfo.staticDamage.instigator = this;
            DamageInfo.staticDamage.damager = this;
            DamageInfo.staticDamage.attackPos.set(pos);
            MathHelp.AngToVector(angle, PigGameObj.scrapVec1);
            DamageInfo.staticDamage.attackDir.set(PigGameObj.scrapVec1);
            DamageInfo.staticDamage.damageAmount = 1;
            DamageInfo.staticDamage.damageType = 256;
            otherBallObj.DamageHit(DamageInfo.staticDamage);
        }
        if (gluttonType)
        {
            // Attributes 8 and 38 start convert back, and the guard keeps it from restarting;
            // attribute 14 is handed to the DartBall's own hit test.
            if (otherBallObj.specialAttribute == 8 || otherBallObj.specialAttribute == 38)
            {
                if (currentState != STATE_CONVERT_BACK)
                {
                    SetState(STATE_CONVERT_BACK);
                    if (this.OnScreen())
                    {
                        PigGameObj.PlaySound(MidGame.GLUTTON_HURT_SOUND);
                    }
                }
            }
            else if (otherBallObj.specialAttribute == 14)
            {
                DartBall dartBall = (DartBall)otherBallObj;
                dartBall.OutsideHitTest(this, doDamage: true);
            }
        }
        else
        {
            base.BallHit(otherBallObj);
        }
    }

    /// <summary>
    /// A non-glutton ball, or a glutton ball that is converting back, needs player size of at least
    /// CARRY_SIZE: size 9 gives false, 10 gives true. A glutton ball that is not converting is
    /// always big enough.
    /// </summary>
    public bool BigEnough(Player playerObj)
    {
        if ((!gluttonType || currentState == STATE_CONVERT_BACK) && playerObj.getSizeTrue() < CARRY_SIZE)
        {
            return false;
        }
        return true;
    }

    public override bool CanBeEaten(Player playerObj)
    {
        if (base.CanBeEaten(playerObj))
        {
            return BigEnough(playerObj);
        }
        return false;
    }

    public override bool FavoriteGoalTypeInUse(Player playerObj)
    {
        return MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_EIGHT_BALL;
    }

    /// <summary>
    /// A glutton ball hit by any damager that is not a floor damager starts converting back; a null
    /// damager is ignored. Base damage handling still runs.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo)
    {
        if (gluttonType && damageInfo.damager != null && !damageInfo.damager.floorDamager && currentState != STATE_CONVERT_BACK)
        {
            SetState(STATE_CONVERT_BACK);
        }
        return base.DamageHit(damageInfo);
    }

    /// <summary>
    /// With doesFastDamage set, the wall is damaged only above speed 0.7, which is above flySpeed
    /// 0.3. If the wall survives, the ball is pushed back and its velocity is reflected and scaled
    /// by bounceEnergy 0.95.
    /// </summary>
    private void HitWallBounceInternal(CollHit collHit)
    {
        bool destroyed = false;
        if (doesFastDamage)
        {
            if (vel.length() > 0.7f)
            {
                destroyed = DamageWall((PigGameObj)collHit.gameObj, collHit.normal);
            }
        }
        else if (doesAnySpeedDamage)
        {
            destroyed = DamageWall((PigGameObj)collHit.gameObj, collHit.normal);
        }
        if (!destroyed)
        {
            // pushVec is the contact point minus the feeler tip, so adding it moves the ball back
            // by how far the tip went into the wall.
            PigGameObj.pushVec.set(CollHelp.resultCollHit.pos);
            PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
            pos.add(PigGameObj.pushVec);
            MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
            vel.multiply(bounceEnergy);
        }
    }

    /// <summary>
    /// A glutton ball hitting class 2 or 146 first damages itself through DamageHit, which can
    /// start convert back. A glutton hit with no game object skips the bounce entirely.
    /// </summary>
    public override void HitWallBounce(CollHit collHit)
    {
        if (gluttonType)
        {
            PigGameObj pigGameObj = (PigGameObj)collHit.gameObj;
            if (pigGameObj != null)
            {
                if (pigGameObj.classType == 2 || pigGameObj.classType == 146)
                {
                    DamageInfo.staticDamage.Clear();
                    DamageInfo.staticDamage.damager = pigGameObj;
                    DamageInfo.staticDamage.damageAmount = 1;
                    DamageInfo.staticDamage.damageType = 1;
                    DamageHit(DamageInfo.staticDamage);
                }
                HitWallBounceInternal(collHit);
            }
        }
        else
        {
            HitWallBounceInternal(collHit);
        }
    }

    /// <summary>
    /// An airborne ball (kl &gt; 0) uses the air test instead, and a captured ball tests nothing.
    /// Three feelers run from kh to pos + forwardVec rotated by 0, +40 and -40 degrees. For vel
    /// (0.3, 0), forwardVec is (54, 0) and the side tips are about (41.4, ±34.7) from pos.
    /// </summary>
    public override void TestWalls()
    {
        km = false;
        if (kl > 0f)
        {
            TestWallsInAir();
            return;
        }
        if (currentState != STATE_CAPTURED)
        {
            int collCount = 0;
            PigGameObj.collVec4.set(kh);
            UpdateIgnoreList();
            // With zero velocity all three feelers shrink to the line from kh to pos.
            if (vel.isZero())
            {
                forwardVec.set(0f);
            }
            else
            {
                forwardVec.set(vel);
                forwardVec.normalize();
                forwardVec.multiply(hitWidthHalf);
            }
            PigGameObj.lineStartPos.set(kh);
            PigGameObj.lineEndPos.set(pos.x + forwardVec.x, pos.y + forwardVec.y);
            PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0.5f, 0.5f, 1f);
            if (MidGame.CurrentLevel().BallLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos, testBump: true))
            {
                collCount++;
                // A feeler that starts inside a wall is handled apart from a normal bounce.
                if (CollHelp.finalCollHit.startInside)
                {
                    TestWallsStartInside();
                }
                else
                {
                    HitWallEffects(CollHelp.finalCollHit.pos, CollHelp.finalCollHit.normal, (PigGameObj)CollHelp.finalCollHit.gameObj);
                    HitWallBounce(CollHelp.finalCollHit);
                }
            }
            float rotDist = 40f;
            PigGameObj.scrapVec1.set(forwardVec);
            MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(rotDist));
            PigGameObj.lineStartPos.set(kh);
            PigGameObj.lineEndPos.set(pos.x + PigGameObj.scrapVec1.x, pos.y + PigGameObj.scrapVec1.y);
            PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0.5f, 0.5f, 1f);
            if (MidGame.CurrentLevel().BallLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos, testBump: true))
            {
                collCount++;
                if (CollHelp.finalCollHit.startInside)
                {
                    TestWallsStartInside();
                }
                else
                {
                    HitWallEffects(CollHelp.finalCollHit.pos, CollHelp.finalCollHit.normal, (PigGameObj)CollHelp.finalCollHit.gameObj);
                    HitWallBounce(CollHelp.finalCollHit);
                }
            }
            PigGameObj.scrapVec1.set(forwardVec);
            MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(0f - rotDist));
            PigGameObj.lineStartPos.set(kh);
            PigGameObj.lineEndPos.set(pos.x + PigGameObj.scrapVec1.x, pos.y + PigGameObj.scrapVec1.y);
            PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0.5f, 0.5f, 1f);
            if (MidGame.CurrentLevel().BallLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos, testBump: true))
            {
                collCount++;
                if (CollHelp.finalCollHit.startInside)
                {
                    TestWallsStartInside();
                }
                else
                {
                    HitWallEffects(CollHelp.finalCollHit.pos, CollHelp.finalCollHit.normal, (PigGameObj)CollHelp.finalCollHit.gameObj);
                    HitWallBounce(CollHelp.finalCollHit);
                }
            }
            // Two or more feeler hits in one frame send a glutton ball back to its safe spawn
            // point.
            if (gluttonType && currentState != STATE_WARP_BACK && collCount >= 2)
            {
                SetState(STATE_WARP_BACK);
                if (this.OnScreen())
                {
                    PigGameObj.PlaySound(MidGame.GLUTTON_HURT_SOUND);
                }
            }
        }
    }

    /// <summary>
    /// When an overlapping player is big enough, vel is replaced by a 0.01 nudge pointing away from
    /// the player; a zero offset is skipped so no zero vector is normalized. Always returns false.
    /// </summary>
    public override bool HitPlayerCheck(Player player)
    {
        if (player != null && player.CollOn() && !player.Deleted())
        {
            CollHelp.finalCollHit.Reset();
            PigGameObj.pushVec.set(0f);
            normalVec.set(0f);
            PigGameObj.scrapVec1.set(pos);
            PigGameObj.scrapVec1.subtract(player.pos);
            float hitDist = hitWidthHalf + player.hitWidthHalf;
            if (PigGameObj.scrapVec1.length() < hitDist && !PigGameObj.scrapVec1.isZero() && BigEnough(player))
            {
                PigGameObj.scrapVec1.normalize();
                PigGameObj.scrapVec1.multiply(0.01f);
                vel.set(PigGameObj.scrapVec1);
            }
        }
        return false;
    }

    /// <summary>
    /// After base adds the push, speed is capped at 0.5: a length of 0.8 is rescaled to 0.5 in the
    /// same direction.
    /// </summary>
    public override void AddExternalVelocity(Vec2 newVel)
    {
        base.AddExternalVelocity(newVel);
        float veloLen = vel.length();
        float maxIflSpeed = 0.5f;
        if (veloLen > maxIflSpeed)
        {
            veloLen = maxIflSpeed;
            vel.normalize();
            vel.multiply(maxIflSpeed);
        }
    }

    /// <summary>
    /// Cannot be eaten while converting back; on success the ball takes the eater's playerNum.
    /// </summary>
    public override bool EatenByPig(Player newEaterPlayer)
    {
        if (currentState != STATE_CONVERT_BACK && base.EatenByPig(newEaterPlayer))
        {
            playerNum = eaterPlayer.playerNum;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Deletes itself only if a PillBugGlutton slot was available. Otherwise it stays, and because
    /// currentStateTime is still past the wait, Update tries again on the next frame.
    /// </summary>
    private void ConvertToGluttonBug()
    {
        PillBugGlutton pillBugGlutton = PillBugGlutton.LaunchObj(pos);
        if (pillBugGlutton != null)
        {
            pillBugGlutton.SetSpitPrepAfterBallForm();
            SetDeleted();
        }
    }

    /// <summary>
    /// Returns the index of the first live glutton ball in the current level at or after currIndex,
    /// or -1 if there is none.
    /// </summary>
    public static int GetFirstBalls(int currIndex)
    {
        for (int i = currIndex; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel() && objList[i].gluttonType)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// A glutton ball counts as PillBugGlutton.ballsEatenMax balls; a normal ball counts as none.
    /// </summary>
    public override int GetBallCount()
    {
        if (gluttonType)
        {
            return PillBugGlutton.ballsEatenMax;
        }
        return 0;
    }

    public override int GetBallCountForArrow()
    {
        if (GetBallCount() >= 1)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Each ball adds 1 if GetBallCount is at least 1, so this counts the current level's glutton
    /// balls whenever ballsEatenMax is at least 1.
    /// </summary>
    public static int ActiveYellowBallCount()
    {
        int ballCount = 0;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel())
            {
                ballCount += objList[i].GetBallCountForArrow();
            }
        }
        return ballCount;
    }

    /// <summary>
    /// Adds ballsEatenMax for each live glutton ball in the current level: 3 such balls give 3 *
    /// ballsEatenMax.
    /// </summary>
    public static int ActiveBallCount()
    {
        int ballCount = 0;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel() && objList[i].gluttonType)
            {
                ballCount += PillBugGlutton.ballsEatenMax;
            }
        }
        return ballCount;
    }

    public override bool CanShootInsideObj(PigGameObj hitBlock)
    {
        if (hitBlock.classType == 105 || hitBlock.classType == 183)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// timestep is scaled by lm. State time and spin advance even when level gameplay is not
    /// running; movement and state logic run only while it is.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        float timestep = frameTime.GetStep() * lm;
        currentStateTime += timestep;
        angle += timestep * spinSpeed;
        if (MidGame.staticMidGame.LevelGameplayRunning())
        {
            if (currentState == STATE_CAPTURED)
            {
                vel.set(0f);
            }
            if (!gluttonType)
            {
                // Switches to the highlighted anim 2 once the current player's ballCount reaches
                // CARRY_SIZE, and back to 0 below it.
                int newAnimIndex = 0;
                if (MidGame.CurrentPlayer().ballCount >= CARRY_SIZE)
                {
                    newAnimIndex = 2;
                }
                if (newAnimIndex != currentAnim.AnimIndex())
                {
                    PlayAnim(newAnimIndex, 1f);
                }
            }
            // kh keeps the position from before this move; TestWalls uses it as the start of each
            // feeler line.
            kh.set(pos);
            pos.add(timestep * vel.x, timestep * vel.y);
            currSpeed = vel.length();
            switch (currentState)
            {
                case STATE_WARP_BACK:
                    {
                        CollOn(newCollOn: false);
                        vel.set(0f, 0f);
                        // p = t / 1000 and the lerp starts from the current position each frame.
                        // At t = 500 the ball moves half of the remaining distance, and at p ≥ 1
                        // it lands on safeSpawnPos.
                        float p = currentStateTime / warpBackTime;
                        pos.x = MathHelp.Lerp(pos.x, safeSpawnPos.x, p);
                        pos.y = MathHelp.Lerp(pos.y, safeSpawnPos.y, p);
                        if (currentStateTime > warpBackTime)
                        {
                            SetState(STATE_IDLE);
                            CollOn(newCollOn: true);
                        }
                        break;
                    }
                case STATE_CONVERT_BACK:
                    {
                        if (currSpeed > 0f)
                        {
                            currSpeed = MathHelp.Decel(currSpeed, timestep, gluttonDecelMag);
                            vel.normalize();
                            vel.multiply(currSpeed);
                        }
                        // angle eases toward 0 by 1% of the gap each frame.
                        angle = MathHelp.Lerp(angle, 0f, 0.01f);
                        shakeTimer.update(timestep);
                        if (shakeTimer.isReady())
                        {
                            shakeTimer.reset();
                            // Shake radius grows with time: t = 500 gives 0.5 * 25 = 12.5.
                            float t = currentStateTime / convertBackWaitTime;
                            MathHelp.RandVector2(shakePos, CalnoLioBase.Rand, t * shakeDist);
                        }
                        if (currentStateTime >= convertBackWaitTime)
                        {
                            ConvertToGluttonBug();
                        }
                        break;
                    }
                case STATE_SPIT:
                    if (currentStateTime > lastSpitterTime)
                    {
                        lastSpitterObj = null;
                    }
                    if (currentStateTime > spitFlyFastTime)
                    {
                        SetState(STATE_IDLE);
                    }
                    // Speed is capped at bigSpitSpeed + spitterSpeed, and the direction is kept.
                    if (currSpeed > BallObj.bigSpitSpeed + spitterSpeed)
                    {
                        currSpeed = BallObj.bigSpitSpeed + spitterSpeed;
                        vel.normalize();
                        vel.multiply(currSpeed);
                    }
                    break;
                case STATE_IDLE:
                    // A ball never spat slows three times as fast (0.003); a spat ball slows at
                    // 0.001 and is capped at bigSpitSpeed.
                    if (!beenSpat)
                    {
                        currSpeed = MathHelp.Decel(currSpeed, timestep, 3f * gluttonDecelMag);
                        vel.normalize();
                        vel.multiply(currSpeed);
                    }
                    else
                    {
                        currSpeed = MathHelp.Decel(currSpeed, timestep, gluttonDecelMag);
                        if (currSpeed > BallObj.bigSpitSpeed)
                        {
                            currSpeed = BallObj.bigSpitSpeed;
                        }
                        vel.normalize();
                        vel.multiply(currSpeed);
                    }
                    WatchBounds();
                    break;
            }
            // The collision rect follows the new position before base.Update runs.
            collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
            UpdateCollExtents();
        }
        base.Update(frameTime);
    }

    /// <summary>
    /// kh is reused here to save pos. The shake offset is added only when not paused, and pos must
    /// be restored at the end or the offset would stay in the position.
    /// </summary>
    public override void Draw()
    {
        kh.set(pos);
        if (!MidGame.staticMidGame.frameTime.Paused())
        {
            pos.add(shakePos);
        }
        base.Draw();
        Player player = MidGame.CurrentPlayer();
        if (!PigGameBase.editorActive)
        {
            // How much more size the player needs: size 7 leaves 3.
            int ballsLeft = CARRY_SIZE - player.getSizeTrue();
            if (ballsLeft > 0 && !gluttonType)
            {
                float shrinkDistance = 1000f;
                float startShrinkDist = 700f;
                float playerDist = player.pos.distance(pos);
                if (playerDist < shrinkDistance)
                {
                    // showing is 0 at 700 or closer (scale 0.9), 0.5 at 850 (scale 0.45) and near
                    // 1 at 1000; beyond 1000 nothing is drawn.
                    float showing = (playerDist - startShrinkDist) / (shrinkDistance - startShrinkDist);
                    if (showing < 0f)
                    {
                        showing = 0f;
                    }
                    float counterOffY = -32f;
                    float counterShakeMag = 0f;
                    PigGameBase.fontDrawer.SetColor(PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 1f);
                    PigGameObj.scrapDrawVec1.set(pos);
                    PigGameObj.scrapDrawVec1.x += counterShakeMag;
                    PigGameObj.scrapDrawVec1.subtract(8f, counterOffY + 0.5f * counterShakeMag);
                    PigGameBase.fontDrawer.Clear();
                    PigGameBase.fontDrawer.AppendLocal(string.Empty + ballsLeft);
                    PigGameBase.fontDrawer.angle = 0f;
                    PigGameBase.fontDrawer.Scale(0.9f * (1f - showing));
                    PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 5f);
                    // Puts the font scale back to 0.9 after the shrunken counter is drawn.
                    PigGameBase.fontDrawer.Scale(0.9f);
                }
            }
        }
        // Removes the shake offset so movement and collision use the real position.
        pos.set(kh);
    }
}
