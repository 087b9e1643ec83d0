/*
 * Runs one frame of a player-controlled (or CPU-controlled) pig. It reads the pad first and sets
 * the frame's input flags: boost, zoom, mouth-closed brakes and barf, each acted on at the edge of
 * a press. Shared timers come next. A chain of branches on currentState then handles boosting,
 * barfing, being stuck between walls and the teleport, clam and warp sequences, followed by a
 * switch on subState for floating pickups, oil sliding and jumps. Only after both has run does it
 * move pos by the sum of several velocity components and decelerate each one. Last come the
 * collision box, boost trail decals, the camera and the base update.
 */
using UnityEngine;

public partial class Player : AnimSpriteObj
{
    public override void Update(FrameTime frameTime)
    {
        // The step is scaled by lm. CPU-controlled players replace it just below with GetStep, so
        // a human runs on the player step while a bot runs on the ordinary one.
        float dt = frameTime.GetStepPlayer() * lm;
        // Counts frames spent in the current state; the STATE_JUST_BARFED branch further down
        // leaves that state once this count passes 1.
        currentStateFrame++;

        if (cpuControlled)
        {
            dt = frameTime.GetStep() * lm;
        }

		// Looked up by padInputValue every frame; when it comes back null, the whole human input
		// block below is skipped for this frame.
		Rewired.Player rePlayer = Rewired.ReInput.players.GetPlayer(padInputValue);
        UpdateVibration(dt);
		// Runs before anything else in the frame, so leftStickDir is fresh for the acceleration,
		// aim easing and back-push code that reads it later.
		LeftStickMove(rePlayer);

        // Only STATE_NORMAL picks accMag: slowAccMag while the mouth is held closed, idleAccMag
        // otherwise. Every other state keeps whatever accMag was last set. The closed-mouth camera
        // zoom applies only in non-bot levels outside single-player co-op.
        if (currentState == STATE_NORMAL)
        {
            if (WantsMouthClosed())
            {
                accMag = slowAccMag;
                if (MidGame.NonBotsLevel() && !MidGame.singlePlayerCoopActive)
                {
                    PigGameBase.camera2D.ZoomTargetThisFrame(zoomTargetMouthClosed);
                }
            }
            else
            {
                accMag = idleAccMag;
            }
        }
        else if (currentState == STATE_BARF_STUCK)
        {
            // In the stuck-barf state, holding the mouth closed only applies the camera zoom;
            // accMag is left alone.
            if (WantsMouthClosed())
            {
                if (MidGame.NonBotsLevel() && !MidGame.singlePlayerCoopActive)
                {
                    PigGameBase.camera2D.ZoomTargetThisFrame(zoomTargetMouthClosed);
                }
            }
        }

        // Both wants are read once here, so the button edges, the boost-state stage logic and
        // wantsBoostOld at the end of the frame all see the same values.
        bool wantsBoostActual = WantsBoost();

        bool wantingZoom = WantsZoom();

        if (!cpuControlled && rePlayer != null)
        {
            // This timer advances on GetStepNoMod instead of dt, so it does not follow the lm
            // scaling applied to dt.
            doubleTapSpitTimer.update(frameTime.GetStepNoMod());

            RightStickTests(rePlayer);

            CheckDebugJump(rePlayer);

            CheckDebugZoom(rePlayer);

            // Both flags are refreshed only inside this human block. For CPU players they keep
            // their last values.
            buttonHoldingMouthClosed = MidGame.staticMidGame.ActionMouthClosedPressed(padInputValue);
            barfButtonPressed = MidGame.staticMidGame.ActionBarfPressed(padInputValue);

            // Boost starts only on the first frame of a press. boostButtonReleased must first have
            // been set by a frame without boost input. For example, holding boost for ten frames
            // calls StartBoost once, on the first. The whole check is skipped while
            // boostButtonDownMenus, barf or mouth-closed is held, so those frames neither start a
            // boost nor re-arm it.
            if (!(boostButtonDownMenus || barfButtonPressed || buttonHoldingMouthClosed))
            {
                if (wantsBoostActual)
                {
                    // Any frame in which boost is wanted hands control back from the CPU to the
                    // human.
                    SetCPUControlled(false);
                    if (boostButtonReleased == true)
                    {
                        boostButtonReleased = false;
                        StartBoost();
                    }
                }
                else
                {
                    boostButtonReleased = true;
                }
            }

            // zoomButtonReleased acts as a latch here: it is set true the first frame the zoom
            // input is seen and cleared only when the input goes away, so ChangeZoomPlayer runs at
            // most once per press. The latch is set even in the excluded teleport, clam and warp
            // states, so a press made during those states is used up without zooming.
            if (wantingZoom)
            {
                if (!NonControlState() && MidGame.staticMidGame.LevelGameplayRunning() && !zoomButtonReleased)
                {
                    zoomButtonReleased = true;

                    if (currentState != STATE_TELEPORT_INTO_LEVEL)
                    if (currentState != STATE_TELEPORT_OUTOF_LEVEL)
                    if (currentState != STATE_CLAM_FINISH)
                    if (currentState != STATE_INSIDE_CLAM)
                    if (currentState != STATE_WARP_IN)
                    if (currentState != STATE_WARP_OUT)
                    {
                        MidGame.staticMidGame.ChangeZoomPlayer();
                    }
                }
            }
            else
            {
                if (zoomButtonReleased)
                {
                    zoomButtonReleased = false;
                }
            }

            // Holding the mouth closed does several things. It interacts with talkable things when
            // the state allows control. It cancels an active boost with the brakes sound and
            // smoke. Clearing activeBoostTimer and checkForNextBoostStage means the cancelled
            // boost cannot open a stage-chaining window.
            if (buttonHoldingMouthClosed)
            {
                if (!NonControlStateWithJumping())
                {
                    DoTalkInteract();
                }

                if (currentState == STATE_BOOST)
                {
                    activeBoostTimer = 0;
                    checkForNextBoostStage = false;
                    SetState(STATE_NORMAL);

                    PigGameObj.PlaySound(Game.SND_BRAKES);
                    SpawnBrakesSmoke();
                }
                // With timeSlowBrakes, both the map and gameplay frame times are slowed while the
                // button is held. Every frame it is not held, they are set back to 1. The boost
                // branch further down writes speedMod again later in the same frame, so during a
                // boost its value is the one that stands.
                if (timeSlowBrakes && !MidGame.staticMidGame.GameplayPaused())
                {
                    MidGame.staticMidGame.mapFrameTime.speedMod = timeSlowModOnBrakes;
                    MidGame.staticMidGame.frameTime.speedMod = timeSlowModOnBrakes;
                }
            }
            else
            {
                if (timeSlowBrakes && !MidGame.staticMidGame.GameplayPaused())
                {
                    MidGame.staticMidGame.mapFrameTime.speedMod = 1f;
                    MidGame.staticMidGame.frameTime.speedMod = 1f;
                }
            }

            // Stuck prompts and barf presses are handled only when no menu is open.
            if (MidGame.staticMidGame.getCurrentMenu() == null)
            {
                // Stuck time counts when wedged by more than one wall, or by one wall right after
                // a frame with more than one. Examples: 2 counts; 1 after 2 counts; 1 after 1 does
                // not.
                if ((stuckBetweenWalls > 1) || (stuckBetweenWalls == 1 && stuckBetweenWallsOld > 1))
                {
                    LevelObj levelObjTemp = MidGame.CurrentLevel();
                    if (levelObjTemp.buttonPrompt != null)
                    {
                        levelObjTemp.buttonPrompt.IncreaseStuckTime(dt, hittingBreakable || hittingBreakableRecent);
                    }
                }

                // A barf needs three things: the rising edge of the barf button
                // (oldBarfButtonPressed is stored after this block), no boost held over from a
                // menu, and barfBlockTimer run down to zero or below. That timer only counts down
                // in STATE_NORMAL.
                if (barfButtonPressed && !oldBarfButtonPressed && !boostButtonDownMenus)
                if (barfBlockTimer <= 0f)
                {
                    bool spittingForward = false;

                    // While stuck or winding up a barf, a forward spit is tried first. If it
                    // happens, the ordinary spit below is skipped for this press.
                    if (currentState == STATE_BARF_STUCK || currentState == STATE_BARF)
                    {
                        CheckSpitForward();
                        if (canBarfForward && DoSpitWhenStuck())
                        {
                            spittingForward = true;
                        }
                    }

                    // Otherwise a captured ball is spat if there is one. If not, an intentional
                    // spit is attempted, and when SpitBallIntentional returns false the special
                    // boost is cancelled and the gagging face plays instead.
                    if (!spittingForward)
                    if (!NonControlState() && subState != STATE_JUMPING_CONTROL)
                    {
                        if (!MidGame.staticMidGame.winScreen.MenuActive() && !MidGame.staticMidGame.winScreenMPWrap.MenuActive())
                        {
                            if (ballCapturedObj != null)
                            {
                                DoSpitCapturedBall();
                            }
                            else if (!SpitBallIntentional())
                            {
                                SpecialBoostCancel();
                                pigHead.PlayGaggingFace();
                            }
                        }
                    }
                }
            }

            // Once the boost input goes away, a boost that was held from a menu stops blocking the
            // boost and barf checks above.
            if (!wantsBoostActual)
            {
                boostButtonDownMenus = false;
            }
        }

        // Stored outside the human block, so for CPU players the edge detector keeps comparing
        // against the last human-read value.
        oldBarfButtonPressed = barfButtonPressed;

        UpdateTailFlash(dt);

        UpdateInvincibility(dt);

        updateElectricity(frameTime);

        stuckSoundTimer.update(dt);

        UpdateSquish(frameTime);

        // The CPU logic runs only while level gameplay is running. A human player instead checks
        // for a switch to CPU and drives its animations.
        if (cpuControlled)
        {
            if (MidGame.staticMidGame.LevelGameplayRunning())
            {
                UpdateCPU(dt);
            }
        }
        else
        {
            UpdateSwitchToCPUCheck(dt);

            UpdateHumanControlledAnims(dt);
        }

        UpdateScoreAndSize(dt);

        UpdateMouth();

        UpdateBubbles(dt);

        mudFxTimer.update(dt);

        // The pre-step times are kept so that threshold crossings within this frame can be
        // detected: the 200 growl in tail-hurt and the 100 pickup launches in the subState switch.
        float currentStateTimeOld = currentStateTime;
        float subStateTimeOld = subStateTime;
        currentStateTime += dt;
        subStateTime += dt;

        if (lastBumpTimer > 0f)
        {
            lastBumpTimer -= dt;
        }

        for (int i = 0; i < last3Bombs.Length; i++)
        {
            last3Bombs[i].update(dt);
        }

        dartAchiTimer.update(dt);

        // Fiery pigs burp fire whenever fireBurpTimer is ready and restart it. Otherwise
        // autoBurpTimer gives a barf burp, or a gas burp if BarfBurp returns false, but only when
        // barfy or gassy. A pig that is neither just restarts the timer with gasShortTime and
        // checks again after that delay.
        if (isFirey)
        {
            fireBurpTimer.update(dt);
            if (fireBurpTimer.isReady())
            {
                FireBurp();
                fireBurpTimer.reset();
            }
        }
        else
        {
            autoBurpTimer.update(dt);
            if (autoBurpTimer.isReady())
            {
                if (isBarfy || isGassy)
                {
                    if (!BarfBurp())
                    {
                        GasBurp();
                    }
                }
                else
                {
                    autoBurpTimer.reset(gasShortTime);
                }
            }
        }

        bool lockMouseInTowardsFoward = MidGame.IsDesktopPC() &&
                                        MidGame.staticMidGame.relativeKeyControls &&
                                        MidGame.controlTypePlayer[padInputValue] == MidGame.CONTROL_TYPE_KEYBOARD;

        // While stuck-barfing, the desired aim is held within 20 degrees of angleStuck. Example:
        // angleStuck 10, aim 340 gives a delta of -30, so aim becomes 340-360=-20, then is clamped
        // to tempAngle -10. Example: angleStuck 350, aim 30 gives +40, so aim becomes 390, is
        // clamped to 370, and wraps to 10.
        if (currentState == STATE_BARF_STUCK || currentState == STATE_BARF_STUCK_BREAK)
        {
            float angleDelta = Mathf.DeltaAngle(angleStuck, aimAngleDesired);
            float maxBarfAngle = 20f;
            if (angleDelta < (-maxBarfAngle))
            {
                float tempAngle = angleStuck - maxBarfAngle;
                if (aimAngleDesired > angleStuck)
                {
                    aimAngleDesired -= 360f;
                }
				if (aimAngleDesired < tempAngle)
				{
					aimAngleDesired = tempAngle;
				}
				if (aimAngleDesired > angleStuck)
				{
					aimAngleDesired += 360f;
				}

				// After a clamp, angleDelta is forced to 19 so the easing below still runs this
				// frame.
				angleDelta = maxBarfAngle - 1f;
            }
            else if (angleDelta > maxBarfAngle)
            {
                float tempAngle = angleStuck + maxBarfAngle;
                if (aimAngleDesired < angleStuck)
                {
                    aimAngleDesired += 360f;
                }
                if (aimAngleDesired > tempAngle)
                {
                    aimAngleDesired = tempAngle;
                }
                if (aimAngleDesired > 360f)
                {
                    aimAngleDesired -= 360f;
                }

                angleDelta = maxBarfAngle - 1f;
            }

            if (angleDelta < maxBarfAngle)
            {
                // The angle eases 1% of the way toward the aim each frame, a fixed factor that is
                // not scaled by dt.
                angle = Mathf.LerpAngle(angle, aimAngleDesired, 0.01f);
            }
        }
        else
        {
            // Outside the stuck states, angle snaps to the desired aim. aimDir eases 10% per frame
            // toward the stick, e.g. x goes 0, 0.1, 0.19 toward 1.
            angle = aimAngleDesired;

            float aimLerp = 0.1f;
            aimDir.x = MathHelp.Lerp(aimDir.x, leftStickDir.x, aimLerp);
            aimDir.y = MathHelp.Lerp(aimDir.y, leftStickDir.y, aimLerp);
        }

        // Acceleration is added only below currentMaxSpeed. Oily sliding ignores that cap. Oil
        // steers with oilAccMag along the stick, boost pushes along the facing angle, and every
        // other state pushes along the stick with accMag.
        currSpeed = mainVel.length();
        if (currSpeed < currentMaxSpeed || subState == STATE_OILY_SLIDE)
        {
            if (subState == STATE_OILY_SLIDE)
            {
                // OilySlidingControl
                acc.set(dt * oilAccMag * leftStickDir.x, dt * oilAccMag * leftStickDir.y);

            }
            else if (currentState == STATE_BOOST)
            {
                MathHelp.AngToVector(MathHelp.toRadians(angle), PigGameObj.scrapVec1);
                acc.set(dt * accMag * PigGameObj.scrapVec1.x, dt * accMag * PigGameObj.scrapVec1.y);
            }
            else
            {
                acc.set(dt * accMag * leftStickDir.x, dt * accMag * leftStickDir.y);
            }

            // acc is still computed during controlled or zap jumps, teleporting out and clam
            // finish, but it is not added to mainVel then.
            if (subState != STATE_JUMPING_CONTROL)
            if (subState != STATE_JUMPING_ZAP)
            {
                if (currentState != STATE_TELEPORT_OUTOF_LEVEL && currentState != STATE_CLAM_FINISH)
                {
                    mainVel.add(acc);
                }
            }

            // A disguise that cannot stop overrides the velocity outside boost: it is rebuilt from
            // the facing angle and set to exactly currentMaxSpeed.
            if (pigDisguise != null && pigDisguise.CantStopMoving() && currentState != STATE_BOOST)
            {
                MathHelp.AngToVector(MathHelp.toRadians(angle), mainVel);
                mainVel.normalize();
                mainVel.multiply(currentMaxSpeed);
            }
        }

        // Speed is recomputed after the acceleration, and the state branches below read it.
        currSpeed = mainVel.length();

        // Slow invisibility
        if (slowInvis && WantsMouthClosed())
        {
            if (!slowInvisActive)
            {
                slowInvisActive = true;
                slowInvisPos.set(pos);
            }
        }
        else
        {
            slowInvisActive = false;
            slowInvisPos.set(pos);
        }

        StationaryUpdate(dt);

        UpdateSickState(dt);

        // Only one branch of this chain runs per frame. A SetState inside a branch is therefore
        // not acted on by the chain until the next frame.
        if (currentState == STATE_JUST_BARFED)
        {
            if (currentStateFrame > 1)
            {
                SetState(STATE_NORMAL);
            }
        }
        else if (currentState == STATE_RAINBOW_LANDING)
        {
            ClearSpeed();
        }
        else if (currentState == STATE_INSIDE_CLAM)
        {
            // The clam sequence holds the pig still with a zoom until currentStateTime passes
            // 1000. It then goes to clam finish, which returns to normal after 500.
            PigGameBase.camera2D.ZoomTargetThisFrame(insideClamZoomStart);
            ClearSpeed();
            if (currentStateTime > 1000f)
            {
                SetState(STATE_CLAM_FINISH);
            }
        }
        else if (currentState == STATE_CLAM_FINISH)
        {
            if (currentStateTime > 500f)
            {
                SetState(STATE_NORMAL);
            }
        }
        else if (currentState == STATE_TELEPORT_INTO_LEVEL)
        {
            if (currentStateTime > teleportTime)
            {
                SetState(STATE_NORMAL);
            }
        }
        else if (currentState == STATE_TELEPORT_OUTOF_LEVEL)
        {
            // While the station transition screen is the current menu and not yet fading in, the
            // exit clock is held at 0 and the long exit time is chosen. Once it fades, the dust
            // blast spawns once (teleporterExitDustBlast latches it), dust puffs follow on
            // teleportEffectsTimer, and the state returns to normal after teleportExitTime.
            if (MidGame.staticMidGame.getCurrentMenu() != null &&
                MidGame.staticMidGame.getCurrentMenu() == MidGame.staticMidGame.stationTransitionScreen &&
                !MidGame.staticMidGame.stationTransitionScreen.DoingLevelFadeIn())
            {
                currentStateTime = 0f;
                teleportExitTime = teleportExitTimeLong;
            }
            else
            {
                if (!teleporterExitDustBlast)
                {
                    teleporterExitDustBlast = true;
                    SpawnTeleporterDustBlast();
                }

                teleportEffectsTimer.update(dt);
                if (teleportEffectsTimer.isReady())
                {
                    teleportEffectsTimer.reset();
                    SpawnJumpHitDust();
                }

                if (currentStateTime > teleportExitTime)
                {
                    SetState(STATE_NORMAL);
                }
            }
        }
        else if (currentState == STATE_DEIFYING)
        {
            // Deifying zeroes both the main and total velocity every frame.
            mainVel.set(0f);
            totalVel.set(0f);
        }
        else if(currentState == STATE_WARP_IN)
        {
            teleportEffectsTimer.update(dt);
            if (teleportEffectsTimer.isReady())
            {
                teleportEffectsTimer.reset();
                SpawnJumpHitDust();
            }

            if (currentStateTime > warpInTime)
            {
                SetState(STATE_NORMAL);
            }
        }
        else if (currentState == STATE_MUD_STUCK)
        {
            IdleUpdate(dt);

            if (currentStateTime > mudStuckTime)
            {
                SetState(STATE_NORMAL);
            }
        }
        else if (currentState == STATE_TAIL_HURT)
        {
            // When not jumping, the pig ends each frame moving at barfSpeedMAX along aimDir,
            // whatever its speed was before.
            if (!isJumping())
            {
                if (currSpeed > currentMaxSpeed)
                {
                    currSpeed = currentMaxSpeed;
                    mainVel.normalize();
                    mainVel.multiply(currSpeed);
                }

                currSpeed = barfSpeedMAX;
                mainVel.set(aimDir);
                mainVel.normalize();
                mainVel.multiply(currSpeed);
            }

            float growlTimeAhead = 200f;
            // The growl fires on the one frame the state time crosses 200, e.g. from 190 to 206.
            // Later frames already start above 200, so it does not repeat.
            if (currentStateTimeOld < growlTimeAhead && (currentStateTime >= growlTimeAhead) && playTailHurtGrowlSound)
            {
                PigGameObj.PlaySoundRand(Game.SND_GROWL_TAIL_HURT, 3);
            }

            // In single-player with balls held, the camera shakes each time readyBarfShakeTimer is
            // ready, for the timer's delay plus 50, and the barf zoom is targeted.
            if (!MidGame.MultiplayerActive() && ballCount > 0)
			{
				readyBarfShakeTimer.update(dt);
				if (readyBarfShakeTimer.isReady())
				{
					readyBarfShakeTimer.reset();
                    PigGameBase.camera2D.CameraShake(readyBarfShakeTimer.Delay() + 50f, 1.0f);
				}

                if (MidGame.NonBotsLevel() && !MidGame.singlePlayerCoopActive)
                {
                    PigGameBase.camera2D.ZoomTargetThisFrame(zoomTargetBarf);
                }
			}

            // Tail-hurt ends only when the tail has stopped hurting, tailHurtTime has passed and
            // the pig is on the ground. Ghosting returns to normal. Balls to barf give wait frames
            // once per triggerWait latch: 7, or 8 when holding more than 5 balls. The pre-flash,
            // the spit and STATE_BARFING follow.
            if (pigTail.NotHurting() &&
                currentStateTime > tailHurtTime
                && !isJumping())
            {
                pigHead.EndAngryBarf();

                if (IsGhosting())
                {
                    SetState(STATE_NORMAL);
                }
                else if (BallsToBarf())
                {
                    // set the wait frames
                    if (MidGame.staticMidGame.LevelGameplayRunning())
                    {
                        if (!triggerWait)
                        {
                            triggerWait = true;
                            int waitFrames = 7;
                            if (ballCount > 5)
                            {
                                waitFrames = 8;
                            }

                            MidGame.staticMidGame.SetWaitFrames(waitFrames);

                            DoBarfPreFlash();
                        }
                    }

                    TailHurtSpit();
                    SetState(STATE_BARFING);
                }
                else
                {
                    SetState(STATE_NORMAL);
                }
            }
        }
		else if (currentState == STATE_BOOST)
        {
            // The previous timer value lets the stage logic below act only on the frame
            // activeBoostTimer crosses boostForceTime.
            float activeBoostTimerOld = activeBoostTimer;

            activeBoostTimer += dt;

            if (hitOtherPigBoost)
            {
                SetState(STATE_NORMAL);
            }
            else
            {
                // Crate and spike-wall spawning share makeObjTimerCrates and makeObjPosCrates.
                // Each object is placed at the position saved at the previous spawn, then the
                // current position is saved, so objects land along the path already travelled.
                if (makesCratesOnBoost)
                {
                    makeObjTimerCrates.update(dt);
                    if (makeObjTimerCrates.isReady())
                    {
                        makeObjTimerCrates.reset();
                        // The third argument is 9, 10 or 11, since Rand.Next(3) yields 0 to 2.
                        WallSpaceBreakBlock obj = WallSpaceBreakBlock.LaunchObjOther(makeObjPosCrates, 0f, 9 + CalnoLioBase.Rand.Next(3));
                        if (obj != null)
                        {
                            obj.GridSnapUpdate();
                            obj.CanMakeThings(false, false);
                        }

                        makeObjPosCrates.set(pos);
                    }
                }

                if (makesSpikeWallsOnBoost)
                {
                    makeObjTimerCrates.update(dt);
                    if (makeObjTimerCrates.isReady())
                    {
                        makeObjTimerCrates.reset();
                        WallSpaceSpikes obj = WallSpaceSpikes.LaunchObjOther(makeObjPosCrates, 0f, 10);
                        if (obj != null)
                        {
                            obj.GridSnapUpdate();
                        }

                        makeObjPosCrates.set(pos);
                    }
                }

                if (makesConveyorsBoost)
                {
                    makeObjTimerConveyors.update(dt);
                    if (makeObjTimerConveyors.isReady())
                    {
                        makeObjTimerConveyors.reset();
                        // Conveyors take the current facing angle and are made temporary, so a
                        // boost leaves a trail of conveyors pointing the way the pig flew.
                        WallConveyor obj = WallConveyor.LaunchObj(makeObjPosConveyors, angle);
                        if (obj != null)
                        {
                            obj.MakeTemporary();
                        }

                        makeObjPosConveyors.set(pos);
                    }
                }

                if (makesSpikeballsOnBoost)
                {
                    makeObjTimerSpikeballs.update(dt);
                    if (makeObjTimerSpikeballs.isReady())
                    {
                        makeObjTimerSpikeballs.reset();

                        SpikeBall obj = SpikeBall.LaunchObj(makeObjPosSpikeballs.x, makeObjPosSpikeballs.y, 0f, 0f, 0f, false, 8, this);

                        makeObjPosSpikeballs.set(pos);
                    }
                }

                if (jelloBoost)
                {
                    // Jello boost refreshes a 350 invincibility every frame of the boost.
                    SetInvincibility(350f);
                }

                if (currentStateTime > boostTimeTravel)
                {
                    currentMaxSpeed = MathHelp.DecelLimit(boostSpeedFull, currentMaxSpeed, dt, currentMaxSpeedChangeAcc);

                    // After boostTimeTravel, being wedged between walls spits the captured ball
                    // once the state time also passes 100.
                    if (stuckBetweenWalls > 0)
                    {
                        if (currentStateTime > 100f)
                        {
                            DoSpitCapturedBall();
                        }
                    }
                }
                else
                {
                    currentMaxSpeed = MathHelp.DecelLimit(boostSpeedFull, currentMaxSpeed, dt, currentMaxSpeedChangeAcc);
                }

                // During boost, acc is rebuilt along the facing angle, scaled by accMag.
                MathHelp.AngToVector(MathHelp.toRadians(angle), acc);
                acc.multiply(accMag);

                IdleUpdate(dt);

                // wing animation
                boostAngleTimer.update(dt);
                // On each boostAngleTimer tick, the turn since the last tick picks the wing
                // animations. Example: oldBoostAngle 90, angle 70, oldBoostAngleMax 15 gives 20 ≥
                // 15, so the left wing plays backward and the right forward. Angles are subtracted
                // without wrapping, so 355 to 5 counts as a 350-degree turn.
                if (boostAngleTimer.isReady())
                {
                    if (oldBoostAngle - angle >= oldBoostAngleMax)
                    {
                        pigWingLeft.PlayBoostBackward();
                        pigWingRight.PlayBoostForward();
                    }
                    else if (oldBoostAngle - angle <= -oldBoostAngleMax)
                    {
                        pigWingLeft.PlayBoostForward();
                        pigWingRight.PlayBoostBackward();
                    }
                    else
                    {
                        pigWingLeft.PlayBoostForward();
                        pigWingRight.PlayBoostForward();
                    }

                    oldBoostAngle = angle;


                    boostAngleTimer.reset();
                }

                // Sparks sway up to 30 degrees either side with a sine of the boost time.
                boostSparkAngleExtra = 30f * Mathf.Sin(0.01f * activeBoostTimer);

                boostSparksTimer.update(dt);
                if (boostSparksTimer.isReady())
                {
                    // At the lowest particle setting, the next spark wait is twice the timer's
                    // delay.
                    if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
                    {
                        boostSparksTimer.reset();
                    }
                    else
                    {
                        boostSparksTimer.reset(boostSparksTimer.Delay() * 2f);
                    }
                    LaunchBoostSparks();
                }

                if (timeSlowBoost && !MidGame.staticMidGame.GameplayPaused())
                {
                    MidGame.staticMidGame.frameTime.speedMod = timeSlowModOnBoost;
                    MidGame.staticMidGame.mapFrameTime.speedMod = timeSlowModOnBoost;
                }

                // Below the top stage, releasing boost after boostForceTime ends the boost, and
                // jello ends it regardless of input. Still holding resets the state time to 0, so
                // a held boost never reaches that exit. Ending a max-stage boost that was being
                // tracked sets lostMaxBoost.
                if (boostStage != boostStageMaxActual)
                {
                    if (currentStateTime > boostForceTime && (!wantsBoostActual || jelloBoost))
                    {
                        if (boostStage == boostStageMax && startMaxBoostTracker)
                        {
                            lostMaxBoost = true;
                        }
                        SetState(STATE_NORMAL);
                    }
                    else
                    {
                        if (wantsBoostActual)
                        {
                            currentStateTime = 0f;
                        }
                    }
                }


                // On the frame activeBoostTimer crosses boostForceTime, with no captured ball and
                // no window already open, a stage-chaining window opens. Below the top stage it
                // always opens; at the top stage only if boost is released. Later frames end the
                // boost on release. While still held with a window open, the window closes once
                // stoppedBoostingTime passes stoppedBoostingTimeRange.
                if (activeBoostTimer >= boostForceTime)
                {
                    if (jelloBoost)
                    {
                        SetState(STATE_NORMAL);
                    }
                    else if (!CapturedBall() && !checkForNextBoostStage && activeBoostTimerOld < boostForceTime)
                    {
                        if (boostStage < boostStageMaxActual)
                        {
                            stoppedBoostingTime = 0;
                            checkForNextBoostStage = true;

                            boostWaveCount = 0;
                        }
                        else if (boostStage >= boostStageMaxActual && !wantsBoostActual)
                        {
                            stoppedBoostingTime = 0f;
                            checkForNextBoostStage = true;

                            boostWaveCount = 0;
                        }
                    }
                    else if (!wantsBoostActual)
                    {
                        if (boostStage >= boostStageMaxActual)
                        {
                            stoppedBoostingTime = 0f;
                            checkForNextBoostStage = true;

                            boostWaveCount = 0;
                        }
                        if (boostStage == boostStageMax && startMaxBoostTracker)
                        {
                            lostMaxBoost = true;
                        }
                        SetState(STATE_NORMAL);
                    }
                    else if (checkForNextBoostStage)
                    {
                        stoppedBoostingTime += dt;
                        if (stoppedBoostingTime > stoppedBoostingTimeRange)
                        {
                            checkForNextBoostStage = false;
                        }
                    }
                }
            }
        }
        else if (currentState == STATE_BARF_STUCK)
        {
            // Stuck-barfing freezes the pig. Setting oldPos to pos here makes the measured
            // currSpeedActual further down come out as 0 this frame.
            mainVel.set(0f);
            touchVel.set(0f);
            externalVel.set(0f);

            oldPos.set(pos);
            if (slowInvisActive)
            {
                slowInvisPos.set(pos);
            }

            CheckSpitForward();

            pigHead.PlayStuckFace(canBarfForward);

            // The stuck state ends after stuckTimeWait once no longer wedged, or as soon as more
            // than one ball is queued and the aim has left the stuck position.
            if (currentStateTime > stuckTimeWait && stuckBetweenWalls == 0)
            {
                SetState(STATE_NORMAL);
            }
            else if (ballStuckCountToBarf > 1 && !AimingAtStuckPos())
            {
                SetState(STATE_NORMAL);
            }
        }
        else if (currentState == STATE_BARF_STUCK_BREAK)
        {
            if (hittingBreakable)
            {
                SetState(STATE_NORMAL);
            }
            else if (ballStuckCountToBarf > 1 && !AimingAtStuckPos())
            {
                SetState(STATE_NORMAL);
            }
            else
            {
                CheckSpitForward();

                // Each stuckSpitTimer tick takes one ball off ballStuckCountToBarf. The count
                // drops even when the spit cannot go forward.
                stuckSpitTimer.update(dt);
                if (stuckSpitTimer.isReady())
                {
                    stuckSpitTimer.reset();
                    if (ballStuckCountToBarf > 0)
                    {
                        int BallsToBarfPrev = ballStuckCountToBarf;

                        ballStuckCountToBarf--;
                        if (canBarfForward || ballStuckWhenBarfing)
                        {
                            ballStuckCountActual++;
                            // ballsSpat is the queue size before the decrement, capped at
                            // ballsSpatMax. The effects therefore shrink as the queue empties, and
                            // ballsBarfedFxCount carries that size into SpitBall before being
                            // reset to 1.
                            ballsSpat = BallsToBarfPrev;
                            ballsBarfedAtOnce = 1;
                            if (ballsSpat > ballsSpatMax)
                            {
                                ballsSpat = ballsSpatMax;
                            }

                            ballsBarfedFxCount = ballsSpat;

                            SpitBall(0f, false, true);

                            // More than 10 queued gives the biggest squish and sound; 6 to 10 a
                            // smaller one; 5 or fewer only the barf sound.
                            if (BallsToBarfPrev > 10)
                            {
                                StartSquishInY(3.5f, 0.3f);
                                StartSquishInX(-1.5f, 0.8f);
                                PigGameObj.PlaySoundBarf(MidGame.SPIT_BALL_SOUND5);
                                PigGameObj.PlaySoundBarf(Game.SND_BARF);
                            }
                            else if (BallsToBarfPrev > 5)
                            {
                                StartSquishInY(3f, 0.35f);
                                StartSquishInX(-1.5f, 0.8f);
                                PigGameObj.PlaySoundBarf(MidGame.SPIT_BALL_SOUND4);
                                PigGameObj.PlaySoundBarf(Game.SND_BARF);
                            }
                            else
                            {
                                PigGameObj.PlaySoundBarf(Game.SND_BARF);
                            }
                            
                            if (ballsSpat < 2)
                            {
                                ballsSpat = 2;
                            }

                            // Shake length and strength grow with ballsSpat, which is floored at
                            // 2. Example: ballsSpat 3 gives a length of 350 and a strength of 5.
                            PigGameBase.camera2D.CameraShake(ballsSpat * 100f + 50f, (float)(ballsSpat + 2));

                            // The recoil is 35 units pointing opposite the facing angle, applied
                            // to the camera in single-player only.
                            float multiplier = -35f;
                            PigGameObj.scrapVec2.set(multiplier, 0f);
                            MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(angle));

                            if (!MidGame.MultiplayerActive())
                            {
                                PigGameBase.camera2D.CameraRecoil(PigGameObj.scrapVec2);
                            }

                            ballsBarfedFxCount = 1;
                        }

                        // didBarfedOn makes BarfOnThings run once per latch. It receives the queue
                        // size after this tick's decrement.
                        if (!didBarfedOn)
                        {
                            didBarfedOn = true;
                            BarfOnThings(barfTargetPos, ballStuckCountToBarf);
                        }
                    }
                }

                mainVel.set(0f);
                touchVel.set(0f);
                externalVel.set(0f);

                oldPos.set(pos);

                // The state ends when stuckTimeWait has passed and the queue is empty. More than 4
                // balls actually spat plays the sick face first.
                if (currentStateTime > stuckTimeWait && ballStuckCountToBarf <= 0)
                {
                    if (ballStuckCountActual > 4)
                    {
                        pigHead.PlaySickFacePost();
                    }

                    SetState(STATE_NORMAL);
                }
            }
        }
        else if (currentState == STATE_BARF)
        {
            if (hittingBreakable)
            {
                // Touching something breakable restarts the barf wind-up, so the barf keeps being
                // delayed for as long as the contact lasts.
                currentStateTime = 0f;
            }

            // On the ground with the aim past deadZone, the pig is driven at barfSpeedMAX along
            // aimDir.
            if (!isJumping() && (aimDir.length() >= deadZone))
            {
                if (currSpeed > currentMaxSpeed)
                {
                    currSpeed = currentMaxSpeed;
                    mainVel.normalize();
                    mainVel.multiply(currSpeed);
                }

                currSpeed = barfSpeedMAX;
                mainVel.set(aimDir);
                mainVel.normalize();
                mainVel.multiply(currSpeed);
            }

            // The stuck-barf queue is refilled from BarfCountSize every frame of the wind-up.
            ballStuckCountToBarf = BarfCountSize();

            if (!MidGame.MultiplayerActive() && ballCount > 0)
            {
                readyBarfShakeTimer.update(dt);
                if (readyBarfShakeTimer.isReady())
                {
                    readyBarfShakeTimer.reset();
                    PigGameBase.camera2D.CameraShake((float)readyBarfShakeTimer.Delay() + 50f, 1.5f);
                }

                if (MidGame.NonBotsLevel() && !MidGame.singlePlayerCoopActive)
                {
                    PigGameBase.camera2D.ZoomTargetThisFrame(zoomTargetBarf);
                }
            }

            // The barf fires after barfTime, or at once with barfsInstantly, and never mid-jump.
            // The wait frames and pre-flash follow the same once-per-triggerWait rule as
            // tail-hurt.
            if (currentStateTime > barfTime || barfsInstantly)
            {
                if (!isJumping())
                {
                    // set the wait frames
                    if (MidGame.staticMidGame.LevelGameplayRunning())
                    {
                        if (!triggerWait)
                        {
                            triggerWait = true;
                            int waitFrames = 7;
                            if (ballCount > 5)
                            {
                                waitFrames = 8;
                            }

                            MidGame.staticMidGame.SetWaitFrames(waitFrames);

                            DoBarfPreFlash();
                        }
                    }

                    // ballCount is read before the spit calls, so the grunt choice uses the count
                    // from before the barf.
                    int barfSizePre = ballCount;

                    // A wedged pig hands off to BarfStuckHelper. Otherwise it spits and enters
                    // STATE_BARFING.
                    if (stuckBetweenWalls > 0)
                    {
                        BarfStuckHelper();
                    }
                    else
                    {
                        TailHurtSpit();
                        SetState(STATE_BARFING);
                    }

                    if (MidGame.staticMidGame.LevelGameplayRunning())
                    {
                        // The grunt follows ballsSpat as it stands after the spit. More than 4
                        // gives ultra when more than 25 balls were held and heavy otherwise;
                        // exactly 4 gives medium; 3 or fewer gives a random light grunt from 2.
                        if (ballsSpat > 4)
                        {
                            if (barfSizePre > 25)
                            {
                                PigGameObj.PlaySoundBarf(Game.SND_GRUNT_ULTRA);
                            }
                            else
                            {
                                PigGameObj.PlaySoundBarf(Game.SND_GRUNT_HEAVY);
                            }
                        }
                        else if (ballsSpat > 3)
                        {
                            PigGameObj.PlaySoundBarf(Game.SND_GRUNT_MED);
                        }
                        else
                        {
                            PigGameObj.PlaySoundRandBarf(Game.SND_GRUNT_LIGHT, 2);
                        }
                    }
                }
            }
        }
        else if (currentState == STATE_BARFING)
        {
			// While barfing, speed is capped at barfSpeed. The state ends once the head animation
			// stops barfing.
			if (currSpeed > barfSpeed)
			{
				currSpeed = barfSpeed;
				mainVel.normalize();
				mainVel.multiply(currSpeed);
			}

            if (!pigHead.IsBarfing())
            {
                SetState(STATE_NORMAL);
            }
        }
        else if (currentState == STATE_NORMAL)
        {
            // A barf owed by a jello boost is forced as soon as the jello boost is off and balls
            // are held.
            if (jelloBoostNeedsBarf == true && jelloBoost == false && ballCount > 0)
            {
                jelloBoostNeedsBarf = false;
                SetState(STATE_BARF);
            }
            else
            {
                // The boost and barf block timers count down only in this state, so time spent in
                // other states does not shorten them.
                boostBlockTimer -= dt;
                barfBlockTimer -= dt;

                // After 500 in normal, any leftover stuck-barf queue and its flag are cleared.
                if (currentStateTime > 500f)
                {
                    ballStuckCountToBarf = 0;
                    ballStuckWhenBarfing = false;
                }

                // A stage-chaining window opened at the end of a boost keeps throwing sparks and
                // counting down while in normal, closing after stoppedBoostingTimeRange.
                if (checkForNextBoostStage)
                {
                    boostSparkAngleExtra = 30f * Mathf.Sin(0.01f * currentStateTime);

                    boostSparksTimer.update(dt);
                    if (boostSparksTimer.isReady())
                    {
                        boostSparksTimer.reset();
                        LaunchBoostSparks();
                    }

                    stoppedBoostingTime += dt;
                    if (stoppedBoostingTime > stoppedBoostingTimeRange)
                    {
                        checkForNextBoostStage = false;
                    }
                }

                IdleUpdate(dt);
            }
        }

        // The subState switch runs every frame alongside whichever currentState branch ran above.
        int stateKey = subState;
        switch(stateKey)
        {
            case STATE_FLOATING_FRUIT:
            {
                float spawnFruitWait = 100f;
                // On the frame subStateTime crosses 100, the first powerup index with a pending
                // count is launched. If none is pending, index 0 is used.
                if (subStateTimeOld <= spawnFruitWait && subStateTime > spawnFruitWait)
                {
                    int nextFruit = 0;
                    for (int i = 0; i < MidGame.MAX_POWERUPS; i++)
                    {
                        if (MidGame.playerProgress.powerupCountPending[i] > 0)
                        {
                            nextFruit = i;
                            break;
                        }
                    }

                    MidGame.mapHudObj.LaunchPowerup(nextFruit);
                    saveNeeded = true;
                }

                // At 1000 the float ends, and only the first pending powerup that converts
                // successfully is converted.
                if (subStateTime > 1000f)
                {
                    SetSubState(STATE_NONE);
                    for (int i = 0; i < MidGame.MAX_POWERUPS; i++)
                    {
                        if (MidGame.playerProgress.ConvertPendingPowerup(i))
                        {
                            break;
                        }
                    }
                }
            } break;
            
            case STATE_FLOATING_PEARL:
            {
                float spawnFruitWait = 100f;
                if (subStateTimeOld <= spawnFruitWait && subStateTime > spawnFruitWait)
                {
                    MidGame.mapHudObj.LaunchPearl();
                }

                // At 1000, pending pearls are converted, a save is flagged and
                // checkPearlsCollected is raised.
                if (subStateTime > 1000f)
                {
                    SetSubState(STATE_NONE);
                    MidGame.playerProgress.ConvertPendingPearls();
                    saveNeeded = true;

                    checkPearlsCollected = true;
                }
            } break;

            case STATE_FLOATING_YELLOW_BALL:
            {
                if (subStateTime > 1000f)
                {
                    SetSubState(STATE_NONE);
                    MidGame.playerProgress.ConvertPendingYellowBalls();
                    saveNeeded = true;
                }
            } break;

            case STATE_OILY_SLIDE:
            {
                // Oil drips share boostSparksTimer with the boost sparks.
                timeSpentSliding += dt;

                UpdateOilTime();

                boostSparksTimer.update(dt);
                if (boostSparksTimer.isReady())
                {
                    boostSparksTimer.reset();
                    LaunchOilDrips();
                }

                // Oil keeps speed at or above flySpeedOil along the current heading, and the
                // normal deceleration below skips this subState. The slide ends after oilSlideTime
                // or on hitting any wall.
                if (currSpeed < flySpeedOil)
                {
                    currSpeed = flySpeedOil;
                }
                mainVel.normalize();
                mainVel.multiply(currSpeed);

                if (subStateTime > oilSlideTime || hitWallCount > 0)
                {
                    SetSubState(STATE_NONE);
                }
            } break;

            case STATE_JUMPING_CONTROL:
            {
                // The debug markers draw height as twice the z value on screen y: a target point,
                // the roof height and a line up to the current jump height.
                PigGameBase.debugDraw.DrawPoint(jumpTargetPos, 5f, 1f, 1f, 0f);

                PigGameObj.lineEndPos.set(jumpStartPos);
                PigGameObj.lineEndPos.y += (2f * roofZHeight);
                PigGameBase.debugDraw.DrawPoint(PigGameObj.lineEndPos, 5f, 1f, 0f, 0f);

                PigGameObj.lineStartPos.set(jumpStartPos);
                PigGameObj.lineEndPos.set(jumpStartPos);
                PigGameObj.lineEndPos.y += (2f * jumpPosZ);
                PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos,
                                               PigGameObj.lineEndPos,
                                               1f, 1f, 0f);

                // jumpAccZ changes the vertical speed each step before position. The jump ends
                // when jumpPosZ reaches 0 or below.
                jumpSpeedZ += (jumpAccZ * dt);

                if (jumpTargetValid)
                {
	                // With a valid target, rising below roofZHeight resets the vertical speed to
	                // jumpSpeedZStartSushiGrass. It also stops pos from passing jumpStartPos in
	                // the direction of travel and sets mainVel to jumpVelXY.
	                if (jumpPosZ < roofZHeight && jumpSpeedZ > 0f)
	                {
	                    jumpSpeedZ = jumpSpeedZStartSushiGrass;

	                    if (mainVel.x > 0f && pos.x > jumpStartPos.x)
	                    {
	                        pos.x = jumpStartPos.x;
	                    }
	                    else if (mainVel.x < 0f && pos.x < jumpStartPos.x)
	                    {
	                        pos.x = jumpStartPos.x;
	                    }

	                    if (mainVel.y > 0f && pos.y > jumpStartPos.y)
	                    {
	                        pos.y = jumpStartPos.y;
	                    }
	                    else if (mainVel.y < 0f && pos.y < jumpStartPos.y)
	                    {
	                        pos.y = jumpStartPos.y;
	                    }

	                    mainVel.set(jumpVelXY);
	                }
	                else if (jumpSpeedZ < 0f)
	                {
	                    if (mainVel.x > 0f && pos.x > jumpTargetPos.x)
	                    {
	                        pos.x = jumpTargetPos.x;
	                    }
	                    else if (mainVel.x < 0f && pos.x < jumpTargetPos.x)
	                    {
	                        pos.x = jumpTargetPos.x;
	                    }

	                    if (mainVel.y > 0f && pos.y > jumpTargetPos.y)
	                    {
	                        pos.y = jumpTargetPos.y;
	                    }
	                    else if (mainVel.y < 0f && pos.y < jumpTargetPos.y)
	                    {
	                        pos.y = jumpTargetPos.y;
	                    }
	                }
                }
                
                jumpPosZ += (jumpSpeedZ * dt);
                if (jumpPosZ <= 0f)
                {
                    mainVel.set(0f);
                    ClearJumpTarget();
                    jumpPosZ = 0f;
                    SetSubState(STATE_NONE);

                    SpawnJumpHitDust();
                    PigGameObj.PlaySound(Game.SND_SQUISH);

                    if (damagePendingAfterJump)
                    {
                        damagePendingAfterJump = false;
                        OutsideDamage();
                    }
                }
            } break;

            case STATE_JUMPING_ZAP:
            {
                PigGameBase.debugDraw.DrawPoint(jumpTargetPos, 5f, 1f, 1f, 0f);

                PigGameObj.lineEndPos.set(jumpStartPos);
                PigGameObj.lineEndPos.y += (2f * roofZHeight);
                PigGameBase.debugDraw.DrawPoint(PigGameObj.lineEndPos, 5f, 1f, 0f, 0f);

                PigGameObj.lineStartPos.set(jumpStartPos);
                PigGameObj.lineEndPos.set(jumpStartPos);
                PigGameObj.lineEndPos.y += (2f * jumpPosZ);
                PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos,
                                               PigGameObj.lineEndPos,
                                               1f, 1f, 0f);

                // The zap jump uses jumpZapAccZ, has no roof reset, and clamps to the target for
                // the whole jump rather than only on the way down.
                jumpSpeedZ += (jumpZapAccZ * dt);

                jumpPosZ += (jumpSpeedZ * dt);

                if (mainVel.x > 0f && pos.x > jumpTargetPos.x)
                {
                    pos.x = jumpTargetPos.x;
                }
                else if (mainVel.x < 0f && pos.x < jumpTargetPos.x)
                {
                    pos.x = jumpTargetPos.x;
                }

                if (mainVel.y > 0f && pos.y > jumpTargetPos.y)
                {
                    pos.y = jumpTargetPos.y;
                }
                else if (mainVel.y < 0f && pos.y < jumpTargetPos.y)
                {
                    pos.y = jumpTargetPos.y;
                }

                if (jumpPosZ <= 0f)
                {
                    mainVel.set(0f);
                    ClearJumpTarget();
                    jumpPosZ = 0f;
                    SetSubState(STATE_NONE);

                    SpawnJumpHitDust();
                    PigGameObj.PlaySound(Game.SND_SQUISH);

                    if (damagePendingAfterJump)
                    {
                        damagePendingAfterJump = false;
                        OutsideDamage();
                    }
                }
            }
            break;

            case STATE_RAINBOW:
            {
                PigGameBase.debugDraw.DrawPoint(jumpTargetPos, 5f, 1f, 1f, 0f);

                PigGameObj.lineEndPos.set(jumpStartPos);
                PigGameObj.lineEndPos.y += (2f * roofZHeight);
                PigGameBase.debugDraw.DrawPoint(PigGameObj.lineEndPos, 5f, 1f, 0f, 0f);

                PigGameObj.lineStartPos.set(jumpStartPos);
                PigGameObj.lineEndPos.set(jumpStartPos);
                PigGameObj.lineEndPos.y += (2f * jumpPosZ);
                PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos,
                                               PigGameObj.lineEndPos,
                                               1f, 1f, 0f);

                // The rainbow jump shares the roof reset but does no horizontal clamping. Its
                // landing leaves mainVel unchanged.
                jumpSpeedZ += (jumpAccZ * dt);

                if (jumpTargetValid)
                {
                    if (jumpPosZ < roofZHeight && jumpSpeedZ > 0f)
                    {
                        jumpSpeedZ = jumpSpeedZStartSushiGrass;
                    }
                }

                jumpPosZ += (jumpSpeedZ * dt);
                if (jumpPosZ <= 0f)
                {
                    ClearJumpTarget();
                    jumpPosZ = 0f;
                    SetSubState(STATE_NONE);

                    SpawnJumpHitDust();
                    PigGameObj.PlaySound(Game.SND_SQUISH);

                    if (damagePendingAfterJump)
                    {
                        damagePendingAfterJump = false;
                        OutsideDamage();
                    }
                }
            } break;
        }

        if (!isJumping())
        {
            timeSinceLastJump += dt;
        }

        // Cleared every frame, and set again below only while a back push is actually applied.
        backPushActive = false;

        if (stuckBetweenWalls > 0)
        {
            // A wedged CPU player starts a boost to escape. Every wedged player has all three
            // velocities zeroed.
            if (cpuControlled)
            {
                StartBoostCPU();
            }

            mainVel.set(0f);
            touchVel.set(0f);
            externalVel.set(0f);

            if (pigHead.BackPushActive())
            {
                if (stuckTight == 0 && !totallyStuck)
                {
                    if (leftStickDir.length2() > 0f)
                    {
                        // The back push speed is the size of the head's push offset. It is aimed
                        // along the stick snapped to a cardinal; VectorToAng gives radians, which
                        // RotateVector takes directly.
                        float backForce = Mathf.Abs(pigHead.HeadOfsBackPushLerp());
                        if (backForce != 0 && !totallyStuck)
                        {
                            backPushActive = true;

                            PigGameObj.scrapVec1.set(leftStickDir);
                            MathHelp.VecToCardinal(PigGameObj.scrapVec1);

                            float angInPos = MathHelp.VectorToAng(PigGameObj.scrapVec1);

                            mainVel.set(backForce, 0f);
                            
                            MathHelp.RotateVector(mainVel, angInPos);
                        }
                    }
                }

                // When stuck tight, the aim faces the opposite way to scrapVec1, which holds the
                // stick direction snapped to a cardinal.
                if (stuckTight != 0 || totallyStuck)
                {
                    PigGameObj.scrapVec1.set(leftStickDir);
                    MathHelp.VecToCardinal(PigGameObj.scrapVec1);
                    aimDir.set(PigGameObj.scrapVec1);
                    aimDir.negate();

                    // The 57.29578 factor turns VectorToAng's radians into degrees, e.g. π/2
                    // becomes 90. The push sound plays on every frame the stuck-tight branch runs.
                    aimAngleDesired = MathHelp.VectorToAng(aimDir) * 57.29578f;

                    angle = aimAngleDesired;

                    PigGameObj.PlaySound(Game.SND_PUSH_WHEN_STUCK);
                }
            }
        }
        
        // All of the integration below runs only while level gameplay is running. At other times
        // pos and the velocities are not advanced here.
        if (MidGame.staticMidGame.LevelGameplayRunning())
        {
            // The confetti state is picked by priority: idle after 1000 in normal, hurt, barf
            // (hurt or invincible), sick face, stuck face, then slowed time. When nothing matches,
            // the previous value stays.
            if ((currentState == STATE_NORMAL) && (currentStateTime >= 1000))
            {
                confettiStateFX = FxOrbCounter.PLAYER_STATE_IDLE;
            }
            else if (currentState == STATE_TAIL_HURT || pigHeart.GetDamagePhase() != 0)
            {
                confettiStateFX = FxOrbCounter.PLAYER_STATE_HURT;
            }
            else if (currentState == STATE_BARF || currentState == STATE_BARFING)
            {
                if (!invincibleTimer.isReady())
                {
                    confettiStateFX = FxOrbCounter.PLAYER_STATE_HURT;
                }
                else
                {
                    confettiStateFX = FxOrbCounter.PLAYER_STATE_INVINCIBLE;
                }
            }
            else if (pigHead.IsSickFace())
            {
                confettiStateFX = FxOrbCounter.STATE_EXTRA_EMOJI6;
            }
            else if (pigHead.IsStuckFace())
            {
                confettiStateFX = FxOrbCounter.STATE_EXTRA_EMOJI4;
            }
            else if (!MidGame.staticMidGame.GameplayPaused())
            {
                if (MidGame.staticMidGame.frameTime.speedMod < 1f)
                {
                    confettiStateFX = FxOrbCounter.STATE_SPEED_DOWN;
                }
            }

            // Measured speed is the distance moved since oldPos divided by dt. oldPos is then
            // reset to the position before this frame's movement.
            PigGameObj.scrapVec1.set(pos);
            PigGameObj.scrapVec1.subtract(oldPos);
            PigGameObj.scrapVec1.multiply(1f / dt);
            currSpeedActual = PigGameObj.scrapVec1.length();

            oldPos.set(pos);

            // lastPosList shifts down one slot, dropping the oldest, so index 0 holds the pre-move
            // position.
            for (int i = lastPosList.Length - 1; i > 0; i--)
            {
                lastPosList[i].set(lastPosList[i - 1]);
            }
            lastPosList[0].set(pos);

            // touchMove is a one-off offset and touchVel is rider motion. External and nudge
            // velocity are skipped during jumps, teleporting out, clam finish and warp-in. mainVel
            // is applied last.
            pos.add(touchMove.x, touchMove.y);

            // rider
            pos.add(dt * touchVel.x, dt * touchVel.y);

            if (subState != STATE_JUMPING_CONTROL)
            if (subState != STATE_JUMPING_ZAP)
            if (currentState != STATE_TELEPORT_OUTOF_LEVEL)
            if (currentState != STATE_CLAM_FINISH)
            if (currentState != STATE_WARP_IN)
            {
                pos.add(dt * externalVel.x, dt * externalVel.y);
                pos.add(dt * inwardNudgeVel.x, dt * inwardNudgeVel.y);
            }

            pos.add(dt * mainVel.x, dt * mainVel.y);

            // During a controlled jump, the landing target is moved by the same displacements as
            // the pig, so it travels along with it.
            if (subState == STATE_JUMPING_CONTROL)
            {
                jumpTargetPos.add(touchMove.x, touchMove.y);
                jumpTargetPos.add(dt * touchVel.x, dt * touchVel.y);
                jumpTargetPos.add(dt * externalVel.x, dt * externalVel.y);
                jumpTargetPos.add(dt * inwardNudgeVel.x, dt * inwardNudgeVel.y);
                jumpTargetPos.add(dt * mainVel.x, dt * mainVel.y);
            }

            // The nudge and touch offset last one frame and must be set again each frame to keep
            // acting.
            inwardNudgeVel.set(0f);

            touchMove.set(0f);

            if (subState != STATE_JUMPING_CONTROL)
            if (subState != STATE_JUMPING_ZAP)
            if (currentState != STATE_TELEPORT_OUTOF_LEVEL)
            if (currentState != STATE_CLAM_FINISH)
            if (currentState != STATE_WARP_IN)
            if (subState != STATE_OILY_SLIDE)
            {
                // Ordinary friction: speed is reduced by decelMag over dt and the direction kept.
                // Jumps, the teleport, clam and warp-in states and oil sliding are exempt.
                currSpeed = mainVel.length();
                currSpeed = MathHelp.Decel(currSpeed, dt, decelMag);
                mainVel.normalize();
                mainVel.multiply(currSpeed);
            }

            // External speed is capped at externalSpeedMax before decelerating.
            float externalSpeed = externalVel.length();
            if (externalSpeed > externalSpeedMax)
            {
                externalSpeed = externalSpeedMax;
            }
            externalSpeed = MathHelp.Decel(externalSpeed, dt, externalDecelMag);
            externalVel.normalize();
            externalVel.multiply(externalSpeed);

            float touchSpeed = touchVel.length();
            float touchSpeedNoWalls = touchVel.length();
            // The boost trigger compares the uncapped touch speed, so a fast carrier can start a
            // boost before the cap is applied. Touch speed then decelerates at the external rate.
            if (touchSpeedCanBoost && touchSpeed > touchSpeedBoost)
            {
                StartBoost();
            }
            if (touchSpeed > touchSpeedMax)
            {
                touchSpeed = touchSpeedMax;
            }
            touchSpeed = MathHelp.Decel(touchSpeed, dt, externalDecelMag);
            touchVel.normalize();
            touchVel.multiply(touchSpeed);

            // totalVel is the combined velocity after deceleration. It is not used for the
            // movement applied above.
            totalVel.set(mainVel);
            totalVel.add(externalVel);
            totalVel.add(touchVel);
        }

        wantsBoostOld = wantsBoostActual;

        // The collision box is square, with half-width hitWidthHalfStart times scale.x.
        hitWidthHalf = hitWidthHalfStart * scale.x;
        hitHeightHalf = hitWidthHalf;
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();

        // The trail timer counts down every frame. Boost spawns a decal every boostTrailTimeFast
        // and normal spawns one every boostTrailTime (twice that at the lowest particle setting).
        // Other states leave the timer below zero, so the history below shifts every frame in
        // them.
        boostTrailTimer -= dt;
        if (boostTrailTimer < 0f)
        {
            float checkDistance = Vec2.distance(oldBoostSpawnPos, pos);

            if (currentState == STATE_BOOST)
            {
                FxInfoPack.staticPack.Clear();
                FxInfoPack.staticPack.fxType = FxInfoPack.FX_TYPE_GAMEPLAY;
                FxInfoPack.staticPack.spawnRangeX = 6f;
                FxInfoPack.staticPack.spawnRangeY = 6f;
                FxInfoPack.staticPack.startPos.set(pos);
                FxInfoPack.staticPack.newIdleAnimIndex = 26;
                FxInfoPack.staticPack.velLaunchAngle = (float)(CalnoLioBase.Rand.Next(4) * 90);
                FxInfoPack.staticPack.launchAngleIsVel = true;
                // The decal scale follows the pig's x scale, and start and end are the same so it
                // does not grow or shrink.
                FxInfoPack.staticPack.startScale = boostTrailScaleMod * scale.x + boostTrailScaleBase;
                FxInfoPack.staticPack.endScale = boostTrailScaleMod * scale.x + boostTrailScaleBase;

                // Boost decal lifetime drops with the particle option: 3000, then 1000, then 300.
                if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
                {
                    FxInfoPack.staticPack.lifetime = 3000f;
                }
                else if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
                {
                    FxInfoPack.staticPack.lifetime = 1000f;
                }
                else
                {
                    FxInfoPack.staticPack.lifetime = 300f;
                }

                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.randomizeFrame = false;
                // Higher boost stages slow the decal animation, e.g. stage 3 plays at 0.7.
                FxInfoPack.staticPack.playSpeed = (1f - ((float)(boostStage) * 0.1f));

                FxDecalsGeneral launchedEffect = FxDecalsGeneral.LaunchNew();
                if (launchedEffect != null)
                {
                    launchedEffect.SetColor(color.r, color.g, color.b, launchedEffect.Alpha());
                }

                boostTrailTimer = boostTrailTimeFast;
                oldBoostSpawnPos.set(pos);
            }
            else if (currentState == STATE_NORMAL)
            {
                FxInfoPack.staticPack.Clear();
                FxInfoPack.staticPack.fxType = FxInfoPack.FX_TYPE_GAMEPLAY;
                FxInfoPack.staticPack.spawnRangeX = 6f;
                FxInfoPack.staticPack.spawnRangeY = 6f;
                FxInfoPack.staticPack.startPos.set(pos);
                FxInfoPack.staticPack.newIdleAnimIndex = 26;
                FxInfoPack.staticPack.velLaunchAngle = (float)(CalnoLioBase.Rand.Next(4) * 90);
                FxInfoPack.staticPack.launchAngleIsVel = true;
                FxInfoPack.staticPack.startScale = boostTrailScaleMod * scale.x + boostTrailScaleBase;
                FxInfoPack.staticPack.endScale = boostTrailScaleMod * scale.x + boostTrailScaleBase;
                FxInfoPack.staticPack.lifetime = 3000f;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.randomizeFrame = false;
                FxInfoPack.staticPack.playSpeed = 1.5f;

                FxDecalsGeneral launchedEffect = FxDecalsGeneral.LaunchNew();
                if (launchedEffect != null)
                {
                    launchedEffect.SetColor(color.r, color.g, color.b, launchedEffect.Alpha());
                }

                if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
                {
                    boostTrailTimer = boostTrailTime;
                }
                else
                {
                    boostTrailTimer = 2f * boostTrailTime;
                }
                oldBoostSpawnPos.set(pos);
            }

            for (int i = boostPosList.Length - 1; i > 0; i--)
            {
                boostPosList[i].set(boostPosList[i - 1]);
                boostAngleList[i] = boostAngleList[i - 1];
            }
            // The history stores oldPos, which is the position before this frame's move when
            // gameplay runs, together with the current angle.
            boostPosList[0].set(oldPos);
            boostAngleList[0] = angle;
        }

        // Distance moved this frame plus 1; e.g. a move of 4 gives 5.
        hitSideDist = pos.distance(oldPos) + 1f;

        UpdatePlayerCamera(dt);

        // The camera and base update run after pos is final for the frame.
        base.Update(frameTime);

        // Stored last, so code running next frame can compare against this frame's mouth-closed
        // input.
        buttonHoldingMouthClosedLast = buttonHoldingMouthClosed;
    }
}
