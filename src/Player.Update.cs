using UnityEngine;

// The pieces of the per-frame update (Player.FrameUpdate.cs) and of the computer control that the other
// parts of Player call.
public partial class Player : AnimSpriteObj
{
    public bool WantsMouthClosed()
    {
        return buttonHoldingMouthClosed;
    }

    public bool WantsBoost()
    {
        return !cpuControlled && MidGame.staticMidGame.ActionBoostPressed(padInputValue);
    }

    private bool WantsZoom()
    {
        return !cpuControlled && MidGame.staticMidGame.ActionZoomPressed(padInputValue);
    }

    // a computer pig aims at a spot within range of its target instead of the target itself
    public void RandomizeTargetPos(float range)
    {
        targetPosRand.set((float)(CalnoLioBase.Rand.NextDouble() * 2.0 - 1.0) * range, (float)(CalnoLioBase.Rand.NextDouble() * 2.0 - 1.0) * range);
    }

    public void SetFaceHappy()
    {
        pigHead.DoHappy();
    }

    public void SetFaceCry()
    {
        pigHead.DoCrying();
    }

    public void SetFaceAngry()
    {
        pigHead.WallBumped();
    }

    /// <summary>
    /// A boost starts only under control, out of the angry no-boost state, and not in mid-jump.
    /// </summary>
    public virtual void StartBoost()
    {
        if (NonControlState() || CantBoostAngry() || isJumping())
        {
            return;
        }
        SetState(STATE_BOOST);
    }

    // things a pig bumps into make a computer pig boost off them
    public void StartBoostCPU()
    {
        if (cpuControlled)
        {
            StartBoost();
        }
    }

    // the puff of sparks and the shake a boost starts with
    private void StartBoostExplosion()
    {
        LaunchBoostSparks();
        if (MidGame.CurrentPlayer() == this)
        {
            PigGameBase.camera2D.CameraShake(200f, 2f);
        }
    }

    // Read by the head, eyes and wings.

    // the eyes look where the pig aims, up to a quarter of the head's half width off centre
    public void GetEyeOfs(Vec2 eyesOfs)
    {
        eyesOfs.set(aimDir);
        if (!eyesOfs.isZero())
        {
            eyesOfs.normalize();
        }
        eyesOfs.multiply(0.25f * pigHead.hitWidthHalf);
    }

    /// <summary>
    /// How far the head leans into a turn, -1..1 (the turn still to go over 90 degrees); headOfs
    /// gets the head's push forward along the facing with the speed.
    /// </summary>
    public float GetHeadOfs(Vec2 headOfs)
    {
        MathHelp.AngToVector(MathHelp.toRadians(angle), headOfs);
        headOfs.multiply(2f * GetFlySpeedNormalized());
        return Mathf.Max(-1f, Mathf.Min(1f, Mathf.DeltaAngle(angle, aimAngleDesired) / 90f));
    }

    // speed against the normal fly speed: 1 at full fly speed
    public float GetFlySpeedNormalized()
    {
        return flySpeed > 0f ? currSpeedActual / flySpeed : 0f;
    }

    // a computer pig going after another pig
    public bool AttackModeDevious()
    {
        return cpuControlled && targetObjType == 4 && targetObj != null;
    }

    public void ResetPlayerHeadIndex()
    {
        headIdleAnimIndex = -1;
    }

    public void ClearTarget()
    {
        ClearAttackTarget();
        targetObjType = TARGET_TYPE_NONE;
        totalTimeWithTarget = 0f;
    }

    // thrown spaceCount blocks along newJumpDir from newPos, like a ball
    public void StartJumpBlocks(Vec2 newPos, Vec2 newJumpDir, int spaceCount)
    {
        if (subState == STATE_JUMPING_CONTROL || subState == STATE_JUMPING_ZAP)
        {
            return;
        }
        Pos(newPos);
        jumpStartPos.set(newPos);
        jumpTargetPos.set(newPos.x + spaceCount * newJumpDir.x * Defines.TILEWIDTH,
                          newPos.y + spaceCount * newJumpDir.y * Defines.TILEWIDTH);
        SetSubState(STATE_JUMPING_CONTROL);
        jumpTargetValid = true;
    }

    // the map player back on the map after a level: out of any level state, at rest
    public void ReturnToMap()
    {
        SetState(STATE_NORMAL);
        SetSubState(STATE_NONE);
        ClearSpeed();
        ClearAttackTarget();
    }

    public void ClearAttackTarget()
    {
        targetObj = null;
        targetObjValid = false;
        revengeActive = false;
    }

    public void FindTargetObj()
    {
        MidGame.GetCurrentGameMode().FindTargetObj(this);
    }

    /// <summary>
    /// After a ram, a computer pig decides by its revenge chance whether to go after the pig that
    /// hurt it; revengeWaitTime later UpdateCPU makes that pig its target.
    /// </summary>
    public void GetRevengeSave(Player attacker)
    {
        if (!cpuControlled || attacker == null || attacker == this)
        {
            return;
        }
        if (CalnoLioBase.Rand.NextDouble() < (double)revengeCheck)
        {
            revengeNeeded = true;
            revengeOnThisPlayer = attacker;
            revengeWaitTimer = revengeWaitTime;
        }
    }

    /// <summary>
    /// The computer control: the game mode picks and checks the target, the pig steers at it and
    /// the game mode decides when to boost.
    /// </summary>
    private void UpdateCPU(float timestep)
    {
        GameMode gameMode = MidGame.GetCurrentGameMode();

        if (revengeNeeded)
        {
            revengeWaitTimer -= timestep;
            if (revengeWaitTimer <= 0f)
            {
                revengeNeeded = false;
                if (revengeOnThisPlayer != null && !revengeOnThisPlayer.Deleted() && revengeOnThisPlayer.activeInLevel)
                {
                    revengeActive = true;
                    SetNewTarget((PigGameObj)revengeOnThisPlayer, 4);
                }
                revengeOnThisPlayer = null;
            }
        }

        if (targetObj != null && (targetObj.Deleted() || targetObj == ballCapturedObj))
        {
            ClearAttackTarget();
        }
        noAttackTimer -= timestep;
        newTargetTimer -= timestep;
        if (newTargetTimer <= 0f)
        {
            newTargetTimer = newTargetTime;
            gameMode.CheckTargetObj(this);
            gameMode.FindTargetObj(this);
        }

        if (targetObj != null)
        {
            primaryTargetPos.set(targetObj.pos);
            primaryTargetPos.add(targetPosRand);
            targetObjValid = true;
        }
        totalTimeWithTarget += timestep;

        leftStickDir.set(0f);
        if (targetObjValid && !NonControlState())
        {
            PigGameObj.scrapVec1.set(primaryTargetPos);
            PigGameObj.scrapVec1.subtract(pos);
            if (PigGameObj.scrapVec1.length2() > targetPosDeadZoneSquared)
            {
                // the stick eases off near the target, so that the pig glides to a stop on it (the
                // modes' dead zones are a few units): stopSpeed is the speed that decelMag stops there
                float stopSpeed = Mathf.Sqrt(2f * decelMag * PigGameObj.scrapVec1.length());
                float speedNow = mainVel.length();
                PigGameObj.scrapVec1.normalize();
                leftStickDir.set(PigGameObj.scrapVec1);
                leftStickDir.multiply(speedNow < stopSpeed ? Mathf.Min(1f, (stopSpeed - speedNow) / (timestep * accMag)) : 0f);
                aimDir.set(PigGameObj.scrapVec1);
                aimAngleDesired = MathHelp.VectorToAng(aimDir) * MathHelp.RadToDeg;
            }
        }

        // a pig carrying a ball to a plate, hole, bin, dartboard or toilet spits it there once the
        // spit time that SetNewTarget set has run out
        if (spitTimer > 0f && CapturedBall())
        {
            spitTimer -= timestep;
            if (spitTimer <= 0f)
            {
                SpitBallIntentional();
            }
        }

        // a pig on its own nest stays there while the egg hatches: it rolls for no boost
        if (!HatchingOnOwnNest())
        {
            gameMode.CheckToBoost(this, timestep);
        }
    }

    private bool HatchingOnOwnNest()
    {
        return targetObj != null && targetObj == targetNest && targetNest.EggNeedsHatching();
    }

    // the wings of a human pig go back to their idle flap once it stops boosting
    private void UpdateHumanControlledAnims(float timestep)
    {
        if (currentState != STATE_BOOST && oldState == STATE_BOOST && currentStateTime <= timestep)
        {
            pigWingLeft.ResetIdleAnim();
            pigWingRight.ResetIdleAnim();
        }
    }

    /// <summary>
    /// The body grows with what the pig holds: minScaleBody plus a quarter per size unit, eased in
    /// over targetSizeGrowTimer.
    /// </summary>
    private void UpdateScoreAndSize(float timestep)
    {
        float newTarget = minScaleBody + 0.25f * getSize();
        if (newTarget != targetEndSizeGrow)
        {
            targetStartSizeGrow = scale.x;
            targetEndSizeGrow = newTarget;
            targetSizeGrowTimer.reset();
        }
        targetSizeGrowTimer.update(timestep);
        scale.set(MathHelp.Lerp(targetStartSizeGrow, targetEndSizeGrow, targetSizeGrowTimer.percentDone()));
    }

    // the mouth stays shut while the pig keeps it closed or is stuck with nothing to spit forward
    private void UpdateMouth()
    {
        if (WantsMouthClosed() || (IsBarfingState() && !canBarfForward))
        {
            SpitBallMouthTest();
        }
    }

    // a pig coming off sickness burps up its bubbles, one group at a time
    private void UpdateBubbles(float timestep)
    {
        sickWaitBubblesTimer -= timestep;
        if (sickBubbleCount > 0 && sickWaitBubblesTimer <= 0f)
        {
            LaunchBurpBubbles(2);
        }
    }

    /// <summary>
    /// Sickness from barfed-on balls wears off one step each sickWaitTimerAdd, with a burp of
    /// bubbles for each step.
    /// </summary>
    private void UpdateSickState(float timestep)
    {
        if (sickCount <= 0)
        {
            return;
        }
        sickWaitTimer -= timestep;
        if (sickWaitTimer <= 0f)
        {
            sickCount--;
            sickBubbleCount++;
            sickWaitTimer = sickWaitTimerAdd;
        }
    }

    /// <summary>
    /// A pig that hardly moves flashes while stuck; a computer pig that sits still for
    /// stationaryTimer boosts away, unless it sits on its own nest while the egg hatches.
    /// </summary>
    private void StationaryUpdate(float timestep)
    {
        if (currentState == STATE_BARF_STUCK || currentState == STATE_BARF_STUCK_BREAK)
        {
            UpdateStuckFlash(timestep);
        }
        if (currSpeedActual > 0.01f || !MidGame.staticMidGame.LevelGameplayRunning())
        {
            stationaryTimer.reset();
            return;
        }
        stationaryTimer.update(timestep);
        if (stationaryTimer.isReady() && !HatchingOnOwnNest())
        {
            stationaryTimer.reset();
            StartBoostCPU();
        }
    }

    /// <summary>
    /// Out of a boost the top speed eases back down to the fly speed.
    /// </summary>
    public virtual void IdleUpdate(float timestep)
    {
        if (currentState == STATE_BOOST)
        {
            return;
        }
        if (currentMaxSpeed > flySpeed)
        {
            currentMaxSpeed = MathHelp.DecelLimit(flySpeed, currentMaxSpeed, timestep, currentMaxSpeedChangeAcc);
        }
        else
        {
            currentMaxSpeed = flySpeed;
        }
    }

    private void UpdateOilTime()
    {
        lastOilTime = timeSpentSliding;
    }

    // the camera follows the player it belongs to; in single-player coop it takes every player
    private void UpdatePlayerCamera(float timestep)
    {
        if (!activeInLevel)
        {
            return;
        }
        if (MidGame.singlePlayerCoopActive)
        {
            PigGameBase.camera2D.FollowPosCoop(pos);
        }
        else if (PigGameBase.camera2D.followPlayer1 && MidGame.CurrentPlayer() == this)
        {
            LevelObj level = MidGame.CurrentLevel();
            PigGameBase.camera2D.FollowPos(pos, level.levelExtentsMin, level.levelExtentsMax);
        }
    }

    // the suction radius starts each frame at the regular size; BallTest widens it behind a ball
    // screen
    private void UpdateHeadSuction(float timestep)
    {
        suctionSize = PigHead.forwardSuctionRadiusRegular;
    }

    private void UpdateHeadSuction(FrameTime frameTime)
    {
        UpdateHeadSuction(frameTime.GetStep() * lm);
    }

    /// <summary>
    /// A horned disguise hits every pill bug within attackWidthExtra of the head.
    /// </summary>
    private void HornAttack()
    {
        PigGameObj[] bugs = MidGame.CurrentLevel().pillBugList;
        float reach = pigHead.hitWidthHalf + attackWidthExtra;
        for (int i = 0; i < bugs.Length; i++)
        {
            PigGameObj bug = bugs[i];
            if (bug != null && !bug.Deleted() && bug.CollOn() && CollHelp.CircleCircleHit(pigHead.pos, reach, bug.pos, bug.hitWidthHalf, true))
            {
                DamageInfo.staticDamage.Clear();
                DamageInfo.staticDamage.instigator = this;
                DamageInfo.staticDamage.damager = this;
                DamageInfo.staticDamage.attackDir.set(bug.pos);
                DamageInfo.staticDamage.attackDir.subtract(pos);
                DamageInfo.staticDamage.attackPos.set(pigHead.pos);
                DamageInfo.staticDamage.damageAmount = 1;
                DamageInfo.staticDamage.damageType = playerDamageType;
                bug.DamageHit(DamageInfo.staticDamage);
            }
        }
    }

    public virtual bool DoTalkInteract()
    {
        if (lastTouchObj != null && CanTalkInteract())
        {
            return lastTouchObj.PlayerActionButtonPressed(this);
        }
        return false;
    }

    public virtual bool DoSpitCapturedBall()
    {
        if (ballCapturedObj == null)
        {
            return false;
        }
        SpitBallCaptured(false);
        return true;
    }

    /// <summary>
    /// A stuck pig spits straight out; once ballStuckCountToBarf balls are out it is free.
    /// </summary>
    private bool DoSpitWhenStuck()
    {
        if (ballCount <= 0 || !SpitBall(0f, false, true))
        {
            return false;
        }
        SpitShakeHelper(1f);
        PigGameObj.PlaySoundBarf(MidGame.SPIT_BALL_SOUND);
        ballStuckCountActual++;
        if (ballStuckCountActual >= ballStuckCountToBarf)
        {
            SetState(STATE_NORMAL);
        }
        return true;
    }

    // the way out of a stuck spot: one block ahead along the facing the pig got stuck with
    private void CalcStuckAimPos()
    {
        angleStuck = angle;
        MathHelp.AngToVector(MathHelp.toRadians(angle), stuckAimPos);
        stuckAimPos.multiply(gridSize);
        stuckAimPos.add(pos);
    }

    // within the 20 degrees Update lets the aim swing around angleStuck
    private bool AimingAtStuckPos()
    {
        PigGameObj.scrapVec1.set(stuckAimPos);
        PigGameObj.scrapVec1.subtract(pos);
        if (PigGameObj.scrapVec1.isZero())
        {
            return true;
        }
        float toStuckPos = MathHelp.VectorToAng(PigGameObj.scrapVec1) * MathHelp.RadToDeg;
        return Mathf.Abs(Mathf.DeltaAngle(toStuckPos, aimAngleDesired)) <= 20f;
    }

    /// <summary>
    /// Two objects hit on opposite sides wedge the pig when the gap between them is narrower than
    /// its body; it then counts as stuck and turns along the gap.
    /// </summary>
    private void CheckStuckBetweenObjs(PigGameObj sideObj, PigGameObj oppositeObj)
    {
        if (sideObj == null || oppositeObj == null || sideObj == oppositeObj || sideObj.Deleted() || oppositeObj.Deleted())
        {
            return;
        }
        float gap = sideObj.pos.distance(oppositeObj.pos) - sideObj.hitWidthHalf - oppositeObj.hitWidthHalf;
        if (gap < 2f * hitWidthHalf)
        {
            stuckBetweenWalls++;
            CorrectStuckAngle(sideObj, oppositeObj);
        }
    }

    // the ground wall test of a pig that is not ghosting
    private void TestAgainstWallsOnGroundAlt()
    {
        TestAgainstWallsOnGround();
    }

    // non-release builds: DebugLeft hops the pig two blocks along its facing
    private void CheckDebugJump(Rewired.Player playerPad)
    {
        if (MidGame.releaseBuild || isJumping() || !playerPad.GetButtonDown("DebugLeft"))
        {
            return;
        }
        MathHelp.AngToVector(MathHelp.toRadians(angle), PigGameObj.scrapVec1);
        jumpStartPos.set(pos);
        jumpTargetPos.set(pos.x + 2f * gridSize * PigGameObj.scrapVec1.x, pos.y + 2f * gridSize * PigGameObj.scrapVec1.y);
        jumpTargetValid = true;
        SetSubState(STATE_JUMPING_CONTROL);
    }

    // non-release builds: DebugRight steps the zoom
    private void CheckDebugZoom(Rewired.Player playerPad)
    {
        if (!MidGame.releaseBuild && playerPad.GetButtonDown("DebugRight"))
        {
            MidGame.staticMidGame.ChangeZoomPlayer();
        }
    }
}
