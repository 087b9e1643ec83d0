/*
 * Runs the player's per-frame work after movement and draws the player. PostUpdate applies the
 * wall conveyor chosen through CheckKeepConveyor, ticks the active powerup and the body parts,
 * runs the attraction and horn effects that need live gameplay, and probes for a wall block under
 * the player. Draw, TopPlayerDraw and PostDraw render the body, parts, powerup visuals, debug text
 * and on-body markers. Most drawing reuses the scratch vectors scrapDrawVec1 and scrapDrawVec2,
 * with PrepScrapDrawVecsCamera writing the camera-space position into scrapDrawVec1. The flash
 * helpers all fill the shared FxInfoPack.staticPack before launching an effect.
 */
using System.Linq;
using UnityEngine;
using Rewired;

public partial class Player : AnimSpriteObj
{
    /// <summary>
    /// Picks the conveyor that acts on the player this frame. It can be called once per candidate,
    /// and the pick lasts until UpdateFromConveyor clears it. Priority order: the conveyor used
    /// last frame, then the first one offered, then a closer one. For example, with last frame's
    /// conveyor A, offering B at 10 units grabs B, and then offering A at 30 units still switches
    /// to A and locks it.
    /// </summary>
    public void CheckKeepConveyor(WallConveyor newConveyor)
    {
        if (newConveyor == lastConveyorObj && lastConveyorObj != null)
        {
            //keep the conveyor
            closeConveyorObj = newConveyor;
            // The distance is stored even when keeping the conveyor, so closeConveyorDist always
            // matches closeConveyorObj.
            closeConveyorDist = closeConveyorObj.pos.distance(pos);
            // Locks the choice for the rest of the frame; the override branch checks this flag and
            // will not replace the kept conveyor.
            lastConveyorHit = true;
        }
        else if (closeConveyorObj == null)
        {
            //grab the conveyor
            closeConveyorObj = newConveyor;
            // This is the first candidate of the frame, so no distance check is made here. Its
            // distance becomes the bar that later candidates must beat.
            closeConveyorDist = closeConveyorObj.pos.distance(pos);
        }
        else
        {
            //override a conveyor
            float conveyorDist = newConveyor.pos.distance(pos);

            // A different conveyor only replaces the current one when it is within 16 units and
            // nearer than the current one, and never replaces the conveyor kept from last frame.
            if (!lastConveyorHit && conveyorDist < 16f && conveyorDist < closeConveyorDist)
            {
                // Example: the current pick is 12 units away and a new one is 9 away, so the new
                // one takes over. A new one at 20 units would fail the 16 unit limit even if the
                // current pick were farther.
                closeConveyorDist = conveyorDist;
                closeConveyorObj = newConveyor;
            }
        }
    }

    /// <summary>
    /// True whenever the left stick has any non-zero component. It does not check state or speed.
    /// </summary>
    public bool IsTryingToMove()
    {
        // A stick at exactly (0,0) is the only input that counts as not trying to move.
        return !leftStickDir.isZero();
    }

    /// <summary>
    /// Consumes the conveyor choice made since the last call. The choice is then moved to
    /// lastConveyorObj, so CheckKeepConveyor can favour it on the next frame.
    /// </summary>
    private void UpdateFromConveyor()
    {
        //movement force from the wall
        if (closeConveyorObj != null)
            closeConveyorObj.MovePlayer(this);

        // Remembering this conveyor, even when it is null, decides which conveyor the keep branch
        // of CheckKeepConveyor will match next time.
        lastConveyorObj = closeConveyorObj;
        // Clearing the lock and the pick here means each frame's choice starts fresh. Without
        // this, an old conveyor would keep pushing the player after they left it.
        lastConveyorHit = false;
        closeConveyorObj = null;
        // Large reset distance, so no stale distance carries into the next frame's comparisons.
        closeConveyorDist = 99999f;
    }

    /// <summary>
    /// Per-frame update that runs after the base movement. Inactive players are skipped entirely.
    /// </summary>
    public override void PostUpdate(FrameTime frameTime)
    {
        if (!activeInLevel)
            return;

        // The player-step clock is scaled by lm. The same stepTime drives every effect timer
        // below.
        float stepTime = frameTime.GetStepPlayer() * lm;

        if (cpuControlled)
        {
            // CPU-controlled players use the general step instead of the player step. They still
            // get the lm scaling.
            stepTime = frameTime.GetStep() * lm;
        }

        // The conveyor push is applied before base.PostUpdate, and the conveyor choice is reset at
        // the same time.
        UpdateFromConveyor();

        base.PostUpdate(frameTime);


        //power ups
        switch (powerupActiveType)
        {
            // Only the powerup in powerupActiveType is ticked. When its own "dead" check returns
            // true the type goes back to POWERUP_NONE, which also stops Draw from drawing it.
            case PowerupBase.POWERUP_SHIELD:
                pigShield.Update(frameTime);
                if (pigShield.ShieldIsDead())
                {
                    powerupActiveType = PowerupBase.POWERUP_NONE;
                }
                break;
            case PowerupBase.POWERUP_BANANAS:
                pigBanana.Update(frameTime);
                if (pigBanana.BananaIsDead())
                {
                    powerupActiveType = PowerupBase.POWERUP_NONE;
                }
                break;
            case PowerupBase.POWERUP_MAGNET:
                pigMagnet.Update(frameTime);
                if (pigMagnet.MagnetIsDead())
                {
                    powerupActiveType = PowerupBase.POWERUP_NONE;
                }
                break;
            case PowerupBase.POWERUP_ANTENNA:
                pigAntenna.Update(frameTime);
                if (pigAntenna.AntennaIsDead())
                {
                    powerupActiveType = PowerupBase.POWERUP_NONE;
                }
                break;
            case PowerupBase.POWERUP_WAND:
                pigWand.Update(frameTime);
                if (pigWand.WandIsDead())
                {
                    powerupActiveType = PowerupBase.POWERUP_NONE;
                }
                break;
            case PowerupBase.POWERUP_PEPPERMINT:
                pigPeppermint.Update(frameTime);
                if (pigPeppermint.PeppermintIsDead())
                {
                    powerupActiveType = PowerupBase.POWERUP_NONE;
                }
                break;

        }

        //player parts

        pigHead.Update(frameTime);
        // CheckSpitForward and UpdateHeadSuction run right after the head update, so they see the
        // head's position for this frame.
        CheckSpitForward();
        UpdateHeadSuction(frameTime);
        pigEyes.Update(frameTime);
        pigWingLeft.Update(frameTime);
        pigWingRight.Update(frameTime);
        pigTail.Update(frameTime);
        pigArrow.Update(frameTime);


        if (pigDisguise != null)
        {
            // The disguise is positioned from the head after the head has updated. Moving this
            // call above pigHead.Update would make it lag one frame.
            pigDisguise.UpdateToPart(pigHead, frameTime);
        }


        // Attraction, gate and horn effects run only while level gameplay is running. Their timers
        // stay frozen otherwise.
        if (MidGame.staticMidGame.LevelGameplayRunning())
        {

            //magnet
            if (magnetAdd != 0f)
            {
                // magFxTimer is shared with the boost attraction below. When both magnetAdd and
                // boostMagnetAdd are non-zero during boost, it advances twice in one frame.
                magFxTimer.update(stepTime);
                // The sign of magnetAdd picks the direction: a positive value passes true for the
                // fourth argument and a negative one passes false.
                PigMagnet.AttractBalls(magnetAdd, this, magFxTimer, magnetAdd > 0f, false);
            }
            //boost attraction
            if (currentState == STATE_BOOST)
            {
                if (boostMagnetAdd != 0)
                {
                    magFxTimer.update(stepTime);
                    PigMagnet.AttractBalls(boostMagnetAdd, this, magFxTimer, boostMagnetAdd > 0, false);
                }
            }
            //spike attraction
            if (spikeMagnetAdd != 0)
            {
                spikeMagFxTimer.update(stepTime);
                // Spike attraction has its own timer and passes true for the final argument,
                // unlike the two calls above.
                PigMagnet.AttractBalls(spikeMagnetAdd, this, spikeMagFxTimer, spikeMagnetAdd > 0, true);
            }

            //gate attraction
            if (activeGate != null)
            {
                zapGateFxTimer.update(stepTime);
                PigMagnet.LaunchAttractParticles(activeGate, this, zapGateFxTimer, true);
            }

            //horn attack
            if (attackWidthExtra > 0f)
            {
                // The horn attack repeats on a timer only while attackWidthExtra is positive.
                // Resetting before HornAttack restarts the interval; for example, a timer that is
                // ready every 500 units fires once per 500 units of step time.
                hornAttackTimer.update(stepTime);
                if (hornAttackTimer.isReady())
                {
                    hornAttackTimer.reset();
                    HornAttack();
                }
            }
        }

        pigSymbol.Update(frameTime);

        // The previous frame's result is kept before probing again, so code reading both fields
        // can see when the player steps onto or off a block.
        lastHitBelowObj = hitBelowObj;
        if (!isJumping() && currentState != STATE_INSIDE_CLAM && !IsGhosting())
        {
            lineStartPos.set(pos);
            lineEndPos.set(lineStartPos);
            // The start and end points are the same, so this tests for a wall block at the
            // player's own position and not along a line.
            hitBelowObj = MidGame.CurrentLevel().LineHitWallObjs4(lineStartPos, lineEndPos, PigGameObj.COLL_TYPE_WALLBLOCK, -1, -1, -1);
        }
        else
        {
            // In the air, inside a clam or ghosting there is no block below, so the field is null.
            hitBelowObj = null;
        }
    }

    /// <summary>
    /// Updates the body parts on menu screens using the menu clock instead of the gameplay clock.
    /// The order matches PostUpdate, minus the arrow.
    /// </summary>
    public void UpdatePartsInMenu()
    {
        FrameTime stepTime = MidGame.staticMidGame.menuFrameTime;

        if (!MidGame.MapActive())
        {
            // When no map is active the menu clock is paused during the part updates, so the parts
            // refresh without advancing their animations.
            stepTime.Pause();
        }

        pigHead.Update(stepTime);
        CheckSpitForward();
        UpdateHeadSuction(stepTime);
        pigEyes.Update(stepTime);
        pigWingLeft.Update(stepTime);
        pigWingRight.Update(stepTime);
        pigTail.Update(stepTime);
        if (pigDisguise != null)
        {
            pigDisguise.UpdateToPart(pigHead, stepTime);
        }

        pigSymbol.Update(stepTime);

        if (!MidGame.MapActive())
        {
            // The unpause is paired with the pause above. An early return between the two would
            // leave menuFrameTime paused.
            stepTime.Unpause();
        }
    }

    /// <summary>
    /// Stops any squish on both axes. The time modifiers go back to 1 so the next squish runs at
    /// normal speed unless StartSquishIn sets another value.
    /// </summary>
    public void ResetSquish()
    {
        squishX = 0f;
        squishAccX = 0f;
        squishSpeedXStart = 0f;
        squishSpeedX = 0f;
        squishTimeModX = 1f;
        underScaleX = 0f;
        squishY = 0f;
        squishAccY = 0f;
        squishSpeedYStart = 0f;
        squishSpeedY = 0f;
        squishTimeModY = 1f;
        underScaleY = 0f;
    }

    /// <summary>
    /// Starts a squish that grows and then springs back. Size is scaled by 0.05 to give the
    /// starting speed, and the deceleration is 2% of that speed per time unit. Example: newSize 20
    /// gives speed 1 and acceleration -0.02. The speed reaches 0 after 50 time units, with squishX
    /// peaking at 25, and squishX returns to 0 at 100. A newSpeed of 2 halves that time.
    /// </summary>
    public void StartSquishInX(float newSize, float newSpeed)
    {
        float SQUISH_FACTOR = 0.05f;
        newSize = SQUISH_FACTOR * newSize;

        squishX = 0;
        // The acceleration always opposes the starting speed, so a negative newSize squishes
        // inward and still comes back to zero.
        squishAccX = -0.02f * newSize;
        squishSpeedXStart = newSize;
        squishSpeedX = squishSpeedXStart;
        squishTimeModX = newSpeed;
    }
    /// <summary>
    /// Same as StartSquishInX for the vertical axis, with its own state, so the two axes can run at
    /// once with different sizes and speeds.
    /// </summary>
    public void StartSquishInY(float newSize, float newSpeed)
    {
        float SQUISH_FACTOR = 0.05f;

        newSize = SQUISH_FACTOR * newSize;

        squishY = 0;
        squishAccY = -0.02f * newSize;
        squishSpeedYStart = newSize;
        squishSpeedY = squishSpeedYStart;
        squishTimeModY = newSpeed;
    }



    /// <summary>
    /// Integrates both squish axes for one frame and writes the result into underScaleX and
    /// underScaleY. Draw adds those values to the body scale. Each axis has its own time modifier.
    /// </summary>
    protected void UpdateSquish(FrameTime frameTime)
    {

        float stepTime = frameTime.GetStepPlayer() * squishTimeModX;

        if (cpuControlled)
        {
            stepTime = frameTime.GetStep() * squishTimeModX;
        }


        // A zero starting speed marks the axis as idle. This is the state ResetSquish or a
        // finished squish leaves behind.
        if (squishSpeedXStart != 0)
        {
            bool doEnd = false;

            // Speed is updated before position, so each step moves with the new speed.
            squishSpeedX += squishAccX * stepTime;
            squishX += squishSpeedX * stepTime;
            // The squish ends once it has swung back through zero in the direction opposite to its
            // start. With a positive start, that means speed and position are both at or below
            // zero.
            if (squishSpeedX <= 0 && squishX <= 0 && squishSpeedXStart >= 0)
            {
                doEnd = true;
            }
            else if (squishSpeedX >= 0 && squishX >= 0 && squishSpeedXStart <= 0)
            {
                doEnd = true;
            }


            if (doEnd)
            {
                squishX = 0;
                squishSpeedX = 0;
                squishSpeedXStart = 0;
                // Both branches clear underScaleX, so a finished squish leaves no leftover offset
                // whichever way the sprite faces.
                if (scale.x > 0)
                {
                    underScaleX = 0;
                }
                else
                {
                    underScaleX = 0;
                }
                // Ending the X squish returns at once, so the Y squish does not advance in that
                // same frame.
                return;
            }
            else
            {

                // For a mirrored sprite (negative scale.x) the sign is flipped. Adding it to
                // scale.x then grows the sprite's size in the same visual direction.
                if (scale.x > 0)
                {
                    underScaleX = squishX;
                }
                else
                {
                    underScaleX = -squishX;
                }
            }

        }

        stepTime = frameTime.GetStepPlayer() * squishTimeModY;

        if (cpuControlled)
        {
            stepTime = frameTime.GetStep() * squishTimeModY;
        }


        // Same integration and end test as the X axis. The end branch here has no return, so the
        // method simply falls through to the end.
        if (squishSpeedYStart != 0)
        {
            bool doEnd = false;

            squishSpeedY += squishAccY * stepTime;
            squishY += squishSpeedY * stepTime;
            if (squishSpeedY <= 0 && squishY <= 0 && squishSpeedYStart >= 0)
            {
                doEnd = true;
            }
            else if (squishSpeedY >= 0 && squishY >= 0 && squishSpeedYStart <= 0)
            {
                doEnd = true;
            }

            if (doEnd)
            {
                squishY = 0;
                squishSpeedY = 0;
                squishSpeedYStart = 0;
                if (scale.y > 0)
                {
                    underScaleY = 0;
                }
                else
                {
                    underScaleY = 0;
                }
            }
            else
            {

                if (scale.y > 0)
                {
                    underScaleY = squishY;
                }
                else
                {
                    underScaleY = -squishY;
                }
            }

        }

    }

    /// <summary>
    /// Debug text stacked upward from 150 units left of the player, one 40 unit line per value. CPU
    /// players show their target; human players show state and input vectors.
    /// </summary>
    public void DebugDraw()
    {
        if (cpuControlled)
        {
            FontDrawer fontDrawer = MidGame.fontDrawerEditor;
            float fontHeight = 40;

            scrapDrawVec1.set(pos);
            scrapDrawVec1.x -= 150;
            scrapDrawVec1.y -= fontHeight;

            fontDrawer.color = new Color(255, 255, 255, 255);

            fontDrawer.Clear();
            fontDrawer.Append("target ");

            // With no target object, a targetObjType of 4 prints "pig" and any other value prints
            // "ball".
            if (targetObj != null)
            {
                fontDrawer.Append(targetObj.ToString());

                scrapDrawVec1.y -= fontHeight;
                fontDrawer.drawString(scrapDrawVec1.x, scrapDrawVec1.y);
            }
            else if (targetObjType == 4)
            {
                fontDrawer.Append("pig ");

                scrapDrawVec1.y -= fontHeight;
                fontDrawer.drawString(scrapDrawVec1.x, scrapDrawVec1.y);
            }
            else
            {
                fontDrawer.Append("ball ");

                scrapDrawVec1.y -= fontHeight;
                fontDrawer.drawString(scrapDrawVec1.x, scrapDrawVec1.y);
            }

            fontDrawer.Clear();
            fontDrawer.Append("x: ");
            fontDrawer.Append(primaryTargetPos.x);

            scrapDrawVec1.y -= fontHeight;
            fontDrawer.drawString(scrapDrawVec1.x, scrapDrawVec1.y);

            fontDrawer.Clear();
            fontDrawer.Append("y: ");
            fontDrawer.Append(primaryTargetPos.y);

            scrapDrawVec1.y -= fontHeight;
            fontDrawer.drawString(scrapDrawVec1.x, scrapDrawVec1.y);


            // The yellow point at the secondary target appears while secondaryTargetTimer is still
            // running. Once the timer is ready, the white point marks the primary target.
            if (secondaryTargetTimer.isReady())
            {
                PigGameBase.debugDraw.DrawPoint(primaryTargetPos, 35, 1, 1, 1);
            }
            else
            {
                PigGameBase.debugDraw.DrawPoint(secondaryTargetPos, 35, 1, 1, 0);
            }

        }
        else
        {
            FontDrawer fontDrawer = MidGame.fontDrawerEditor;
            float fontHeight = 40;

            scrapDrawVec1.set(pos);
            scrapDrawVec1.x -= 150;
            scrapDrawVec1.y -= fontHeight;

            fontDrawer.color = new Color(255, 255, 255, 255);

            fontDrawer.Clear();
            fontDrawer.Append("currentState ");
            fontDrawer.Append(currentState);
            scrapDrawVec1.y -= fontHeight;
            fontDrawer.drawString(scrapDrawVec1.x, scrapDrawVec1.y);

            fontDrawer.Clear();
            fontDrawer.Append("left stick x ");
            fontDrawer.Append(leftStickDir.x);
            fontDrawer.Append("y x ");
            fontDrawer.Append(leftStickDir.y);
            scrapDrawVec1.y -= fontHeight;
            fontDrawer.drawString(scrapDrawVec1.x, scrapDrawVec1.y);

            fontDrawer.Clear();
            fontDrawer.Append("aim dir x ");
            fontDrawer.Append(aimDir.x);
            fontDrawer.Append("y x ");
            fontDrawer.Append(aimDir.y);
            scrapDrawVec1.y -= fontHeight;
            fontDrawer.drawString(scrapDrawVec1.x, scrapDrawVec1.y);

            fontDrawer.Clear();
            fontDrawer.Append("main vel x ");
            fontDrawer.Append(mainVel.x);
            fontDrawer.Append("y x ");
            fontDrawer.Append(mainVel.y);
            scrapDrawVec1.y -= fontHeight;
            fontDrawer.drawString(scrapDrawVec1.x, scrapDrawVec1.y);
        }

    }

    /// <summary>
    /// Draws winCheckTimer above the player at double font scale. The value is divided by 1000 and
    /// rounded to the nearest integer.
    /// </summary>
    public void DrawWinTimer()
    {
        PigGameBase.fontDrawer.color = new Color(1, 1, 1, 1);
        PigGameBase.fontDrawer.scale.set(2);
        PigGameBase.fontDrawer.Clear();
        int drawTime = Mathf.RoundToInt(winCheckTimer.GetTime() / 1000);
        PigGameBase.fontDrawer.Append(drawTime);

        scrapDrawVec1.set(pos);
        scrapDrawVec1.x -= 20;
        // The text is raised by the hit radius plus 20, so it clears the body whatever its size.
        scrapDrawVec1.y -= 20 + hitWidthHalf;

        PigGameBase.fontDrawer.drawString(scrapDrawVec1.x, scrapDrawVec1.y);
    }

    /// <summary>
    /// Draws the one-based player number beside the player when the symbol size setting is above
    /// zero. The font scale is 2 plus the index minus 1, so index 1 gives scale 2 and index 3 gives
    /// scale 4.
    /// </summary>
    public void DrawEasyViewSymbol()
    {
        if (PigSymbol.symbolExtraSizeIndex > 0)
        {
            PigGameBase.fontDrawer.color = new Color(1, 1, 1, 0.85f);
            PigGameBase.fontDrawer.scale.set(2f + (PigSymbol.symbolExtraSizeIndex - 1));
            PigGameBase.fontDrawer.Clear();

            PigGameBase.fontDrawer.Append(playerNum + 1);

            scrapDrawVec1.set(80f, 0f);
            // The 80 unit offset is turned by the player's angle plus 90 degrees, so the number
            // stays at the same side of the body as it rotates.
            MathHelp.RotateVector(scrapDrawVec1, MathHelp.toRadians(angle + 90f));
            scrapDrawVec1.add(pos);

            // Half the text width and height are subtracted, so the offset point marks the centre
            // of the number and not its corner.
            scrapDrawVec1.x -= (float)PigGameBase.fontDrawer.getWidth() * 0.5f;
            scrapDrawVec1.y -= (float)PigGameBase.fontDrawer.getHeight() * 0.5f;

            PigGameBase.fontDrawer.drawString(scrapDrawVec1.x, scrapDrawVec1.y);
        }
    }


    /// <summary>
    /// Draws the shadow using the same animation frame as the body. It is skipped once drawing for
    /// the frame is complete and while inside a clam.
    /// </summary>
    public override void DrawShadow()
    {

        if (!drawComplete && currentState != STATE_INSIDE_CLAM)
        {
            // ClampFrameNum runs before drawing, so the shadow never uses a frame index past the
            // end of the animation.
            currentAnim.ClampFrameNum();


            scrapDrawVec2.set(scale);
            scrapDrawVec2.multiply(bodyDownScale);

            scrapDrawVec1.set(pos);
            scrapDrawVec3.set(shadowOfsHighPlayer);
            if (jumpingOverWall)
            {
                // While jumping over a wall, an extra height offset pushes the shadow further from
                // the body.
                scrapDrawVec3.add(shadowWallHeight);
            }

            scrapDrawVec1.add(scrapDrawVec3);
            currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, 0, 0, 0, shadowAlpha, 0);
        }
    }

    /// <summary>
    /// Draws the jelly boost front twice: once at the head and once 24 units ahead along the facing
    /// angle. The animation is updated before each draw, so it moves two steps per call.
    /// </summary>
    public void DrawJelloBoostFront()
    {
        scrapDrawVec2.set(2);
        PigGameObj.PrepScrapDrawVecsCamera(pigHead.pos, jumpPosZ, scrapDrawVec2, jumpPosZ * bodyDownScale);

        jelloBoostFrontAnim.Update(MidGame.staticMidGame.frameTime);


        float alpha = 0.8f;

        // Near or past the boost force time (within 700 of boostForceTime), the first draw is five
        // times its base scale instead of twice, and its alpha comes from boostSpeedFullStart
        // instead of 0.8.
        if (activeBoostTimer > boostForceTime - 700)
        {
            // The multiply comes after PrepScrapDrawVecsCamera, so it scales the camera-adjusted
            // size.
            scrapDrawVec2.multiply(5);
            alpha = boostSpeedFullStart;
        }
        else
        {
            scrapDrawVec2.multiply(2);
        }

        jelloBoostFrontAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, 1, 1, 1, alpha);

        scrapDrawVec1.set(24, 0);
        MathHelp.RotateVector(scrapDrawVec1, MathHelp.toRadians(angle));
        scrapDrawVec1.add(pigHead.pos);
        scrapDrawVec2.set(2);
        PigGameObj.PrepScrapDrawVecsCamera(scrapDrawVec1, jumpPosZ, scrapDrawVec2, jumpPosZ * bodyDownScale);

        jelloBoostFrontAnim.Update(MidGame.staticMidGame.frameTime);
        jelloBoostFrontAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, 1, 1, 1, 1);
    }


    /// <summary>
    /// Draws a pulsing chain from endPos back toward startPos, with one segment every 32 units,
    /// plus one for the endpoint. Example: a length of 100 gives 3 + 1 = 4 segments, placed 0, 32,
    /// 64 and 96 units from endPos.
    /// </summary>
    public void DrawPullString(Vec2 startPos, Vec2 endPos)
    {
        pullStringAnim.Update(MidGame.staticMidGame.frameTime);
        pullStringAnim.ClampFrameNum();

        DottedLine.scrapV1.set(endPos);
        DottedLine.scrapV1.subtract(startPos);
        float stringLength = DottedLine.scrapV1.length();
        float ang = MathHelp.VectorToAng(DottedLine.scrapV1);

        // Equal start and end points draw nothing and leave pullPulseTime unchanged, so the pulse
        // pauses.
        if (!DottedLine.scrapV1.isZero())
        {
            float modOfs = 500;
            pullStringPos.set(endPos);

            float dotChainWidth = 32f;
            int chainWidth = (int)(stringLength / dotChainWidth);
            DottedLine.scrapV1.normalize();
            DottedLine.scrapV1.multiply(dotChainWidth);
            ang = MathHelp.toDegrees(MathHelp.VectorToAng(DottedLine.scrapV1));

            for (int i = 0; i < chainWidth + 1; i++)
            {
                // The width runs between 1 and 3. Each segment lags the previous one by 500 time
                // units, which is 1 radian at the 0.002 rate, so the bulge appears to travel along
                // the chain.
                float widthMod = (1f * Mathf.Sin((pullPulseTime - ((float)(i) * modOfs)) * 0.002f) + 2f);

                scrapDrawVec2.set(2, widthMod);
                pullStringAnim.Draw(pullStringPos, ang, origin, scrapDrawVec2, color, 1);
                pullStringPos.subtract(DottedLine.scrapV1);
            }

            // CPU players advance the pulse on the general step and human players on the player
            // step, matching the clock choice in PostUpdate.
            if (cpuControlled)
            {
                pullPulseTime += MidGame.staticMidGame.frameTime.GetStep();
            }
            else
            {
                pullPulseTime += MidGame.staticMidGame.frameTime.GetStepPlayer();
            }
        }
    }

    public float GetBoostAlpha()
    {
        return 0.75f;
    }

    /// <summary>
    /// Draws the body, parts, powerup visuals and overlays once per frame. It returns early while
    /// warping out, or inside a clam unless forceDrawn is set. drawComplete is set at the end and
    /// blocks any repeat call until something clears it.
    /// </summary>
    public override void Draw()
    {

        if (IsWarpingOut())
        {
            return;
        }

        if (!forceDrawn && currentState == STATE_INSIDE_CLAM)
            return;


        if (!drawComplete)
        {
            if (cpuControlled)
            {
                // CPU name labels appear only in multiplayer, and not on force-drawn copies. They
                // are faint and placed just past the body's hit radius.
                if (!MidGame.singlePlayer && !forceDrawn)
                {
                    PigGameBase.fontDrawer.Scale(1);

                    PigGameBase.fontDrawer.color = new Color(1, 1, 1, 0.3f);
                    PigGameBase.fontDrawer.Clear();
                    PigGameBase.fontDrawer.AppendLocal(cpuDrawName);

                    scrapDrawVec1.set(pos);
                    scrapDrawVec1.x -= 20;
                    scrapDrawVec1.y += 20 + hitWidthHalf;

                    PigGameBase.fontDrawer.drawString(scrapDrawVec1.x, scrapDrawVec1.y);
                }
            }

            if (MidGame.staticMidGame.debugDrawGeneral)
            {
                DebugDraw();

            }

            // Alpha() is saved before slow invisibility drops color.a to 0.5. It is written back
            // after the body draw further down.
            float playerA = Alpha();
            if (slowInvisActive)
            {
                color.a = 0.5f;

                if (pigDisguise != null)
                {
                    pigDisguise.color.a = 0.5f;
                }
            }

            currentAnim.ClampFrameNum();
            drawBoost = false;
            // The boost spike pulse applies only during the first boostForceTime of the boost
            // state.
            if (currentState == STATE_BOOST && currentStateTime < boostForceTime)
            {
                drawBoost = true;
            }

            if (pigDisguise != null)
            {
                pigDisguise.Scale(pigHead.scale);
                pigDisguise.DrawUnder();
            }

            scrapDrawVec2.set(scale.x + underScaleX, scale.y + underScaleY);
            scrapDrawVec2.multiply(bodyDownScale);


            underScaleXBoost = 0;
            if (drawBoost)
            {
                // The sine is shifted by a quarter turn, so the pulse starts at spikesScaleBase
                // when subStateTime is 0, reaches base plus twice spikesScaleAdd at the peak, and
                // never drops below the base.
                underScaleXBoost = spikesScaleAdd * (Mathf.Sin(subStateTime * spikesTimeScale - (Mathf.PI * 0.5f)) + 1f) + spikesScaleBase;
                scrapDrawVec2.x += underScaleXBoost;
                scrapDrawVec2.y += underScaleXBoost;
            }


            PigGameObj.PrepScrapDrawVecsCamera(pos, jumpPosZ, scrapDrawVec2, jumpPosZ * bodyDownScale);
            // The body is drawn first with its normal colour. Barfing or boost then draw a second,
            // tinted pass at 0.75 alpha over it.
            currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);

            if (BarfingActive())
            {
                currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, Red(), Green(), Blue(), GetBoostAlpha(), 1);
            }
            else if (currentState == STATE_BOOST)
            {
                currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, Red(), Green(), Blue(), GetBoostAlpha(), 1);
            }

            // The aim test line runs from the head to the hit point in camera space. Clearing
            // aimTestValid right after means the line shows only in frames where an aim test has
            // just set it.
            if (aimTestValid && !forceDrawn)
            {
                PigGameObj.PrepScrapDrawVecsCameraPos(pigHead.pos);
                scrapDrawVec2.set(PigGameObj.scrapDrawVecCam);
                PigGameObj.PrepScrapDrawVecsCameraPos(aimTestLineHit);
                MidGame.staticMidGame.DrawDottedLine(scrapDrawVec2, PigGameObj.scrapDrawVecCam, Color.white);

                aimTestValid = false;
            }

            // Restores the body alpha that was lowered for slow invisibility, once the body has
            // been drawn.
            color.a = playerA;

            // The part alphas are halved only for the draws that follow. TopPlayerDraw sets them
            // all back to 1 afterward, not to their earlier values.
            if (slowInvisActive)
            {
                playerA = pigTail.color.a;
                pigTail.color.a = 0.5f;
                pigEyes.color.a = 0.5f;
                pigWingLeft.color.a = 0.5f;
                pigWingRight.color.a = 0.5f;

                if (!robotVersion)
                {
                    pigSymbol.color.a = 0.5f;
                }

                pigHead.color.a = 0.5f;

                if (pigDisguise != null)
                {
                    pigDisguise.color.a = 0.5f;
                }
            }

            pigTail.Draw();
            pigWingLeft.Draw();
            pigWingRight.Draw();

            // Symbol, eyes, head, the disguise overlay and any captured ball are drawn after the
            // tail and wings, so they sit on top.
            TopPlayerDraw();

            //powerup stuff
            if (pigHeart.GetActive())
            {
                pigHeart.DrawFromPlayer(pos);
            }

            // Only the active powerup is drawn, matching the single type ticked in PostUpdate.
            switch (powerupActiveType)
            {
                case PowerupBase.POWERUP_SHIELD:
                    pigShield.Draw();
                    break;
                case PowerupBase.POWERUP_BANANAS:
                    pigBanana.Draw();
                    break;
                case PowerupBase.POWERUP_PEPPERMINT:
                    pigPeppermint.Draw();
                    break;
                case PowerupBase.POWERUP_WAND:
                    pigWand.Draw();
                    break;
                case PowerupBase.POWERUP_MAGNET:
                    pigMagnet.Draw();
                    break;
                case PowerupBase.POWERUP_ANTENNA:
                    pigAntenna.Draw();
                    break;

            }

            if (jelloBoost)
            {
                DrawJelloBoostFront();
            }

            // The electric effect shows on about half of the frames, with a random angle and a
            // scale from 2 to 4, which makes it flicker.
            if (isElectric() && CalnoLioBase.Rand.NextDouble() > 0.5)
            {
                electricityEffect.pos.set(pos);
                electricityEffect.SetAnimFrame(CalnoLioBase.Rand.Next(1));
                electricityEffect.angle =  CalnoLioBase.Rand.Next(365);
                electricityEffect.scale.set((float)CalnoLioBase.Rand.NextDouble() * 2f + 2);
                electricityEffect.Draw();
            }


            if (debugDrawCursor && !forceDrawn && cpuControlled)
            {
                // The mouse cursor's position is saved and restored, so borrowing it to mark the
                // CPU's intermediate and primary targets does not move the real cursor.
                scrapDrawVec2.set(MidGame.mouseCursor.pos);

                MidGame.mouseCursor.pos.set(intermediateTargetPos);
                MidGame.mouseCursor.pos.multiply(PigGameBase.camera2D.Zoom());
                MidGame.mouseCursor.Alpha(0.5f);
                MidGame.mouseCursor.Draw();
                MidGame.mouseCursor.Alpha(1f);



                MidGame.mouseCursor.pos.set(primaryTargetPos);
                MidGame.mouseCursor.pos.multiply(PigGameBase.camera2D.Zoom());
                MidGame.mouseCursor.Alpha(0.2f);
                MidGame.mouseCursor.Draw();
                MidGame.mouseCursor.Alpha(1f);

                MidGame.mouseCursor.pos.set(scrapDrawVec2);
            }

            // Debug circles mark the control sphere radius, scaled by targetEndSizeGrow and
            // stuckSizeMod. The second circle is drawn 2 units inside the first.
            float controlSphereWidth = hitWidthHalfStart * targetEndSizeGrow;
            float radiusMod = controlSphereWidth * stuckSizeMod;
            PigGameBase.debugDraw.DrawCircle(pos, radiusMod, 1, 1, 0);
            PigGameBase.debugDraw.DrawCircle(pos, radiusMod - 2, 0, 0, 0);

            drawComplete = true;

        }
    }


    /// <summary>
    /// Draws the top layer of the body. After drawing, it resets the slow invisibility alpha on
    /// every part to 1, undoing the 0.5 values set in Draw.
    /// </summary>
    private void TopPlayerDraw()
    {
        // Robot versions have no symbol, both when drawing it here and when setting its alpha.
        if (!robotVersion)
        {
            pigSymbol.Draw();
        }
        pigEyes.Draw();
        pigHead.Draw();

        if (pigDisguise != null)
        {
            pigDisguise.Scale(pigHead.scale);
            pigDisguise.DrawOver();
        }

        if (slowInvisActive)
        {
            float playerA = 1f;

            pigTail.color.a = playerA;
            pigEyes.color.a = playerA;
            pigWingLeft.color.a = playerA;
            pigWingRight.color.a = playerA;

            if (!robotVersion)
            {
                pigSymbol.color.a = playerA;
            }

            pigHead.color.a = playerA;

            if (pigDisguise != null)
            {
                pigDisguise.color.a = playerA;
            }
        }

        // A captured ball is drawn last, above the head and the disguise.
        if (CapturedBall())
        {
            ballCapturedObj.Draw();
        }
    }

    /// <summary>
    /// Draws overlays after the main pass, and only while level gameplay is running: the arrow, the
    /// barf countdown circle, and the closed-mouth ring with the ball count.
    /// </summary>
    public override void PostDraw()
    {
        base.PostDraw();

        if (MidGame.staticMidGame.LevelGameplayRunning())
        {
            pigArrow.Draw();

            //round to get ball count for barfing
            if (currentState == STATE_BARFING)
            {
                // The number of balls shown for barfing is the tail spit count plus any extra barf
                // damage. It is capped first at ballsSpatMaxSingle and then at the balls actually
                // held. With 3 balls held, a computed 5 shows as 3.
                int ballsToTailSpitBarf = FindBallsToTailHurtSpit(ballCount);

                ballsToTailSpitBarf += extraBallsToBarfDamage;

                //clamp to the maximum
                if (ballsToTailSpitBarf > ballsSpatMaxSingle)
                {
                    ballsToTailSpitBarf = ballsSpatMaxSingle;
                }

                //clamp to the number of balls you have
                if (ballsToTailSpitBarf > ballCount)
                {
                    ballsToTailSpitBarf = ballCount;
                }


                //show the effect
                if (ballsToTailSpitBarf > 0)
                {
                    int damageLevel = (int)((barfTime - currentStateTime) / barfTimeSingleUnit) + 1;

                    float barbTimeCurrent = barfTime - currentStateTime;

                    if (damageLevel > 3)
                    {
                        damageLevel = 3;
                    }
                    else if (damageLevel < 1)
                    {
                        damageLevel = 1;
                    }

                    if (barbTimeCurrent > barfTimeSingleFull)
                    {
                        barbTimeCurrent = barfTimeSingleFull;
                    }
                    else if (barbTimeCurrent < 0)
                    {
                        barbTimeCurrent = 0;
                    }

                    // The countdown circle appears only outside multiplayer. Its frame is elapsed
                    // state time divided by a ninth of barfTimeSingleFull, clamped to 0 through 9.
                    // Example: barfTimeSingleFull of 900 gives 100 per frame, so a state time of
                    // 450 shows frame 4.
                    if (!MidGame.MultiplayerActive())
                    {
                        float timeDraw = barfTimeSingleFull / 9f;
                        int drawFrame = (int)(currentStateTime / timeDraw);

                        if (drawFrame > 9)
                        {
                            drawFrame = 9;
                        }
                        else if (drawFrame < 0)
                        {
                            drawFrame = 0;
                        }


                        barfCircleBackAnim.CurrentFrame(drawFrame);

                        scrapDrawVec2.set(pigSymbol.scale.x);
                        PigGameObj.PrepScrapDrawVecsCamera(pos, jumpPosZ, scrapDrawVec2, jumpPosZ * bodyDownScale);
                        barfCircleBackAnim.Draw(scrapDrawVec1, 0, origin, scrapDrawVec2, Color.white);
                    }
                }
            }

            // The closed-mouth marker is a black copy at 95% scale drawn under a full-size yellow
            // one. The smaller dark copy sits behind the yellow ring.
            if (WantsMouthClosed() && !NonControlState())
            {
                scrapDrawVec2.set(scale.x * 0.95f * bodyDownScale);

                PigGameObj.PrepScrapDrawVecsCamera(pos, jumpPosZ, scrapDrawVec2, jumpPosZ * bodyDownScale);
                damageCircleAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, Color.black);

                scrapDrawVec2.set(scale.x * bodyDownScale);

                PigGameObj.PrepScrapDrawVecsCamera(pos, jumpPosZ, scrapDrawVec2, jumpPosZ * bodyDownScale);
                damageCircleAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, Color.yellow);

                // The ball count is centred horizontally, 32 units from the player's position. It
                // is hidden while barfing and in the editor.
                if (currentState != STATE_BARFING && !PigGameBase.editorActive)
                {
                    float numSceenScale = 32f;

                    //font draw
                    PigGameBase.fontDrawer.SetColor(PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 1f);

                    scrapDrawVec1.set(pos);

                    PigGameBase.fontDrawer.Clear();
                    PigGameBase.fontDrawer.AppendLocal("" + ballCount);
                    PigGameBase.fontDrawer.angle = 0f;
                    PigGameBase.fontDrawer.Scale(0.9f);
                    scrapDrawVec1.subtract(PigGameBase.fontDrawer.getWidth() * 0.5f, numSceenScale);

                    PigGameBase.fontDrawer.drawString(scrapDrawVec1.x, scrapDrawVec1.y, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2, 5);
                }
            }
        }
    }

    public int getHealth()
    {
        return health;
    }
    /// <summary>
    /// Applies one point of damage from an outside source, but only when CanBeHurt allows it with
    /// no attacker passed.
    /// </summary>
    public void OutsideDamage()
    {
        if (CanBeHurt(null))
        {
            registerHealthDamage(1);
        }
    }

    /// <summary>
    /// Outside live gameplay the extra health goes into the level's healthExtraPowerup instead of
    /// the player. During play, health rises by 1 and a points effect shows only in the
    /// all-balls-health goal mode.
    /// </summary>
    public void registerHealthAdd()
    {
        if (!MidGame.staticMidGame.LevelGameplayRunning())
        {
            currentLevel.healthExtraPowerup += 1;
        }
        else
        {
            if (MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_ALL_BALLS_HEALTH)
            {
                MakePointsEffect(pos);
            }
            
            health += 1;
        }
    }

    /// <summary>
    /// Like every flash below, this clears the shared staticPack before filling it. Otherwise
    /// settings left by the previous effect would leak in. This one sets no owner; it starts at 12
    /// plus 5% of the hit radius and shrinks to 1 over 500 time units.
    /// </summary>
    private void DoBarfPreFlash()
    {
        FxInfoPack.staticPack.Clear();

        FxInfoPack.staticPack.newIdleAnimIndex = FlashObj.ANIMS_FLASH_WHITE_BIG;
        FxInfoPack.staticPack.fxType = FxInfoPack.FX_TYPE_GAMEPLAY;
        FxInfoPack.staticPack.attachMatchAngle = false;

        FxInfoPack.staticPack.newRed = 0.2f;
        FxInfoPack.staticPack.newBlue = 0;
        FxInfoPack.staticPack.newAlpha = 0.7f;

        FxInfoPack.staticPack.startPos.set(pos);
        FxInfoPack.staticPack.startScale = 12 + hitWidthHalf * 0.05f;
        FxInfoPack.staticPack.endScale = 1;
        FxInfoPack.staticPack.lifetime = 500;

        FlashObj.LaunchGroupSpread(1);
    }

    /// <summary>
    /// Fires a flash attached to the player each time stuckFlashTimer becomes ready, then restarts
    /// the timer. The flash repeats at the timer's interval for as long as the caller keeps passing
    /// time.
    /// </summary>
    private void UpdateStuckFlash(float timestep)
    {
        stuckFlashTimer.update(timestep);
        if (stuckFlashTimer.isReady())
        {
            stuckFlashTimer.reset();

            FxInfoPack.staticPack.Clear();

            FxInfoPack.staticPack.newIdleAnimIndex = FlashObj.ANIMS_FLASH_WHITE_BIG;
            FxInfoPack.staticPack.fxType = FxInfoPack.FX_TYPE_GAMEPLAY;
            FxInfoPack.staticPack.attachMatchAngle = false;
            FxInfoPack.staticPack.newOwner = this;

            FxInfoPack.staticPack.newGreen = 0f;
            FxInfoPack.staticPack.newBlue = 0;
            FxInfoPack.staticPack.newAlpha = 0.7f;


            FxInfoPack.staticPack.startPos.set(pos);
            // Example: a hitWidthHalf of 40 gives a start scale of 8 + 2 = 10, shrinking to 1 over
            // 700 time units.
            FxInfoPack.staticPack.startScale = 8 + hitWidthHalf * 0.05f;
            FxInfoPack.staticPack.endScale = 1;
            FxInfoPack.staticPack.lifetime = 700;

            FlashObj.LaunchGroupSpread(1);
        }
    }

    /// <summary>
    /// Same flash as the pre-flash but owned by the player and slightly smaller: 9 plus 5% of the
    /// hit radius.
    /// </summary>
    private void DoBarfFlash()
    {
        FxInfoPack.staticPack.Clear();

        FxInfoPack.staticPack.newIdleAnimIndex = FlashObj.ANIMS_FLASH_WHITE_BIG;
        FxInfoPack.staticPack.fxType = FxInfoPack.FX_TYPE_GAMEPLAY;
        FxInfoPack.staticPack.attachMatchAngle = false;
        FxInfoPack.staticPack.newOwner = this;

        FxInfoPack.staticPack.newRed = 0.2f;
        FxInfoPack.staticPack.newBlue = 0;
        FxInfoPack.staticPack.newAlpha = 0.7f;

        FxInfoPack.staticPack.startPos.set(pos);
        FxInfoPack.staticPack.startScale = 9 + hitWidthHalf * 0.05f;
        FxInfoPack.staticPack.endScale = 1;
        FxInfoPack.staticPack.lifetime = 500;

        FlashObj.LaunchGroupSpread(1);
    }

    /// <summary>
    /// A player-owned flash that zeroes green and uses 0.8 alpha instead of adjusting red and blue.
    /// It has the same 9 plus 5% start scale and 500 lifetime as the barf flash.
    /// </summary>
    private void DoSplatFlash()
    {
        FxInfoPack.staticPack.Clear();

        FxInfoPack.staticPack.newIdleAnimIndex = FlashObj.ANIMS_FLASH_WHITE_BIG;
        FxInfoPack.staticPack.fxType = FxInfoPack.FX_TYPE_GAMEPLAY;
        FxInfoPack.staticPack.attachMatchAngle = false;
        FxInfoPack.staticPack.newOwner = this;

        FxInfoPack.staticPack.newGreen = 0f;
        FxInfoPack.staticPack.newAlpha = 0.8f;

        FxInfoPack.staticPack.startPos.set(pos);
        FxInfoPack.staticPack.startScale = 9 + hitWidthHalf * 0.05f;
        FxInfoPack.staticPack.endScale = 1;
        FxInfoPack.staticPack.lifetime = 500;

        FlashObj.LaunchGroupSpread(1);
    }
}
