/*
 * Runs the player pig's state machine. The enums give the integer codes held in currentState,
 * subState and the anims array. SetState and SetSubState each work in three steps: tear down the
 * previous value, record the new value and zero its timer, then run setup for the new value. Boost
 * stages build up on repeated boosts, drop on crate crashes and are cleared by ResetBoostStages.
 * Spawn and LoadContent both call Launch, which resets per-run counters and rebuilds the body
 * around pos. SetRobotVersion and SetFleshVersion swap which head, eyes, wings and tail the shared
 * references point to.
 */
using UnityEngine;

/// <summary>
/// currentState and oldState hold these values as plain ints, compared through casts. Changing a
/// number changes what every stored or hard-coded int means.
/// </summary>
public enum PLAYERSTATE
{
    STATE_IDLE = 0,
    STATE_BOOST = 1,
    STATE_WALL_BUMP = 2,
    STATE_ATTACKING = 3,
    STATE_BARFINGUP = 4,
    STATE_MOVIESCENE = 9,
    STATE_MOVIESCENEBASIC = 11,
    STATE_JELLODAMAGE = 12,
    STATE_REALJELLODAMAGE = 13,
    STATE_LEAVING = 15,
    STATE_WARP_IN = 16,
    STATE_WARP_OUT = 18,
    STATE_PORTAL_STAR = 19,
    STATE_STUNGRAVITY = 21,
    STATE_PORTAL_WARP = 22
};

/// <summary>
/// subState and oldSubState hold these as ints. SetSubState runs teardown and setup only for the
/// cases it lists, so any other value is just recorded.
/// </summary>
public enum PLAYERSUBSTATE
{
    SUB_STATE_NORMAL = 0,
    SUB_STATE_JUMP_CONTROL = 10,
    SUB_STATE_SLIDING = 14,
    SUB_STATE_TURTLE_BLOCK = 17,
    SUB_STATE_SPY_PIG = 20,
    SUB_STATE_PORTAL_WARP = 23
};

/// <summary>
/// Each value is an index into anims, and InitAnim in LoadContent fills those slots. They share one
/// array with the robot indices and with the slots LoadContent builds by hand (9, 10, 12, 13, 14),
/// so no two values may collide.
/// </summary>
public enum PLAYERANIM_FLESH
{
    ANIM_TAIL_ROTATE = 0,
    ANIM_WING_ROTATE = 4,
    ANIM_BARF = 5,
    ANIM_BODY_UNDER = 11,
    ANIM_DAMAGE_CIRCLE = 15
}

/// <summary>
/// Robot animation slots in the same anims array as the flesh ones. PlayIdleAnim, SetState and
/// LoadContent pick between the two sets by robotVersion.
/// </summary>
public enum PLAYERANIM_ROBOT
{
    ANIM_TAIL_IDLE = 6,
    ANIM_TAIL_ROTATE = 7,
    ANIM_WING_ROTATE = 8
}

public partial class Player : AnimSpriteObj
{

    /// <summary>
    /// Leaves attacking and barfing animations running. For the flesh body, it freezes the tail
    /// animation on a frame chosen by ballCount, so the tail shows how full the pig is rather than
    /// animating.
    /// </summary>
    private void PlayIdleAnim()
    {
        if (currentState == (int)PLAYERSTATE.STATE_ATTACKING || currentState == (int)PLAYERSTATE.STATE_BARFINGUP)
        {
            //don't play
        }
        else
        {
            if (robotVersion == true)
            {
                PlayAnim((int)PLAYERANIM_ROBOT.ANIM_TAIL_IDLE, playSpeed);
            }
            else
            {
                PlayAnim((int)PLAYERANIM_FLESH.ANIM_TAIL_ROTATE, playSpeed);
                // Stops playback so the frame picked below stays on screen. The tail slot is
                // non-looping with 4 frames, which matches the four choices.
                StopAnim();
                if (currentAnim != null)
                {
                    // Thresholds map ballCount to a frame. For example, 0–5 gives frame 0, 10
                    // gives frame 1, 20 gives frame 2, and 25 or more gives frame 3.
                    if(ballCount < 6)
                    {
                        currentAnim.CurrentFrame(0);
                    }
                    else if(ballCount < 15)
                    {
                        currentAnim.CurrentFrame(1);
                    }
                    else if (ballCount < 25)
                    {
                        currentAnim.CurrentFrame(2);
                    }
                    else
                    {
                        currentAnim.CurrentFrame(3);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs teardown for the current subState only when it actually changes. It then handles the
    /// sliding timer, records the new value and runs setup. Setup runs even when newState equals
    /// subState, so setting the same value again restarts subStateTime and jumpSpeedZ, and replays
    /// the shell sound for turtle block.
    /// </summary>
    public void SetSubState(int newState)
    {
        // Acceleration falls back to the idle value on every call, including repeated calls with
        // the same substate.
        accMag = idleAccMag;

        switch (subState)
        {
            case (int)PLAYERSUBSTATE.SUB_STATE_SPY_PIG:
            case (int)PLAYERSUBSTATE.SUB_STATE_JUMP_CONTROL:
            case (int)PLAYERSUBSTATE.SUB_STATE_PORTAL_WARP:
                {
                    //reset jump position
                    if (newState != subState)
                    {
                        // Jump height and jump timer are cleared only on a real change, so setting
                        // the same jump substate again keeps the pig mid-air.
                        jumpPosZ = 0f;
                        timeSinceLastJump = 0f;
                    }
                    break;
                }
            case (int)PLAYERSUBSTATE.SUB_STATE_TURTLE_BLOCK:
                {
                    if (newState != subState)
                    {
                        // Coming out of the shell zeroes the main, total and external velocity, so
                        // the pig starts from rest.
                        mainVel.set(0f);
                        totalVel.set(0f);
                        externalVel.set(0f);

                        // Reverses the TurnOffWheatCutter done on entering the shell. It does
                        // nothing when no cutter is attached.
                        TurnOnWheatCutter();

                        //redo normal collisions
                        PLAYER_GHOST_SOLID_COLL = 1;
                        // Restores full opacity after the half-transparent shell look that setup
                        // applies.
                        this.color.a = 1f;
                        
                        // The hide sound plays only while level gameplay is running, even though
                        // the rest of the teardown always runs.
                        if(PigGameBase.staticGame.LevelGameplayRunning() == true)
                        {
                            PigGameObj.PlaySound((int)SOUNDS.SND_TURTLE_SHIELD_HIDE);
                        }


                        // A wall bump in progress is ended by dropping to idle.
                        if (currentState == (int)PLAYERSTATE.STATE_WALL_BUMP)
                        {
                            SetState((int)PLAYERSTATE.STATE_IDLE);
                        }
                    }
                    break;
                }
        }


        //if setting to ghost turtle spinning into shell is bad
        if (newState == SUB_STATE_GHOSTING && this.ballCapturedObj != null)
        {

        }
        else
        {
            // The sliding time total survives only while staying in sliding. The one other
            // exception is ghosting while a ball is captured, where the total is kept.
            if (newState != (int)PLAYERSUBSTATE.SUB_STATE_SLIDING)
            {
                timeSpentSliding = 0f;
            }
        }


        // The previous substate is saved before it is overwritten, so other code can compare
        // against it.
        oldSubState = subState;
        subState = newState;
        subStateTime = 0f;

        switch (subState)
        {
            case (int)PLAYERSUBSTATE.SUB_STATE_JUMP_CONTROL:
            case (int)PLAYERSUBSTATE.SUB_STATE_SPY_PIG:
                {
                    // Restarting jumpSpeedZ gives each entry a fresh jump arc. Clamping a negative
                    // jumpPosZ to 0 keeps the arc from starting below the ground.
                    jumpSpeedZ = jumpSpeedZStart;

                    if (jumpPosZ < 0f)
                    {
                        //getting stuck with block ducking issues
                        jumpPosZ = 0f;
                    }
                    break;
                }
            case (int)PLAYERSUBSTATE.SUB_STATE_PORTAL_WARP:
                {
                    jumpSpeedZ = jumpSpeedZStart;

                    if (jumpPosZ < 0f)
                    {
                        //getting stuck with block ducking issues
                        jumpPosZ = 0f;
                    }
                    break;
                }
            case (int)PLAYERSUBSTATE.SUB_STATE_TURTLE_BLOCK:
                {
                    // Entering the shell plays the show sound, rolls the wheat cutter away and
                    // sets half opacity. The teardown above undoes all three.
                    PigGameObj.PlaySound((int)SOUNDS.SND_TURTLE_SHIELD_SHOW);
                    TurnOffWheatCutter();
                    this.color.a = 0.5f;
                    break;
                }
        }
    }

    //set by pig type
    float GetBoostStageSpeed()
    {
        // Boost speed grows linearly with boostStage and is scaled by controlsSpeedMod. For
        // example, with controlsSpeedMod 1, increment 2, start 10 and stage 3, the result is
        // 1*(2*3+10) = 16. With a disguise, the start value goes through getBoostSpeedFullStart,
        // and the disguise's GetBoostExtra is added once per stage.
        if (pigDisguise != null)
        {
            return controlsSpeedMod * (boostSpeedFullInc * boostStage + getBoostSpeedFullStart() + pigDisguise.GetBoostExtra() * boostStage);
        }
        else
        {
            return controlsSpeedMod * (boostSpeedFullInc * boostStage + boostSpeedFullStart);
        }
    }

    public void BumpDestroyedSpikeBall()
    {

    }

    /// <summary>
    /// Clears the boost chain: jello boost, wave count, pending stage-up, stage and active timer.
    /// SetState calls this when entering most non-boost states, and CrashedBlock and Launch reach
    /// it too.
    /// </summary>
    void ResetBoostStages()
    {
        jelloBoost = false;

        boostWaveCount = 0;


        checkForNextBoostStage = false;
        boostStage = 0;

        activeBoostTimer = 0f;

        // While a max-boost run is being tracked, any reset marks it as lost. Launch clears
        // startMaxBoostTracker before calling this, so its own reset doesn't count.
        if(startMaxBoostTracker == true)
        {
            lostMaxBoost = true;
        }
    }

    /// <summary>
    /// Saves the old state and its time, runs teardown keyed on oldState and effects keyed on the
    /// pair of states, then records newState. Timers and acceleration are zeroed before the setup
    /// switch, so setup code and nested calls see the new state. A boost-to-boost call at the top
    /// stage returns early and changes nothing further.
    /// </summary>
    public override void SetState(int newState)
    {
        oldState = currentState;
        oldStateTime = currentStateTime;


        if (oldState == (int)PLAYERSTATE.STATE_BOOST)
        {
            // Leaving a boost restores normal game and map time speed if slow-time boosting is on.
            // This is skipped while paused so the pause's own speed setting isn't overwritten.
            if (timeSlowBoost == true && !MidGame.staticMidGame.GameplayPaused())
            {
                MidGame.staticMidGame.frameTime.speedMod = 1f;
                MidGame.staticMidGame.mapFrameTime.speedMod = 1f;
            }
        }

        if (oldState == (int)PLAYERSTATE.STATE_BOOST && newState == (int)PLAYERSTATE.STATE_BOOST)
        {
            if (timeSlowBoost == true && !MidGame.staticMidGame.GameplayPaused())
            {
                MidGame.staticMidGame.frameTime.speedMod = 1f;
                MidGame.staticMidGame.mapFrameTime.speedMod = 1f;
            }

            // Boosting again at the top stage is ignored entirely. The state, its timer and the
            // speed all stay as they were.
            if (boostStage == boostStageMaxActual)
            {
                //dont retrigger from max boost
                return;
            }
        }

        // Leaving either jello damage state clears the stuck flags that state relies on.
        if(oldState == (int)PLAYERSTATE.STATE_JELLODAMAGE || oldState == (int)PLAYERSTATE.STATE_REALJELLODAMAGE)
        {
            hittingBreakableRecent = false;
            totallyStuck = false;
        }

        switch (oldState)
        {
            // Entering these three states turns collision off, so leaving them turns it back on.
            case (int)PLAYERSTATE.STATE_PORTAL_WARP:
                {
                    CollOn(true);
                    break;
                }
            case (int)PLAYERSTATE.STATE_MOVIESCENEBASIC:
                {
                    CollOn(true);
                    break;
                }
            case (int)PLAYERSTATE.STATE_MOVIESCENE:
                {
                    ClearSpeed();
                    CollOn(true);
                    // Leaving a movie scene also stops movement, ends the scene in MidGame and
                    // gives a period of invincibility.
                    MidGame.staticMidGame.EndMovieScene();
                    SetInvincibility(1000);
                    break;
                }
        }

        // Only one branch of this chain runs. Leaving a boost, attack, barf or real jello damage
        // state takes the first branch, even if the pair of states would match a later one.
        if (oldState == (int)PLAYERSTATE.STATE_BOOST || oldState == (int)PLAYERSTATE.STATE_ATTACKING || oldState == (int)PLAYERSTATE.STATE_BARFINGUP || oldState == (int)PLAYERSTATE.STATE_REALJELLODAMAGE)
        {
            realBarfing = true;
        }
        else if (newState == (int)PLAYERSTATE.STATE_JELLODAMAGE && oldState == (int)PLAYERSTATE.STATE_IDLE)
        {
            //whipped by tail
            //reset for nice squish animation
            pigHead.ResetHeadOfs();
        }
        else if (newState == (int)PLAYERSTATE.STATE_IDLE && oldState == (int)PLAYERSTATE.STATE_JELLODAMAGE)
        {
            //could be getting whipped as we are already squished pick appropriate sound

            //make sure we don't hit a destroyed block
            if(hitWallBlockLast == null || hitWallBlockLast.Deleted() == false || hitWallBlockLast.breakable == false)
            {
                // length2 is the squared length, so the aim must be longer than about 0.316 before
                // it counts.
                if (aimDir.length2() > 0.1f)
                {
                    float aimAngle = MathHelp.RadToDeg * MathHelp.VectorToAng(aimDir);
                    // Compares only the sizes of the two angles, not their signs. For example, an
                    // aim of -170 with a facing angle of 10 gives diff 160, which passes the 90
                    // test.
                    float diff = Mathf.Abs(aimAngle) - Mathf.Abs(angle);

                    if (Mathf.Abs(diff) > 90f)
                    {
                        //whip increase
                        int balls = RealBallCount();

                        int size = BarfCountSize();
                        float sizeShake = 2.5f;

                        // The sound depends on BarfCountSize. At 3 or less, nothing plays unless
                        // the real ball count has reached ballMaxStuckOneBlock. At 4, the PRE_4
                        // sound plays. At 5 or more, PRE_5 plays. Each sound comes with the same
                        // shake strength.
                        if (size <= 3)
                        {
                            //nothing really happened, unless you are ready for it
                            if (balls >= ballMaxStuckOneBlock)
                            {
                                PigGameObj.PlaySound((int)SOUNDS.SND_PLAYER_SIZE_PRE_3);
                                SpitShakeHelper(sizeShake);
                            }
                        }
                        else if (size <= 4)
                        {
                            PigGameObj.PlaySound((int)SOUNDS.SND_PLAYER_SIZE_PRE_4);
                            SpitShakeHelper(sizeShake);
                        }
                        else
                        {
                            PigGameObj.PlaySound((int)SOUNDS.SND_PLAYER_SIZE_PRE_5);
                            SpitShakeHelper(sizeShake);
                        }
                    }
                }
            }
        }

        currentState = newState;
        currentStateTime = 0f;
        currentStateFrame = 0;

        // The skill level indexes both idleDecelMags and boostDecelMags, so both arrays need an
        // entry for every skill level.
        int skillLevel = MidGame.staticMidGame.SkillLevel();

        decelMag = idleDecelMags[skillLevel];
        accMag = idleAccMag;

        switch (currentState)
        {
            case (int)PLAYERSTATE.STATE_IDLE:
                {
                    // Also restores time speed when idle is entered from a state other than boost.
                    if (timeSlowBoost == true && !MidGame.staticMidGame.GameplayPaused())
                    {
                        MidGame.staticMidGame.frameTime.speedMod = 1f;
                        MidGame.staticMidGame.mapFrameTime.speedMod = 1f;
                    }

                    triggerWait = false;
                    extraCrateHit = 0;
                    jelloBoostCount = 0;

                    canBarfForward = true;

                    tailHurtSpitNeeded = false;

                    // PlayIdleAnim runs after currentState is already idle, so its attacking and
                    // barfing guard doesn't block it here.
                    PlayIdleAnim();

                    // CPU and human players get separate boost force durations.
                    if (cpuControlled == true)
                    {
                        boostForceTime = boostTimeCPU;
                    }
                    else
                    {
                        boostForceTime = boostTimePlayer;
                    }

                    // A jello boost ending into idle gets a short invincibility before the flag is
                    // cleared.
                    if(jelloBoost == true)
                    {
                        //so we don't lose jello boost right away
                        SetInvincibility(200);
                    }

                    jelloBoost = false;
                    break;
                }
            case (int)PLAYERSTATE.STATE_MOVIESCENEBASIC:
                {
                    CollOn(false);
                    break;
                }
            case (int)PLAYERSTATE.STATE_WARP_IN:
                {
                    // Warp-in and portal-star both restart the teleport effect timer, use the
                    // short exit time and re-arm the exit dust blast. Portal-star also flashes.
                    teleportEffectsTimer.reset();
                    teleportExitTime = teleportExitTimeShort;
                    teleporterExitDustBlast = false;
                    break;
                }
            case (int)PLAYERSTATE.STATE_PORTAL_STAR:
                {
                    teleportEffectsTimer.reset();
                    teleportExitTime = teleportExitTimeShort;
                    teleporterExitDustBlast = false;

                    DoWarpFlash();
                    break;
                }
            case (int)PLAYERSTATE.STATE_WARP_OUT:
                {
                    DoWarpFlash();
                    break;
                }
            case (int)PLAYERSTATE.STATE_JELLODAMAGE:
                {
                    // The heading at the moment of getting stuck is stored in angleStuck for the
                    // stuck states to use.
                    angleStuck = angle;
                    stuckFlashTimer.readyUp();
                    break;
                }
            case (int)PLAYERSTATE.STATE_REALJELLODAMAGE:
                {
                    angleStuck = angle;
                    stuckSpitTimer.readyUp();

                    // Real jello damage also restarts the count of stuck balls and the
                    // barf-related flags.
                    ballStuckCountActual = 0;

                    ballStuckWhenBarfing = false;
                    didBarfedOn = false;
                    break;
                }
            case (int)PLAYERSTATE.STATE_MOVIESCENE:
                {
                    // The movie scene starts in MidGame. Motion, boost chain and collision are all
                    // stopped, and the teardown for this state undoes them.
                    MidGame.staticMidGame.StartMovieScene();

                    ClearSpeed();

                    ResetBoostStages();
                    CollOn(false);
                    break;
                }
            case (int)PLAYERSTATE.STATE_STUNGRAVITY:
                {
                    //cancel all movement
                    ClearSpeed();
                    ResetBoostStages();

                    CollOn(false);
                    break;
                }
            case (int)PLAYERSTATE.STATE_PORTAL_WARP:
                {
                    ClearSpeed();
                    // Portal warp shifts the pig by (-16, 8) and launches it at half fly speed on
                    // both axes. For example, with a fly speed of 200, mainVel becomes (-100,
                    // 100). Collision stays off until the state is left.
                    pos.add(-16, 8);

                    float teleportLaunchSpeedMod = 0.5f;
                    mainVel.set(-teleportLaunchSpeedMod * getGeneralFlyspeed(), teleportLaunchSpeedMod * getGeneralFlyspeed());
                    ResetBoostStages();
                    CollOn(false);
                    break;
                }
            case (int)PLAYERSTATE.STATE_BARFINGUP:
                {
                    triggerWait = false;
                    // The robot body reuses its wing-rotate slot where the flesh body plays the
                    // barf animation.
                    if (robotVersion == true)
                    {
                        PlayAnim((int)PLAYERANIM_ROBOT.ANIM_WING_ROTATE, playSpeed);
                    }
                    else
                    {
                        PlayAnim((int)PLAYERANIM_FLESH.ANIM_BARF, playSpeed);
                    }

                    // Barfing up clears sickness and the boost chain.
                    ResetSick();
                    ResetBoostStages();

                    break;
                }
            case (int)PLAYERSTATE.STATE_ATTACKING:
                {
                    jelloBoostNeedsBarf = false;
                    
                    if (robotVersion == true)
                    {
                        PlayAnim((int)PLAYERANIM_ROBOT.ANIM_WING_ROTATE, playSpeed);
                    }
                    else
                    {
                        PlayAnim((int)PLAYERANIM_FLESH.ANIM_BARF, playSpeed);
                    }

                    // Attacking zeroes touch velocity and clears the boost chain.
                    // jelloBoostNeedsBarf is cleared as well.
                    canBarfForward = true;

                    touchVel.set(0f);

                    ResetBoostStages();
                    break;
                }
            case (int)PLAYERSTATE.STATE_BOOST:
                {
                    hasBoosted = true;

                    // The body squish is skipped while wedged between walls.
                    if (this.stuckBetweenWalls == 0)
                    {
                        StartSquishInX(2f, 0.25f);
                        pigHead.StartSquishInX(2f, 0.5f);

                        StartSquishInY(-1f, 0.8f);

                    }

                    StartBoostExplosion();

                    // Allows one crate crash while wedged between walls without dropping out of
                    // the boost (see CrashedBlock).
                    extraCrateHit = 1;

                    activeBoostTimer = 0f;
                    stoppedBoostingTime = 0;
                    oldBoostAngle = angle;

                    boostAngleTimer.reset();

                    if (robotVersion == true)
                    {
                        PlayAnim((int)PLAYERANIM_ROBOT.ANIM_TAIL_ROTATE, playSpeed);
                    }
                    else
                    {
                        PlayAnim((int)PLAYERANIM_FLESH.ANIM_WING_ROTATE, playSpeed);
                    }

                    // For a keyboard player with direct-move controls and a held direction, the
                    // aim and the recorded initial boost angle snap to that direction.
                    // padInputValue selects the player's control type.
                    if (MidGame.controlTypePlayer[padInputValue] == ControlType.Keyboard && MidGame.staticMidGame.directMoveControls == true && leftStickDir.isZero() == false)
                    {
                        aimDir.set(leftStickDir);
                        aimAngleDesired = MathHelp.VectorToAng(leftStickDir) * MathHelp.RadToDeg;
                        boostInitialAngle = aimAngleDesired;
                    }

                    touchVel.set(0f);
                    accMag = boostAccMagActive;

                    decelMag = boostDecelMags[skillLevel];

                    hitOtherPigBoost = false;

                    pigWingLeft.ResetIdleAnim();
                    pigWingRight.ResetIdleAnim();

                    // A pending stage-up increases boostStage, capped first at boostStageMax and
                    // then at boostStageMaxActual, and recomputes the speed. It then plays a sound
                    // for the stage: 1, 2, or the generic one. For example, stage 1 with both caps
                    // at 2 becomes stage 2 and plays SND_BOOST_STAGE_TWO.
                    if (checkForNextBoostStage == true)
                    {
                        checkForNextBoostStage = false;
                        boostWaveCount = 0;
                        bool darkChange = false;
                        boostStage += 1;
                        if (boostStage >= this.boostStageMax)
                        {
                            boostStage = this.boostStageMax;
                        }

                        {
                            darkChange = true;
                        }

                        if (darkChange == true)
                        {
                            if (this.boostStage > this.boostStageMaxActual)
                            {
                                this.boostStage = this.boostStageMaxActual;
                            }

                            boostSpeedFull = GetBoostStageSpeed();

                            if (this.boostStage == 1)
                            {
                                PigGameObj.PlaySound((int)SOUNDS.SND_BOOST_STAGE_ONE);
                            }
                            else if (this.boostStage == 2)
                            {
                                PigGameObj.PlaySound((int)SOUNDS.SND_BOOST_STAGE_TWO);
                            }
                            else
                            {
                                PigGameObj.PlaySound((int)SOUNDS.SND_BOOST);
                            }
                        }
                        else if (oldState != (int)PLAYERSTATE.STATE_BOOST && oldStateTime > 150f) //if it isn't from an animation
                        {
                            PigGameObj.PlaySound((int)SOUNDS.SND_BOOST);
                        }

                    }
                    else
                    {
                        PigGameObj.PlaySound((int)SOUNDS.SND_BOOST);

                        // Without a pending stage-up, the boost restarts from stage 0 at the base
                        // speed.
                        boostStage = 0;
                        boostSpeedFull = getBoostSpeedFullStart();
                    }

                    // The blast-off extra is added on top of the stage speed, so the first moment
                    // of a boost is faster than its sustained speed.
                    currentMaxSpeed = boostSpeedFull + boostSpeedBlastOffExtra;


                    // Unless jumping or warping, velocity snaps to the facing angle at full speed,
                    // regardless of the velocity before.
                    if (!isJumping() && currentState != (int)PLAYERSTATE.STATE_WARP_IN && currentState != STATE_WARP_IN && currentState != STATE_WARP_OUT)
                    {
                        MathHelp.AngToVector(angle * MathHelp.DegToRad, mainVel);
                        mainVel.multiply(currentMaxSpeed);
                    }

                    break;
                }
            case (int)PLAYERSTATE.STATE_WALL_BUMP:
                {
                    touchVel.set(0f);
                    PigGameObj.PlaySound((int)SOUNDS.SND_HIT_WALL);

                    // A wall bump plays the hit sound, tells the tail, and clears the boost chain
                    // and touch velocity.
                    pigTail.WallBumped();

                    ResetBoostStages();
                    break;
                }
            case (int)PLAYERSTATE.STATE_LEAVING:
                {
                    // Leaving drops the sliding substate and sets the top speed to the plain fly
                    // speed.
                    if (subState == (int)PLAYERSUBSTATE.SUB_STATE_SLIDING)
                    {
                        SetSubState((int)PLAYERSUBSTATE.SUB_STATE_NORMAL);
                    }
                    currentMaxSpeed = getGeneralFlyspeed();
                    ResetBoostStages();

                    break;
                }
        }
    }


    public void PreEatBalls(int eatCount)
    {
        // Calls AddEatenBall eatCount times. A count of zero or less does nothing.
        for (int counter = 0; counter < eatCount; counter++)
        {
            //method does the needed adds
            AddEatenBall();
        }
    }

    /// <summary>
    /// Clears sickness count and wait timer. Entering the barf-up state calls this.
    /// </summary>
    private void ResetSick()
    {
        sickCount = 0;
        sickWaitTimer = 0;
    }


    public void WinCount(int newWinCount)
    {
        winCount = newWinCount;
    }

    public void WinCountIncrement()
    {
        winCount++;
    }

    public int WinCount()
    {
        return winCount;
    }

    /// <summary>
    /// Resets per-run counters, power flags, timers and body state. It then rebuilds the verlet
    /// ring, safe spot and position history at the current pos, so pos must be final before
    /// calling. Spawn calls it after base.Spawn.
    /// </summary>
    public void Launch()
    {
        deleted = false;

        // Starts as if the last jump were 1000 past timeSinceLastJumpCanBarf, so the
        // can-barf-after-jump check already passes.
        timeSinceLastJump = timeSinceLastJumpCanBarf + 1000f;

        robotVersion = false;
        RobotVersions = false;

        sizeCount = 0;
        ballCount = 0;
        ballsInCheckpoints = 0;

        slowInvis = false;

        breaksFences = false;
        cratesMakePowerups = false; //surplus fill too
        cratesMakeSpikeys = false;


        // Restores the stage cap that SetState uses to full boostStageMax.
        boostStageMaxActual = boostStageMax;

        playerDamageType = DamageInfo.DAMAGE_TYPE_PLAYER_BOOST;

        holeCount = 0;

        dartboardCount = 0;
        toiletTimeSeconds = 0;
        sandwichPartCount = 0;
        sandwichFullCount = 0;
        nestCount = 0;
        raceCount = 0;
        barfBallCount = 0;

        buttHurtCount = 0;
        bossDamageCount = 0;

        starCount = 0;
        breakCount = 0;
        pearlHoleCount = 0;

        scrubCount = 0;
        trashCount = 0;

        health = 0;

        sickWaitTimer = 0;
        sickCount = 0;

        jumpPosZ = 0;
        jumpSpeedZ = 0f;

        stuckRevertTimer.readyUp();

        cpuWantsBoost = false;

        lastOilTime = 0f;

        wheatCutter = null;

        activeGate = null;

        extraCrateHit = 0;

        lastHitBelowObj = null;
        hitBelowObj = null;

        extraBallsToBarfDamage = -1;

        pillbugHelper = 0;

        closeConveyorObj = null;
        // A very large starting distance, so the first real conveyor found is always nearer.
        closeConveyorDist = 999999f;

        lastConveyorHit = false;

        timeSpentSliding = 0f;
        
        // Every element of last3Bombs must already exist, because each one is readied here.
        for (int counter = 0; counter < last3Bombs.Length; counter++)
        {
            last3Bombs[counter].readyUp();
        }

        dartAchiTimer.readyUp();

        hasBoosted = false;

        // Clearing the tracker before ResetBoostStages below keeps this reset from marking max
        // boost as lost.
        startMaxBoostTracker = false;
        lostMaxBoost = false;

        ateOnlyAtMaxBoost = true;

        isFirey = false;
        fireSize = 0;

        isGassy = false;
        gasSize = 0;
        autoBurpTimer.reset(gasShortTime);
        fireBurpTimer.reset();

        isBarfy = false;
        barfSize = 0;

        isGummy = false;

        pigHeart.Reset();

        // SetSubState first runs teardown for any leftover substate, such as leaving the shell,
        // before settling on normal.
        SetSubState((int)PLAYERSUBSTATE.SUB_STATE_NORMAL);
        ResetBoostStages();

        wallBouncerLastHitPos.set(0f);
        wallBouncerLastHitTimer = 0f;

        makeObjPosSpikeballs.set(this.pos);
        makeObjPosConveyors.set(this.pos);
        makeObjPosCrates.set(this.pos);

        damagePendingAfterJump = false;

        oldPointsLerpVal = 0f;
        pointsPastThird = false;
        pointsPastTwoThird = false;

        winCheckTimer.reset();
        winAccumulateTimer.reset();

        damageAccumulateTimer.reset();

        // On the first call from LoadContent, the head parts are not yet connected, so pigHead can
        // still be null here.
        if (pigHead != null)
        {
            pigHead.Reset();
        }

        // Starts the timer at a random point, since NextDouble is in [0, 1), so timers don't line
        // up across players.
        intermediatePerpendicularTimer.resetRand((float)(CalnoLioBase.Rand.NextDouble()));

        menuAimTarget = null;

        // Scale is set before SnapVerlet, which sizes the ring by scale.x.
        scale.set(minScale);

        newTargetTimer = 0.1f * newTargetTime;

        ClearAttackTarget();

        targetEndSizeGrow = minScaleBody;

        posVerlet[0].set(pos);
        oldPosVerlet[0].set(pos);

        posVerlet[1].set(restLenVerletRadius, 0);
        posVerlet[1].add(pos);
        oldPosVerlet[1].set(posVerlet[1]);

        // Rebuilds every verlet point evenly around pos, overwriting the two seeded above, and
        // derives the rest lengths.
        SnapVerlet();

        // The spawn position becomes the first valid safe spot.
        safeSpot.set(pos);
        needsSafeSpot = false;
        safeSpotValid = true;


        this.confettiStateFX = 42; // the steady confetti it starts with

        //used for camera look ahead
        for(int counter = 0; counter < lastPosList.Length; counter++)
        {
            // Filling the history with pos means the camera look-ahead starts with no implied
            // motion.
            lastPosList[counter].set(pos);
        }
    }

    private void SnapVerlet()
    {
        // Spreads the points evenly around a full circle. For example, with 8 points the step is
        // 45 degrees.
        float pointAngleStep = (360f / (float)posVerlet.Length) * MathHelp.DegToRad;

        // Starts at angle 0 with radius restLenVerletRadius*scale.x and rotates the offset by one
        // step per point. Setting the old position equal to the new one gives each point zero
        // verlet velocity.
        scrapVec1.set(restLenVerletRadius * scale.x, 0f);

        for (int counter = 0; counter < posVerlet.Length; counter++)
        {
            posVerlet[counter].set(scrapVec1);
            posVerlet[counter].add(pos);
            oldPosVerlet[counter].set(posVerlet[counter]);

            MathHelp.RotateVector(scrapVec1, pointAngleStep);
        }


        // Stores the distances from point 0 to points 1, 2 and 3 divided by scale.x, so the
        // constraints stay scale-independent. This needs at least 4 points. For example, with 8
        // points and radius r, the side is about 0.765r.
        restLenVerletSide = posVerlet[0].distance(posVerlet[1]) / scale.x;
        restLenVerletSideNext2 = posVerlet[0].distance(posVerlet[2]) / scale.x;
        restLenVerletSideNext3 = posVerlet[0].distance(posVerlet[3]) / scale.x;
    }

    public bool CanBreakThings()
    {
        return canBreakThings;
    }

    public bool IsBoosting()
    {
        return currentState == (int)PLAYERSTATE.STATE_BOOST;
    }

    public bool IsBoostingAttack()
    {
        return currentState == (int)PLAYERSTATE.STATE_BOOST || currentState == (int)PLAYERSTATE.STATE_ATTACKING;
    }

    public bool WasBoostingAttack()
    {
        // True for a short window after a boost ends: the previous state was boost and the current
        // state is under 300 time units old.
        return oldState == (int)PLAYERSTATE.STATE_BOOST && currentStateTime < 300;
    }

    public bool SetNewWheatCutter(WheatCutter newCutter)
    {
        // Only the first cutter is accepted. A new one is refused until RemoveWheatCutter clears
        // the slot.
        if (wheatCutter == null)
        {
            wheatCutter = newCutter;
            return true;
        }
        else
        {
            return false;
        }
    }

    //we want to not set on the same gate again and again, checkpointer usually, and ignore far off gates
    public bool SetNewZapGate(WallZapGate newGate)
    {
        // Whether the gate is adopted depends entirely on CheckNewGate. Launch resets activeGate
        // to null.
        if (CheckNewGate(newGate) == true)
        {
            //we will hit it, get the changes
            activeGate = newGate;

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// True only for a different gate when none is active, or when the new gate is nearer to the
    /// player than the active one. Re-offering the active gate always returns false.
    /// </summary>
    public bool CheckNewGate(WallZapGate checkGate)
    {
        if (activeGate != checkGate)
        {
            if (activeGate == null)
            {
                return true;
            }
            else
            {
                // Compares squared distances, which orders gates the same as true distances
                // without a square root.
                float activeDistSq = pos.distanceSquared(activeGate.pos);
                float checkDistSq = pos.distanceSquared(checkGate.pos);

                if (checkDistSq < activeDistSq)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public bool RemoveWheatCutter()
    {
        // Removing kills the cutter and drops the reference. TurnOffWheatCutter and
        // TurnOnWheatCutter only change its state and keep the reference, so it can reform later.
        if (wheatCutter == null)
        {
            return false;
        }
        else
        {
            wheatCutter.SetState(WheatCutter.STATE_DEAD);
            wheatCutter = null;
            return true;
        }
    }

    public bool TurnOffWheatCutter()
    {
        if (wheatCutter == null)
        {
            return false;
        }
        else
        {
            wheatCutter.SetState(WheatCutter.STATE_ROLL_AWAY);
            return true;
        }
    }

    public bool TurnOnWheatCutter()
    {
        if (wheatCutter == null)
        {
            return false;
        }
        else
        {
            wheatCutter.SetState(WheatCutter.STATE_REFORM);
            return true;
        }
    }

    public bool SlowInvisibleActive()
    {
        return slowInvisActive;
    }

    public void CrashedBlock(bool goodCrash, WallBreakableBlock breakBlock)
    {
        // Runs the general crash reaction first, then the per-block counters for spawning
        // spikeballs and power-ups.
        CrashedBlock(goodCrash);

        {
            if (breakBlock.canMakeSpikeys == true)
            {
                // Every crate that can make spikeys counts, even when the player's
                // cratesMakeSpikeys flag is off. On the fifth, the count restarts, and a spikeball
                // appears only if both flags are set.
                this.spikeysCratesCount += 1;
            }

            if (this.spikeysCratesCount >= 5)
            {
                this.spikeysCratesCount = 0;

                if (breakBlock.canMakeSpikeys == true && this.cratesMakeSpikeys == true)
                {
                    SpikeBall newBall = SpikeBall.LaunchObj(breakBlock.pos.x, breakBlock.pos.y, 0f, 0f, 0f, false, SpikeBall.OBJ_SPIKEBALL_NORMAL, this);
                    if (newBall != null)
                    {
                        // The jump target is 0.001 to the right of the spawn point, so the new
                        // spikeball plays a jump that lands almost where it started.
                        PigGameObj.scrapVec1.set(0.001f, 0f);
                        PigGameObj.scrapVec1.add(newBall.pos);
                        newBall.StartJumpEndPos(newBall.pos, PigGameObj.scrapVec1);
                    }
                }
            }
            else if (breakBlock.canMakePowerups == true)
            {
                powerupCratesCount += 1;

                if (powerupCratesCount >= 12)
                {
                    powerupCratesCount = 0;

                    if (breakBlock.canMakePowerups == true && this.cratesMakePowerups == true)
                    {
                        // Rolls 0–99 and maps ranges to types 1 to 5. Below 10 gives 1, and the
                        // last range ends at 70. A roll of 70 or more keeps type 0.
                        int powType = CalnoLioBase.Rand.Next(100);
                        int powNext = 0;
                        if (powType < 10)
                        {
                            powNext = 1;
                        }
                        else if (powType < STATE_JUMPING_CONTROL)
                        {
                            powNext = 2;
                        }
                        else if (powType < 30)
                        {
                            powNext = 3;
                        }
                        else if (powType < 50)
                        {
                            powNext = 4;
                        }
                        else if (powType < 70)
                        {
                            powNext = 5;
                        }



                        PowerupBase newPow = PowerupBase.LaunchObj(breakBlock.pos.x, breakBlock.pos.y, 0f, 0f, 0f, false, powNext, null);
                        if (newPow != null)
                        {
                            PigGameObj.scrapVec1.set(0.001f, 0f);
                            PigGameObj.scrapVec1.add(newPow.pos);
                            newPow.StartJumpEndPos(newPow.pos, PigGameObj.scrapVec1);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Squishes the body and head, and moves the slow-invisible decoy point to the crash position.
    /// It then builds a recoil vector and shakes the camera. What happens to speed and state
    /// depends on whether the pig was boosting or attacking.
    /// </summary>
    public void CrashedBlock(bool goodCrash)
    {
        ResetSquish();

        StartSquishInY(1.3f, 0.5f);
        StartSquishInX(-1f, 0.5f);

        pigHead.ResetSquish();

        pigHead.StartSquishInY(1.3f, 0.5f);

        if (slowInvisActive == true)
        {
            slowInvisPos.set(this.pos);
        }

        // The recoil is a tenth of the current top speed, rotated to the facing angle plus a
        // random 5 to 15 degrees. For example, a top speed of 300 gives a recoil of 30.
        float useNewVel = 0.1f * currentMaxSpeed;

        PigGameObj.scrapVec1.set(1, 0);
        PigGameObj.scrapVec1.multiply(useNewVel);

        float randAngVal = 10f;
        float angChange = randAngVal * (float)CalnoLioBase.Rand.NextDouble() + (randAngVal * 0.5f);
        MathHelp.RotateVector(PigGameObj.scrapVec1, (angle + angChange) * MathHelp.DegToRad);

        PigGameBase.camera2D.CameraShake(350f, 5f);

        if (currentState == (int)PLAYERSTATE.STATE_BOOST)
        {
            // With a stage above 0 or a positive blockCrashMod, the boost continues with the stage
            // moved by blockCrashMod-1. For example, mod 0 at stage 2 drops to stage 1 and the
            // speed is recomputed. Mod 2 raises the stage but leaves the speed unchanged here.
            if (boostStage > 0 || blockCrashMod > 0)
            {
                boostStage += blockCrashMod - 1;
                if (boostStage < 0)
                {
                    boostStage = 0;
                }

                if (blockCrashMod <= 0)
                {
                    boostSpeedFull = GetBoostStageSpeed();
                    currentMaxSpeed = boostSpeedFull;
                }

                stoppedBoostingTime = 0;
                currentStateTime = 0;
                checkForNextBoostStage = false;
                activeBoostTimer = 0;

                if (startMaxBoostTracker == true)
                {
                    lostMaxBoost = true;
                }
                
            }
            else
            {
                // At stage 0 with no crash bonus, the boost stops and the recoil is applied. It
                // drops to idle unless an extra crate hit is left while stuckBetweenWalls is 2.
                mainVel.set(0f);

                AddExternalVelocity(PigGameObj.scrapVec1);

                if (extraCrateHit > 0 && stuckBetweenWalls == 2)
                {
                    extraCrateHit--;
                }
                else
                {
                    SetState((int)PLAYERSTATE.STATE_IDLE);
                }
            }
        }
        if (currentState == (int)PLAYERSTATE.STATE_ATTACKING)
        {
            // An attack crash restarts the attack timer and nudges the pig by a fifth of aimDir.
            currentStateTime = 0;

            //only happens while eating;
            pigHead.ResetHeadTargetSize();

            if (aimDir.isZero() == false)
            {
                PigGameObj.scrapVec1.set(aimDir);
                PigGameObj.scrapVec1.multiply(0.2f);
                AddExternalVelocity(PigGameObj.scrapVec1);
            }
        }

        if (goodCrash == true)
        {
            // Only good crashes count as block breaks.
            registerBlockBreak();
        }
    }

    public override void Spawn()
    {
        // The base spawn runs first. Power-ups are cleared and the head is moved to pos before
        // Launch rebuilds the body there.
        base.Spawn();

        //for power ups
        powerupActiveType = -1;
        activePowerupObj = null;
        pigArrow.DeactivateArrow();

        if (pigHead != null)
        {
            pigHead.Pos(pos);
        }
        Launch();
    }

    public void ActiveInLevel(bool value)
    {
        // Collision and the head's suck effect follow the active flag together.
        activeInLevel = value;
        CollOn(value);

        pigHead.TurnOnSuckFX(value);
        pigHead.Pos(pos);
    }

    public void ActivateTrailNode(int nodeIndex)
    {
        if (lastTouchObj != null)
        {
            lastTouchObj.PlayerActivateNode(nodeIndex);
        }
    }

    public void TalkCancelBoost()
    {
        // Only a boost is cancelled, and it drops to idle. Other states are left alone.
        if (currentState == (int)PLAYERSTATE.STATE_BOOST)
        {
            SetState((int)PLAYERSTATE.STATE_IDLE);
        }
    }

    public void SpecialBoostCancel()
    {
        if (currentState == (int)PLAYERSTATE.STATE_BOOST)
        {
            SetState((int)PLAYERSTATE.STATE_IDLE);
        }
    }

    public void SetMenuAimTarget(PigGameObj newAimTarget)
    {
        menuAimTarget = newAimTarget;
    }

    public void PlayerTalkFinished()
    {
        //player being pushed into the crashed pig dialog by boost
        boostBlockTimer = 1000;
        barfBlockTimer = 500;

        SetState((int)PLAYERSTATE.STATE_IDLE);

        if (lastTouchObj != null)
        {
            lastTouchObj.PlayerTalkFinished();
        }

        menuAimTarget = null;
    }

    public void TransferPosSet(Vec2 newPos)
    {
        // The Pos override also resets oldPos and the boost trail, so the move reads as a teleport
        // rather than motion.
        Pos(newPos);
        stuckRevertTimer.reset();

        this.targetEndSizeGrow = minScaleBody;
    }

    public void WorldWarpFinish(MapTouchWorldNode worldNode)
    {
        // Only nodes with a guard start the warp-in. The exit velocity points along x toward the
        // side the guard is on, at fly speed.
        if (worldNode.myGuard != null)
        {
            if (worldNode.myGuard.pos.x < worldNode.pos.x)
            {
                teleportExitVel.set(-getGeneralFlyspeed(), 0);
            }
            else
            {
                teleportExitVel.set(getGeneralFlyspeed(), 0);
            }

            mainVel.set(teleportExitVel);

            teleportEndPos.set(worldNode.pos);

            SetState((int)PLAYERSTATE.STATE_WARP_IN);
        }
    }

    public bool IsWarpingOut()
    {
        return currentState == STATE_WARP_OUT;
    }

    public bool IsWarpingIn()
    {
        return currentState == STATE_WARP_IN;
    }

    public void InterLevelWarpStart()
    {
        SetState(STATE_WARP_OUT);
    }

    public void InterLevelWarpFinish(MapTouchWorldNode worldNode)
    {
        // The exit velocity starts as (-flySpeed, 0) and is rotated by the node's angle in
        // degrees.
        teleportExitVel.set(-getGeneralFlyspeed(), 0f);

        MathHelp.RotateVector(teleportExitVel, MathHelp.DegToRad * worldNode.angle);

        mainVel.set(teleportExitVel);
        teleportEndPos.set(worldNode.pos);

        //otherwise we play too long
        if (currentState != (int)PLAYERSTATE.STATE_MOVIESCENE)
        {
            SetState(STATE_WARP_IN);
        }
    }

    public override void Pos(float newX, float newY)
    {
        // Setting oldPos equal to pos, and every boost trail entry to this point and the current
        // angle, removes any implied motion or trail across the jump.
        pos.set(newX, newY);
        oldPos.set(pos);

        for(int counter = 0; counter < boostPosList.Length; counter++)
        {
            boostPosList[counter].set(newX, newY);
            boostAngleList[counter] = angle;
        }
    }

    public override void Pos(Vec2 newPos)
    {
        pos.set(newPos);
        oldPos.set(pos);
        for (int counter = 0; counter < boostPosList.Length; counter++)
        {
            boostPosList[counter].set(newPos);
            boostAngleList[counter] = angle;
        }
    }

    public override Vec2 getTargetingPos()
    {
        // While slow invisibility is active, anything targeting the player aims at slowInvisPos,
        // which CrashedBlock updates, instead of the real position.
        if(slowInvisActive == true)
        {
            return slowInvisPos;
        }
        else
        {
            return pos;
        }
    }

    public float getScareDistAdd()
    {
        return scareDistAdd;
    }

    public float getScareDistAddSquared()
    {
        // The squared forms let callers compare against squared distances without square roots.
        return scareDistAdd * scareDistAdd;
    }

    public float getLaughDistAdd()
    {
        return laughDistAdd;
    }

    public float getLaughDistAddSquared()
    {
        return laughDistAdd * laughDistAdd;
    }

    public float getGeneralFlyspeed()
    {
        // Both this and getBoostSpeedFullStart scale the base value by disguiseSpeedMod.
        return flySpeed * disguiseSpeedMod;
    }

    public float getBoostSpeedFullStart()
    {
        return boostSpeedFullStart * disguiseSpeedMod;
    }

    public static void LoadTextures()
    {
    }

    public override void LoadContent()
    {
        // Builds the animation set and connects the body parts. Shared resources (cardinal
        // vectors, trail and aim ball statics, sprite sheet) are created only while spriteSheet is
        // still null. Launch and the initial state run before any part is connected, which is why
        // Launch checks pigHead for null.
        targetObj = null;

        for (int counter = 0; counter < pathTargetPos.Length; counter++)
        {
            pathTargetPos[counter] = new Vec2(0);
        }

        if (electricityEffect == null)
        {
            electricityEffect = new Electricity();
            electricityEffect.LoadContent();
        }

        if (spriteSheet == null)
        {
            for (int counter = 0; counter < cardinalVecs.Length; counter++)
            {
                cardinalVecs[counter] = new Vec2();
            }
            // The four unit vectors are right, left, +y and -y, in that order.
            cardinalVecs[0].set(1, 0);
            cardinalVecs[1].set(-1, 0);
            cardinalVecs[2].set(0, 1);
            cardinalVecs[3].set(0, -1);

            //for boost rainbow trail
            BoostTrail.StaticLoad();
            AimBall.StaticLoad();

            spriteSheet = new SpriteSheet("data/playerbody.png");
        }
        for (int counter = 0; counter < hitBlockPossiblePos.Length; counter++)
        {
            hitBlockPossiblePos[counter] = new Vec2();
        }

        // Grid animations use 4 as both the end row and end column of the sheet. Flesh tail-rotate
        // is the only non-looping one, with the 4 fill frames that PlayIdleAnim chooses from.
        int endRow = 4;
        InitAnim((int)PLAYERANIM_FLESH.ANIM_TAIL_ROTATE, false, endRow, endRow, new Point(0, 0), 4);

        InitAnim((int)PLAYERANIM_FLESH.ANIM_WING_ROTATE, true, endRow, endRow, new Point(0, 1), 1);
        InitAnim((int)PLAYERANIM_FLESH.ANIM_BARF, true, endRow, endRow, new Point(1, 1), 1);
        InitAnim((int)PLAYERANIM_FLESH.ANIM_BODY_UNDER, true, endRow, endRow, new Point(2, 1), 1);
        InitAnim((int)PLAYERANIM_FLESH.ANIM_DAMAGE_CIRCLE, true, endRow, endRow, new Point(3, 1), 1);


        InitAnim((int)PLAYERANIM_ROBOT.ANIM_TAIL_IDLE, true, endRow, endRow, new Point(0, 2), 1);
        InitAnim((int)PLAYERANIM_ROBOT.ANIM_TAIL_ROTATE, true, endRow, endRow, new Point(1, 2), 1);
        InitAnim((int)PLAYERANIM_ROBOT.ANIM_WING_ROTATE, true, endRow, endRow, new Point(2, 2), 1);


        // These slots are built directly with pixel frame sizes and a pixel start position,
        // instead of the grid cells InitAnim uses.
        int animIndex = 9;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, 32, 32, 0, new Point(192, 256), 3, animTimePerFrame);

        animIndex = 12;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, 16, 48, 0, new Point(432, 448), 5, animTimePerFrame);

        animIndex = 13;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, 32, 32, 0, new Point(128, 448), 9, animTimePerFrame);

        animIndex = 14;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, 32, 32, 0, new Point(96, 448), 1, animTimePerFrame);


        // External handles let these overlays play independently of the body's current animation.
        // Slots 11 and 15 are the enum slots set up by InitAnim above.
        pullStringAnim = PlayAnimExternal(9, 1f);
        bodyUnderAnim = PlayAnimExternal(11, 1f);
        jelloBoostFrontAnim = PlayAnimExternal(12, 1f);
        barfCircleBackAnim = PlayAnimExternal(13, 1f);
        damageCircleAnim = PlayAnimExternal(15, 1f);

        animIndex = 10;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, 64, 64, 0, new Point(352, 256), 1, animTimePerFrame);

        sideWallAnim = PlayAnimExternal(10, 1f);


        Launch();
        SetState(STATE_INIT);
        pos.x = 500;
        pos.y = 800;
        origin.set(0.5f);

        pigHeadFlesh.LoadContent();
        pigHeadRobot.LoadContent();

        // The flesh and robot heads and tails attach at different x offsets. Eyes and wings are
        // also attached twice, once per version.
        pigHeadFlesh.PlayerConnect(this, 10, 0, false, false);
        pigHeadRobot.PlayerConnect(this, 14, 0, false, false);
        // Flesh parts are the default. SetRobotVersion and SetFleshVersion swap these references.
        pigHead = pigHeadFlesh;


        pigEyesFlesh.LoadContent();
        pigEyesRobot.LoadContent();

        pigEyesFlesh.PlayerConnect(this, 0, 0, false, false);
        pigEyesRobot.PlayerConnect(this, -2, 0, false, false);
        pigEyes = pigEyesFlesh;

        pigWingLeftFlesh.LoadContent();
        pigWingLeftRobot.LoadContent();

        pigWingLeftFlesh.PlayerConnect(this, 0, -11, false, false);
        pigWingLeftRobot.PlayerConnect(this, 0, -11, false, false);
        pigWingLeft = pigWingLeftFlesh;

        pigWingRightFlesh.LoadContent();
        pigWingRightRobot.LoadContent();

        // Of all the parts, only the right wing passes true as the last argument.
        pigWingRightFlesh.PlayerConnect(this, 0, -11, false, true);
        pigWingRightRobot.PlayerConnect(this, 0, -11, false, true);
        pigWingRight = pigWingRightFlesh;

        pigTailFlesh.LoadContent();
        pigTailRobot.LoadContent();

        pigTailFlesh.PlayerConnect(this, -18, 0, false, false);
        pigTailRobot.PlayerConnect(this, -13, 0, false, false);
        pigTail = pigTailFlesh;

        pigSymbol.LoadContent();
        pigSymbol.PlayerConnect(this, 0, 0, false, false);

        pigArrow.LoadContent();
        pigArrow.PlayerConnect(this, 0, 0, false, false);

        pigShield.LoadContent();
        pigShield.PlayerConnect(this, 0, 0, false, false);

        pigMagnet.LoadContent();
        pigMagnet.PlayerConnect(this, 0, 0, false, false);

        pigAntenna.LoadContent();
        pigAntenna.PlayerConnect(this, 0, 0, false, false);

        pigWand.LoadContent();
        pigWand.PlayerConnect(this, 0, 0, false, false);

        pigBanana.LoadContent();
        pigBanana.PlayerConnect(this, 0, 0, false, false);

        pigPeppermint.LoadContent();
        pigPeppermint.PlayerConnect(this, 0, 0, false, false);

        pigHeart.LoadContent();
    }

    private void SetRobotVersion()
    {
        // Switching to robot swaps the five part references, turns on CPUs in the current level
        // and recolors. It also drops the disguise, so GetBoostStageSpeed then uses its
        // no-disguise formula.
        robotVersion = true;
        RobotVersions = true;

        MidGame.CurrentLevel().singlePlayerCPUsActive = true;

        pigTail = pigTailRobot;
        pigWingRight = pigWingRightRobot;
        pigWingLeft = pigWingLeftRobot;
        pigHead = pigHeadRobot;
        pigEyes = pigEyesRobot;

        PlayIdleAnim();

        SetColor(bugColor);

        pigDisguise = null;
    }

    private void SetFleshVersion()
    {
        // Restores the flesh parts and the colour for pigType, then reapplies the stored
        // disguiseType.
        robotVersion = false;

        pigTail = pigTailFlesh;
        pigWingRight = pigWingRightFlesh;
        pigWingLeft = pigWingLeftFlesh;
        pigHead = pigHeadFlesh;
        pigEyes = pigEyesFlesh;

        PlayIdleAnim();

        SetColor(pigColors[pigType]);

        SetDisguiseType(this.disguiseType, -1);
    }

    //inits the given anim for the base playerbody sprite
    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        // Builds a grid-based animation from cell size and start cell. It stores the animation's
        // sharedData back into spriteAnimShared, so later constructions for the same index receive
        // it.
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
        newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd,
        startFrame, frames, animTimePerFrame);

        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    public bool GetActivePlayer()
    {
        return activePlayer;
    }

    public void SetActivePlayer(bool value)
    {
        activePlayer = value;
    }

    public int GetPlayerInputValue()
    {
        // This index also selects the player's entry in MidGame.controlTypePlayer when a boost
        // starts.
        return padInputValue;
    }

    public void SetPlayerInputValue(int newPlayerInputValue)
    {
        padInputValue = newPlayerInputValue;
    }

}
