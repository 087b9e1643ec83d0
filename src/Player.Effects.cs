/*
 * Spawns the player's particle effects (confetti, burp bubbles, brake and jump dust, teleport
 * dust, oil drips, boost sparks, tail and invincibility flashes, bacon bits) and keeps the
 * invincibility timer, the eaten-ball count and the max-boost eating flag. Each effect uses the
 * same pattern: clear the shared static FxInfoPack.staticPack, fill in its fields, then call
 * LaunchGroupSpread on a particle class such as FxChunksGeneral, FxChunksGeneralBig or FlashObj,
 * which reads that pack. The pack and the scratch vectors scrapVec1 and scrapVec2 are shared, so
 * an effect must finish setting up and launching before another one starts, and any field left set
 * between two launches in one method carries over to the second. Many effects scale their particle
 * counts by MidGame.particleOption or MidGame.barfOption. The per-frame Update methods advance the
 * timers that pace the tail flashes and the invincibility sparks.
 */
using System;
using UnityEngine;
using Rewired;


public partial class Player : AnimSpriteObj
{
    /// <summary>
    /// Launches three colour groups of chunks from one of two motion setups. With spawnVert true,
    /// the chunks come from the head with a drag that opposes the player's velocity. Otherwise,
    /// they burst forward from the front edge of the head. spawnCount sets the upper bound for each
    /// group's size. LaunchBurpBubbles calls this with spawnVert true when confettiBarf is set.
    /// </summary>
    public void SpawnConfetti(int spawnCount, bool spawnVert)
    {
        if (spawnVert)
        {
            // Clear must come first because the pack still holds whatever the previous effect set.
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pigHead.pos);
            // Copies the velocity, normalises it to a unit direction, then scales it by a negative
            // factor. The result is a small acceleration pointing against the direction of travel.
            // The zero check skips normalising when the player is still, so the acceleration
            // simply stays zero.
            FxInfoPack.staticPack.acc.set(mainVel);
            if (!FxInfoPack.staticPack.acc.isZero())
            {
                FxInfoPack.staticPack.acc.normalize();
            }
            // Example: a velocity of (3,4) normalises to (0.6,0.8) and becomes an acceleration of
            // (-0.000012,-0.000016).
            FxInfoPack.staticPack.acc.multiply(-0.00002f);
            FxInfoPack.staticPack.playSpeed = 0.6f;
            FxInfoPack.staticPack.speedAdd = 0.15f;
            FxInfoPack.staticPack.speedMin = 0.02f;
            FxInfoPack.staticPack.spawnRangeX = 10f;
            FxInfoPack.staticPack.spawnRangeY = 10f;
            // A 60-degree range centred on the facing angle spreads the chunks in a forward cone.
            FxInfoPack.staticPack.velLaunchAngle = angle;
            FxInfoPack.staticPack.launchAngleRange = 60f;
            FxInfoPack.staticPack.newIdleAnimIndex = 42;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = false;
            FxInfoPack.staticPack.startScale = 2f;
            FxInfoPack.staticPack.endScale = 2f;
            FxInfoPack.staticPack.lifetime = 1500f;
        }
        else
        {
            // Finds the spawn point: half of the head's scaled half-width along the local x axis,
            // rotated by the facing angle and moved to the head position. Example: scale.x 2 and
            // hitWidthHalf 20 put the point 20 units ahead of the head centre.
            scrapVec1.set(pigHead.scale.x * 0.5f * pigHead.hitWidthHalf, 0f);
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
            scrapVec1.add(pigHead.pos);
            scrapVec2.set(1f, 0f);
            MathHelp.RotateVector(scrapVec2, MathHelp.toRadians(angle));
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(scrapVec1);
            FxInfoPack.staticPack.spawnRangeX = 10f;
            FxInfoPack.staticPack.spawnRangeY = 10f;
            FxInfoPack.staticPack.speedAdd = 1.3f;
            FxInfoPack.staticPack.speedMin = 0.1f;

            // This branch adds deceleration, a fixed acceleration in world x and y, and spin, so
            // these chunks slow down and drift instead of following the drag used in the vertical
            // branch.
            FxInfoPack.staticPack.decelSpeed = 0.0005f;
            FxInfoPack.staticPack.acc.x = 0.0003f;
            FxInfoPack.staticPack.acc.y = 0.0005f;

            FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
            FxInfoPack.staticPack.spinSpeedMin = 0.05f;

            FxInfoPack.staticPack.velLaunchAngle = angle;
            // This cone is narrower than the 60 degrees in the vertical branch, so this burst
            // stays tighter around the facing angle.
            FxInfoPack.staticPack.launchAngleRange = 25f;
            FxInfoPack.staticPack.newIdleAnimIndex = 42;
            FxInfoPack.staticPack.playSpeed = 1f;
            FxInfoPack.staticPack.newLoopingAnim = true;
            FxInfoPack.staticPack.randomizeFrame = true;
            // Picks a start scale of 3 or 4 with equal odds. Both shrink to an end scale of 1.
            if (CalnoLioBase.Rand.Next(2) == 0)
            {
                FxInfoPack.staticPack.startScale = 3f;
            }
            else
            {
                FxInfoPack.staticPack.startScale = 4f;
            }
            FxInfoPack.staticPack.endScale = 1f;
            FxInfoPack.staticPack.lifetime = 3000f;
        }

        // One of three palettes is chosen at random. Each palette launches three groups, changing
        // only the colour fields between calls. All other pack fields stay as set above for all
        // three launches.
        int randNumber = spawnCount;
        int confettiType = CalnoLioBase.Rand.Next(3);
        if (confettiType == 0) //mac and cheese
        {
            //yellowish flakes
            FxInfoPack.staticPack.newRed = 0.91372550f;
            FxInfoPack.staticPack.newGreen = 0.88627450f;
            FxInfoPack.staticPack.newBlue = 0.21176471f;
            // Group size is Rand.Next(spawnCount) plus one. If Next returns 0 to n-1, spawnCount 5
            // gives 1 to 5 chunks per group, so one call launches 3 to 15 chunks in total.
            FxChunksGeneral.LaunchGroupSpread((CalnoLioBase.Rand.Next(randNumber) + 1));

            //white flakes
            FxInfoPack.staticPack.newRed = 1f;
            FxInfoPack.staticPack.newGreen = 1f;
            FxInfoPack.staticPack.newBlue = 1f;
            FxChunksGeneral.LaunchGroupSpread((CalnoLioBase.Rand.Next(randNumber) + 1));

            //cyan flakes
            FxInfoPack.staticPack.newRed = 0f;
            FxInfoPack.staticPack.newGreen = 1f;
            FxInfoPack.staticPack.newBlue = 1f;
            FxChunksGeneral.LaunchGroupSpread((CalnoLioBase.Rand.Next(randNumber) + 1));
        }
        else if (confettiType == 1) // vanilla wafer
        {
            //light blue flakes
            FxInfoPack.staticPack.newRed = 0.8f;
            FxInfoPack.staticPack.newGreen = 0.89411765f;
            FxInfoPack.staticPack.newBlue = 0.99215686f;
            FxChunksGeneral.LaunchGroupSpread((CalnoLioBase.Rand.Next(randNumber) + 1));

            //light red flakes
            FxInfoPack.staticPack.newRed = 0.9764706f;
            FxInfoPack.staticPack.newGreen = 0.79607844f;
            FxInfoPack.staticPack.newBlue = 0.79607844f;
            FxChunksGeneral.LaunchGroupSpread((CalnoLioBase.Rand.Next(randNumber) + 1));

            //pink flakes
            FxInfoPack.staticPack.newRed = 0.89411765f;
            FxInfoPack.staticPack.newGreen = 0.12941177f;
            FxInfoPack.staticPack.newBlue = 0.52156866f;
            FxChunksGeneral.LaunchGroupSpread((CalnoLioBase.Rand.Next(randNumber) + 1));
        }
        else if (confettiType == 2) // bacon
        {
            //salmon flakes
            FxInfoPack.staticPack.newRed = 0.95294120f;
            FxInfoPack.staticPack.newGreen = 0.66274510f;
            FxInfoPack.staticPack.newBlue = 0.56078434f;
            FxChunksGeneral.LaunchGroupSpread((CalnoLioBase.Rand.Next(randNumber) + 1));

            //peach flakes
            FxInfoPack.staticPack.newRed = 0.93333334f;
            FxInfoPack.staticPack.newGreen = 1f;
            FxInfoPack.staticPack.newBlue = 0.79607844f;
            FxChunksGeneral.LaunchGroupSpread((CalnoLioBase.Rand.Next(randNumber) + 1));

            //green flakes
            FxInfoPack.staticPack.newRed = 0.52156866f;
            FxInfoPack.staticPack.newGreen = 0.89411765f;
            FxInfoPack.staticPack.newBlue = 0.50980395f;
            FxChunksGeneral.LaunchGroupSpread((CalnoLioBase.Rand.Next(randNumber) + 1));
        }

    }

    /// <summary>
    /// Shakes the camera, then, only at particle settings up to PARTICLE_OPTION_SOME, fires two
    /// mirrored fans of three big dust puffs from the body's edge.
    /// </summary>
    private void SpawnBrakesSmoke()
    {
        PigGameBase.camera2D.CameraShake(300f, 4f);

        // The camera shake above happens at every particle setting. Only the puffs depend on this
        // check.
        if (MidGame.particleOption <= MidGame.PARTICLE_OPTION_SOME)
        {
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.spawnRangeX = 4f;
            FxInfoPack.staticPack.spawnRangeY = 4f;
            FxInfoPack.staticPack.speedAdd = 0.05f;
            FxInfoPack.staticPack.speedMin = 0.15f;
            FxInfoPack.staticPack.decelSpeed = 0.00035f;
            FxInfoPack.staticPack.decelSpeedSpin = 0.0001f;
            FxInfoPack.staticPack.newIdleAnimIndex = STATE_WARP_IN;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
            FxInfoPack.staticPack.spinSpeedMin = 0.01f;
            FxInfoPack.staticPack.startScale = 1.5f;
            FxInfoPack.staticPack.endScale = 1.5f;
            FxInfoPack.staticPack.lifetime = 2000f;
            // The first fan steps from 90 to 70 to 50 degrees off the facing angle. The second
            // loop mirrors it at minus 90, minus 70 and minus 50, giving three puffs on each side.
            float launchAngleMod = 90f;

            for (int i = 0; i < 3; i++)
            {
                // scrapVec1 has to be reset on every pass because RotateVector changes it in
                // place. Without the reset, the rotations would build on each other.
                scrapVec1.set(hitWidthHalf, 0f);
                MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle + launchAngleMod));
                FxInfoPack.staticPack.startPos.set(pos);
                FxInfoPack.staticPack.startPos.add(scrapVec1);
                FxInfoPack.staticPack.velLaunchAngle = angle + launchAngleMod;
                // Both the particle's launch angle and its velocity direction are set to the same
                // offset angle, so each puff both faces and moves outward from the point where it
                // spawns.
                FxInfoPack.staticPack.launchAngle = angle + launchAngleMod;
                FxChunksGeneralBig.LaunchGroupSpread(1);
                launchAngleMod -= 20;
            }

            FxInfoPack.staticPack.newIdleAnimIndex = STATE_WARP_IN;
            launchAngleMod = 90f;
            for (int i = 0; i < 3; i++)
            {
                scrapVec1.set(hitWidthHalf, 0f);
                MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle - launchAngleMod));
                FxInfoPack.staticPack.startPos.set(pos);
                FxInfoPack.staticPack.startPos.add(scrapVec1);
                FxInfoPack.staticPack.velLaunchAngle = angle - launchAngleMod;
                FxInfoPack.staticPack.launchAngle = angle - launchAngleMod;
                FxChunksGeneralBig.LaunchGroupSpread(1);
                launchAngleMod -= 20;
            }
        }
    }

    /// <summary>
    /// Bursts 30 big dust chunks at teleportEndPos in every direction, with a shorter camera shake
    /// than the brake effect.
    /// </summary>
    private void SpawnTeleporterDustBlast()
    {
        PigGameBase.camera2D.CameraShake(150f, 4f);
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(teleportEndPos);
        FxInfoPack.staticPack.velLaunchAngle = angle;
        // The spawn scatter equals the player's half-width, so a bigger player leaves a wider
        // cloud.
        FxInfoPack.staticPack.spawnRangeX = hitWidthHalf;
        FxInfoPack.staticPack.spawnRangeY = hitWidthHalf;
        FxInfoPack.staticPack.speedAdd = 0.02f;
        FxInfoPack.staticPack.speedMin = 0.5f;
        FxInfoPack.staticPack.launchAngleRange = 360f;
        FxInfoPack.staticPack.newIdleAnimIndex = 0;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.randomizeFrame = true;
        FxInfoPack.staticPack.decelSpeed = 0.001f;
        FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
        FxInfoPack.staticPack.spinSpeedMin = 0.01f;
        FxInfoPack.staticPack.newAlpha = 0.7f;
        FxInfoPack.staticPack.startScale = 2f;
        FxInfoPack.staticPack.endScale = 2f;
        FxInfoPack.staticPack.lifetime = 900f;

        FxChunksGeneralBig.LaunchGroupSpread(30);
    }
    /// <summary>
    /// Fires six big dust puffs around the body at random angles. This runs only when
    /// particleOption is above PARTICLE_OPTION_SOME, which is the opposite of the condition in
    /// SpawnBrakesSmoke.
    /// </summary>
    private void SpawnJumpHitDust()
    {
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
        {
            PigGameBase.camera2D.CameraShake(150f, 4f);
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.spawnRangeX = 4f;
            FxInfoPack.staticPack.spawnRangeY = 4f;
            FxInfoPack.staticPack.speedAdd = 0.05f;
            FxInfoPack.staticPack.speedMin = 0.15f;
            FxInfoPack.staticPack.decelSpeed = 0.00035f;
            FxInfoPack.staticPack.decelSpeedSpin = 0.0001f;
            FxInfoPack.staticPack.newIdleAnimIndex = STATE_WARP_IN;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
            FxInfoPack.staticPack.spinSpeedMin = 0.01f;

            FxInfoPack.staticPack.startScale = 1.5f;
            FxInfoPack.staticPack.endScale = 1.5f;

            FxInfoPack.staticPack.lifetime = 2000f;
            // The first puff sits 0 to 179 degrees off the facing angle. Each later puff steps
            // back by Rand.Next(20, 90) more degrees.
            float launchAngleMod = CalnoLioBase.Rand.Next(180);

            for (int i = 0; i < 6; i++)
            {
                scrapVec1.set(hitWidthHalf, 0f);
                MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle + launchAngleMod));
                FxInfoPack.staticPack.startPos.set(pos);
                FxInfoPack.staticPack.startPos.add(scrapVec1);
                FxInfoPack.staticPack.velLaunchAngle = angle + launchAngleMod;
                FxInfoPack.staticPack.launchAngle = angle + launchAngleMod;

                FxChunksGeneralBig.LaunchGroupSpread(1);

                // Example: with a start of 100 and steps of 30, 50, 20, 80 and 40, the puffs land
                // at 100, 70, 20, 0, -80 and -120 degrees relative to the facing angle. The five
                // steps together cover 100 to about 445 degrees, so puffs can wrap around and
                // overlap.
                launchAngleMod -= CalnoLioBase.Rand.Next(20, 90);
            }
        }
    }

    /// <summary>
    /// Spawns ten flashes within 30 units of the body. They are owned by this player, so they
    /// belong to it rather than floating free. AddEatenBall calls this only when the ball count
    /// goes from 4 to 5.
    /// </summary>
    private void LaunchGottenBiggerEffects()
    {
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(pos);
        FxInfoPack.staticPack.spawnRangeX = 30f;
        FxInfoPack.staticPack.spawnRangeY = 30f;
        FxInfoPack.staticPack.newIdleAnimIndex = 2;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.startScale = 2f;
        FxInfoPack.staticPack.endScale = 2f;
        FxInfoPack.staticPack.newOwner = this;
        FlashObj.LaunchGroupSpread(10);
    }

    /// <summary>
    /// For the robot version only, fires a flash 50 units behind the body each time tailFlashTimer
    /// elapses. The flash is owned by pigTail and keeps its own angle. Other versions never advance
    /// this timer.
    /// </summary>
    private void UpdateTailFlash(float timestep)
    {
        if (robotVersion)
        {
            tailFlashTimer.update(timestep);
            if (tailFlashTimer.isReady())
            {
                tailFlashTimer.reset();

                // A negative local x value, rotated by the facing angle, puts the point behind the
                // player whichever way it faces.
                scrapVec1.set(-50f, 0f);
                MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
                scrapVec1.add(pos);

                FxInfoPack.staticPack.Clear();
                FxInfoPack.staticPack.startPos.set(scrapVec1);
                FxInfoPack.staticPack.newIdleAnimIndex = 4;
                FxInfoPack.staticPack.fxType = 3;
                FxInfoPack.staticPack.attachMatchAngle = false;
                FxInfoPack.staticPack.newOwner = pigTail;

                // Only green and blue are lowered. Red keeps the value Clear leaves.
                FxInfoPack.staticPack.newGreen = 0.2f;
                FxInfoPack.staticPack.newBlue = 0.2f;

                FxInfoPack.staticPack.startScale = 4f;
                FxInfoPack.staticPack.endScale = 5f;
                FxInfoPack.staticPack.lifetime = 500f;

                FlashObj.LaunchGroupSpread(1);
            }
        }
    }

    /// <summary>
    /// The player counts as invincible while invincibleTimer has not yet elapsed.
    /// </summary>
    public bool IsInvincible()
    {
        return !invincibleTimer.isReady();
    }

    /// <summary>
    /// Restarts the timer at setTime only when GetTime() is below setTime. A call whose setTime
    /// does not exceed GetTime() leaves the timer unchanged.
    /// </summary>
    public void SetInvincibility(float setTime)
    {
        if (invincibleTimer.GetTime() < setTime)
        {
            invincibleTimer.reset(setTime);
        }
    }

    /// <summary>
    /// Advances the invincibility timer once per frame. While it is running, this fires spark rings
    /// on their own timer and syncs the heart display to the timer's progress. Once it is done, the
    /// heart is reset on every call.
    /// </summary>
    private void UpdateInvincibility(float timestep)
    {
        invincibleTimer.update(timestep);
        if (!invincibleTimer.isReady())
        {
            invincibleSparksTimer.update(timestep);
            if (invincibleSparksTimer.isReady())
            {
                invincibleSparksTimer.reset();
                LaunchInvincibleEffects();
            }

            // The heart is updated only when it shows a damage phase other than 0 and the timer
            // has made some progress. A progress of 0 leaves the heart as it is.
            if (pigHeart.GetDamagePhase() != 0)
            {
                float percentOut = invincibleTimer.percentDone();
                if (percentOut > 0f)
                {
                    pigHeart.UpdateHeartFromTimer(percentOut);
                }
            }
        }
        else
        {
            pigHeart.Reset();
        }
    }

    /// <summary>
    /// Fires four attached sparks at 90-degree spacing on a circle around the body. The radius is
    /// twice hitWidthHalf plus 25. The ring's base angle moves 21 degrees on each call, so the
    /// sparks appear to circle around the player.
    /// </summary>
    private void LaunchInvincibleEffects()
    {
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
        FxInfoPack.staticPack.newIdleAnimIndex = 8;
        FxInfoPack.staticPack.fxType = 3;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.startScale = 2f;
        FxInfoPack.staticPack.endScale = 2f;
        FxInfoPack.staticPack.endAlpha = 1f;
        FxInfoPack.staticPack.newOwner = this;
        for (int i = 0; i < 4; i++)
        {
            FxInfoPack.staticPack.startPos.set(2f * hitWidthHalf + 25f, 0f);
            // Example: with invincibleSparksAngle at 21, the four sparks sit at 21, 111, 201 and
            // 291 degrees. On the next call they sit at 42, 132, 222 and 312.
            MathHelp.RotateVector(FxInfoPack.staticPack.startPos, MathHelp.toRadians(invincibleSparksAngle + i * 90f));
            FxInfoPack.staticPack.startPos.add(pos);
            // During slow motion, meaning speedMod strictly between 0 and 1, timeMod is set to its
            // reciprocal. For example, speedMod 0.5 gives timeMod 2. A speedMod of 0 is excluded,
            // so this never divides by zero.
            if (MidGame.staticMidGame.frameTime.speedMod > 0f && MidGame.staticMidGame.frameTime.speedMod < 1f)
            {
                FxInfoPack.staticPack.timeMod = 1f / MidGame.staticMidGame.frameTime.speedMod;
            }
            // Passing FxAttachParticles.fxList sends these sparks to that list, and newOwner above
            // ties them to this player.
            FxChunksGeneral.LaunchGroupSpread(1, FxAttachParticles.fxList);
        }
        invincibleSparksAngle += 21f;
    }

    /// <summary>
    /// Runs after ballCount changes and replays the idle animation through PlayIdleAnim.
    /// </summary>
    private void UpdateBallCount()
    {
        int tempCount = BallCount();
        if (tempCount > 10)
        {
            tempCount = 10;
        }
        else if (tempCount < 2)
        {
            tempCount = 0;
        }

        PlayIdleAnim();
    }

    /// <summary>
    /// Records one eaten ball. It raises stats, applies disguise bonuses, grows the count up to
    /// ballMax, plays the grow flash at the fifth ball, triggers a checkpoint and updates the
    /// shared ateOnlyAtMaxBoost flag.
    /// </summary>
    private void AddEatenBall()
    {
        // Saves the count before the increment so the 4-to-5 step can be detected further down.
        int tempBallCount = ballCount;

        // Stat events and disguise effects apply only to a human player in single-player outside
        // the editor.
        if (MidGame.staticMidGame.SinglePlayerNotEditor() && !cpuControlled)
        {
            EventsManager.TriggerStatEvent(EventName.BallsEaten, 1f);
            float addExtraGoalTime = 0f;
            if (pigDisguise != null)
            {
                addExtraGoalTime = pigDisguise.GetEatingAddsGoalTime();

                if (pigDisguise.EatingDropsAsteroids())
                {
                    AsteroidObj.LaunchObj(pos, false, true);
                }
            }
            // Goal time is added only when no map is active and the disguise gave a nonzero
            // amount. The time effect is drawn at the player's position first.
            if (!MidGame.MapActive() && addExtraGoalTime != 0f)
            {
                MakeTimeEffects(pos, addExtraGoalTime);
                MidGame.GetCurrentGameMode().addLevelGoalTime(addExtraGoalTime);
            }
        }
        // The progress tally goes up on every eaten ball, even when ballCount is already at
        // ballMax.
        MidGame.playerProgress.YellowBallCountAdd(1);

        // Once ballCount reaches ballMax, further balls leave it there and the idle animation is
        // not refreshed.
        if (ballCount < Player.ballMax)
        {
            ballCount++;
            UpdateBallCount();

            if (tempBallCount == 4 && ballCount == 5)
            {
                LaunchGottenBiggerEffects();
            }
        }

        if (currentLevel.myCheatObj != null)
        {
            HitCheckpoint();
        }


        // ateOnlyAtMaxBoost is a static flag that this method only ever sets to false. Before
        // tracking starts, eating at any stage other than boostStageMax clears it. The first ball
        // eaten at max stage starts the tracker. After that, the flag is cleared only if
        // lostMaxBoost is set.
        if (startMaxBoostTracker)
        {
            if (lostMaxBoost)
            {
                Player.ateOnlyAtMaxBoost = false;
            }
        }
        else if (boostStage != boostStageMax)
        {
            Player.ateOnlyAtMaxBoost = false;
        }
        else
        {
            startMaxBoostTracker = true;
        }
    }

    /// <summary>
    /// Releases one burp: either a confetti burst or a cone of bubble chunks from the head. Both
    /// paths use one of sickBubbleCount. Only the bubble path restarts the wait timer at its
    /// maximum.
    /// </summary>
    private void LaunchBurpBubbles(int launchCount)
    {
        if (confettiBarf)
        {
            SpawnConfetti(launchCount, true);
            sickBubbleCount--;
        }
        else
        {
            sickWaitBubblesTimer = sickWaitBubblesTimeMax;
            sickBubbleCount--;
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pigHead.pos);
            // Uses the same drag against velocity as the vertical confetti setup, but with its own
            // idle animation index.
            FxInfoPack.staticPack.acc.set(mainVel);
            if (!FxInfoPack.staticPack.acc.isZero())
            {
                FxInfoPack.staticPack.acc.normalize();
            }
            FxInfoPack.staticPack.acc.multiply(-0.00002f);
            FxInfoPack.staticPack.playSpeed = 0.6f;
            FxInfoPack.staticPack.speedAdd = 0.15f;
            FxInfoPack.staticPack.speedMin = 0.02f;
            FxInfoPack.staticPack.spawnRangeX = 10f;
            FxInfoPack.staticPack.spawnRangeY = 10f;
            FxInfoPack.staticPack.velLaunchAngle = angle;
            FxInfoPack.staticPack.launchAngleRange = 60f;
            FxInfoPack.staticPack.newIdleAnimIndex = 10;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = false;
            FxInfoPack.staticPack.startScale = 2f;
            FxInfoPack.staticPack.endScale = 2f;
            FxInfoPack.staticPack.lifetime = 1500f;
            // At barfOption BARF_OPTION_LEAST or lower, a single bubble is launched no matter what
            // launchCount asks for.
            if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
            {
                FxChunksGeneral.LaunchGroupSpread(launchCount);
            }
            else
            {
                FxChunksGeneral.LaunchGroupSpread(1);
            }
        }
    }

    /// <summary>
    /// Spawns looping, spinning oil chunks at a random direction around the body. They start two
    /// half-widths out and shrink from 2.6 to 0.6 over their lifetime.
    /// </summary>
    private void LaunchOilDrips()
    {
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.spawnRangeX = 10f;
        FxInfoPack.staticPack.spawnRangeY = 10f;
        FxInfoPack.staticPack.speedAdd = 0.1f;
        FxInfoPack.staticPack.speedMin = 0.05f;
        FxInfoPack.staticPack.launchAngleRange = 15f;
        FxInfoPack.staticPack.launchAngleIsVel = true;
        FxInfoPack.staticPack.newIdleAnimIndex = 46;
        FxInfoPack.staticPack.newLoopingAnim = true;
        FxInfoPack.staticPack.randomizeFrame = true;
        FxInfoPack.staticPack.startScale = 2.6f;
        FxInfoPack.staticPack.spinSpeedAdd = 0.15f;
        FxInfoPack.staticPack.spinSpeedMin = 0f;
        FxInfoPack.staticPack.endScale = 0.6f;
        FxInfoPack.staticPack.lifetime = 350f;
        // Uses UnityEngine.Random, unlike the other effects, which use CalnoLioBase.Rand. The same
        // angle sets both the spawn point's direction and the launch direction, so the drips fly
        // outward.
        float shootDir = UnityEngine.Random.Range(0f, 360f);
        FxInfoPack.staticPack.velLaunchAngle = shootDir;
        scrapVec1.set(hitWidthHalf * 2f, 0f);
        MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(shootDir));
        FxInfoPack.staticPack.startPos.set(pos);
        FxInfoPack.staticPack.startPos.add(scrapVec1);
        FxInfoPack.staticPack.velLaunchAngle = shootDir;
        // Three drips are launched above PARTICLE_OPTION_LEAST and one at that setting or below.
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
        {
            FxChunksGeneral.LaunchGroupSpread(3);
        }
        else
        {
            FxChunksGeneral.LaunchGroupSpread(1);
        }
    }

    /// <summary>
    /// Runs while boosting, while at or above the full-boost start speed, or while checking for the
    /// next boost stage. It fires an optional inward wave ring, then wing sparks whose look depends
    /// on the speed tier, plus an extra chunk when jelloBoost is set.
    /// </summary>
    private void LaunchBoostSparks()
    {
        if (currentState == STATE_BOOST || currSpeed >= getBoostSpeedFullStart() || checkForNextBoostStage)
        {
            // Early in the boost state, before boostAttackTime, the sparks play faster (2.5
            // instead of 1.5) and start at a higher minimum speed.
            bool boostAttack = currentStateTime < boostAttackTime;
            float maxColorValue = 0.2f;
            int fxType = MidGame.CurrentLevel().MultiplayerActive() ? 3 : 0;
            float playSpeed = boostAttack ? 2.5f : 1.5f;
            float rad = 2f;
            float green = 1f;
            float red = 1f;
            float blue = 1f;
            float angleLanuch;
            // The wave ring fires only during the stage check and only while stoppedBoostingTime
            // is still below stoppedBoostingTimeEffects.
            if (checkForNextBoostStage && stoppedBoostingTime < stoppedBoostingTimeEffects)
            {
                FxInfoPack.staticPack.Clear();
                FxInfoPack.staticPack.speedMin = 0f;
                FxInfoPack.staticPack.spawnRangeX = 5f;
                FxInfoPack.staticPack.spawnRangeY = 5f;
                FxInfoPack.staticPack.launchAngleRange = 5f;
                FxInfoPack.staticPack.launchAngleIsVel = true;
                FxInfoPack.staticPack.newIdleAnimIndex = 39;
                FxInfoPack.staticPack.fxType = fxType;
                FxInfoPack.staticPack.newLoopingAnim = true;
                rad = 3.5f;
                FxInfoPack.staticPack.startScale = rad;
                FxInfoPack.staticPack.endScale = rad;
                // Only the alt wave is tinted. The other wave keeps the colour left by Clear.
                if (boostSparksAlt)
                {
                    FxInfoPack.staticPack.newRed = 0.7f;
                    FxInfoPack.staticPack.newGreen = 0.3f;
                    FxInfoPack.staticPack.newBlue = 0.3f;
                }
                FxInfoPack.staticPack.playSpeed = 2.5f;
                FxInfoPack.staticPack.newOwner = this;
                FxInfoPack.staticPack.attachMatchAngle = false;
                FxInfoPack.staticPack.lifetime = 3000f;
                // The wave ends up using fxType 3 even in single-player, because this line
                // overrides the value assigned a few lines above.
                FxInfoPack.staticPack.fxType = 3;
                int numWaveFlashes = 16;
                // The ring's start angle shifts with boostWaveCount. Example: count 2 gives a
                // spacing of 12 and a start of 24, plus 12 more when the wave is not alt, so 36.
                // The 16 flashes are 22.5 degrees apart.
                float angleBetween = 4 + (10 - boostWaveCount);
                float angleStart = angleBetween;
                angleStart = angleStart * boostWaveCount;
                if (!boostSparksAlt)
                {
                    angleStart += angleBetween;
                }
                angleLanuch = 360f / numWaveFlashes;
                float extra = boostWaveCount * 15;
                for (int i = 0; i < numWaveFlashes; i++)
                {
                    // Each flash is placed opposite its launch direction, at 180 degrees plus
                    // angleStart, and launched along angleStart, so it heads back across the body.
                    // The radius shrinks by 15 with each wave count. Example: count 2 gives 1.8
                    // times hitWidthHalf plus 40.
                    scrapVec1.set(hitWidthHalf * 1.8 + 70 - extra, 0f);
                    MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angleStart + 180));
                    FxInfoPack.staticPack.startPos.set(pos);
                    FxInfoPack.staticPack.startPos.add(scrapVec1);
                    FxInfoPack.staticPack.velLaunchAngle = angleStart;
                    FxChunksGeneral.LaunchGroupSpread(1);
                    angleStart += angleLanuch;
                }
                // Alt flips on every wave, and the count rises each time alt turns true, so the
                // count goes up once every two waves.
                boostSparksAlt = !boostSparksAlt;
                if (boostSparksAlt)
                {
                    boostWaveCount++;
                }
            }
            // The wave can still fire when the player is stopped, but the wing sparks below need
            // some speed.
            if (currSpeed == 0f)
            {
                return;
            }
            int animIndex = 88;
            // The tiers are checked from the highest down, so the highest stage the speed reaches
            // picks the animation and radius. jelloBoost always counts as the top tier.
            if (jelloBoost || currSpeed >= boostSpeedFullStage3)
            {
                rad = 3f;
                animIndex = 91;
                if (CalnoLioBase.Rand.NextDouble() > 0.5)
                {
                    red = 0.1f;
                    green = 0.6f;
                    blue = 1f;
                }
                else
                {
                    red = 0.1f;
                    green = 0.9f;
                    blue = 0.4f;
                }
            }
            else if (currSpeed >= boostSpeedFullStage2)
            {
                rad = 3f;
                animIndex = 90;
                if (CalnoLioBase.Rand.NextDouble() > 0.5)
                {
                    red = 0.9f;
                    green = 1f;
                    blue = 1f;
                }
                else
                {
                    red = 0.5f;
                    green = 0.9f;
                    blue = 0.9f;
                }
            }
            else if (currSpeed >= boostSpeedFullStage1)
            {
                rad = 3f;
                animIndex = 89;
                if (CalnoLioBase.Rand.NextDouble() > 0.5)
                {
                    red = 0.8f;
                    green = 0.8f;
                    blue = 0.2f;
                }
                else
                {
                    green = 0.6f;
                    blue = 0.3f;
                }
            }
            else
            {
                green = 0.6f;
                blue = 0.6f;
            }
            FxInfoPack.staticPack.Clear();
            float angleCurveAdd = 20f;
            float spinMin = 0.3f;
            float spinAdd = 0.03f;
            float yAdd = 10f;
            // The left wing spark is offset by -10 on the local y axis and the right by +10, each
            // rotated by the facing angle.
            scrapVec1.set(0f, -yAdd);
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
            FxInfoPack.staticPack.startPos.set(pigWingLeft.pos);
            FxInfoPack.staticPack.startPos.add(scrapVec1);
            angleLanuch = 0f;
            FxInfoPack.staticPack.speedAdd = 0.001f;
            FxInfoPack.staticPack.speedMin = boostAttack ? 0.15f : 0.0001f;
            FxInfoPack.staticPack.spawnRangeX = 10f;
            FxInfoPack.staticPack.spawnRangeY = 10f;
            FxInfoPack.staticPack.launchAngleRange = 45f;
            FxInfoPack.staticPack.velLaunchAngle = angle + angleLanuch;
            FxInfoPack.staticPack.launchAngleIsVel = true;
            FxInfoPack.staticPack.newIdleAnimIndex = animIndex;
            FxInfoPack.staticPack.fxType = fxType;
            // A negative minimum spin on the left and a positive one on the right, with
            // spinRandomDir off, make the two wings' sparks spin in opposite directions.
            FxInfoPack.staticPack.spinSpeedMin = -spinMin;
            FxInfoPack.staticPack.spinSpeedAdd = spinAdd;
            FxInfoPack.staticPack.spinRandomDir = false;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = false;
            FxInfoPack.staticPack.endAlpha = 1f;
            FxInfoPack.staticPack.startScale = rad;
            FxInfoPack.staticPack.endScale = rad;
            FxInfoPack.staticPack.playSpeed = playSpeed;
            int numFlashes = 2;
            // Low particle settings halve each wing's burst to one flash.
            if (MidGame.particleOption <= MidGame.PARTICLE_OPTION_SOME)
            {
                numFlashes = 1;
            }
            FxChunksGeneral.LaunchGroupSpread(numFlashes);
            scrapVec1.set(0f, yAdd);
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
            FxInfoPack.staticPack.startPos.set(pigWingRight.pos);
            FxInfoPack.staticPack.startPos.add(scrapVec1);
            // Every other pack field carries over from the left-wing launch. Only position,
            // direction and spin are changed for the right wing.
            FxInfoPack.staticPack.velLaunchAngle = angle - angleLanuch;
            FxInfoPack.staticPack.spinSpeedMin = spinMin;
            FxInfoPack.staticPack.spinSpeedAdd = spinAdd;
            FxChunksGeneral.LaunchGroupSpread(numFlashes);
            // Jello boost adds one green chunk, two half-widths ahead of the body, with a
            // 180-degree spread.
            if (jelloBoost)
            {
                red = 0f;
                blue = 0.2f;
                green = 1f;
                FxInfoPack.staticPack.Clear();
                scrapVec1.set((2f * hitWidthHalf), 0f);
                MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
                FxInfoPack.staticPack.startPos.set(pos);
                FxInfoPack.staticPack.startPos.add(scrapVec1);
                FxInfoPack.staticPack.speedAdd = 0.001f;
                FxInfoPack.staticPack.speedMin = 0.01f;
                FxInfoPack.staticPack.spawnRangeX = 10f;
                FxInfoPack.staticPack.spawnRangeY = 10f;
                FxInfoPack.staticPack.launchAngleRange = 180f;
                FxInfoPack.staticPack.velLaunchAngle = CalnoLioBase.Rand.Next() * 360f;
                FxInfoPack.staticPack.launchAngleIsVel = true;
                FxInfoPack.staticPack.newIdleAnimIndex = 36;
                FxInfoPack.staticPack.fxType = fxType;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.randomizeFrame = false;
                FxInfoPack.staticPack.newRed = red;
                FxInfoPack.staticPack.newGreen = green;
                FxInfoPack.staticPack.newBlue = blue;
                rad = 3f;
                FxInfoPack.staticPack.startScale = rad;
                FxInfoPack.staticPack.endScale = rad;
                FxInfoPack.staticPack.playSpeed = playSpeed;
                FxChunksGeneral.LaunchGroupSpread(1);
            }
        }
    }

    /// <summary>
    /// Bursts bacon chunks from the head with drag against velocity. They are not owned by the
    /// player and go to FxBaconParticles.fxList. The effect is skipped for the robot version, when
    /// bacon bits are turned off, or at PARTICLE_OPTION_LEAST or below.
    /// </summary>
    private void LaunchDamageBacon()
    {
        if (!robotVersion && MidGame.showBaconBits && MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
        {
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pigHead.pos);
            FxInfoPack.staticPack.acc.set(mainVel);
            if (!FxInfoPack.staticPack.acc.isZero())
            {
                FxInfoPack.staticPack.acc.normalize();
            }
            FxInfoPack.staticPack.acc.multiply(-0.00002f);
            FxInfoPack.staticPack.playSpeed = 0.6f;
            FxInfoPack.staticPack.speedAdd = 0.05f;
            FxInfoPack.staticPack.speedMin = 0.5f;
            FxInfoPack.staticPack.spawnRangeX = 10f;
            FxInfoPack.staticPack.spawnRangeY = 10f;
            FxInfoPack.staticPack.decelSpeed = 0.0015f;
            FxInfoPack.staticPack.spinSpeedMin = 0.0002f;
            FxInfoPack.staticPack.spinSpeedAdd = 0.0001f;
            FxInfoPack.staticPack.velLaunchAngle = angle;
            FxInfoPack.staticPack.launchAngleRange = 360f;
            FxInfoPack.staticPack.newIdleAnimIndex = FxBaconParticles.ANIMS_BACON;
            FxInfoPack.staticPack.extraIdleAnimIndex = 37;
            FxInfoPack.staticPack.newLoopingAnim = true;
            FxInfoPack.staticPack.randomizeFrame = true;
            FxInfoPack.staticPack.startScale = 4f;
            FxInfoPack.staticPack.endScale = 4f;
            FxInfoPack.staticPack.lifetime = 2500f;
            FxInfoPack.staticPack.attachMatchAngle = false;
            FxInfoPack.staticPack.newOwner = null;
            // Uses the same slow-motion compensation as the invincibility sparks.
            if (MidGame.staticMidGame.frameTime.speedMod > 0f && MidGame.staticMidGame.frameTime.speedMod < 1f)
            {
                FxInfoPack.staticPack.timeMod = 1f / MidGame.staticMidGame.frameTime.speedMod;
            }
            // The count depends on particleOption. Above SOME it is 8. At exactly SOME the first
            // test fails and the second passes, giving 4. The 2-chunk case is reached only for
            // settings above LEAST but below SOME.
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
            {
                FxChunksGeneral.LaunchGroupSpread(8, FxBaconParticles.fxList);
            }
            else if (MidGame.particleOption >= MidGame.PARTICLE_OPTION_SOME)
            {
                FxChunksGeneral.LaunchGroupSpread(4, FxBaconParticles.fxList);
            }
            else
            {
                FxChunksGeneral.LaunchGroupSpread(2, FxBaconParticles.fxList);
            }
        }
    }
}
