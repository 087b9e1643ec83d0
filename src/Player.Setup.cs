/*
 * Sets up a player pig for its slot and level, reads its controller each frame, and resolves its
 * wall contacts and damage checks. SetPlayerNum stores the pad mapping and slot, then calls
 * SetPigType. SetPigType derives AI tuning from per-slot arrays scaled by difficulty, picks a
 * disguise and ends in SetDisguiseType, which copies that disguise's modifiers into player fields.
 * FinalLevelPrep later clears motion, applies goal-specific health, time or heading, and arms the
 * barf and invincibility timers. During play, LeftStickMove and RightStickTests turn Rewired axes
 * into direction vectors and speed caps, and the HitWall methods push the pig out of walls and
 * reflect its velocities.
 */
using UnityEngine;

public partial class Player : AnimSpriteObj
{
    /// <summary>
    /// playerNum is assigned before SetPigType runs, because SetPigType reads playerNum as the slot
    /// index into every per-slot table. The robot or flesh choice is made after SetPigType. Slot 0
    /// is always flesh. Other slots become robots only when an editor test has multi-player testing
    /// off, or when a story level has a multiplayer goal type.
    /// </summary>
    public void SetPlayerNum(int value, int newPadInputValue, int newPadInputReal, float newInputAngleOfs)
    {
        padInputValue = newPadInputValue;
        padInputReal = newPadInputReal;
        inputAngleOfs = newInputAngleOfs;
        playerNum = value;
        PlayIdleAnim();
        pigSymbol.PlayAnimSymbol(playerNum, playSpeed);
        SetPigType(playerNum);
        VibrationStop();

        if (MidGame.verboseLog)
        {
            Debug.Log("SetPlayerNum value " + value + " newPadInputValue " + newPadInputValue + "\n");
        }

        // Flesh is the default. Editor test with multi-player testing off and playerNum 2 gives a
        // robot. A story level whose goal type is not multiplayer keeps every slot as flesh.
        bool setFlesh = true;

        if (MidGame.launchLevelType == MidGame.LAUNCH_TYPE.EDITOR_ACTION)
        {
            if (MidGame.editorTestMultiPlayers == false)
            {
                if (playerNum > 0)
                {
                    SetRobotVersion();
                    setFlesh = false;
                }
            }
        }
        else
        {
            if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.STORY)
            {
                if (MidGame.CurrentLevel() != null)
                {
                    if (MidGame.CurrentLevel().MultiplayerGoalType() && playerNum > 0)
                    {
                        SetRobotVersion();
                        setFlesh = false;
                    }
                }
            }
        }

        if (setFlesh)
        {
            SetFleshVersion();
        }
    }

    /// <summary>
    /// Uses the difficulty divided by 10 as the blend factor between the table's MIN and MAX
    /// entries. For example, difficulty 5 gives 0.5, which is the midpoint of the two entries.
    /// </summary>
    private float getDifficultyValue(float[] attributeArray)
    {
        float dialValue = MidGame.staticMidGame.Difficulty() / 10.0f;
        return MathHelp.Lerp(attributeArray[(int)DIFFEREMTIAL_VALUE.MIN], attributeArray[(int)DIFFEREMTIAL_VALUE.MAX], dialValue);
    }

    /// <summary>
    /// Returns 0 when no disguise is attached. Otherwise the extra spit speed comes from the
    /// disguise.
    /// </summary>
    public float GetExtraBallSpitSpeed()
    {
        if (pigDisguise != null)
        {
            return pigDisguise.GetExtraBallSpitSpeedMod();
        }

        return 0.0f;
    }

    /// <summary>
    /// Returns 1.0 when no disguise is attached. Otherwise the conveyor traction comes from the
    /// disguise.
    /// </summary>
    public float getConveyorTraction()
    {
        if (pigDisguise != null)
        {
            return pigDisguise.GetConveyorTraction();
        }

        return 1.0f;
    }

    /// <summary>
    /// Unlocks the disguise if it is new, stores the type, creates a PigDisguise on first use, and
    /// copies every disguise modifier into this player's fields. The boost, suction, barf, spawning
    /// and damage code reads those fields rather than the disguise. It returns true when a disguise
    /// object exists to apply.
    /// </summary>
    public virtual bool SetDisguiseType(int newDisguiseType, int objLevelId)
    {
        // Unlocking only happens while level gameplay runs, so calls made from the map or during
        // setup just equip the disguise. On first acquisition the get-disguise menu opens, the
        // disguise is marked acquired, and it is recorded against the current world, area and
        // level file.
        if (PigGameBase.staticGame.LevelGameplayRunning())
        {
            if (MidGame.playerProgress.DisguiseAcquiredCheck(newDisguiseType) == false)
            {
                MidGame.staticMidGame.getNewDisguiseMenu.SetDisguise(newDisguiseType);
                MidGame.staticMidGame.setCurrentMenu(MidGame.staticMidGame.getNewDisguiseMenu);
                MidGame.playerProgress.DisguiseSetAcquired(newDisguiseType, true);
                MidGame.playerProgress.pearlWorlds[MidGame.worldIndexMap].AddDisguise(MidGame.worldIndexMap, MidGame.areaIndexMap, newDisguiseType, objLevelId, MidGame.CurrentLevel().levelFileName);
            }

            // The total-disguises stat is reported only in single player outside the editor, and
            // it reports the running acquired count.
            if (MidGame.staticMidGame.SinglePlayerNotEditor())
            {
                EventsManager.TriggerStatEvent(EventName.TotalDisguises, MidGame.playerProgress.DisguiseAcquiredCount());
            }
        }

        disguiseType = newDisguiseType;

        if (pigDisguise == null)
        {
            // Created lazily. LoadContent and then PlayerConnect must run before SetNewDisguise
            // can be used on it.
            pigDisguise = new PigDisguise();
            pigDisguise.LoadContent();
            pigDisguise.PlayerConnect(this, 0, 0, false, false);
        }

        if (pigDisguise != null)
        {
            pigDisguise.SetNewDisguise(51 + disguiseType);
            // Both the map clock and the level clock go back to speedMod 1.0 before the new
            // disguise's time-slow flags are read.
            MidGame.staticMidGame.mapFrameTime.speedMod = 1.0f;
            MidGame.staticMidGame.frameTime.speedMod = 1.0f;

            // Only the top boost speed includes the disguise's boost extra. The stage speeds step
            // up from boostSpeedFullStart instead. For example, with start 10, increment 2 and
            // controlsSpeedMod 1, the stages come out as 12, 14 and 16.
            boostSpeedFull = (controlsSpeedMod * getBoostSpeedFullStart()) + pigDisguise.GetBoostExtra();
            boostSpeedFullStage1 = (controlsSpeedMod * ((boostSpeedFullInc * 1) + boostSpeedFullStart));
            boostSpeedFullStage2 = (controlsSpeedMod * ((boostSpeedFullInc * 2) + boostSpeedFullStart));
            boostSpeedFullStage3 = (controlsSpeedMod * ((boostSpeedFullInc * 3) + boostSpeedFullStart));
            sickCountMax = sickCountDefault + pigDisguise.GetGagReflex();
            extraBallsToBarfDisguise = pigDisguise.GetBarfExtra();
            canBreakThings = !pigDisguise.GetCantBreakThings();
            // The disguise's suck-width and attack-width values are scaled by the fixed factors 15
            // and 32 before they are stored.
            suckWidthExtra = pigDisguise.GetSuckWidth() * 15.0f;
            attackWidthExtra = pigDisguise.GetAttackWidth() * 32.0f;
            timeSlowBoost = pigDisguise.GetTimeSlowOnBoost();
            timeSlowBrakes = pigDisguise.GetTimeSlowOnBrakes();
            suctionDuringBoost = pigDisguise.GetSuctionDuringBoost();
            boostMagnetAdd = pigDisguise.GetBoostMagnetAdd();
            boostAccExtra = pigDisguise.GetInertiaExtra();
            // The active boost acceleration is the base magnitude plus the disguise's inertia
            // extra, so it must be recomputed whenever the disguise changes.
            boostAccMagActive = boostAccMag + boostAccExtra;
            pigHead.SetMaxSuckIndex(pigDisguise.GetSuctionExtra());
            ballNoGrowCount = pigDisguise.GetNoGrowBallCount();
            startingExtraHealth = pigDisguise.GetStartHealthExtra();
            extraSpikeSuctionMod = pigDisguise.getextraSpikeSuctionMod();
            startingExtraTime = pigDisguise.GetStartTimeExtra();
            magnetAdd = pigDisguise.GetMagnetAdd();
            blockCrashMod = pigDisguise.GetBlockCrashMod();
            slowInvis = pigDisguise.GetSlowInvis();
            breaksFences = pigDisguise.GetBreaksFences();
            cratesMakePowerups = pigDisguise.GetCratesMakePowerups();
            cratesMakeSpikeys = pigDisguise.GetCratesMakeSpikeys();
            // The disguise may change the stage count, but the result is clamped to the range 0 to
            // boostStageMax, so it can only lower the limit. For example, with boostStageMax 3, a
            // change of +1 gives 4, which is clamped to 3. A change of -5 gives -2, which is
            // clamped to 0.
            boostStageMaxActual = boostStageMax + pigDisguise.GetBoostStageChange();

            if (boostStageMaxActual > boostStageMax)
            {
                boostStageMaxActual = boostStageMax;
            }
            else
                if (boostStageMaxActual < 0)
                {
                    boostStageMaxActual = 0;
                }

            scareDistAdd = pigDisguise.GetScareDist();
            laughDistAdd = pigDisguise.GetLaughDist();
            disguiseSpeedMod = pigDisguise.GetSpeedPass();
            extraBallArrows = pigDisguise.GetExtraBallArrows();
            // Runs after extraBallArrows is set, so that the arrow list is resized to the count
            // that ArrowOnAt now reports.
            pigArrow.UpdateListSize(ArrowOnAt());
            exploOnBoostHit = pigDisguise.GetExplosionsOnBoostHit();
            fireDamageOff = pigDisguise.GetNoFireDamage();
            pillbugHelper = pigDisguise.GetPillbugHelper();
            barfBombs = pigDisguise.GetBarfBombs();
            confettiBarf = pigDisguise.GetConfettiBarf();
            dancingPillbugs = pigDisguise.GetDancingPillbugs();
            // When dancing pillbugs are on, the dancing distance replaces the laugh distance read
            // a few lines above.
            if (dancingPillbugs == true)
            {
                laughDistAdd = pigDisguise.GetDancingDist();
            }
            spikeMagnetAdd = pigDisguise.GetSpikeMagnetAdd();
            hasJumpDisguise = pigDisguise.GetJumping();
            makesSpikeballsOnBoost = pigDisguise.BoostingMakesSpikeballs();
            makesSpikeWallsOnBoost = pigDisguise.BoostingMakesSpikeWalls();
            makesCratesOnBoost = pigDisguise.BoostingMakesCrates();
            makesConveyorsBoost = pigDisguise.BoostingMakesConveyors();
            // The spawn timers are reset so that a newly equipped spawn-on-boost disguise starts
            // its cycle fresh.
            makeObjTimerSpikeballs.reset();
            makeObjTimerCrates.reset();
            makeObjTimerConveyors.reset();
            barfsInstantly = pigDisguise.GetBarfsInstantly();
            barfsSpikeballs = pigDisguise.GetBarfingMakesSpikeballs();
            canEatSpikeballs = pigDisguise.CanEatSpikeys();

            if (breaksFences)
            {
                playerDamageType = playerDamageType | 256; // 256 == breaksFences
            }

            return true;
        }

        return false;
    }

    public bool BreaksFences()
    {
        return breaksFences;
    }

    /// <summary>
    /// Builds the AI tuning for this slot, reassigns the disguise, sets speeds by skill level, and
    /// colours the pig. pigType is the slot number already stored by SetPlayerNum. Each AI value is
    /// the slot's base entry times the game mode's difficulty blend. For example, a base boost time
    /// of 2 with a blended factor of 1.5 gives newBoostTime 3.
    /// </summary>
    public void SetPigType(int newPigType)
    {
        skillLevelIndex = MidGame.staticMidGame.SkillLevel();
        GameMode gameMode = MidGame.GetCurrentGameMode();
        pigType = playerNum;

        if (gameMode != null)
        {
            newBoostTime = newBoostTimeStart[pigType] * getDifficultyValue(gameMode.newBoostTimeStart);
            newSpitTime = newSpitTimeStart[pigType] * getDifficultyValue(gameMode.newSpitTimeStart);
            steeringNoiseMag = newSteeringNoiseStart[pigType] * getDifficultyValue(gameMode.newSteeringNoiseStart);
            targetPosRandomRange = newTargetPosRandomAI[pigType] * getDifficultyValue(gameMode.newTargetPosRandomRange);
            attackRangeTestSquared = newAttackRangeTest[pigType] * getDifficultyValue(gameMode.newAttackRangeTest);
            // For example, a test range of 100 becomes 10000, which is compared with squared
            // distances.
            attackRangeTestSquared *= attackRangeTestSquared;    // We deal with squared values, you will likely get bit at some point if you dont.
            revengeCheck = newRevengeCheck[pigType] * getDifficultyValue(gameMode.newRevengeCheck);
            newTargetTime = newTargetTimeStart[pigType] * getDifficultyValue(gameMode.newTargetTimeStart);
            // The first retarget comes after one tenth of the normal interval.
            newTargetTimer = 0.1f * newTargetTime;
            newBoostChance = newBoostChanceStart[pigType] * getDifficultyValue(gameMode.newBoostChanceStart);
            attackPlusPerc = newAttackPlusPerc[pigType];
            attackTime = newAttackTime[pigType] * getDifficultyValue(gameMode.newAttackTime);
            // Only the no-attack time is also scaled by the skill level's modifier.
            noAttackTime = newNoAttackTime[pigType] * newNoAttackTimeSkillMod[skillLevelIndex] * getDifficultyValue(gameMode.newNoAttackTime);
            targetPosDeadZoneSquared = gameMode.targetPosDeadZoneSquared;
        }

        revengeNeeded = false;
        revengeOnThisPlayer = null;
        revengeActive = false;

        switch (pigType)
        {
            // Slot 0 keeps its disguise. On first creation it equips the map's disguise type. In a
            // level played off the map that is not multiplayer, it takes the map player's current
            // disguise.
            case 0:
                {
                    if (pigDisguise == null)
                    {
                        pigDisguise = new PigDisguise();
                        pigDisguise.LoadContent();
                        pigDisguise.PlayerConnect(this, 0, 0, false, false);
                        SetDisguiseType(MidGame.staticMidGame.mapDisguiseType, -1);
                    }

                    if (MidGame.MapActive() == false
                        && MidGame.CurrentLevel() != null
                        && MidGame.CurrentLevel().MultiplayerActive() == false)
                    {
                        SetDisguiseType(MidGame.staticMidGame.mapPlayerNew.disguiseType, -1);
                    }
                }
                break;
            case 1:
                {
                    // Clearing the disguise here makes the SetDisguiseType call below build a
                    // fresh PigDisguise for this slot.
                    pigDisguise = null;
                };
                break;
            case 2:
                {
                    pigDisguise = null;
                };
                break;
            case 3:
                {
                    pigDisguise = null;
                    myFavoritePigIndex = 0;
                }
                break;
        }

        // Speeds are reset with controlsSpeedMod 1.0 before the final SetDisguiseType call. That
        // call then recomputes boostSpeedFull and the boost stages with this mod and the
        // disguise's boost extra, overwriting the value set just below.
        controlsSpeedMod = 1.0f;
        flySpeed = controlsSpeedMod * flySpeeds[skillLevelIndex];
        barfSpeed = controlsSpeedMod * barfSpeeds[skillLevelIndex];
        boostSpeedFull = (controlsSpeedMod * getBoostSpeedFullStart());
        slowInvisSpeed = controlsSpeedMod * slowInvisSpeedStart;

        // In the multiplayer campaign every slot is forced to disguise 0. Otherwise the slot
        // re-applies its current type, which also refreshes all the copied modifiers.
        if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER)
        {
            SetDisguiseType(0, -1);
        }
        else
        {
            SetDisguiseType(disguiseType, -1);
        }

        // Read after the disguise is applied, so the touch speed cap reflects the final fly speed.
        touchSpeedMax = getGeneralFlyspeed();
        pigHead.InitFX();
        DisconnectCapturedBall();

        // Robots all share bugColor. Flesh pigs take the colour for their slot from pigColors.
        if (robotVersion)
        {
            SetColor(bugColor);
        }
        else
        {
            SetColor(pigColors[pigType]);
        }
    }

    /// <summary>
    /// Parks every AI target at the current position and faces the pig in a random direction. It
    /// then applies goal-specific setup, and finally enters STATE_INIT. Health goals start at the
    /// mode's health plus the level's health powerup plus the disguise's extra health. Rescue
    /// levels instead turn the pig toward the target that FindTargetObj chooses.
    /// </summary>
    private void GameModeAIChanges()
    {
        primaryTargetPos.set(pos);
        intermediateTargetPos.set(pos);
        intermediateTargetVel.set(0);
        intermediateTargetAcc.set(0);
        secondaryTargetTimer.readyUp();
        secondaryTargetPos.set(pos);

        if (MidGame.CurrentLevel() != null)
        {
            // This random heading from 0 to 360 degrees stays unless the rescue branch below
            // replaces it.
            angle = (float)CalnoLioBase.Rand.NextDouble() * 360.0f;
            int currentGoalType = MidGame.CurrentLevel().GoalType();
            targetPosRand.set(0);

            switch (currentGoalType)
            {
                case (int)GAME_MODE_TYPE.ALLBALLS_HEALTH:
                    {
                        GameModeAllBallsHealth gameMode = (GameModeAllBallsHealth)MidGame.CurrentLevel().gameMode;
                        health = gameMode.healthMaxStart + currentLevel.healthExtraPowerup + startingExtraHealth;
                    };
                    break;
                case (int)GAME_MODE_TYPE.DEFEAT_BOSS:
                    {
                        GameModeDefeatBoss gameMode = (GameModeDefeatBoss)MidGame.CurrentLevel().gameMode;
                        health = gameMode.healthMaxStart + currentLevel.healthExtraPowerup + startingExtraHealth;
                    };
                    break;
                case (int)GAME_MODE_TYPE.TIMED_ALLBALLS:
                    {
                        GameModeTimedAllBalls gameMode = (GameModeTimedAllBalls)MidGame.CurrentLevel().gameMode;
                        // The extra time comes from the map player's disguise (mapPlayerNew), not
                        // from this player's own disguise.
                        gameMode.setLevelGoalTime(currentLevel.timeExtraPowerup + MidGame.staticMidGame.mapPlayerNew.pigDisguise.GetStartTimeExtra());
                    };
                    break;
                case (int)GAME_MODE_TYPE.RESCUE:
                    {
                        ClearAttackTarget();
                        FindTargetObj();

                        scrapVec1.set(primaryTargetPos);
                        scrapVec1.subtract(pos);

                        // If the target sits exactly on the pig there is no direction to take, so
                        // the random heading is kept.
                        if (scrapVec1.isZero() == false)
                        {
                            angle = MathHelp.VectorToAng(scrapVec1) * MathHelp.RAD_TO_DEG;
                        }
                    };
                    break;
            }
        }

        SetState(STATE_INIT);
    }

    /// <summary>
    /// A camera wait is allowed only while the pig is floating, in no-attack or boosting with a
    /// normal substate. StartCameraWait does not check this itself.
    /// </summary>
    public bool CanDoCameraWait()
    {
        return (currentState == (int)PLAYER_STATE.FLOATING
          || currentState == (int)PLAYER_STATE.NOATTACK
          || currentState == (int)PLAYER_STATE.BOOSTING)
          && subState == (int)SUB_STATE.NORMAL;
    }

    /// <summary>
    /// The state is set even when no clam is given. In that case the position is left unchanged.
    /// </summary>
    public void SetInsideClam(MapClam currentClamObj)
    {
        SetState(STATE_INSIDE_CLAM);

        if (currentClamObj != null)
        {
            pos.set(currentClamObj.pos);
        }
    }

    /// <summary>
    /// Clears any barf build-up, anger and sickness, then freezes control. It returns false and
    /// changes nothing when the pig is already in NON_CONTROL. EndCameraWait always returns the pig
    /// to FLOATING, whatever state it was in before.
    /// </summary>
    public bool StartCameraWait()
    {
        if (currentState != (int)PLAYER_STATE.NON_CONTROL)
        {
            menuCameraOffset = false;
            barfSize = 0;
            isBarfy = false;
            pigHead.EndAngryBarf();
            barfBallCount = 0;
            ResetSick();
            SetState((int)PLAYER_STATE.NON_CONTROL);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Game-mode timers stop counting during NON_CONTROL, which covers camera waits and talking.
    /// </summary>
    public bool GameModeTimerAllowedToCount()
    {
        return currentState != (int)PLAYER_STATE.NON_CONTROL;
    }

    public void EndCameraWait()
    {
        SetState((int)PLAYER_STATE.FLOATING);
    }

    /// <summary>
    /// This counts corralled and jump-zap substates as well as the clam, hotspot, warp-in and
    /// NON_CONTROL states. StartTalking and TailHurt use it.
    /// </summary>
    public bool NonControlState()
    {
        return (subState == (int)SUB_STATE.CORRALLED || subState == STATE_JUMPING_ZAP
          || currentState == STATE_INSIDE_CLAM || currentState == STATE_CLAM_FINISH
          || currentState == (int)PLAYER_STATE.NON_CONTROL
          || currentState == (int)PLAYER_STATE.HOTSPOT
          || currentState == STATE_WARP_IN);
    }

    /// <summary>
    /// This version omits the substate checks, so a corralled or jump-zapped pig still gets stick
    /// input in LeftStickMove.
    /// </summary>
    public bool NonControlStateWithJumping()
    {
        return (currentState == (int)PLAYER_STATE.NON_CONTROL 
            || currentState == STATE_INSIDE_CLAM || currentState == STATE_CLAM_FINISH
            || currentState == (int)PLAYER_STATE.HOTSPOT
            || currentState == STATE_WARP_IN);
    }

    /// <summary>
    /// Unlike StartCameraWait, this sets menuCameraOffset to true and leaves the barf and sickness
    /// state alone. It fails whenever NonControlState is already true.
    /// </summary>
    public bool StartTalking()
    {
        if (NonControlState() == false)
        {
            menuCameraOffset = true;
            SetState((int)PLAYER_STATE.NON_CONTROL);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Every velocity component, including acceleration and touch input, is zeroed so the pig
    /// starts the level at rest.
    /// </summary>
    public void ClearSpeed()
    {
        currSpeed = 0.0f;
        mainVel.set(0);
        externalVel.set(0);
        touchVel.set(0);
        touchMove.set(0);
        totalVel.set(0);
        acc.set(0);
    }

    /// <summary>
    /// attackPlusSize is truncated to an int. For example, a percentage of 0.25 on a goal of 10
    /// gives 2. In simple editor levels the pig is moved to the editor's player start, offset by
    /// the camera's editor position, and the camera snaps to it.
    /// </summary>
    public override void FinalLevelPrep()
    {
        UpdateBallCount();
        attackPlusSize = (int)(attackPlusPerc * MidGame.CurrentLevel().GoalAmount());
        ClearSpeed();
        GameModeAIChanges();

        if (MidGame.staticMidGame.publishTest == false
            && MidGame.staticMidGame.editorActiveSimple == true
            && MidGame.staticMidGame.EditorOnlyLevel())
        {
            scrapVec1.set(EditorSceneMenu.playerStartSimple.pos);
            scrapVec1.add(PigGameBase.camera2D.editorPos);
            Pos(scrapVec1);
            PigGameBase.camera2D.Pos(pos);
        }
        SetupBarfInvincibleTimers();
    }
    
    /// <summary>
    /// A human in the story campaign gets the single-player barf time and hurt invincibility, and
    /// levels whose mode uses health switch to the survival hurt time. Multiplayer and CPU pigs use
    /// the multi values. In every case the pig starts the level invincible for that duration.
    /// </summary>
    private void SetupBarfInvincibleTimers()
    {
        if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.STORY && cpuControlled == false)
        {
            barfTime = barfTimeSingleFull;
            invincibleTimeHurt = invincibleTimeHurtSingle;
            if (MidGame.CurrentLevel().getGameModeUsesHealth() == true)
            {
                invincibleTimeHurt = invincibleTimeHurtSingleSurv;
            }
            invincibleTimer.Delay(invincibleTimeHurt);
        }
        else
        {
            barfTime = barfTimeMulti;
            invincibleTimeHurt = invincibleTimeHurtMulti;
            invincibleTimer.Delay(invincibleTimeHurt);
        }
    }

    /// <summary>
    /// Runs the goal setup again without the speed clear or the timers, then lets the disguise do
    /// its special cleanup.
    /// </summary>
    public void FinalLevelPrepReally()
    {
        GameModeAIChanges();

        if (pigDisguise != null)
        {
            pigDisguise.SpecialCleanup();
        }
    }

    public void DeleteAirSuck()
    {
        pigHead.DeleteFX();
    }

    /// <summary>
    /// A sound id of 0 means no loop is playing. The guard stops repeated calls from stacking
    /// several confetti loops.
    /// </summary>
    public void TryConfettiSound()
    {
        if (confettiLoopSoundId == 0)
        {
            confettiLoopSoundId = PigGameObj.PlaySoundLooped(MidGame.CONFETTI_SPIT_SOUND);
        }
    }

    public void StopConfettiSound()
    {
        if (confettiLoopSoundId != 0)
        {
            StopSound(confettiLoopSoundId);
            confettiLoopSoundId = 0;
        }
    }

    /// <summary>
    /// Clearing the confetti id lets TryConfettiSound restart the loop after the pause.
    /// </summary>
    public override void onPause()
    {
        if (startLevelSoundID != 0)
        {
            StopSound(startLevelSoundID);
        }

        if (confettiLoopSoundId != 0)
        {
            StopSound(confettiLoopSoundId);
            confettiLoopSoundId = 0;
        }
    }

    /// <summary>
    /// Drops references to gates, conveyors and the objects hit below, stops both sounds and
    /// removes the suction effects.
    /// </summary>
    public override void SetDeleted()
    {
        activeGate = null;
        base.SetDeleted();
        StopSound(startLevelSoundID);
        StopSound(confettiLoopSoundId);
        startLevelSoundID = 0;
        confettiLoopSoundId = 0;

        lastHitBelowObj = null;
        hitBelowObj = null;
        closeConveyorObj = null;
        lastConveyorHit = false;

        DeleteAirSuck();
    }

    /// <summary>
    /// The boost force time and the barf and invincibility timers change only when the flag
    /// actually flips. The check timer is reloaded on every call. Because LeftStickMove calls this
    /// with false on any stick input, a player who keeps steering keeps postponing a bot takeover.
    /// </summary>
    public void SetCPUControlled(bool newCPU)
    {
        if (cpuControlled != newCPU)
        {
            cpuControlled = newCPU;

            if (cpuControlled)
            {
                boostForceTime = boostTimeCPU;
            }
            else
            {
                boostForceTime = boostTimePlayer;
            }

            SetupBarfInvincibleTimers();
        }

        cpuCheckTimer = cpuCheckTime;
    }

    /// <summary>
    /// Runs only in an active multiplayer level. With bots disabled the pig is kept human.
    /// Otherwise the pig becomes CPU controlled once cpuCheckTime passes with no stick input. This
    /// assigns the flag directly rather than going through SetCPUControlled.
    /// </summary>
    private void UpdateSwitchToCPUCheck(float timestep)
    {
        if (MidGame.CurrentLevel().MultiplayerActive()
            && MidGame.staticMidGame.LevelGameplayRunning())
        {
            if (MidGame.botsActive == false)
            {
                SetCPUControlled(false);
            }
            else
            {
                cpuCheckTimer -= timestep;
                if (cpuCheckTimer <= 0.0f)
                {
                    cpuControlled = true;
                }
            }
        }
    }

    /// <summary>
    /// Euclidean length of the stick vector.
    /// </summary>
    public static float StickMag(float axisX, float axisY)
    {
        return Mathf.Sqrt(axisX * axisX + axisY * axisY);
    }

    /// <summary>
    /// Uses its own fixed dead zone of 0.2, separate from the deadZone field. For example, axes
    /// (0.1, 0.15) give a length of about 0.18, which counts as centered.
    /// </summary>
    public static bool isStickNotCentered(float axisX, float axisY)
    {
        float deadZone = 0.2f;
        return StickMag(axisX, axisY) >= deadZone;
    }

    /// <summary>
    /// Turns the left stick into a steering direction, a deceleration and a speed cap. In menus or
    /// NON_CONTROL, the win screen lets the stick turn the pig. Otherwise, if a menu target exists,
    /// the pig drifts halfway each call toward a point 160 units beside the target and 30 up, and
    /// faces the target. For example, a target at (500, 200) with positive scale gives the point
    /// (660, 230).
    /// </summary>
    private void LeftStickMove(Rewired.Player playerPad)
    {
        if (MidGame.staticMidGame.inMenus()
        || currentState == (int)PLAYER_STATE.NON_CONTROL)
        {
            if (MidGame.staticMidGame.getCurrentMenu() == MidGame.staticMidGame.winScreenNew)
            {
                if (playerPad.GetAxis("MoveX") != 0.0f || playerPad.GetAxis("MoveY") != 0.0f)
                {
                    float axisLeftStickX = playerPad.GetAxis("MoveX");
                    float axisLeftStickY = playerPad.GetAxis("MoveY");
                    float axisRightStickX = playerPad.GetAxis("AimX");
                    float axisRightStickY = playerPad.GetAxis("AimY");
                    // This right-stick aim is overwritten two lines later by the normalized
                    // left-stick direction.
                    aimDir.x = axisRightStickX;
                    aimDir.y = axisRightStickY;

                    leftStickDir.set(axisLeftStickX, axisLeftStickY);
                    leftStickDir.normalize();
                    aimDir.set(leftStickDir);
                    angle = MathHelp.VectorToAng(aimDir) * MathHelp.RAD_TO_DEG;
                    aimAngleDesired = angle;
                }
            } else
                if (menuAimTarget != null)
                {
                    // The drift is skipped only while in NON_CONTROL with a story helper present.
                    // Turning to face the target still happens.
                    if (currentState != (int)PLAYER_STATE.NON_CONTROL
                        || MidGame.storySuperHelper == null)
                    {
                        scrapVec1.set(160, 0);

                        if (menuAimTarget.scale.x < 0)
                        {
                            // The offset flips for mirrored targets and again for prize cases, so
                            // a mirrored prize case ends up on the positive side.
                            scrapVec1.multiply(-1);
                        }

                        if (menuAimTarget.classType == (int)GAME_OBJ_TYPES.PRIZE_CASE)
                        {
                            scrapVec1.multiply(-1);
                        }

                        scrapVec1.add(menuAimTarget.pos);
                        scrapVec1.y += 30;
                        pos.lerp(pos, scrapVec1, 0.5f);
                    }

                    leftStickDir.set(menuAimTarget.pos);
                    leftStickDir.subtract(pos);

                    if (leftStickDir.isZero() == false)
                    {
                        leftStickDir.normalize();
                        aimDir.set(leftStickDir);
                        angle = MathHelp.VectorToAng(aimDir) * MathHelp.RAD_TO_DEG;
                        aimAngleDesired = angle;
                    }
                }

            return;
        }

        // Clam, hotspot, warp-in and NON_CONTROL states get no steering at all.
        if (NonControlStateWithJumping())
        {
            leftStickDir.set(0, 0);
            return;
        }

        slowFlying = false;

        float axisLeftStickX2 = playerPad.GetAxis("MoveX");
        float axisLeftStickY2 = playerPad.GetAxis("MoveY");
        float axisRightStickX2 = playerPad.GetAxis("AimX");
        float axisRightStickY2 = playerPad.GetAxis("AimY");
        aimDir.x = axisRightStickX2;
        aimDir.y = axisRightStickY2;

        if (isJumping() == false
            && currentState != (int)PLAYER_STATE.HOTSPOT
            && currentState != STATE_INSIDE_CLAM
            && currentState != STATE_CLAM_FINISH
            && currentState != STATE_WARP_IN
            && currentState != STATE_WARP_OUT
            && currentState != (int)PLAYER_STATE.ENTERING_CRAB_COMBO
            && ballCount <= ballMaxStuckOneBlock)
        {
            // A pure horizontal D-pad press snaps y to the grid, and a pure vertical press snaps
            // x. Diagonal presses, jumping, the listed special states and carrying more than
            // ballMaxStuckOneBlock balls all skip the snapping.
            if (playerPad.GetButton("DpadDown") == false
                && playerPad.GetButton("DpadUp") == false
                && (playerPad.GetButton("DpadRight") == true
                || playerPad.GetButton("DpadLeft") == true))
            {
                pos.y = PigGameObj.FloatSnapToGrid(pos.y);
            }
            else if (playerPad.GetButton("DpadLeft") == false
                && playerPad.GetButton("DpadRight") == false
                && (playerPad.GetButton("DpadUp") == true
                || playerPad.GetButton("DpadDown") == true))
            {
                pos.x = PigGameObj.FloatSnapToGrid(pos.x);
            }
        }

        float leftStickMag = StickMag(axisLeftStickX2, axisLeftStickY2);

        // Inside the dead zone the steering vectors are cleared. The pig coasts with the skill
        // level's boost or idle deceleration, capped at the slow pad speed while the mouth is kept
        // closed.
        if (leftStickMag < deadZone)
        {
            leftStickDir.set(0, 0);
            leftStickDirBoost.set(0, 0);
            int currentSkillLevel = MidGame.staticMidGame.SkillLevel();

            if (currentState == (int)PLAYER_STATE.BOOSTING)
            {
                decelMag = boostDecelMags[currentSkillLevel];
            }
            else
            {
                decelMag = idleDecelMags[currentSkillLevel];
                if (WantsMouthClosed())
                {
                    currentMaxSpeed = slowFlySpeedPad;
                }
                else
                {
                    currentMaxSpeed = getGeneralFlyspeed();
                }
            }
        }
        else
        {
            // Any stick movement outside the dead zone hands the pig back to its human player.
            SetCPUControlled(false);

            if (currentState == (int)PLAYER_STATE.BOOSTING)
            {
                int currentSkillLevel = MidGame.staticMidGame.SkillLevel();
                decelMag = boostDecelMags[currentSkillLevel];
            }
            else
            {
                int currentSkillLevel = MidGame.staticMidGame.SkillLevel();
                decelMag = idleDecelMags[currentSkillLevel];
            }

            if (currentState == (int)PLAYER_STATE.BOOSTING
                && currentStateTime < boostTimeTravel
                && cpuControlled)
            {
                MathHelp.AngToVector(boostInitialAngle * MathHelp.DegToRad, scrapVec1);
                axisLeftStickX2 = scrapVec1.x;
                axisLeftStickY2 = scrapVec1.y;
            }

            if (currentState == (int)PLAYER_STATE.BOOSTING)
            {
                // The boost direction is normalized and then rescaled, so it keeps the analog
                // strength of the stick.
                leftStickDirBoost.set(axisLeftStickX2, axisLeftStickY2);
                leftStickDirBoost.normalize();
                leftStickDirBoost.multiply(leftStickMag);
            }

            if (MidGame.staticMidGame.LevelGameplayRunning())
            {
                // The stored direction is replaced only above the rotate threshold. Below it, the
                // last branch below zeroes it.
                if (leftStickMag > stickMagRotateThreshold)
                {
                    leftStickDir.set(axisLeftStickX2, axisLeftStickY2);
                    leftStickDir.normalize();
                }

                // Rotates the steering by this slot's input angle offset, given in degrees and
                // converted to radians.
                if (inputAngleOfs != 0)
                {
                    MathHelp.RotateVector(leftStickDir,
                      MathHelp.toRadians(inputAngleOfs));
                }

                // There are three bands. Between the rotate and slow thresholds the floating speed
                // cap scales linearly. Above the slow threshold the pig gets the full cap.
                // Anything lower only updates the aim and zeroes the steering. For example, with
                // thresholds 0.3 and 0.7, a magnitude of 0.5 gives (0.5 - 0.3) / 0.4 = 0.5 of the
                // fly speed.
                if (leftStickMag > stickMagRotateThreshold
                    && leftStickMag < stickMagSlowThreshold)
                {
                    if (aimDir.isZero() == false)
                    {
                        aimAngleDesired = MathHelp.toDegrees(MathHelp.VectorToAng(aimDir));
                    }

                    if (currentState == (int)PLAYER_STATE.FLOATING)
                    {
                        float diff = stickMagSlowThreshold - stickMagRotateThreshold;
                        float leftStickMagAdj = leftStickMag - stickMagRotateThreshold;
                        float overallDiff = leftStickMagAdj / diff;

                        if (WantsMouthClosed())
                        {
                            currentMaxSpeed = slowFlySpeedPad * overallDiff;
                        }
                        else
                        {
                            currentMaxSpeed = getGeneralFlyspeed() * overallDiff;
                        }

                        slowFlying = true;
                    }

                    leftStickDir.multiply(leftStickMag);
                    angleDir = leftStickDir;
                }
                else
                    if (leftStickMag > stickMagSlowThreshold)
                    {
                        if (aimDir.isZero() == false)
                        {
                            aimAngleDesired = MathHelp.toDegrees(MathHelp.VectorToAng(aimDir));
                        }

                        if (currentState == (int)PLAYER_STATE.FLOATING)
                        {
                            if (WantsMouthClosed())
                            {
                                currentMaxSpeed = slowFlySpeedPad;
                            }
                            else
                            {
                                currentMaxSpeed = getGeneralFlyspeed();
                            }
                        }

                        leftStickDir.multiply(leftStickMag);
                        angleDir = leftStickDir;
                    }
                    else
                    {
                        scrapVec1.set(axisLeftStickX2, axisLeftStickY2);

                        if (scrapVec1.isZero() == false)
                        {
                            aimAngleDesired = MathHelp.toDegrees(MathHelp.VectorToAng(scrapVec1));
                        }

                        leftStickDir.set(0);
                    }
            }
            else
            {
                leftStickDir.set(0, 0);
                leftStickDirBoost.set(0, 0);
            }
        }

        // A boosting pig holding a ball is capped at the boost speed times captureBallBoostMod. A
        // pig that is not boosting uses the fly speed times the ball's own slow modifier and idle
        // deceleration.
        if (CapturedBall() && externalVel.isZero())
        {
            // This slows us down if the ball is parked on the outside of a tight corner or corridor
            if (currentState == (int)PLAYER_STATE.BOOSTING)
            {
                currentMaxSpeed = boostSpeedFull * captureBallBoostMod;
            }
            else
            {
                currentMaxSpeed = getGeneralFlyspeed() * ballCapturedObj.capturedBallSlowMod;
                decelMag = idleDecelMags[skillLevelIndex];
            }
        }
    }

    /// <summary>
    /// The right stick gives a vector equal to the raw axes, with each axis capped at 1 from above
    /// only. Below the dead zone the vector is zero.
    /// </summary>
    private void RightStickTests(Rewired.Player playerPad)
    {
        float axisRightStickX = playerPad.GetAxis("AimX");
        axisRightStickX = Mathf.Min(axisRightStickX, 1.0f);

        float axisRightStickY = playerPad.GetAxis("AimY");
        axisRightStickY = Mathf.Min(axisRightStickY, 1.0f);

        float rightStickMag = StickMag(axisRightStickX, axisRightStickY);

        if (rightStickMag < deadZone)
        {
            rightStickDir.set(0, 0);
        }
        else
        {
            rightStickDir.set(axisRightStickX, axisRightStickY);
            rightStickDir.normalize();
            rightStickDir.multiply(rightStickMag);
        }
    }

    /// <summary>
    /// When the move did not start inside the wall, the pig is pushed back along the normal by the
    /// penetration depth plus one normal length, except during crab combos. Its velocities are then
    /// reflected. mainVel loses speed by the normal or boost loss factor. External and touch
    /// velocity are scaled both before and after their reflection, so a loss of 0.8 leaves 0.64 of
    /// their speed.
    /// </summary>
    private void HitWallBounce(bool startInside, Vec2 hitPos, Vec2 hitNormal, Vec2 endPos)
    {
        if (startInside == false)
        {
            pushVec.set(hitPos);
            pushVec.subtract(endPos);

            // The penetration depth is the gap from the end position back to the hit point,
            // measured along the normal. An end position 3 units past the wall along a unit normal
            // gives 3.
            float pushAmount = Vec2.dot(pushVec, hitNormal);

            scrapVec1.set(hitNormal);
            scrapVec1.multiply(pushAmount);

            if (currentState != (int)PLAYER_STATE.CRAB_COMBO
                && currentState != (int)PLAYER_STATE.EXITING_CRAB_COMBO)
            {
                pos.add(scrapVec1);
                pos.add(hitNormal);
            }

            // Only makes the bump noise if it is going faster than 0.5
            if (totalVel.length() > 0.5f)
            {
                pigHead.WallBumped();
            }

            float localSpeedLoss = wallBounceSpeedLoss;

            if (IsBoosting())
            {
                localSpeedLoss = wallBounceSpeedLossBoost;
            }

            MathHelp.ReflectVector(mainVel, hitNormal, mainVel, localSpeedLoss, 1.0f);
            externalVel.multiply(wallBounceExtSpeedLoss);
            MathHelp.ReflectVector(externalVel, hitNormal, externalVel);
            externalVel.multiply(wallBounceExtSpeedLoss);

            touchVel.multiply(wallBounceExtSpeedLoss);
            MathHelp.ReflectVector(touchVel, hitNormal, touchVel);
            touchVel.multiply(wallBounceExtSpeedLoss);

            float totalSpeedNormal = Vec2.dot(totalVel, hitNormal);

            // The bump cooldown restarts only for hits whose speed along the normal exceeds the
            // minimum, and only when the previous cooldown has run out.
            if (Mathf.Abs(totalSpeedNormal) > minSpeedWallBumpSound && lastBumpTimer <= 0.0f)
            {
                lastBumpTimer = lastBumpTime;
            }
        }
    }

    /// <summary>
    /// Reflects the velocities the same way as HitWallBounce but never moves the pig. The caller
    /// supplies the friction and a bounce factor that scales the speed loss on mainVel.
    /// </summary>
    private void HitWallBounceNoPush(bool startInside, Vec2 hitPos, Vec2 hitNormal, float friction, float bounceFactor)
    {
        if (startInside == false)
        {
            if (totalVel.length() > 0.5f)
            {
                pigHead.WallBumped();
            }

            float localSpeedLoss = wallBounceSpeedLoss;

            if (IsBoosting())
            {
                localSpeedLoss = wallBounceSpeedLossBoost;
            }

            MathHelp.ReflectVector(mainVel, hitNormal, mainVel, localSpeedLoss * bounceFactor, friction);
            externalVel.multiply(wallBounceExtSpeedLoss);
            MathHelp.ReflectVector(externalVel, hitNormal, externalVel);
            externalVel.multiply(wallBounceExtSpeedLoss);

            touchVel.multiply(wallBounceExtSpeedLoss);
            MathHelp.ReflectVector(touchVel, hitNormal, touchVel);
            touchVel.multiply(wallBounceExtSpeedLoss);

            float totalSpeedNormal = Vec2.dot(totalVel, hitNormal);

            if (Mathf.Abs(totalSpeedNormal) > minSpeedWallBumpSound && lastBumpTimer <= 0.0f)
            {
                lastBumpTimer = lastBumpTime;
            }
        }
    }

    /// <summary>
    /// Pushes the pig out of a blocking wall without changing its velocity. If the move started
    /// inside an object, that object is asked whether the pig is stuck in it. If it is not stuck,
    /// needsSafeSpot is flagged so a safe position can be found. The object asked is the collision
    /// result's object, or the last wall block when there is none.
    /// </summary>
    private void HitWallPush(bool startInside, Vec2 hitPos, Vec2 hitNormal, Vec2 endPos, bool cancelsBoost)
    {
        hittingWalls = true;

        if (startInside)
        {
            bool playerStuck = false;

            if (CollHelp.resultCollHit == null || CollHelp.resultCollHit.gameObj == null)
            {
                playerStuck = hitWallBlockLast.PlayerStuckInMe();
            }
            else
            {
                playerStuck = CollHelp.resultCollHit.gameObj.PlayerStuckInMe();
            }

            // A pig stuck inside the object is left where it is, with no push and no boost cancel.
            if (playerStuck)
            {
                return;
            }
            else
            {
                needsSafeSpot = true;
            }
        }

        // Starting inside a clam never pushes the pig out.
        if (hitWallBlockLast != null && hitWallBlockLast.classType == (int)GAME_OBJ_TYPES.MAP_CLAM
            && startInside == true)
        {
            return;
        }

        pushVec.set(hitPos);
        pushVec.subtract(endPos);

        // With a zero normal there is no direction to project onto, so the whole hit-to-end offset
        // is used as the push.
        if (hitNormal.isZero() == false)
        {
            float pushAmount = Vec2.dot(pushVec, hitNormal);

            scrapVec1.set(hitNormal);
            scrapVec1.multiply(pushAmount);
        }
        else
        {
            scrapVec1.set(pushVec);
        }

        // Back-push moves a fixed 16 units along the push direction plus the normal, and it
        // applies during crab combos too.
        if (backPushActive)
        {
            scrapVec1.normalize();
            scrapVec1.multiply(16.0f);
            pos.add(scrapVec1);
            pos.add(hitNormal);
        }
        else
        {
            if (currentState != (int)PLAYER_STATE.CRAB_COMBO
                && currentState != (int)PLAYER_STATE.EXITING_CRAB_COMBO)
            {
                pos.add(scrapVec1);
                pos.add(hitNormal);
            }
        }

        // A boost-cancelling wall flags hitOtherPigBoost only once the current state has run for
        // some time.
        if (currentStateTime > 0.0f)
        {
            if (cancelsBoost)
            {
                hitOtherPigBoost = true;
            }
        }
    }

    public void OtherTestHit(PigGameObj otherObj)
    {
        TestWallHitAccumulate(otherObj);
    }

    /// <summary>
    /// Talking is blocked while gassy or gummy, or while hurt, awaiting corral, ghosting, in a
    /// hotspot or warping.
    /// </summary>
    public bool CanTalkInteract()
    {
        return (isGassy == false && isGummy == false
            && (currentState == (int)PLAYER_STATE.HURT
            || subState == (int)SUB_STATE.NEEDS_CORRAL
            || subState == SUB_STATE_GHOSTING
            || currentState == (int)PLAYER_STATE.HOTSPOT
            || currentState == STATE_WARP_OUT
            || currentState == STATE_WARP_IN) == false);
    }

    /// <summary>
    /// There are three rules, and each requires running gameplay, not being in NON_CONTROL, not
    /// being hurt, not awaiting corral, and a ready invincibility timer. A ghosting pig can still
    /// be hurt by spiky attackers unless it is jumping. A spike ball at the same height can hurt
    /// even a jumping pig. Every other attacker needs the pig on the ground and not ghosting.
    /// </summary>
    private bool CanBeHurt(PigGameObj attackObj)
    {
        if (MidGame.staticMidGame.LevelGameplayRunning() == false || currentState == (int)PLAYER_STATE.NON_CONTROL)
        {
            return false;
        }

        if (attackObj != null && IsGhosting() == true && (attackObj.collFlags & (int)COLL_LAYER.SPIKEY) != 0)
        {
            return (currentState != (int)PLAYER_STATE.HURT
              && subState != (int)SUB_STATE.NEEDS_CORRAL
              && isJumping() == false
              && invincibleTimer.isReady());
        }

        if (attackObj != null && SpikeBallCheck(attackObj))
        {
            return (currentState != (int)PLAYER_STATE.HURT
              && subState != (int)SUB_STATE.NEEDS_CORRAL
              && invincibleTimer.isReady());
        }

        return (currentState != (int)PLAYER_STATE.HURT
          && subState != (int)SUB_STATE.NEEDS_CORRAL
          && isJumping() == false
          && subState != SUB_STATE_GHOSTING
          && invincibleTimer.isReady());
    }

    /// <summary>
    /// Returns true when the attacker is one of the three spiky or rocket types and the two are at
    /// the same height, meaning both in the air or both on the ground. For example, a pig with
    /// jumpPosZ 0 hit by a spike ball that is not jumping gives true.
    /// </summary>
    private bool SpikeBallCheck(PigGameObj attackObj)
    {
        bool bothInAir = (jumpPosZ != 0.0f && attackObj.isJumping()) ? true : false;
        bool bothOnGround = (jumpPosZ == 0.0f && attackObj.isJumping() == false) ? true : false;
        bool jumping = bothInAir || bothOnGround;
        bool spikeBall = (attackObj.classType == (int)GAME_OBJ_TYPES.SPIKEY_BALL
            || attackObj.classType == (int)GAME_OBJ_TYPES.GEM_ROCKET
            || attackObj.classType == (int)GAME_OBJ_TYPES.FLOW_FIX_SPIKEY) ? true : false;
        return (jumping && spikeBall);
    }

    private bool TailHurt()
    {
        // registerHealthDamage(1) is called last, so damage is taken only when the pig is
        // controllable and the tail is not already in its hurt phase.
        if (NonControlState() == false && pigTail.NotHurting() && registerHealthDamage(1))
        {
            // The effect pack is a shared static, so it is cleared before the orange flash at the
            // tail is described and launched.
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pigTail.pos);
            FxInfoPack.staticPack.newIdleAnimIndex = FlashObj.ANIMS_FLASH_ORANGE;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.startScale = 3.0f;
            FxInfoPack.staticPack.endScale = 3.0f;
            FxInfoPack.staticPack.newOwner = pigTail;
            FlashObj.LaunchGroupSpread(1);
            playTailHurtGrowlSound = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Counts down the vibration timer and stops the rumble on the frame it finishes. The rumble is
    /// also stopped on every frame while the level clock is paused.
    /// </summary>
    private void UpdateVibration(float timestep)
    {
        if (vibrateTimer.isReady() == false)
        {
            vibrateTimer.update(timestep);

            if (vibrateTimer.isReady() == true)
            {
                VibrationStop();
            }
        }

        if (MidGame.staticMidGame.frameTime.Paused())
        {
            VibrationStop();
        }
    }


}
