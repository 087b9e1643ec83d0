/// <summary>
/// A pooled gum bubble ball that a player can capture, inflate by repeated spits and pop, and that
/// absorbs other balls while captured or released. StaticLoad builds a 50-entry pool once and marks
/// every entry deleted. LaunchObj reuses a deleted entry, and Launch resets its per-flight state
/// before SetState picks spit, idle or released behaviour. Update moves the ball and runs the state
/// timers, CapturedState runs the burst countdown, and BallReleaseDelete respawns the absorbed
/// balls when the release time runs out. Draw overlays those balls on the bubble, and the static
/// bombHolderList is shared by every instance.
/// </summary>
public sealed class BubbleGumBall : BallGrabObj
{
    public const int ANIMS_CAPTURED   = 1;
    public const int ANIMS_BURST      = 2;
    public const int ANIMS_PILLBUG_INSIDE  = 3;

    private const int STATE_IDLE = 0;   //floating relatively still
    private const int STATE_SPIT = 1;   //like in midball
    private const int STATE_RELEASED = 6;

    /// <summary>
    /// Set once the bubble has popped; it stops SpitBall from inflating again and switches
    /// CapturedState to the burst countdown.
    /// </summary>
    private bool isBurst;
    /// <summary>
    /// Becomes true when BallHit absorbs the first ball; after that only balls of ballTypeCaptured
    /// are added.
    /// </summary>
    private bool hasCapturedBalls;
    /// <summary>
    /// Number of absorbed bombs whose respawnerVersion is set; BallReleaseDelete splits the respawn
    /// on it.
    /// </summary>
    private int  numRespawner;
    
    /// <summary>
    /// Kept at or below MAX_CAPTURED (6) by the check in BallHit; it drives the draw ring and the
    /// respawn count.
    /// </summary>
    private int  ballNumCaptured;
    /// <summary>
    /// -1 means no type chosen yet; Launch sets it back to -1.
    /// </summary>
    private int  ballTypeCaptured = -1;
    private const int MAX_CAPTURED = 6;
    
    /// <summary>
    /// Set when the first absorbed ball is class 82; the hasPillBug == false check in BallHit then
    /// blocks more balls, so the count stays at one.
    /// </summary>
    private bool hasPillBug;

    public const int objMax = 50;
    private static BubbleGumBall[]     objList;
    
    /// <summary>
    /// Replaced with a new array by every SetDeleted call on any instance, so entries only last
    /// until the next deletion; slot 0 also holds the bomb cast in BallHit.
    /// </summary>
    public static BombBall[]           bombHolderList = new BombBall[MAX_CAPTURED];
    /// <summary>
    /// Spit count at which BlowBubble pops instead of inflating; also the starting count for
    /// STATE_RELEASED.
    /// </summary>
    private static int                 spitCountMax = 4;
    private static SpriteSheet         spriteSheet = null;
    private static SpriteAnimShared[]  spriteAnimShared = null;
    /// <summary>
    /// State time that must pass after timeOfBurst before CapturedState disconnects a burst bubble.
    /// </summary>
    private static float               burstTime = 1200;
    /// <summary>
    /// Shared across launches so that successive balls start on different animation frames.
    /// </summary>
    private static int                 nextAnimFrame = 0;
    private static float               ballScale    = 2;
    private static float               spinSpeed     = 0.1f;
    private static float               slowDownTime  = 2000;
    
    /// <summary>
    /// State time after which a released bubble calls BallReleaseDelete.
    /// </summary>
    private        float gumReleaseTime = 20000;
    /// <summary>
    /// currentStateTime at the pop; -1 means not burst.
    /// </summary>
    private        float timeOfBurst    = -1;
    /// <summary>
    /// -1 means not inflated; STATE_CAPTURED sets it to 1 and each BlowBubble call that does not
    /// pop adds one.
    /// </summary>
    public         int   spitCount      = -1;
    private const  int   STATE_DELETED  = 10;
    
    /// <summary>
    /// Spits closer together than this are ignored by SpitBall.
    /// </summary>
    private             DelayTimer spitTimer = new DelayTimer(300);
    /// <summary>
    /// Length of the size blend in UpdateSpitScale whenever the target size changes.
    /// </summary>
    private             DelayTimer targetSizeGrowTimer = new DelayTimer(500);
    
    public               float   playSpeed = 1.0f;
    private              float   decelMag    = 0.0003f;
    private              float   decelSlowMag = 0.00001f;
    private              SpriteAnim bugAnim;
    private              Vec2    forwardVec = new Vec2(0);

    /// <summary>
    /// Size blend endpoints used by UpdateSpitScale; Launch zeroes both so the first captured frame
    /// grows from 0.
    /// </summary>
    private              float targetEndSizeGrow        = 0;
    private              float targetStartSizeGrow      = 0;
    
    /// <summary>
    /// When true, DisconnectCapturedBall deletes the ball instead of moving it to STATE_RELEASED.
    /// </summary>
    private        bool failsafeDCCheck = false;
    /// <summary>
    /// Sets class-wide constants: a hit half-size of 21, class type 818 and suction limits.
    /// </summary>
    public BubbleGumBall() 
    {
        suckableBall = true; //suction class beat this time, they will be able to suck it later
        if (MidGame.IsTablet())
        {
            // ballScale is static, so this tablet adjustment applies to every instance.
            ballScale = ballScaleOrig + Player.tabletExtraScale;
        }
        this.anims = new SpriteAnim[13];
        spriteAnimShared = new SpriteAnimShared[13];

        this.cellWidth = 32;
        this.cellHeight = 32;
        this.worldType = 7;

        this.hitWidthHalf = 21;
        this.hitHeightHalf = this.hitWidthHalf;
        // 21 * 21 = 441.
        this.hitWidthSquared = this.hitWidthHalf * this.hitWidthHalf;


        this.suctionBallMag = 0.5f;
        this.suckInSpeedMax = 0.2f;
        // 0.2 * 0.2 = 0.04.
        this.suckInSpeedMaxSquared = this.suckInSpeedMax * this.suckInSpeedMax;

        this.classType = 818;
        this.doesFastDamage = false;
    }


    /// <summary>
    /// Size depends on state: while a player holds it, the base scale is multiplied by
    /// capturedScaleMod.
    /// </summary>
    override public float GetMyBallScale() 
    {
        if(currentState == STATE_CAPTURED && specialOwnerObj != null) //if a player is holding it, it's smaller
        {
            return ballScale * capturedScaleMod;
        }
        
        return ballScale;
    }


    public bool InCapturedState()
    {
        return currentState == STATE_CAPTURED;
    }


    override public void SetState(int newState)
    {
        // A held bubble ignores a request to switch to spit, so it stays captured.
        if ((currentState == STATE_CAPTURED) && (newState == STATE_SPIT))
        {
            return;
        }

        // Collision is re-enabled on every state change; only STATE_SPIT turns it off again below.
        this.CollOn(true);

        this.lastSpitterObj = null;

        this.currentState = newState;
        // Resetting the clock makes lastSpitterTime, spitFlyFastTime and gumReleaseTime count from
        // entry into the new state.
        this.currentStateTime = 0;

        // Launch sets specialAttribute to 17, so after a launch this is skipped and the switch
        // alone picks the animation.
        if (this.specialAttribute == 0)
        {
            this.PlayAnim(0, this.playSpeed);
        }

        switch (this.currentState)
        {
            case STATE_SPIT:
                this.CollOn(false);
                break;

            case STATE_CAPTURED:
                // Starting at 1 with spitCountMax 4, BlowBubble inflates three times (1 to 2, 2 to
                // 3, 3 to 4) and the fourth accepted spit pops.
                this.spitCount = 1;
                // Scale starts at 0, and UpdateSpitScale then blends it up from the previous
                // target over targetSizeGrowTimer.
                this.scale.set(0);
                this.PlayAnim(ANIMS_CAPTURED, this.playSpeed);
                break;

            case STATE_RELEASED:
                // Released bubbles start fully inflated; with ballScale 2, UpdateSpitScale gives 2
                // * 0.25 + 4 * 0.5 * 0.5 = 1.5 and alpha 0.95 - 0.2 = 0.75.
                this.spitCount = BubbleGumBall.spitCountMax;
                this.PlayAnim(ANIMS_CAPTURED, this.playSpeed);
                break;
        }
    }
    
    /// <summary>
    /// Releases the bubble into STATE_RELEASED, or deletes it when a pop has set failsafeDCCheck.
    /// </summary>
    override public void DisconnectCapturedBall()
    {
        // Safety net for a disconnect when burst and playerless
        if(failsafeDCCheck)
        {
            SetDeleted();
        }
        else
        {
            // The base disconnect runs before the state change so that STATE_RELEASED is the state
            // left in place.
            base.DisconnectCapturedBall();
            SetState(STATE_RELEASED);
        }
    }
    
    /// <summary>
    /// Forced pop while held: a bubble with absorbed balls is let go so it can release them later,
    /// and an empty one bursts at once.
    /// </summary>
    public void PopFromForce()
    {
        if (hasCapturedBalls) 
        {
            // Clearing the flag makes the disconnect move the bubble to STATE_RELEASED instead of
            // deleting it.
            this.failsafeDCCheck = false;
            this.eaterPlayer.DisconnectCapturedBall();
        }
        else 
        {
            // Empty bubble: plays the pop effect and burst animation, then sets failsafeDCCheck so
            // this class's disconnect deletes the ball.
            this.PopOccurs();
            this.scale.set(this.GetMyBallScale());
            this.PlayAnim(ANIMS_BURST, this.playSpeed);
            this.isBurst = true;
            this.timeOfBurst = this.currentStateTime;
            this.eaterPlayer.isGummy = false;
            this.failsafeDCCheck = true;
            this.eaterPlayer.DisconnectCapturedBall();
        }
    }

    // Spit bug was spit at it, causing it to pop
    public override void SpitBall(float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked)
    {
        // Counts a spit only if it did not come from an attack, the spit timer has elapsed and the
        // bubble has not burst.
        if (!spitFromAttacked && this.spitTimer.isReady() && !this.isBurst)
        {
            this.spitTimer.reset();
            // BlowBubble returns true only when the bubble pops; inflating or releasing captured
            // balls returns false.
            if (this.BlowBubble()) 
            {
                this.scale.set(this.GetMyBallScale());
                this.PlayAnim(ANIMS_BURST, this.playSpeed);
                this.isBurst = true;
                // Recorded so that CapturedState can wait burstTime before disconnecting.
                this.timeOfBurst = this.currentStateTime;
            }
        }
    }
    
    /// <summary>
    /// Plays the pop sound and flash, and sets spitCount back to -1 so UpdateSpitScale computes
    /// from -1.
    /// </summary>
    private void PopOccurs()
    {
        PigGameObj.PlaySound(MidGame.BUBBLE_POP_SOUND);
        this.spitCount = -1;
        
        // The effect pack is static and shared, so it is cleared first to drop fields left by
        // other effects before LaunchGroupSpread uses it.
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(this.pos);
        FxInfoPack.staticPack.newIdleAnimIndex = 0;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.newRed = 1.0f;
        FxInfoPack.staticPack.newGreen = 1.0f;
        FxInfoPack.staticPack.newBlue = 1.0f;
        FxInfoPack.staticPack.newAlpha = 1.0f;
        FxInfoPack.staticPack.playSpeed = 3.0f;
        FxInfoPack.staticPack.startScale = 3;
        FxInfoPack.staticPack.endScale = 4;
        
        FlashObj.LaunchGroupSpread(1);
    }
    
    /// <summary>
    /// Advances inflation by one spit and reports whether the bubble popped.
    /// </summary>
    private bool BlowBubble()
    {
        // At full inflation a bubble holding balls is disconnected instead of popped, so it enters
        // STATE_RELEASED and keeps its contents.
        if (this.spitCount >= BubbleGumBall.spitCountMax)
        {
            if (this.hasCapturedBalls)
            {
                this.eaterPlayer.DisconnectCapturedBall();
                return false;
            }
            else
            {
                this.PopOccurs();
                return true;
            }
        }

        // The sound is picked by offset from the first inflate sound: spitCount 1, 2 and 3 give
        // offsets 0, 1 and 2.
        PigGameObj.PlaySound(MidGame.INFLATE_BUBBLE1_SOUND + this.spitCount - 1);

        spitCount++;
        return false;
    }


    // Set class variables up
    public static void StaticLoad()
    {
        // The sheet and the pool are created only once; later calls skip straight to the reset
        // loop.
        if(BubbleGumBall.spriteSheet == null)
        {
            BubbleGumBall.spriteSheet = new SpriteSheet("data/playeranims.png");
        }

        if(BubbleGumBall.objList == null)
        {
            BubbleGumBall.objList = new BubbleGumBall[50];

            for (int i = 0; i < BubbleGumBall.objList.Length; i++)
            {
                BubbleGumBall.objList[i] = new BubbleGumBall();
                BubbleGumBall.objList[i].LoadContent();
            }
        }

        // Every call marks all 50 entries deleted, so LaunchObj treats the whole pool as free
        // again.
        for (int i = 0; i < BubbleGumBall.objList.Length; i++)
        {
            BubbleGumBall.objList[i].SetDeleted();
        }

    }

    /// <summary>
    /// Builds the idle, burst, captured and pill-bug animations from the shared sheet, then places
    /// the ball with centred origin until Launch moves it.
    /// </summary>
    override public void LoadContent()
    {
        int animSize = cellWidth;

        // Idle Anim
        this.InitAnim(0, true, animSize, animSize, new Point(14, 10), 1);

        // Burst
        this.InitAnim(BubbleGumBall.ANIMS_BURST, true, animSize, animSize, new Point(17, 10), 1);
        
        // The captured frame is 64 by 64 and starts at pixel (15 * 32, 9 * 32) = (480, 288).
        int bigAnimSize = cellWidth * 2;

        // Anim 1: Captured
        this.anims[BubbleGumBall.ANIMS_CAPTURED] = new SpriteAnim(spriteAnimShared[BubbleGumBall.ANIMS_CAPTURED], BubbleGumBall.ANIMS_CAPTURED, 
            true, BubbleGumBall.spriteSheet,                
            bigAnimSize /*w*/,
            bigAnimSize /*h*/,
            0,
            new Point(15 * animSize, 9 * animSize), 
            1,
            animTimePerFrame /* time */);

        // Stores this animation's shared data in the static table at its slot.
        spriteAnimShared[BubbleGumBall.ANIMS_CAPTURED] = anims[BubbleGumBall.ANIMS_CAPTURED].sharedData;
        
        // Anim 3: Pillbug inside
        this.anims[BubbleGumBall.ANIMS_PILLBUG_INSIDE] = new SpriteAnim(spriteAnimShared[BubbleGumBall.ANIMS_PILLBUG_INSIDE],
            BubbleGumBall.ANIMS_CAPTURED,                                                   // anim id
            true,                                                                           // looping
            BubbleGumBall.spriteSheet,                                                      // spritesheet
            cellWidth,                                                                      // width
            cellHeight,                                                                    // height
            0,                                                                              // angle
            new Point( 640, 544 ),                                                          // start frame
            2,                                                                              // number of frames
            animTimePerFrame);                                                              // time per frame
            
        spriteAnimShared[BubbleGumBall.ANIMS_PILLBUG_INSIDE] = anims[BubbleGumBall.ANIMS_PILLBUG_INSIDE].sharedData;

        // Start by killing
        this.PlayAnim(0, this.playSpeed);
        // Placeholder position; Launch overwrites pos on every spawn.
        this.pos.x = 600;
        this.pos.y = 600;
        this.scale.set(this.GetMyBallScale());
        this.origin.set(0.5f);
    }


    // Launch a gum ball at the provided position.  Should come from map data
    //  or pig burping.  This does not require a speed for flexibilty at the moment.
    //  Used an array of renewable projectiles, unlike the SpikeBall launch.
    public static BubbleGumBall LaunchObj(float spawnPosX, float spawnPosY,
        float newAngle, float newDirX, float newDirY,
        bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
    {
        // Takes the first pool entry that is deleted and that the current level accepts
        // (GetNewBallObj returns 0 or more).
        for(int i = 0; i < BubbleGumBall.objList.Length; i++)
        {
            if((BubbleGumBall.objList[i].Deleted()) && 
                (MidGame.CurrentLevel().GetNewBallObj(BubbleGumBall.objList[i]) >= 0))
            {
                BubbleGumBall.objList[i].Launch(spawnPosX, spawnPosY, 
                    newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
                return BubbleGumBall.objList[i];

            }
        }

        // Returns null when all 50 entries are in use or refused; callers must handle that.
        return null; //nothing left to spawn, just delete it

    }
    

    /// <summary>
    /// Reuses a pooled ball: places and spawns it, sets its velocity and state, then clears every
    /// per-flight field left from its previous use.
    /// </summary>
    public void Launch(float spawnPosX, float spawnPosY,
        float newAngle, float newDirX, float newDirY,
        bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
    {
        this.specialAttribute = 17; //new special attribute: gum ball, for special draws

        this.pos.set(spawnPosX, spawnPosY);
        this.Spawn();
        this.partType = -1;

        // Hack for dumping collisions in a row and getting the player stuck
        this.angle = WallSpaceBreakBlock.spawnAngle;
        // Each launch takes the shared spawn angle and then advances it, so balls spawned in a row
        // start at different angles.
        WallSpaceBreakBlock.spawnAngle += WallSpaceBreakBlock.spawnAngleAddBall;

        this.collRect.FindCollRect(spawnPosX, spawnPosY, this.hitWidthHalf, this.hitHeightHalf);
        this.UpdateCollExtents();

        // Clears the wall-stuck bookkeeping that HitWallBounce relies on.
        this.stuckInsideSameCount = 0;
        this.hadPlayerCollision = false;

        this.vel.x = newDirX;
        this.vel.y = newDirY;
        // Only the direction is kept; the speed comes from spitSpeed or flySpeed below.
        this.vel.normalize();
        if(spit)
        {
            //from a spit, it goes fast:
            this.vel.multiply(this.spitSpeed);
            this.SetState(STATE_SPIT);
        }
        else if ((newDirX == 0) && (newDirY == 0))
        {
            // se the ball to rest
            this.vel.set(0);
            // A zero direction leaves the ball at rest.
            this.SetState(STATE_IDLE);
        }
        else
        {
            //else it goes at normal gum ball speed:
            this.vel.multiply(this.flySpeed);
            this.SetState(STATE_IDLE);
        }

        // Saved position and velocity give HitWallBounce something to fall back on if the first
        // frame hits a wall.
        this.kh.set(this.pos);
        this.lastSpawnPos.set(this.pos);
        this.oldVel.set(this.vel);

        // Example: with a 3-frame current animation, successive launches start on frames 0, 1, 2,
        // 0, and so on.
        this.SetAnimFrame(BubbleGumBall.nextAnimFrame);
        BubbleGumBall.nextAnimFrame++;
        if (BubbleGumBall.nextAnimFrame >= this.currentAnim.NumFrames())
        {
            BubbleGumBall.nextAnimFrame = 0;
        }

        // The spitter is kept in both fields; SetState clears lastSpitterObj on later state
        // changes, but originalSpitterObj stays.
        this.lastSpitterObj = newSpitterObj;
        this.originalSpitterObj = newSpitterObj;
        this.eaterPlayer = null;
        this.lastEaterPlayer = null;
        targetEndSizeGrow = 0;
        targetStartSizeGrow = 0;
        this.scale.set(this.GetMyBallScale());

        Alpha(1);
        isBurst = false;
        failsafeDCCheck = false;
        timeOfBurst = -1;
        this.spitCount = -1;
        hasCapturedBalls = false;
        numRespawner = 0;
        ballTypeCaptured = -1;
        ballNumCaptured = 0;
        hasPillBug = false;
        
        PlayAnim(0, playSpeed);
    }


    // used to init a SpriteAnim but more concisely
    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        // Builds the animation at newAnimIndex from the shared sheet with this class's cell size
        // and frame time, then records its shared data in the same static slot.
        this.anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping,
             BubbleGumBall.spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);

        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }
    

    /// <summary>
    /// A released bubble refuses to be eaten, which lets it float freely until its release timer
    /// runs out.
    /// </summary>
    override public bool EatenByPig(Player newEaterPlayer)
    {
        if (this.currentState == BubbleGumBall.STATE_RELEASED)
        {
            return false;
        }

        base.EatenByPig(newEaterPlayer);
        return true;
    }
    
    
    /// <summary>
    /// This ball never damages or affects a player on contact.
    /// </summary>
    override public bool HitPlayerCheck(Player player)
    {
        return false;
    }


    /// <summary>
    /// Resolves a wall hit by reflecting velocity or restoring the last saved position; a second
    /// hit in one frame only restores.
    /// </summary>
    override public void HitWallBounce(CollHit collHit)
    {
        // specialAttribute 4 skips wall handling entirely and only calls HitPlayerCheck.
        if (this.specialAttribute != 4)
        {
            if (!this.hadWallCollision)
            {
                // Starting inside the wall: the first time it restores the saved position and
                // reflects velocity; repeats or player contact restore position and the saved
                // velocity.
                if (collHit.startInside)
                {
                    if ((this.stuckInsideSameCount == 0) && (!this.hadPlayerCollision))
                    {
                        // Makes later hits while still inside take the restore path, until Update
                        // sees a frame without a wall hit.
                        this.stuckInsideSameCount++;

                        this.pos.set(this.kh);

                        MathHelp.ReflectVector(this.vel, collHit.normal, this.vel,
                            collHit.bounceBallFactor, collHit.frictionBall);
                    }
                    else
                    {
                        this.pos.set(this.kh);
                        this.vel.set(this.oldVel);
                    }
                }
                else
                {
                    // Moves the ball by the gap between the hit point and PigGameObj.lineEndPos,
                    // then reflects and nudges one normal length off the wall.
                    PigGameObj.pushVec.set(collHit.pos);
                    PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
                    this.pos.add(PigGameObj.pushVec);


                    MathHelp.ReflectVector(this.vel, collHit.normal, this.vel,
                        collHit.bounceBallFactor, collHit.frictionBall);
                    this.pos.add(collHit.normal);
                }
            }
            else
            {
                // Further hits in the same frame only restore the saved position.
                this.pos.set(this.kh);
            }
        }
        else
        {
            this.HitPlayerCheck(null);
        }

           
        this.UpdateCollExtents();
        // Cleared again in Update, so this marks only the current frame.
        this.hadWallCollision = true;
    }
    
    /// <summary>
    /// Only these six class types can be absorbed into the bubble.
    /// </summary>
    public bool IsCapturableBallType(int passClassType)
    {
        return (passClassType == 804) ||
            (passClassType == 812) || 
            (passClassType == 809) || 
            (passClassType == 817)   ||
            (passClassType == 861)  ||
            (passClassType == 82);
    }
    
    
    // Captured and released states capture other balls, which handles bomb respawning
    override public void BallHit(BallObj otherBallObj)
    {
        // Absorbs balls while captured or released; any other state, or a ball that cannot be
        // absorbed, falls through to the normal bump.
        if((this.currentState == STATE_CAPTURED) ||
            (this.currentState == BubbleGumBall.STATE_RELEASED))
        {
            // we shouldn't process capturing again if we haven't released the ball yet, otherwise we're capturing ourselves in said ball
            if(this.hasCapturedBalls) 
            {
                // Adds only a ball of the same type, only under the cap of 6, and never once a
                // pill bug is inside.
                if((this.ballTypeCaptured == otherBallObj.classType) && (this.ballNumCaptured < BubbleGumBall.MAX_CAPTURED) 
                    && (this.hasPillBug == false))
                {
                    // add more to captured list
                    ballNumCaptured++;
                    
                    // Class 809 balls are cast to BombBall to check respawnerVersion; slot 0 of
                    // the shared list holds the cast.
                    if(otherBallObj.classType == 809)
                    {
                        // check if it's using respawner
                        BubbleGumBall.bombHolderList[0] = (BombBall)(otherBallObj);
    
                        if(bombHolderList[0].respawnerVersion)
                        {
                            numRespawner++;
                        }
                    }
                    
                    // get rid of ball
                    otherBallObj.SetDeleted();
                    PigGameObj.PlaySound(MidGame.BUBBLE_POP_SOUND);
                    // Returning here skips the bump for an absorbed ball.
                    return;
                }
            }
            else if(IsCapturableBallType(otherBallObj.classType))
            {
                // setup captured list
                this.hasCapturedBalls = true;
                // The first absorbed ball fixes the type that every later ball must match.
                this.ballTypeCaptured = otherBallObj.classType;
                
                // add to captured ball list
                ballNumCaptured++;
                
                if(otherBallObj.classType == 809)
                {
                    // check if it's using respawner
                    BubbleGumBall.bombHolderList[0] = (BombBall)(otherBallObj);

                    if(bombHolderList[0].respawnerVersion)
                    {
                        numRespawner++;
                    }
                }
                
                // A class 82 ball switches the drawing to the pill-bug animation played through
                // bugAnim.
                if(otherBallObj.classType == 82)
                {
                    hasPillBug = true;
                    bugAnim = PlayAnimExternal(ANIMS_PILLBUG_INSIDE, playSpeed);
                }
                
                // get rid of ball
                otherBallObj.SetDeleted();
                PigGameObj.PlaySound(MidGame.BUBBLE_POP_SOUND);
                return;
            }
        }
        
        // we're not in the release state, do normal bump routine with the ball
        base.BallHit(otherBallObj); //bump ball
    } //end function BallHit

    /// <summary>
    /// Resets the shared bomb list, deletes the ball in the base class and moves it to
    /// STATE_DELETED.
    /// </summary>
    override public void SetDeleted() {
        bombHolderList = new BombBall[MAX_CAPTURED];
        base.SetDeleted();
        // Goes through SetState, so collision is turned back on and the state clock restarts.
        SetState(STATE_DELETED);
    }

    // Holds bombs for respawn use
    public void SetBHList(BallObj[] trashList)
    {
        // Every entry must be a BombBall; the list gets one slot per entry, at most MAX_CAPTURED.
        for(int i = 0; i < trashList.Length; i++)
        {
            bombHolderList[i] = (BombBall)(trashList[i]);
        }
    }
    
    /// <summary>
    /// Pops the bubble, respawns its absorbed balls at its position and velocity, then deletes it.
    /// </summary>
    public void BallReleaseDelete() {
        PopOccurs();
        if(hasPillBug)
        {
            // Launches one pill bug per captured ball.
            for(int i = 0; i < ballNumCaptured; i++)
            {
                PillBugOnFoot.LaunchObj(pos).KnockMeUp(this);
            }
        }
        else if((ballTypeCaptured == 809) && (numRespawner > 0))
        {
            // Example: 5 bombs with 2 respawners spawn 2 balls here marked as respawning, then 3
            // ordinary ones.
            SetBHList(WallSpaceBigBlock.SpawnOtherBalls(pos, angle, vel, true, -1, this, numRespawner, BallSpawner.GetAnimIndexFromClassType(ballTypeCaptured, -1)));
            for(int i = 0; i < numRespawner; i++)
            {
                // This must run before SetDeleted, because SetDeleted replaces bombHolderList.
                bombHolderList[i].SetAsRespawning();
            }
            WallSpaceBigBlock.SpawnOtherBalls(pos, angle, vel, true, -1, this, ballNumCaptured - numRespawner, BallSpawner.GetAnimIndexFromClassType(ballTypeCaptured, -1));
        }
        else
        {
            WallSpaceBigBlock.SpawnOtherBalls(pos, angle, vel, true, -1, this, ballNumCaptured, BallSpawner.GetAnimIndexFromClassType(ballTypeCaptured, -1));
        }

        SetDeleted();
    }

    /// <summary>
    /// A released bubble going into a target is ignored; in any other state it is deleted.
    /// </summary>
    override public void BallGoesInTarget(PigGameObj targetObj, bool finalPoint)
    {
        if (this.currentState != BubbleGumBall.STATE_RELEASED)
        {
            SetDeleted();
        }
    }
    
    /// <summary>
    /// Burst bubbles wait burstTime before a deleting disconnect; unburst ones grow with their spit
    /// count.
    /// </summary>
    override public void CapturedState(FrameTime frameTime)
    {
        float step = frameTime.GetStep();
        
        if (isBurst) {
            
            // 'disconnect' routine for captured pop lifetimes to give balls toss
            
            if((this.currentStateTime - this.timeOfBurst) > BubbleGumBall.burstTime)
            {
                // Setting failsafeDCCheck makes the following disconnect delete the bubble instead
                // of releasing it.
                this.eaterPlayer.isGummy = false;
                failsafeDCCheck = true;
                this.eaterPlayer.DisconnectCapturedBall();
            }
            else
            {
                base.CapturedState(frameTime);
            }
        } else {
            UpdateSpitScale(step);
            base.CapturedState(frameTime);
        }
    }

    /// <summary>
    /// Derives the size and transparency from spitCount and blends size changes over
    /// targetSizeGrowTimer.
    /// </summary>
    public void UpdateSpitScale(float timestep) {
        float gumPopPct = spitCount * 0.5f;
        // Example with ballScale 2 and spitCount 2: 2 * 0.25 + 1 * 0.5 = 1.0.
        float sizeToGrow = GetMyBallScale() * 0.25f + gumPopPct * 0.5f;
        
        // Each spit makes it more transparent by 0.05: spitCount 1 gives 0.9, and 4 gives 0.75.
        Alpha(0.95f - spitCount * 0.05f);
        
        
        // When the target changes, the blend restarts from the old target toward the new one.
        if(targetEndSizeGrow != sizeToGrow) 
        {
            targetStartSizeGrow = targetEndSizeGrow;
            targetEndSizeGrow = sizeToGrow;
            targetSizeGrowTimer.reset();
        }
        
        targetSizeGrowTimer.update(timestep);
        
        if(!targetSizeGrowTimer.isReady()) 
        {
            // Until the timer is ready, the size is the lerp between the two targets by the
            // timer's fraction done.
            sizeToGrow = MathHelp.Lerp(targetStartSizeGrow, targetEndSizeGrow, targetSizeGrowTimer.percentDone());
        }
        
        scale.set(sizeToGrow);
    }


    // Update bubble position and collision rectangle
    override public void Update(FrameTime frameTime)
    {
        // Every timer and the movement in Update use this scaled step.
        float reduceAmt = frameTime.GetStep() * lm; //time step including the effect of the fast-forward

        this.spitTimer.update(frameTime);
        
        if(hasPillBug)
        {
            bugAnim.Update(frameTime);
        }

        this.currSpeed = 0;
        
        // Movement, state time and stuck bookkeeping only advance during gameplay or on a menu
        // goal; spin and the state switch run regardless.
        if ((MidGame.staticMidGame.LevelGameplayRunning()) || 
            (MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU))
        {
            this.currSpeed = vel.length(); //scalar for use in controlling bubble's own speed behavior in various states (for accel/decel etc)
            this.currentStateTime += reduceAmt; //for tracking amount of time in a given state (for timeout-y things)
            
            //new detection for stuckInside check
            if(!this.hadWallCollision)
            {
                // A frame with no wall hit ends the stuck sequence.
                this.stuckInsideSameCount = 0;
            }
            
            // The fallback position and velocity are saved only when not stuck, so HitWallBounce
            // restores a point outside the wall.
            if(this.stuckInsideSameCount == 0)
            {
                if (!this.hadWallCollision)
                {
                    this.kh.set(this.pos);
                }
                this.oldVel.set(this.vel);
            }
            
            // Cleared before moving so HitWallBounce can flag collisions for this frame.
            this.hadWallCollision = false;
            this.hadPlayerCollision = false;
            
        
        
        
        //update position based on velocity and how long this update frame is
            this.pos.add(reduceAmt * vel.x, reduceAmt * vel.y);
        }
        


        // Spins by spinSpeed per unit of step.
        this.angle += reduceAmt * BubbleGumBall.spinSpeed;

        switch (this.currentState)
        {
            case STATE_SPIT:
                // Once lastSpitterTime has passed, the spitter is forgotten and collision returns.
                if (this.currentStateTime > BallGrabObj.lastSpitterTime)
                {
                    this.lastSpitterObj = null;
                    this.CollOn(true);
                }

                // After spitFlyFastTime the spit ends and idle deceleration takes over.
                if(this.currentStateTime > BallGrabObj.spitFlyFastTime) //transition to regular state from spit state
                {
                    this.SetState(STATE_IDLE);
                }

                //ensure speed doesn't exceed spit speed
                if(this.currSpeed > BallObj.bigSpitSpeed) {
                    // Speed is capped at bigSpitSpeed with the direction kept.
                    this.currSpeed = BallObj.bigSpitSpeed;
                    this.vel.normalize();
                    this.vel.multiply(this.currSpeed);
                }
                break;

            case STATE_IDLE:
                // Above flySpeed the speed decays using decelMag; at or below flySpeed the
                // velocity is left alone.
                if (this.currSpeed > this.flySpeed) //decelerate after spit into normal speed
                {
                    this.currSpeed = MathHelp.Decel(this.currSpeed, reduceAmt, decelMag);
                    
                    //ensure speed doesn't exceed spit speed still, just in case...
                    if(this.currSpeed > BallObj.bigSpitSpeed)
                    {
                        this.currSpeed = BallObj.bigSpitSpeed;
                    }
                    
                    this.vel.normalize();
                    this.vel.multiply(this.currSpeed);
                }
                
                this.WatchBounds();
                break;
                
            case STATE_RELEASED:
                // Released bubbles keep their inflation size while drifting.
                UpdateSpitScale(reduceAmt);
                if (this.currentStateTime > BallGrabObj.lastSpitterTime)
                {
                    this.lastSpitterObj = null;
                    this.CollOn(true);
                }
                
                // After gumReleaseTime the bubble pops and respawns its contents.
                if(this.currentStateTime > gumReleaseTime)
                {
                    BallReleaseDelete();
                }
                
                //ensure speed doesn't exceed spit speed
                if(this.currSpeed > BallObj.bigSpitSpeed) {
                    this.currSpeed = BallObj.bigSpitSpeed;
                    this.vel.normalize();
                    this.vel.multiply(this.currSpeed);
                }
                break;
        }

        // Collision rectangle
        this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
        // The collision rectangle is rebuilt from the final position before the base update runs.
        this.UpdateCollExtents();
        base.Update(frameTime);
    } //end function Update


    // Code in here instead of Player update
    override protected void CapturedByPlayerUpdate(FrameTime frameTime)
    {
        // A burst bubble sits 5 scale units ahead of the eater's head, an unburst one 30; with
        // scale 1.5 that is 7.5 or 45.
        if (this.isBurst) {
            PigGameObj.scrapVec1.set(this.scale.x*5, 0);
        } else {
            PigGameObj.scrapVec1.set(this.scale.x*30, 0);
        }
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.eaterPlayer.angle));

        // The offset is rotated by the eater's angle and added to its head position, so the bubble
        // stays in front of the mouth.
        this.pos.set(this.eaterPlayer.pigHead.pos);
        this.pos.add(PigGameObj.scrapVec1);
        
        // Velocity copies the eater's, so it keeps moving correctly when let go.
        this.vel.set(this.eaterPlayer.GetVelocity()); 
        this.angle = this.eaterPlayer.angle + angleOfs;
    }
    
    /// <summary>
    /// After the bubble, draws each absorbed ball (or the pill bug) on a ring around its centre.
    /// </summary>
    override public void Draw()
    {
        base.Draw();
        
        // draw in/around gumball pop
        if(hasCapturedBalls)
        {
            // Integer division spreads the balls evenly: 4 balls give 90 degrees apart, 5 give 72.
            float localAngleIncr = 360 / ballNumCaptured;
            PigGameObj.scrapVec2.set(0);
            
            for(int i = 0; i < ballNumCaptured; i++)
            {
                // A single ball keeps a zero offset and is drawn at the centre; more use a radius
                // of 8, rotated by the bubble's angle.
                if(ballNumCaptured > 1)
                {
                    PigGameObj.scrapVec2.set(8, 0);
                    MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians((i * localAngleIncr) + angle));
                }
                
                // localize hold on gumball
                PigGameObj.scrapVec1.set(this.pos);
                
                // While held, the centre is recomputed at 30 scale units ahead of the eater's
                // head, like the unburst case in CapturedByPlayerUpdate.
                if(eaterPlayer != null)
                {
                    PigGameObj.scrapVec1.set(this.scale.x*30, 0);
                    MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.eaterPlayer.angle));
                    PigGameObj.scrapVec1.add(this.eaterPlayer.pigHead.pos);
                }
                
                PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);

                // Pill bugs use their own animation at scale plus 0.5; other balls use BallSpawner
                // art at scale plus 0.25.
                if(hasPillBug)
                {
                    PillBugInsideDrawer(PigGameObj.scrapVec1, angle, scale.x + 0.5f, this.kl);
                }
                else
                {                
                    // draw ball ignoring ball scale, as it's not artwork affected
                    // by the scale
                    BallSpawner.DrawOutside(BallSpawner.GetAnimIndexFromClassType(ballTypeCaptured, 0), PigGameObj.scrapVec1, scale.x + 0.25f/*ignore scale ok*/, this.kl);
                }                
            }
        }
    }

    /// <summary>
    /// Projects the position and scale through the camera at depth passedZ, then draws bugAnim
    /// turned by -90 degrees with BallSpawner.drawBall's origin and colour.
    /// </summary>
    public void PillBugInsideDrawer(Vec2 posToDraw, float angToDraw, float scaleToDraw, float passedZ)
    {
        PigGameObj.scrapDrawVec1.set(posToDraw);
        PigGameObj.scrapDrawVec2.set(scaleToDraw);
        PigGameObj.PrepScrapDrawVecsCamera(PigGameObj.scrapDrawVec1, passedZ, PigGameObj.scrapDrawVec2, passedZ);

        bugAnim.Draw(PigGameObj.scrapDrawVec1, (angToDraw - 90), BallSpawner.drawBall.origin, PigGameObj.scrapDrawVec2, 
            BallSpawner.drawBall.Red(), BallSpawner.drawBall.Green(), BallSpawner.drawBall.Blue(), BallSpawner.drawBall.Alpha(), 0);
    }

}
