using UnityEngine;

public partial class Player : AnimSpriteObj
{
    /// <summary>
    /// Casts short lines from the previous position through the current one, pushes the player out
    /// of any wall it meets and flags each hit side. A hit on two opposite sides counts as being
    /// stuck between walls. Averaged wall hits are then applied as a single bounce.
    /// </summary>
    private void TestAgainstWallsOnGround()
    {
        // The same value is written again on exit, so any probe helper that changes this shared
        // static cannot leak into other objects' collision checks.
        LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
        float num = 3f;
        float num2 = 2f;
        // Half the player's hit width, scaled by the size it is growing towards, so the probes
        // match the size the ball is heading for rather than its current size.
        float num3 = Player.hitWidthHalfStart * this.targetEndSizeGrow;
        float num4 = Player.stuckSizeMod * num3;
        float num5 = Player.stuckSizeMod * num3;
        // With few balls the side probes are 6 shorter instead of 2, so a small body does not
        // register a wall it is only grazing.
        if (this.RealBallCount() <= Player.ballMaxStuckOneBlock)
        {
            num4 -= 6f;
        }
        else
        {
            num4 -= 2f;
        }
        // The side offset always equals the shortened probe length, so the value computed just
        // above is discarded.
        num5 = num4;
        // The centre probe reach; num is 3, so the +num-3 cancels and this equals stuckSizeMod *
        // num3.
        float num6 = Player.stuckSizeMod * num3 + num - 3f;
        // While already stuck, reach 3 further so the walls that caused it stay detected and the
        // stuck state does not flicker.
        if (this.stuckBetweenWalls > 0)
        {
            num6 += 3f;
        }
        bool flag = false;
        this.hitBouncerObj = null;
        this.hitWallCount = 0;
        this.hitWallPos.set(0f);
        this.hitWallNormal.set(0f);
        int num7 = 0;
        // Any HitWallPush below can move pos. Later probes add (pos - oldPosStart) to oldPos so
        // that their start moves along with those pushes.
        this.oldPosStart.set(this.pos);
        // The movement this frame, after PutCollVecInScrapVec2 adjusts it, picks the main axis for
        // the side probes.
        PigGameObj.scrapVec2.set(this.pos);
        PigGameObj.scrapVec2.subtract(this.oldPos);
        this.PutCollVecInScrapVec2();
        Player.useVec1.set(0f);
        Player.useVec2.set(0f);
        Player.useVec3.set(0f);
        Player.useVec4.set(0f);
        // Keeps the breakable flag from the last frame before it is cleared. In state 0 the flag
        // is dropped when there was no hit.
        if (this.hittingBreakable)
        {
            this.hittingBreakableRecent = this.hittingBreakable;
        }
        else if (this.currentState == 0)
        {
            this.hittingBreakableRecent = false;
        }
        this.hittingBreakable = false;
        // useVec1 points along the dominant movement axis and useVec3 along the other one. useVec2
        // and useVec4 are perpendicular offsets, so each axis gets two parallel probes.
        if (Mathf.Abs(PigGameObj.scrapVec2.x) > Mathf.Abs(PigGameObj.scrapVec2.y))
        {
            if (PigGameObj.scrapVec2.x > 0f)
            {
                Player.useVec1.x = 1f;
            }
            else
            {
                Player.useVec1.x = -1f;
            }
            Player.useVec2.set(0f, 1f);
            if (PigGameObj.scrapVec2.y > 0f)
            {
                Player.useVec3.y = 1f;
            }
            else
            {
                Player.useVec3.y = -1f;
            }
            Player.useVec4.set(1f, 0f);
        }
        else
        {
            if (PigGameObj.scrapVec2.y > 0f)
            {
                Player.useVec1.y = 1f;
            }
            else
            {
                Player.useVec1.y = -1f;
            }
            Player.useVec2.set(1f, 0f);
            if (PigGameObj.scrapVec2.x > 0f)
            {
                Player.useVec3.x = 1f;
            }
            else
            {
                Player.useVec3.x = -1f;
            }
            Player.useVec4.set(0f, 1f);
        }
        Player.useVec2.multiply(num5);
        Player.useVec4.multiply(num5);
        this.stuckTight = 0;
        int num8 = 0;
        bool flag2 = false;
        // The per-direction results are rebuilt from nothing every frame. hitWallObjDirs may stay
        // null for a side with no hit.
        for (int i = 0; i < this.hitSideActive.Length; i++)
        {
            this.hitSideActive[i] = false;
            this.hitCenterActive[i] = false;
            this.hitWallObjDirs[i] = null;
        }
        // The first centre probe runs left from the old position. Unlike the later probes, its
        // start does not include the push offset, because no push has happened yet.
        PigGameObj.lineStartPos.set(this.oldPos);
        PigGameObj.lineEndPos.set(this.pos);
        PigGameObj.lineEndPos.subtract(num6, 0f);
        this.hitWallBlockLast = null;
        PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 1f, 1f);
        // Every probe reads its result from the shared CollHelp.resultCollHit, so the fields are
        // used before the next call overwrites them.
        if (MidGame.CurrentLevel().PlayerLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos))
        {
            if (CollHelp.resultCollHit.breakableCount > 0 && this.canBreakThings)
            {
                this.hittingBreakable = true;
            }
            flag2 = true;
            this.hitWallBlockLast = (PigGameObj)CollHelp.resultCollHit.gameObj;
            this.HitWallPush(CollHelp.resultCollHit.startInside, CollHelp.resultCollHit.pos, CollHelp.resultCollHit.normal, PigGameObj.lineEndPos, this.hitWallBlockLast.cancelsBoostOnTouch);
            num8++;
            this.hitCenterActive[Player.HIT_DIR_LEFT] = true;
            this.StoreBounceInfo(CollHelp.resultCollHit);
            this.CheckStopBoostFromWallHit((PigGameObj)CollHelp.resultCollHit.gameObj);
            // A hit on a covered side of a block turns off bounce and sets friction to 1 when the
            // hits are averaged later.
            int num9 = this.hitWallBlockLast.CoveredSideFind(PigGameObj.lineStartPos);
            if (!this.hitWallBlockLast.CoveredSideCanHit(num9))
            {
                flag = true;
            }
            this.hitWallObjDirs[Player.HIT_DIR_LEFT] = this.hitWallBlockLast;
        }
        // The start is shifted by the pushes made so far, so the right probe begins at the
        // corrected position.
        this.oldPosTemp.set(this.pos);
        this.oldPosTemp.subtract(this.oldPosStart);
        PigGameObj.lineStartPos.set(this.oldPos);
        PigGameObj.lineStartPos.add(this.oldPosTemp);
        PigGameObj.lineEndPos.set(this.pos);
        PigGameObj.lineEndPos.add(num6, 0f);
        this.hitWallBlockLast = null;
        PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 1f, 1f);
        if (MidGame.CurrentLevel().PlayerLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos))
        {
            if (CollHelp.resultCollHit.breakableCount > 0 && this.canBreakThings)
            {
                this.hittingBreakable = true;
            }
            this.hitWallBlockLast = (PigGameObj)CollHelp.resultCollHit.gameObj;
            this.HitWallPush(CollHelp.resultCollHit.startInside, CollHelp.resultCollHit.pos, CollHelp.resultCollHit.normal, PigGameObj.lineEndPos, this.hitWallBlockLast.cancelsBoostOnTouch);
            num8++;
            this.hitCenterActive[Player.HIT_DIR_RIGHT] = true;
            this.StoreBounceInfo(CollHelp.resultCollHit);
            this.CheckStopBoostFromWallHit((PigGameObj)CollHelp.resultCollHit.gameObj);
            int num10 = this.hitWallBlockLast.CoveredSideFind(PigGameObj.lineStartPos);
            if (!this.hitWallBlockLast.CoveredSideCanHit(num10))
            {
                flag = true;
            }
            this.hitWallObjDirs[Player.HIT_DIR_RIGHT] = this.hitWallBlockLast;
        }
        // Only the right probe hit, so the left probe is tried again from the pushed position. The
        // push to the right may have moved the player into a wall on the left.
        if (!flag2 && num8 == 1)
        {
            this.oldPosTemp.set(this.pos);
            this.oldPosTemp.subtract(this.oldPosStart);
            PigGameObj.lineStartPos.set(this.oldPos);
            PigGameObj.lineStartPos.add(this.oldPosTemp);
            PigGameObj.lineEndPos.set(this.pos);
            PigGameObj.lineEndPos.subtract(num6, 0f);
            this.hitWallBlockLast = null;
            PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 1f, 1f);
            if (MidGame.CurrentLevel().PlayerLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos))
            {
                if (CollHelp.resultCollHit.breakableCount > 0 && this.canBreakThings)
                {
                    this.hittingBreakable = true;
                }
                this.hitWallBlockLast = (PigGameObj)CollHelp.resultCollHit.gameObj;
                this.HitWallPush(CollHelp.resultCollHit.startInside, CollHelp.resultCollHit.pos, CollHelp.resultCollHit.normal, PigGameObj.lineEndPos, this.hitWallBlockLast.cancelsBoostOnTouch);
                num8++;
                this.hitCenterActive[Player.HIT_DIR_LEFT] = true;
                this.StoreBounceInfo(CollHelp.resultCollHit);
                this.CheckStopBoostFromWallHit((PigGameObj)CollHelp.resultCollHit.gameObj);
                int num11 = this.hitWallBlockLast.CoveredSideFind(PigGameObj.lineStartPos);
                if (!this.hitWallBlockLast.CoveredSideCanHit(num11))
                {
                    flag = true;
                }
                this.hitWallObjDirs[Player.HIT_DIR_LEFT] = this.hitWallBlockLast;
            }
        }
        // Hits on both left and right on the same axis mean the player is wedged. Blocks with
        // class flag 64 are pushed away instead, and they count as stuck only when AllowMoverStuck
        // agrees.
        if (num8 > 1)
        {
            this.stuckTight++;
            if (this.hitWallBlockLast != null && (this.hitWallBlockLast.classFlags & 64u) != 0u)
            {
                this.hitWallBlockLast.PushAway(this.pos);
                if (this.AllowMoverStuck(this.hitWallBlockLast))
                {
                    this.stuckBetweenWalls++;
                }
            }
            else
            {
                this.stuckBetweenWalls++;
            }
        }
        // Resets the counters so the vertical pair is judged apart from the horizontal pair.
        flag2 = false;
        num8 = 0;
        this.oldPosTemp.set(this.pos);
        this.oldPosTemp.subtract(this.oldPosStart);
        PigGameObj.lineStartPos.set(this.oldPos);
        PigGameObj.lineStartPos.add(this.oldPosTemp);
        PigGameObj.lineEndPos.set(this.pos);
        PigGameObj.lineEndPos.subtract(0f, num6);
        this.hitWallBlockLast = null;
        PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0f, 1f, 0f);
        if (MidGame.CurrentLevel().PlayerLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos))
        {
            if (CollHelp.resultCollHit.breakableCount > 0 && this.canBreakThings)
            {
                this.hittingBreakable = true;
            }
            this.hitWallBlockLast = (PigGameObj)CollHelp.resultCollHit.gameObj;
            this.HitWallPush(CollHelp.resultCollHit.startInside, CollHelp.resultCollHit.pos, CollHelp.resultCollHit.normal, PigGameObj.lineEndPos, this.hitWallBlockLast.cancelsBoostOnTouch);
            num8++;
            flag2 = true;
            this.hitCenterActive[Player.HIT_DIR_UP] = true;
            this.StoreBounceInfo(CollHelp.resultCollHit);
            this.CheckStopBoostFromWallHit((PigGameObj)CollHelp.resultCollHit.gameObj);
            int num12 = this.hitWallBlockLast.CoveredSideFind(PigGameObj.lineStartPos);
            if (!this.hitWallBlockLast.CoveredSideCanHit(num12))
            {
                flag = true;
            }
            this.hitWallObjDirs[Player.HIT_DIR_UP] = this.hitWallBlockLast;
        }
        this.oldPosTemp.set(this.pos);
        this.oldPosTemp.subtract(this.oldPosStart);
        PigGameObj.lineStartPos.set(this.oldPos);
        PigGameObj.lineStartPos.add(this.oldPosTemp);
        PigGameObj.lineEndPos.set(this.pos);
        PigGameObj.lineEndPos.add(0f, num6);
        this.hitWallBlockLast = null;
        PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0f, 1f, 0f);
        if (MidGame.CurrentLevel().PlayerLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos))
        {
            if (CollHelp.resultCollHit.breakableCount > 0 && this.canBreakThings)
            {
                this.hittingBreakable = true;
            }
            this.hitWallBlockLast = (PigGameObj)CollHelp.resultCollHit.gameObj;
            this.HitWallPush(CollHelp.resultCollHit.startInside, CollHelp.resultCollHit.pos, CollHelp.resultCollHit.normal, PigGameObj.lineEndPos, this.hitWallBlockLast.cancelsBoostOnTouch);
            num8++;
            this.hitCenterActive[Player.HIT_DIR_DOWN] = true;
            this.StoreBounceInfo(CollHelp.resultCollHit);
            this.CheckStopBoostFromWallHit((PigGameObj)CollHelp.resultCollHit.gameObj);
            int num13 = this.hitWallBlockLast.CoveredSideFind(PigGameObj.lineStartPos);
            if (!this.hitWallBlockLast.CoveredSideCanHit(num13))
            {
                flag = true;
            }
            this.hitWallObjDirs[Player.HIT_DIR_DOWN] = this.hitWallBlockLast;
        }
        // Only the down probe hit, so the up probe is cast again from the pushed position,
        // mirroring the horizontal retry.
        if (!flag2 && num8 == 1)
        {
            this.oldPosTemp.set(this.pos);
            this.oldPosTemp.subtract(this.oldPosStart);
            PigGameObj.lineStartPos.set(this.oldPos);
            PigGameObj.lineStartPos.add(this.oldPosTemp);
            PigGameObj.lineEndPos.set(this.pos);
            PigGameObj.lineEndPos.subtract(0f, num6);
            this.hitWallBlockLast = null;
            PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0f, 1f, 0f);
            if (MidGame.CurrentLevel().PlayerLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos))
            {
                if (CollHelp.resultCollHit.breakableCount > 0 && this.canBreakThings)
                {
                    this.hittingBreakable = true;
                }
                this.hitWallBlockLast = (PigGameObj)CollHelp.resultCollHit.gameObj;
                this.HitWallPush(CollHelp.resultCollHit.startInside, CollHelp.resultCollHit.pos, CollHelp.resultCollHit.normal, PigGameObj.lineEndPos, this.hitWallBlockLast.cancelsBoostOnTouch);
                num8++;
                this.hitCenterActive[Player.HIT_DIR_UP] = true;
                this.StoreBounceInfo(CollHelp.resultCollHit);
                this.CheckStopBoostFromWallHit((PigGameObj)CollHelp.resultCollHit.gameObj);
                int num14 = this.hitWallBlockLast.CoveredSideFind(PigGameObj.lineStartPos);
                if (!this.hitWallBlockLast.CoveredSideCanHit(num14))
                {
                    flag = true;
                }
                this.hitWallObjDirs[Player.HIT_DIR_UP] = this.hitWallBlockLast;
            }
        }
        if (num8 > 1)
        {
            this.stuckTight++;
            if (this.hitWallBlockLast != null && (this.hitWallBlockLast.classFlags & 64u) != 0u)
            {
                this.hitWallBlockLast.PushAway(this.pos);
                if (this.AllowMoverStuck(this.hitWallBlockLast))
                {
                    this.stuckBetweenWalls++;
                }
            }
            else
            {
                this.stuckBetweenWalls++;
            }
        }
        // The perpendicular magnitude is added only on the first frame of contact. The hit time is
        // refreshed on every frame that has contact.
        if (this.hitCenterActive[Player.HIT_DIR_UP] || this.hitCenterActive[Player.HIT_DIR_DOWN] || this.hitCenterActive[Player.HIT_DIR_LEFT] || this.hitCenterActive[Player.HIT_DIR_RIGHT])
        {
            if (!this.intermediateWallHit)
            {
                this.intermediatePerpendicularMag += MidGame.GetCurrentGameMode().intermediatePerpendicularAddMag;
            }
            this.intermediateWallLastHitTime = MidGame.staticMidGame.frameTime.getCurrentTime();
            this.intermediateWallHit = true;
        }
        // From here the probe starts use oldPos alone, without the push offset.
        this.oldPosTemp.set(0f);
        // The side probes run only when the player is not already stuck. They look for walls that
        // brush one edge so the ball can be nudged inwards.
        if (this.stuckBetweenWalls == 0)
        {
            PigGameObj.lineStartPos.set(this.oldPos);
            PigGameObj.lineStartPos.add(this.oldPosTemp);
            PigGameObj.lineStartPos.add(Player.useVec2);
            PigGameObj.lineEndPos.set(Player.useVec1);
            PigGameObj.lineEndPos.multiply(num4);
            PigGameObj.lineEndPos.add(Player.useVec2);
            PigGameObj.lineEndPos.add(this.pos);
            PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0f, 0f, 1f);
            bool flag3 = false;
            if (MidGame.CurrentLevel().PlayerLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos))
            {
                if (CollHelp.resultCollHit.breakableCount > 0 && this.canBreakThings)
                {
                    this.hittingBreakable = true;
                }
                PigGameObj pigGameObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
                this.hitWallObj4[num7] = pigGameObj;
                this.hitWallBlockLast = pigGameObj;
                this.HitWallPush(CollHelp.resultCollHit.startInside, CollHelp.resultCollHit.pos, CollHelp.resultCollHit.normal, PigGameObj.lineEndPos, pigGameObj.cancelsBoostOnTouch);
                if (Player.useVec2.y != 0f)
                {
                    this.hitSideActive[Player.HIT_DIR_DOWN] = true;
                    this.hitWallObjDirs[Player.HIT_DIR_DOWN] = pigGameObj;
                }
                else
                {
                    this.hitSideActive[Player.HIT_DIR_RIGHT] = true;
                    this.hitWallObjDirs[Player.HIT_DIR_RIGHT] = pigGameObj;
                }
                num7++;
                flag3 = true;
            }
            PigGameObj.lineStartPos.set(this.oldPos);
            PigGameObj.lineStartPos.add(this.oldPosTemp);
            PigGameObj.lineStartPos.subtract(Player.useVec2);
            PigGameObj.lineEndPos.set(Player.useVec1);
            // When the first side probe hit, the opposite probe reaches num2 (2) further, so a
            // slightly off-centre ball still finds the wall on its other side.
            PigGameObj.lineEndPos.multiply(num4 + (flag3 ? num2 : 0f));
            PigGameObj.lineEndPos.subtract(Player.useVec2);
            PigGameObj.lineEndPos.add(this.pos);
            PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0f, 1f, 1f);
            if (MidGame.CurrentLevel().PlayerLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos))
            {
                if (CollHelp.resultCollHit.breakableCount > 0 && this.canBreakThings)
                {
                    this.hittingBreakable = true;
                }
                PigGameObj pigGameObj2 = (PigGameObj)CollHelp.resultCollHit.gameObj;
                this.hitWallObj4[num7] = pigGameObj2;
                this.hitWallBlockLast = pigGameObj2;
                this.HitWallPush(CollHelp.resultCollHit.startInside, CollHelp.resultCollHit.pos, CollHelp.resultCollHit.normal, PigGameObj.lineEndPos, pigGameObj2.cancelsBoostOnTouch);
                if (Player.useVec2.y != 0f)
                {
                    this.hitSideActive[Player.HIT_DIR_UP] = true;
                    this.hitWallObjDirs[Player.HIT_DIR_UP] = pigGameObj2;
                }
                else
                {
                    this.hitSideActive[Player.HIT_DIR_LEFT] = true;
                    this.hitWallObjDirs[Player.HIT_DIR_LEFT] = pigGameObj2;
                }
                num7++;
            }
            // Nudges towards the middle between the side probes. When the first probe hit, the
            // direction is flipped to move away from it. The dot product into num15 is not used.
            if (this.hitSideActive[Player.HIT_DIR_UP] || this.hitSideActive[Player.HIT_DIR_DOWN] || this.hitSideActive[Player.HIT_DIR_LEFT] || this.hitSideActive[Player.HIT_DIR_RIGHT])
            {
                PigGameObj.scrapVec1.set(Player.useVec2);
                PigGameObj.scrapVec1.normalize();
                MathHelp.AngToVector(MathHelp.toRadians(this.angle), PigGameObj.scrapVec2);
                float num15 = PigGameObj.scrapVec1.dot(PigGameObj.scrapVec2);
                // CPU players use the shared frame step and human players use the player step, so
                // the nudge follows each one's own time scale.
                if (this.cpuControlled)
                {
                    PigGameObj.scrapVec1.multiply(Player.pushInwardsSpeed * MidGame.staticMidGame.frameTime.GetStep());
                }
                else
                {
                    PigGameObj.scrapVec1.multiply(Player.pushInwardsSpeed * MidGame.staticMidGame.frameTime.GetStepPlayer());
                }
                if (flag3)
                {
                    PigGameObj.scrapVec1.multiply(-1f);
                }
                this.inwardNudgeVel.add(PigGameObj.scrapVec1);
            }
            // Opposite sides already hit on one axis means the cross-axis probes are skipped.
            int num16 = 0;
            if (this.hitSideActive[Player.HIT_DIR_UP] && this.hitSideActive[Player.HIT_DIR_DOWN])
            {
                num16++;
            }
            if (this.hitSideActive[Player.HIT_DIR_LEFT] && this.hitSideActive[Player.HIT_DIR_RIGHT])
            {
                num16++;
            }
            if (num16 == 0)
            {
                PigGameObj.lineStartPos.set(this.oldPos);
                PigGameObj.lineStartPos.add(this.oldPosTemp);
                PigGameObj.lineStartPos.subtract(Player.useVec4);
                PigGameObj.lineEndPos.set(Player.useVec3);
                PigGameObj.lineEndPos.multiply(num4);
                PigGameObj.lineEndPos.subtract(Player.useVec4);
                PigGameObj.lineEndPos.add(this.pos);
                PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 1f, 0f);
                flag3 = false;
                if (MidGame.CurrentLevel().PlayerLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos))
                {
                    if (CollHelp.resultCollHit.breakableCount > 0 && this.canBreakThings)
                    {
                        this.hittingBreakable = true;
                    }
                    PigGameObj pigGameObj3 = (PigGameObj)CollHelp.resultCollHit.gameObj;
                    this.hitWallBlockLast = pigGameObj3;
                    this.HitWallPush(CollHelp.resultCollHit.startInside, CollHelp.resultCollHit.pos, CollHelp.resultCollHit.normal, PigGameObj.lineEndPos, pigGameObj3.cancelsBoostOnTouch);
                    if (Player.useVec4.y != 0f)
                    {
                        this.hitSideActive[Player.HIT_DIR_DOWN] = true;
                        this.hitWallObjDirs[Player.HIT_DIR_DOWN] = pigGameObj3;
                    }
                    else
                    {
                        this.hitSideActive[Player.HIT_DIR_RIGHT] = true;
                        this.hitWallObjDirs[Player.HIT_DIR_RIGHT] = pigGameObj3;
                    }
                    flag3 = true;
                }
                PigGameObj.lineStartPos.set(this.oldPos);
                PigGameObj.lineStartPos.add(this.oldPosTemp);
                PigGameObj.lineStartPos.add(Player.useVec4);
                PigGameObj.lineEndPos.set(Player.useVec3);
                PigGameObj.lineEndPos.multiply(num4 + (flag3 ? num2 : 0f));
                PigGameObj.lineEndPos.add(Player.useVec4);
                PigGameObj.lineEndPos.add(this.pos);
                PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 1f, 0f);
                if (MidGame.CurrentLevel().PlayerLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos))
                {
                    if (CollHelp.resultCollHit.breakableCount > 0 && this.canBreakThings)
                    {
                        this.hittingBreakable = true;
                    }
                    PigGameObj pigGameObj4 = (PigGameObj)CollHelp.resultCollHit.gameObj;
                    this.hitWallBlockLast = pigGameObj4;
                    this.HitWallPush(CollHelp.resultCollHit.startInside, CollHelp.resultCollHit.pos, CollHelp.resultCollHit.normal, PigGameObj.lineEndPos, pigGameObj4.cancelsBoostOnTouch);
                    if (Player.useVec4.y != 0f)
                    {
                        this.hitSideActive[Player.HIT_DIR_UP] = true;
                        this.hitWallObjDirs[Player.HIT_DIR_UP] = pigGameObj4;
                    }
                    else
                    {
                        this.hitSideActive[Player.HIT_DIR_LEFT] = true;
                        this.hitWallObjDirs[Player.HIT_DIR_LEFT] = pigGameObj4;
                    }
                }
            }
        }
        // From here, hitSideActive combines the edge and centre hits for every direction.
        for (int j = 0; j < this.hitSideActive.Length; j++)
        {
            this.hitSideActive[j] |= this.hitCenterActive[j];
        }
        // Debug markers at the edge of the hit box on each side that was hit. They have no effect
        // on gameplay.
        if (this.hitSideActive[Player.HIT_DIR_DOWN])
        {
            PigGameObj.scrapVec1.set(this.pos);
            PigGameObj.scrapVec1.y += num3;
            PigGameBase.debugDraw.DrawPoint(PigGameObj.scrapVec1, 3f, 0f, 0f, 0f);
        }
        if (this.hitSideActive[Player.HIT_DIR_UP])
        {
            PigGameObj.scrapVec1.set(this.pos);
            PigGameObj.scrapVec1.y -= num3;
            PigGameBase.debugDraw.DrawPoint(PigGameObj.scrapVec1, 3f, 0f, 0f, 0f);
        }
        if (this.hitSideActive[Player.HIT_DIR_LEFT])
        {
            PigGameObj.scrapVec1.set(this.pos);
            PigGameObj.scrapVec1.x -= num3;
            PigGameBase.debugDraw.DrawPoint(PigGameObj.scrapVec1, 3f, 0f, 0f, 0f);
        }
        if (this.hitSideActive[Player.HIT_DIR_RIGHT])
        {
            PigGameObj.scrapVec1.set(this.pos);
            PigGameObj.scrapVec1.x += num3;
            PigGameBase.debugDraw.DrawPoint(PigGameObj.scrapVec1, 3f, 0f, 0f, 0f);
        }
        // Hits on opposite sides that did not raise the stuck count are passed to
        // CheckStuckBetweenObjs to decide whether the player is stuck.
        if (this.stuckBetweenWalls == 0)
        {
            if (this.hitSideActive[Player.HIT_DIR_DOWN] && this.hitSideActive[Player.HIT_DIR_UP])
            {
                this.CheckStuckBetweenObjs(this.hitWallObjDirs[Player.HIT_DIR_DOWN], this.hitWallObjDirs[Player.HIT_DIR_UP]);
            }
            if (this.hitSideActive[Player.HIT_DIR_LEFT] && this.hitSideActive[Player.HIT_DIR_RIGHT])
            {
                this.CheckStuckBetweenObjs(this.hitWallObjDirs[Player.HIT_DIR_LEFT], this.hitWallObjDirs[Player.HIT_DIR_RIGHT]);
            }
        }
        // Clamped to 2, because each pair of probes can raise it once per frame.
        if (this.stuckBetweenWalls > 1)
        {
            this.stuckBetweenWalls = 2;
        }
        // Stuck handling is skipped in state 11, while jumping and in sub-state 17.
        if (this.stuckBetweenWalls > 0 && this.currentState != 11 && !this.isJumping() && this.subState != 17)
        {
            this.stuckBlockSize = 2;
            // Two edge hits give the pair of blocks that are used to place the player between
            // them.
            if (num7 == 2)
            {
                // The blocks count as lined up on one axis when they are within 1 unit on the
                // other axis.
                bool flag4 = Mathf.Abs(this.hitWallObj4[0].pos.x - this.hitWallObj4[1].pos.x) < 1f;
                bool flag5 = Mathf.Abs(this.hitWallObj4[0].pos.y - this.hitWallObj4[1].pos.y) < 1f;
                this.stuckAimPos.set(this.hitWallObj4[0].pos);
                this.stuckAimPos.add(this.hitWallObj4[1].pos);
                this.stuckAimPos.multiply(0.5f);
                // Blocks more than 129 apart mark a two-block gap. At 129 or closer the gap is one
                // block. Example: two blocks 128 apart give stuckBlockSize 1.
                float num17 = 129f;
                if (flag4)
                {
                    float num18 = Mathf.Abs(this.hitWallObj4[0].pos.y - this.hitWallObj4[1].pos.y);
                    if (num18 > num17)
                    {
                        this.stuckBlockSize = 2;
                    }
                    else
                    {
                        this.stuckBlockSize = 1;
                    }
                }
                if (flag5)
                {
                    float num19 = Mathf.Abs(this.hitWallObj4[0].pos.x - this.hitWallObj4[1].pos.x);
                    if (num19 > num17)
                    {
                        this.stuckBlockSize = 2;
                    }
                    else
                    {
                        this.stuckBlockSize = 1;
                    }
                }
                if (flag4 || flag5)
                {
                    PigGameObj.scrapVec1.set(this.hitWallObj4[0].pos);
                    PigGameObj.scrapVec1.add(this.hitWallObj4[1].pos);
                    PigGameObj.scrapVec1.multiply(0.5f);
                    // The player is placed next to the midpoint, offset by the block's half width
                    // plus its own half width plus 2, on the side it is already on. oldPos is set
                    // to match, so the next frame's probes start from there.
                    float d = this.hitWallObj4[0].hitWidthHalf + this.hitWidthHalf + 2f;
                    if (flag4)
                    {
                        if (this.pos.x > PigGameObj.scrapVec1.x)
                        {
                            PigGameObj.scrapVec1.x += d;
                        }
                        else
                        {
                            PigGameObj.scrapVec1.x -= d;
                        }
                    }
                    else if (this.pos.y > PigGameObj.scrapVec1.y)
                    {
                        PigGameObj.scrapVec1.y += d;
                    }
                    else
                    {
                        PigGameObj.scrapVec1.y -= d;
                    }
                    this.pos.set(PigGameObj.scrapVec1);
                    this.oldPos.set(this.pos);
                }
            }
            else if (this.currentState == 0)
            {
                this.CalcStuckAimPos();
            }
            this.hitOtherPigBoost = true;
            // A player who has just become stuck in state 1 is dropped back to state 0.
            if (this.stuckBetweenWallsOld == 0 && this.currentState == 1)
            {
                this.SetState(0);
            }
            // The stuck sound waits for stuckSoundTimer and for the jump recovery time, and it
            // does not play once the level goal is reached.
            if (!this.pigHead.IsStuckFaceAll() && this.stuckSoundTimer.isReady() && this.currentState != 13 && !MidGame.staticMidGame.LevelGoalReached() && this.timeSinceLastJump > Player.timeSinceLastJumpRecover)
            {
                PigGameObj.PlaySound(215);
            }
            if (this.currentState == 0 && this.timeSinceLastJump > Player.timeSinceLastJumpRecover)
            {
                this.SetState(12);
            }
            // In state 1, the switch to state 12 needs both axes stuck and some time spent in the
            // state.
            if (this.currentState == 1 && num7 > 0 && this.stuckBetweenWalls > 1 && this.timeSinceLastJump > Player.timeSinceLastJumpRecover && this.currentStateTime > 0f)
            {
                this.SetState(12);
            }
            if (this.currentState != 13)
            {
                if (this.timeSinceLastJump > Player.timeSinceLastJumpRecover && !this.pigHead.IsSickFace() && !this.pigHead.IsSpittingFace())
                {
                    this.pigHead.PlayStuckFace();
                }
                // The timer is reset on every stuck frame outside state 13, so the sound plays
                // again only after stuck time without a break.
                this.stuckSoundTimer.reset();
            }
        }
        if (this.hitBouncerObj != null)
        {
            this.AddNewBouncer(this.hitBouncerObj, this.hitBouncerPos, this.hitBouncerNormal.x, this.hitBouncerNormal.y);
        }
        // HitWallPush adds up the position, normal, end point, bounce and friction of each hit.
        // These are divided by the count to get averages. Example: with 2 hits, each sum is
        // multiplied by 0.5.
        if (this.hitWallCount > 0)
        {
            float num20 = 1f / (float)this.hitWallCount;
            this.hitWallPos.multiply(num20);
            this.hitWallNormal.multiply(num20);
            this.lineEndAvg.multiply(num20);
            this.hitWallBounceFactor *= num20;
            this.hitWallFriction *= num20;
            if (flag)
            {
                this.hitWallBounceFactor = 0f;
                this.hitWallFriction = 1f;
            }
            // Normals that cancel out fall back to the movement this frame, then to the total
            // velocity. If all of them are zero, no normalize is done.
            if (this.hitWallNormal.isZero())
            {
                this.hitWallNormal.set(this.pos);
                this.hitWallNormal.subtract(this.oldPos);
                if (this.hitWallNormal.isZero())
                {
                    this.hitWallNormal.set(this.totalVel);
                }
            }
            if (!this.hitWallNormal.isZero())
            {
                this.hitWallNormal.normalize();
            }
            this.HitWallBounceNoPush(false, this.hitWallPos, this.hitWallNormal, this.hitWallFriction, this.hitWallBounceFactor);
        }
        // A single stuck count is checked again using the walls in hitWallObjDirs, after the
        // bounce has moved the player.
        if (this.stuckBetweenWalls == 1)
        {
            if (this.hitWallObjDirs[Player.HIT_DIR_DOWN] != null && this.hitWallObjDirs[Player.HIT_DIR_UP] != null)
            {
                this.CheckStuckBetweenObjs(this.hitWallObjDirs[Player.HIT_DIR_DOWN], this.hitWallObjDirs[Player.HIT_DIR_UP]);
            }
            else if (this.hitWallObjDirs[Player.HIT_DIR_LEFT] != null && this.hitWallObjDirs[Player.HIT_DIR_RIGHT] != null)
            {
                this.CheckStuckBetweenObjs(this.hitWallObjDirs[Player.HIT_DIR_LEFT], this.hitWallObjDirs[Player.HIT_DIR_RIGHT]);
            }
        }
        // While stuck on both axes, the inward nudge is cleared so it does not push against the
        // walls.
        if (this.stuckBetweenWalls > 1)
        {
            this.inwardNudgeVel.set(0f);
        }
        LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
    }
}
