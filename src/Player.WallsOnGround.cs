/*
 * Runs one ground-frame pass of line probes against the current level's wall objects, pushes the
 * player out of each hit, and decides whether the player is wedged between walls. Two centre
 * probes per axis run from oldPos towards pos, extended by centreProbeLength, and each may be
 * re-cast once after a push. Only when the player is not already counted as stuck, a pair of
 * offset side probes follows along the dominant travel direction, plus a cross-axis pair when the
 * first pair does not block both sides. Each hit goes through HitWallPush and fills per-direction
 * flags and block slots. The results drive the stuck counters, state changes, sound and face, a
 * bounce averaged over all hits, and the inward nudge. The static scratch vectors (useVec1 to
 * useVec4, scrapVec1, scrapVec2, lineStartPos, lineEndPos) are overwritten throughout, so no code
 * may rely on their contents across this call.
 */
using UnityEngine;

public partial class Player : AnimSpriteObj
{
    private void TestAgainstWallsOnGround()
    {
        // Set to the same value again on exit, so every probe in this pass runs with this
        // collision distance limit whatever value it held before.
        LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
        float centreReachAdd = 3f;
        float sideReachExtra = 2f;
        // Probe sizes scale with the grown size. Hypothetical numbers: with probeHalfWidth 40 and
        // stuckSizeMod 1.5 the base reach is 60, and the side probes get 54 when RealBallCount is
        // at most ballMaxStuckOneBlock, or 58 otherwise.
        float probeHalfWidth = Player.hitWidthHalfStart * this.targetEndSizeGrow;
        float sideProbeLength = Player.stuckSizeMod * probeHalfWidth;
        float sideProbeOffset = Player.stuckSizeMod * probeHalfWidth;
        if (this.RealBallCount() <= Player.ballMaxStuckOneBlock)
        {
            sideProbeLength -= 6f;
        }
        else
        {
            sideProbeLength -= 2f;
        }
        // The perpendicular offset of the side probes always equals their length, so the value
        // computed for sideProbeOffset above is replaced here.
        sideProbeOffset = sideProbeLength;
        // The centre probe reach; centreReachAdd is 3, so the +centreReachAdd-3 cancels and this
        // equals stuckSizeMod * probeHalfWidth.
        float centreProbeLength = Player.stuckSizeMod * probeHalfWidth + centreReachAdd - 3f;
        // stuckBetweenWalls is not cleared in this method, so a count left from earlier calls
        // lengthens the centre probes by 3 while the player still counts as stuck.
        if (this.stuckBetweenWalls > 0)
        {
            centreProbeLength += 3f;
        }
        bool hitCoveredSide = false;
        // Per-call accumulators: hitWallCount, hitWallPos and hitWallNormal are averaged at the
        // end, and hitBouncerObj is checked there, so they start empty here.
        this.hitBouncerObj = null;
        this.hitWallCount = 0;
        this.hitWallPos.set(0f);
        this.hitWallNormal.set(0f);
        int edgeHitCount = 0;
        // oldPosStart snapshots pos before any push. Later probes add pos - oldPosStart to oldPos,
        // so their start moves by however much pos has changed during this call.
        this.oldPosStart.set(this.pos);
        // The travel vector pos - oldPos goes into scrapVec2 and is then passed through
        // PutCollVecInScrapVec2. Whatever scrapVec2 holds afterwards picks the dominant axis
        // below.
        PigGameObj.scrapVec2.set(this.pos);
        PigGameObj.scrapVec2.subtract(this.oldPos);
        this.PutCollVecInScrapVec2();
        Player.useVec1.set(0f);
        Player.useVec2.set(0f);
        Player.useVec3.set(0f);
        Player.useVec4.set(0f);
        // hittingBreakableRecent keeps a true value from earlier calls until the player is idle
        // with no breakable hit. hittingBreakable itself is cleared and then rebuilt by the
        // probes.
        if (this.hittingBreakable)
        {
            this.hittingBreakableRecent = this.hittingBreakable;
        }
        else if (this.currentState == STATE_IDLE)
        {
            this.hittingBreakableRecent = false;
        }
        this.hittingBreakable = false;
        // Builds a frame from the travel vector. Example: travel (5, -2) has |x| > |y|, giving
        // useVec1 (1,0) along travel, useVec2 (0,1) as the offset axis, useVec3 (0,-1) for the
        // sign of the minor component, and useVec4 (1,0). A tie or zero travel takes the else
        // branch, and a zero component counts as negative.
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
        // Only the offset axes are scaled here. useVec1 and useVec3 stay unit directions and are
        // scaled by the probe length when each line is built.
        Player.useVec2.multiply(sideProbeOffset);
        Player.useVec4.multiply(sideProbeOffset);
        this.stuckTight = 0;
        int centreHitCount = 0;
        bool firstCentreHit = false;
        // All three arrays are indexed by the HIT_DIR constants and cleared together, so
        // hitCenterActive and hitWallObjDirs must be at least as long as hitSideActive.
        for (int i = 0; i < this.hitSideActive.Length; i++)
        {
            this.hitSideActive[i] = false;
            this.hitCenterActive[i] = false;
            this.hitWallObjDirs[i] = null;
        }
        // Left centre probe: from oldPos to pos moved centreProbeLength along -x. firstCentreHit
        // records that this probe, rather than the re-probe below, made the hit.
        PigGameObj.lineStartPos.set(this.oldPos);
        PigGameObj.lineEndPos.set(this.pos);
        PigGameObj.lineEndPos.subtract(centreProbeLength, 0f);
        this.hitWallBlockLast = null;
        PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 1f, 1f);
        if (MidGame.CurrentLevel().PlayerLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos))
        {
            if (CollHelp.resultCollHit.breakableCount > 0 && this.canBreakThings)
            {
                this.hittingBreakable = true;
            }
            firstCentreHit = true;
            this.hitWallBlockLast = (PigGameObj)CollHelp.resultCollHit.gameObj;
            this.HitWallPush(CollHelp.resultCollHit.startInside, CollHelp.resultCollHit.pos, CollHelp.resultCollHit.normal, PigGameObj.lineEndPos, this.hitWallBlockLast.cancelsBoostOnTouch);
            centreHitCount++;
            this.hitCenterActive[Player.HIT_DIR_LEFT] = true;
            this.StoreBounceInfo(CollHelp.resultCollHit);
            this.CheckStopBoostFromWallHit((PigGameObj)CollHelp.resultCollHit.gameObj);
            // When the block reports the side facing the probe start as not hittable,
            // hitCoveredSide later forces the averaged bounce to zero bounce and full friction.
            int coveredSide = this.hitWallBlockLast.CoveredSideFind(PigGameObj.lineStartPos);
            if (!this.hitWallBlockLast.CoveredSideCanHit(coveredSide))
            {
                hitCoveredSide = true;
            }
            this.hitWallObjDirs[Player.HIT_DIR_LEFT] = this.hitWallBlockLast;
        }
        // Right centre probe along +x. Its start is oldPos plus pos - oldPosStart, so if the left
        // hit moved pos, the start follows that move.
        this.oldPosTemp.set(this.pos);
        this.oldPosTemp.subtract(this.oldPosStart);
        PigGameObj.lineStartPos.set(this.oldPos);
        PigGameObj.lineStartPos.add(this.oldPosTemp);
        PigGameObj.lineEndPos.set(this.pos);
        PigGameObj.lineEndPos.add(centreProbeLength, 0f);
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
            centreHitCount++;
            this.hitCenterActive[Player.HIT_DIR_RIGHT] = true;
            this.StoreBounceInfo(CollHelp.resultCollHit);
            this.CheckStopBoostFromWallHit((PigGameObj)CollHelp.resultCollHit.gameObj);
            int coveredSide = this.hitWallBlockLast.CoveredSideFind(PigGameObj.lineStartPos);
            if (!this.hitWallBlockLast.CoveredSideCanHit(coveredSide))
            {
                hitCoveredSide = true;
            }
            this.hitWallObjDirs[Player.HIT_DIR_RIGHT] = this.hitWallBlockLast;
        }
        // Only the right probe hit. The push from the right wall may have moved the player towards
        // a left wall, so the left probe is cast again from the shifted start. If it hits now,
        // centreHitCount reaches 2.
        if (!firstCentreHit && centreHitCount == 1)
        {
            this.oldPosTemp.set(this.pos);
            this.oldPosTemp.subtract(this.oldPosStart);
            PigGameObj.lineStartPos.set(this.oldPos);
            PigGameObj.lineStartPos.add(this.oldPosTemp);
            PigGameObj.lineEndPos.set(this.pos);
            PigGameObj.lineEndPos.subtract(centreProbeLength, 0f);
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
                centreHitCount++;
                this.hitCenterActive[Player.HIT_DIR_LEFT] = true;
                this.StoreBounceInfo(CollHelp.resultCollHit);
                this.CheckStopBoostFromWallHit((PigGameObj)CollHelp.resultCollHit.gameObj);
                int coveredSide = this.hitWallBlockLast.CoveredSideFind(PigGameObj.lineStartPos);
                if (!this.hitWallBlockLast.CoveredSideCanHit(coveredSide))
                {
                    hitCoveredSide = true;
                }
                this.hitWallObjDirs[Player.HIT_DIR_LEFT] = this.hitWallBlockLast;
            }
        }
        // Both horizontal centre probes hit, so the player touches walls on both sides. If the
        // last block hit has bit 64 of classFlags set, it gets PushAway from pos and counts as
        // stuck only when AllowMoverStuck agrees; any other block counts directly. The last block
        // hit is the right one unless the left re-probe ran.
        if (centreHitCount > 1)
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
        // The same centre test repeats on the y axis with fresh counters. UP probes towards -y and
        // DOWN towards +y, and firstCentreHit now marks the up probe.
        firstCentreHit = false;
        centreHitCount = 0;
        this.oldPosTemp.set(this.pos);
        this.oldPosTemp.subtract(this.oldPosStart);
        PigGameObj.lineStartPos.set(this.oldPos);
        PigGameObj.lineStartPos.add(this.oldPosTemp);
        PigGameObj.lineEndPos.set(this.pos);
        PigGameObj.lineEndPos.subtract(0f, centreProbeLength);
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
            centreHitCount++;
            firstCentreHit = true;
            this.hitCenterActive[Player.HIT_DIR_UP] = true;
            this.StoreBounceInfo(CollHelp.resultCollHit);
            this.CheckStopBoostFromWallHit((PigGameObj)CollHelp.resultCollHit.gameObj);
            int coveredSide = this.hitWallBlockLast.CoveredSideFind(PigGameObj.lineStartPos);
            if (!this.hitWallBlockLast.CoveredSideCanHit(coveredSide))
            {
                hitCoveredSide = true;
            }
            this.hitWallObjDirs[Player.HIT_DIR_UP] = this.hitWallBlockLast;
        }
        this.oldPosTemp.set(this.pos);
        this.oldPosTemp.subtract(this.oldPosStart);
        PigGameObj.lineStartPos.set(this.oldPos);
        PigGameObj.lineStartPos.add(this.oldPosTemp);
        PigGameObj.lineEndPos.set(this.pos);
        PigGameObj.lineEndPos.add(0f, centreProbeLength);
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
            centreHitCount++;
            this.hitCenterActive[Player.HIT_DIR_DOWN] = true;
            this.StoreBounceInfo(CollHelp.resultCollHit);
            this.CheckStopBoostFromWallHit((PigGameObj)CollHelp.resultCollHit.gameObj);
            int coveredSide = this.hitWallBlockLast.CoveredSideFind(PigGameObj.lineStartPos);
            if (!this.hitWallBlockLast.CoveredSideCanHit(coveredSide))
            {
                hitCoveredSide = true;
            }
            this.hitWallObjDirs[Player.HIT_DIR_DOWN] = this.hitWallBlockLast;
        }
        // Only the down probe hit, so the up probe is cast again from the start shifted by any
        // push so far, mirroring the horizontal re-probe.
        if (!firstCentreHit && centreHitCount == 1)
        {
            this.oldPosTemp.set(this.pos);
            this.oldPosTemp.subtract(this.oldPosStart);
            PigGameObj.lineStartPos.set(this.oldPos);
            PigGameObj.lineStartPos.add(this.oldPosTemp);
            PigGameObj.lineEndPos.set(this.pos);
            PigGameObj.lineEndPos.subtract(0f, centreProbeLength);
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
                centreHitCount++;
                this.hitCenterActive[Player.HIT_DIR_UP] = true;
                this.StoreBounceInfo(CollHelp.resultCollHit);
                this.CheckStopBoostFromWallHit((PigGameObj)CollHelp.resultCollHit.gameObj);
                int coveredSide = this.hitWallBlockLast.CoveredSideFind(PigGameObj.lineStartPos);
                if (!this.hitWallBlockLast.CoveredSideCanHit(coveredSide))
                {
                    hitCoveredSide = true;
                }
                this.hitWallObjDirs[Player.HIT_DIR_UP] = this.hitWallBlockLast;
            }
        }
        // Same stuck counting as the horizontal pair, so a player pinned on both axes in one call
        // adds 2 to stuckTight and can add 2 to stuckBetweenWalls.
        if (centreHitCount > 1)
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
        // intermediatePerpendicularMag grows by the game mode's step only on a call where contact
        // starts, that is when intermediateWallHit was false. The hit time is refreshed on every
        // call with a centre hit, and neither the flag nor the magnitude is reset in this method.
        if (this.hitCenterActive[Player.HIT_DIR_UP] || this.hitCenterActive[Player.HIT_DIR_DOWN] || this.hitCenterActive[Player.HIT_DIR_LEFT] || this.hitCenterActive[Player.HIT_DIR_RIGHT])
        {
            if (!this.intermediateWallHit)
            {
                this.intermediatePerpendicularMag += MidGame.GetCurrentGameMode().intermediatePerpendicularAddMag;
            }
            this.intermediateWallLastHitTime = MidGame.staticMidGame.frameTime.getCurrentTime();
            this.intermediateWallHit = true;
        }
        // Side probes start from plain oldPos, because oldPosTemp is zeroed and adding it does
        // nothing. They run only while the player is not counted as stuck, and that includes stuck
        // counted by the centre probes just above.
        this.oldPosTemp.set(0f);
        if (this.stuckBetweenWalls == 0)
        {
            // First side probe: offset by +useVec2 and reaching sideProbeLength along the travel
            // direction. Hypothetical numbers: travelling +x from (0,0) to (10,0), with length and
            // offset 54, gives a line from (0,54) to (64,54).
            PigGameObj.lineStartPos.set(this.oldPos);
            PigGameObj.lineStartPos.add(this.oldPosTemp);
            PigGameObj.lineStartPos.add(Player.useVec2);
            PigGameObj.lineEndPos.set(Player.useVec1);
            PigGameObj.lineEndPos.multiply(sideProbeLength);
            PigGameObj.lineEndPos.add(Player.useVec2);
            PigGameObj.lineEndPos.add(this.pos);
            PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0f, 0f, 1f);
            bool firstSideHit = false;
            if (MidGame.CurrentLevel().PlayerLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos))
            {
                if (CollHelp.resultCollHit.breakableCount > 0 && this.canBreakThings)
                {
                    this.hittingBreakable = true;
                }
                PigGameObj pigGameObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
                this.hitWallObj4[edgeHitCount] = pigGameObj;
                this.hitWallBlockLast = pigGameObj;
                this.HitWallPush(CollHelp.resultCollHit.startInside, CollHelp.resultCollHit.pos, CollHelp.resultCollHit.normal, PigGameObj.lineEndPos, pigGameObj.cancelsBoostOnTouch);
                // The +useVec2 side is +y (DOWN) when travel is mostly horizontal and +x (RIGHT)
                // otherwise. Hits are also stored in hitWallObj4 in order, and the snap code reads
                // these when both probes hit.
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
                edgeHitCount++;
                firstSideHit = true;
            }
            // The second side probe mirrors the first at -useVec2 and marks UP or LEFT.
            PigGameObj.lineStartPos.set(this.oldPos);
            PigGameObj.lineStartPos.add(this.oldPosTemp);
            PigGameObj.lineStartPos.subtract(Player.useVec2);
            PigGameObj.lineEndPos.set(Player.useVec1);
            // When the first side probe hit, the opposite probe reaches sideReachExtra (2) further,
            // so a slightly off-centre ball still finds the wall on its other side.
            PigGameObj.lineEndPos.multiply(sideProbeLength + (firstSideHit ? sideReachExtra : 0f));
            PigGameObj.lineEndPos.subtract(Player.useVec2);
            PigGameObj.lineEndPos.add(this.pos);
            PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0f, 1f, 1f);
            if (MidGame.CurrentLevel().PlayerLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos))
            {
                if (CollHelp.resultCollHit.breakableCount > 0 && this.canBreakThings)
                {
                    this.hittingBreakable = true;
                }
                PigGameObj pigGameObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
                this.hitWallObj4[edgeHitCount] = pigGameObj;
                this.hitWallBlockLast = pigGameObj;
                this.HitWallPush(CollHelp.resultCollHit.startInside, CollHelp.resultCollHit.pos, CollHelp.resultCollHit.normal, PigGameObj.lineEndPos, pigGameObj.cancelsBoostOnTouch);
                if (Player.useVec2.y != 0f)
                {
                    this.hitSideActive[Player.HIT_DIR_UP] = true;
                    this.hitWallObjDirs[Player.HIT_DIR_UP] = pigGameObj;
                }
                else
                {
                    this.hitSideActive[Player.HIT_DIR_LEFT] = true;
                    this.hitWallObjDirs[Player.HIT_DIR_LEFT] = pigGameObj;
                }
                edgeHitCount++;
            }
            // Nudges towards the middle between the side probes. When the first probe hit, the
            // direction is flipped to move away from it. The dot product into facingDot is not
            // used.
            if (this.hitSideActive[Player.HIT_DIR_UP] || this.hitSideActive[Player.HIT_DIR_DOWN] || this.hitSideActive[Player.HIT_DIR_LEFT] || this.hitSideActive[Player.HIT_DIR_RIGHT])
            {
                PigGameObj.scrapVec1.set(Player.useVec2);
                PigGameObj.scrapVec1.normalize();
                MathHelp.AngToVector(MathHelp.toRadians(this.angle), PigGameObj.scrapVec2);
                float facingDot = PigGameObj.scrapVec1.dot(PigGameObj.scrapVec2);
                // CPU players scale by GetStep and others by GetStepPlayer, so each call nudges by
                // pushInwardsSpeed times the frame step. When both probes hit, firstSideHit is
                // true and the nudge goes along -useVec2.
                if (this.cpuControlled)
                {
                    PigGameObj.scrapVec1.multiply(Player.pushInwardsSpeed * MidGame.staticMidGame.frameTime.GetStep());
                }
                else
                {
                    PigGameObj.scrapVec1.multiply(Player.pushInwardsSpeed * MidGame.staticMidGame.frameTime.GetStepPlayer());
                }
                if (firstSideHit)
                {
                    PigGameObj.scrapVec1.multiply(-1f);
                }
                // inwardNudgeVel accumulates across calls here. This method clears it only when
                // stuckBetweenWalls ends up above 1.
                this.inwardNudgeVel.add(PigGameObj.scrapVec1);
            }
            // Counts opposite pairs that are both blocked. Only the first side pair has set flags
            // so far, so this is 1 exactly when both of its probes hit, and in that case the
            // cross-axis pair is skipped.
            int blockedAxisCount = 0;
            if (this.hitSideActive[Player.HIT_DIR_UP] && this.hitSideActive[Player.HIT_DIR_DOWN])
            {
                blockedAxisCount++;
            }
            if (this.hitSideActive[Player.HIT_DIR_LEFT] && this.hitSideActive[Player.HIT_DIR_RIGHT])
            {
                blockedAxisCount++;
            }
            if (blockedAxisCount == 0)
            {
                // Cross-axis pair: lines along useVec3, the sign of the minor travel component,
                // offset first by -useVec4 and then by +useVec4. These hits push the player and
                // set direction flags, but they are not counted in edgeHitCount or stored in
                // hitWallObj4. Which slots they mark depends on whether useVec4 has a y part.
                PigGameObj.lineStartPos.set(this.oldPos);
                PigGameObj.lineStartPos.add(this.oldPosTemp);
                PigGameObj.lineStartPos.subtract(Player.useVec4);
                PigGameObj.lineEndPos.set(Player.useVec3);
                PigGameObj.lineEndPos.multiply(sideProbeLength);
                PigGameObj.lineEndPos.subtract(Player.useVec4);
                PigGameObj.lineEndPos.add(this.pos);
                PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 1f, 0f);
                // firstSideHit is reused for this pair, so the longer reach of the second cross
                // probe depends only on the first cross probe.
                firstSideHit = false;
                if (MidGame.CurrentLevel().PlayerLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos))
                {
                    if (CollHelp.resultCollHit.breakableCount > 0 && this.canBreakThings)
                    {
                        this.hittingBreakable = true;
                    }
                    PigGameObj pigGameObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
                    this.hitWallBlockLast = pigGameObj;
                    this.HitWallPush(CollHelp.resultCollHit.startInside, CollHelp.resultCollHit.pos, CollHelp.resultCollHit.normal, PigGameObj.lineEndPos, pigGameObj.cancelsBoostOnTouch);
                    if (Player.useVec4.y != 0f)
                    {
                        this.hitSideActive[Player.HIT_DIR_DOWN] = true;
                        this.hitWallObjDirs[Player.HIT_DIR_DOWN] = pigGameObj;
                    }
                    else
                    {
                        this.hitSideActive[Player.HIT_DIR_RIGHT] = true;
                        this.hitWallObjDirs[Player.HIT_DIR_RIGHT] = pigGameObj;
                    }
                    firstSideHit = true;
                }
                PigGameObj.lineStartPos.set(this.oldPos);
                PigGameObj.lineStartPos.add(this.oldPosTemp);
                PigGameObj.lineStartPos.add(Player.useVec4);
                PigGameObj.lineEndPos.set(Player.useVec3);
                PigGameObj.lineEndPos.multiply(sideProbeLength + (firstSideHit ? sideReachExtra : 0f));
                PigGameObj.lineEndPos.add(Player.useVec4);
                PigGameObj.lineEndPos.add(this.pos);
                PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 1f, 0f);
                if (MidGame.CurrentLevel().PlayerLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos))
                {
                    if (CollHelp.resultCollHit.breakableCount > 0 && this.canBreakThings)
                    {
                        this.hittingBreakable = true;
                    }
                    PigGameObj pigGameObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
                    this.hitWallBlockLast = pigGameObj;
                    this.HitWallPush(CollHelp.resultCollHit.startInside, CollHelp.resultCollHit.pos, CollHelp.resultCollHit.normal, PigGameObj.lineEndPos, pigGameObj.cancelsBoostOnTouch);
                    if (Player.useVec4.y != 0f)
                    {
                        this.hitSideActive[Player.HIT_DIR_UP] = true;
                        this.hitWallObjDirs[Player.HIT_DIR_UP] = pigGameObj;
                    }
                    else
                    {
                        this.hitSideActive[Player.HIT_DIR_LEFT] = true;
                        this.hitWallObjDirs[Player.HIT_DIR_LEFT] = pigGameObj;
                    }
                }
            }
        }
        // Centre hits are merged into the side flags, so from here on hitSideActive means that
        // some probe touched that direction.
        for (int j = 0; j < this.hitSideActive.Length; j++)
        {
            this.hitSideActive[j] |= this.hitCenterActive[j];
        }
        // Debug markers are drawn probeHalfWidth from pos towards each touched direction, with
        // DrawPoint size 3.
        if (this.hitSideActive[Player.HIT_DIR_DOWN])
        {
            PigGameObj.scrapVec1.set(this.pos);
            PigGameObj.scrapVec1.y += probeHalfWidth;
            PigGameBase.debugDraw.DrawPoint(PigGameObj.scrapVec1, 3f, 0f, 0f, 0f);
        }
        if (this.hitSideActive[Player.HIT_DIR_UP])
        {
            PigGameObj.scrapVec1.set(this.pos);
            PigGameObj.scrapVec1.y -= probeHalfWidth;
            PigGameBase.debugDraw.DrawPoint(PigGameObj.scrapVec1, 3f, 0f, 0f, 0f);
        }
        if (this.hitSideActive[Player.HIT_DIR_LEFT])
        {
            PigGameObj.scrapVec1.set(this.pos);
            PigGameObj.scrapVec1.x -= probeHalfWidth;
            PigGameBase.debugDraw.DrawPoint(PigGameObj.scrapVec1, 3f, 0f, 0f, 0f);
        }
        if (this.hitSideActive[Player.HIT_DIR_RIGHT])
        {
            PigGameObj.scrapVec1.set(this.pos);
            PigGameObj.scrapVec1.x += probeHalfWidth;
            PigGameBase.debugDraw.DrawPoint(PigGameObj.scrapVec1, 3f, 0f, 0f, 0f);
        }
        // The player is still not counted as stuck, but opposite directions are both touched, so
        // CheckStuckBetweenObjs judges the two recorded blocks. Both pairs can be checked in one
        // call.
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
        // Caps the counter at 2, so the later tests for > 1 mean this capped maximum.
        if (this.stuckBetweenWalls > 1)
        {
            this.stuckBetweenWalls = 2;
        }
        // Stuck handling, skipped while teleporting, jumping or ghosting. stuckBlockSize defaults
        // to 2 and is lowered only by the gap test below.
        if (this.stuckBetweenWalls > 0 && this.currentState != STATE_TELEPORTING && !this.isJumping() && this.subState != SUB_STATE_GHOSTING)
        {
            this.stuckBlockSize = 2;
            // edgeHitCount 2 means both first side probes hit. That can only happen when side
            // probing ran with stuckBetweenWalls at 0 and CheckStuckBetweenObjs then raised it.
            // stuckAimPos becomes the midpoint of the two blocks.
            if (edgeHitCount == 2)
            {
                // The blocks count as sharing a column or a row when the matching coordinates
                // differ by less than 1.
                bool sameColumn = Mathf.Abs(this.hitWallObj4[0].pos.x - this.hitWallObj4[1].pos.x) < 1f;
                bool sameRow = Mathf.Abs(this.hitWallObj4[0].pos.y - this.hitWallObj4[1].pos.y) < 1f;
                this.stuckAimPos.set(this.hitWallObj4[0].pos);
                this.stuckAimPos.add(this.hitWallObj4[1].pos);
                this.stuckAimPos.multiply(0.5f);
                // A gap of up to 129 between block centres gives stuckBlockSize 1, and a wider gap
                // gives 2. Example: blocks at y 0 and y 128 in one column give 1, while y 0 and y
                // 256 give 2. If the blocks share both column and row, the row result is the one
                // kept.
                float oneBlockGapMax = 129f;
                if (sameColumn)
                {
                    float blockGapY = Mathf.Abs(this.hitWallObj4[0].pos.y - this.hitWallObj4[1].pos.y);
                    if (blockGapY > oneBlockGapMax)
                    {
                        this.stuckBlockSize = 2;
                    }
                    else
                    {
                        this.stuckBlockSize = 1;
                    }
                }
                if (sameRow)
                {
                    float blockGapX = Mathf.Abs(this.hitWallObj4[0].pos.x - this.hitWallObj4[1].pos.x);
                    if (blockGapX > oneBlockGapMax)
                    {
                        this.stuckBlockSize = 2;
                    }
                    else
                    {
                        this.stuckBlockSize = 1;
                    }
                }
                // Snaps the player beside the pair, d past their midpoint on the player's side.
                // Hypothetical numbers: blocks at (100,0) and (100,128), player x 130, block
                // half-width 32 and own half-width 20 give d = 54 and pos (154,64). Only
                // hitWallObj4[0]'s half-width is used, and setting oldPos as well leaves pos -
                // oldPos at zero right after the snap.
                if (sameColumn || sameRow)
                {
                    PigGameObj.scrapVec1.set(this.hitWallObj4[0].pos);
                    PigGameObj.scrapVec1.add(this.hitWallObj4[1].pos);
                    PigGameObj.scrapVec1.multiply(0.5f);
                    float d = this.hitWallObj4[0].hitWidthHalf + this.hitWidthHalf + 2f;
                    if (sameColumn)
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
            else if (this.currentState == STATE_IDLE)
            {
                // Without two edge hits, an idle player gets its aim from CalcStuckAimPos instead.
                this.CalcStuckAimPos();
            }
            this.hitOtherPigBoost = true;
            // Order matters here. A boost that has just become stuck drops to idle first, so the
            // idle check below can move it to STATE_STUCK in the same call once timeSinceLastJump
            // passes timeSinceLastJumpRecover.
            if (this.stuckBetweenWallsOld == 0 && this.currentState == STATE_BOOST)
            {
                this.SetState(STATE_IDLE);
            }
            // The stuck sound needs all of these: the head not already showing its all-stuck face,
            // a ready timer, no barfing, the level goal not reached, and the jump recovery time
            // passed.
            if (!this.pigHead.IsStuckFaceAll() && this.stuckSoundTimer.isReady() && this.currentState != STATE_STUCK_BARFING && !MidGame.staticMidGame.LevelGoalReached() && this.timeSinceLastJump > Player.timeSinceLastJumpRecover)
            {
                PigGameObj.PlaySound(MidGame.PIG_START_STUCK_SOUND1);
            }
            if (this.currentState == STATE_IDLE && this.timeSinceLastJump > Player.timeSinceLastJumpRecover)
            {
                this.SetState(STATE_STUCK);
            }
            // A boost can still be running here only when stuckBetweenWallsOld was nonzero. It
            // turns stuck only when a side probe hit, the counter is at the cap of 2, and some
            // state time has passed.
            if (this.currentState == STATE_BOOST && edgeHitCount > 0 && this.stuckBetweenWalls > 1 && this.timeSinceLastJump > Player.timeSinceLastJumpRecover && this.currentStateTime > 0f)
            {
                this.SetState(STATE_STUCK);
            }
            if (this.currentState != STATE_STUCK_BARFING)
            {
                if (this.timeSinceLastJump > Player.timeSinceLastJumpRecover && !this.pigHead.IsSickFace() && !this.pigHead.IsSpittingFace())
                {
                    this.pigHead.PlayStuckFace();
                }
                // The sound timer is reset on every stuck call outside barfing, after the isReady
                // check above.
                this.stuckSoundTimer.reset();
            }
        }
        // hitBouncerObj was cleared at the top, so a bouncer is added only when one was recorded
        // during this call's probes.
        if (this.hitBouncerObj != null)
        {
            this.AddNewBouncer(this.hitBouncerObj, this.hitBouncerPos, this.hitBouncerNormal.x, this.hitBouncerNormal.y);
        }
        // Divides the summed hit data by hitWallCount. Example: two hits with normals (1,0) and
        // (0,1) sum to (1,1), become (0.5,0.5), and normalize to about (0.707,0.707).
        if (this.hitWallCount > 0)
        {
            float invHitCount = 1f / (float)this.hitWallCount;
            this.hitWallPos.multiply(invHitCount);
            this.hitWallNormal.multiply(invHitCount);
            this.lineEndAvg.multiply(invHitCount);
            this.hitWallBounceFactor *= invHitCount;
            this.hitWallFriction *= invHitCount;
            if (hitCoveredSide)
            {
                this.hitWallBounceFactor = 0f;
                this.hitWallFriction = 1f;
            }
            // Opposite normals can cancel to zero. The fallback is the travel pos - oldPos, then
            // totalVel, and normalize runs only on a non-zero vector.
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
        // With exactly one stuck count, the block pairs are checked again, this time chosen by
        // recorded blocks rather than flags. The vertical pair is preferred, and the horizontal
        // pair is tried only when the vertical one is incomplete.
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
        // At the cap, the inward nudge is zeroed, which discards what the side probes added during
        // this call and earlier ones.
        if (this.stuckBetweenWalls > 1)
        {
            this.inwardNudgeVel.set(0f);
        }
        // Sets the limit back to the same value used on entry.
        LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
    }
}
