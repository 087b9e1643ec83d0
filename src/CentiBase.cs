/*
 * Base for the centipede boss's body pieces. Each piece links to the piece ahead (nextSegment,
 * toward the head), the piece behind (prevSegment) and the head. Every frame, UpdateSegment drags
 * a piece to sit a fixed length behind the one ahead. A piece also tracks whether it holds a ball
 * and how many balls a barf transfer should move. The BossPart drawing helpers pass their results
 * through static lastDraw fields, so a prep call must come right before the shadow and draw calls
 * that read it.
 */
using UnityEngine;

public class CentiBase : PillBugBase
{
    /// <summary>
    /// Points toward the head: CentiBoss links each piece to the one at the next lower index, so
    /// the head has no nextSegment and follows nothing.
    /// </summary>
    public CentiBase nextSegment;
    public CentiBase prevSegment;
    public CentiHead headSegment;
    protected static float hitSize = 128f;
    public float pitchSoundVar;
    private bool needsExtendSound;
    public const int STATE_BARF_TRANSFER_PRE = 290;
    public const int STATE_BARF_TRANSFER = 291;
    public const int STATE_VALID_FREE_MOVE = 292;
    public const int STATE_SWORD_POSE = 293;
    public const int STATE_SWORDING = 294;
    public const int STATE_WAIT_TO_DROP_SWORD = 295;
    public const int STATE_DAMAGE_TRIGGER = 296;
    public const int STATE_DAMAGE_GREEN = 297;

    protected const int CentiWorld = 1; //light world, as CentiBoss
    public BossPart partLeft;
    public BossPart partRight;
    protected float lastDrawAngle;
    protected float lastDrawAngleLeft;
    protected float lastDrawAngleRight;
    /// <summary>
    /// Static values shared by every piece: DrawAttachPrep writes them and the draw calls read
    /// them, so they hold only the most recent prep.
    /// </summary>
    protected static Vec2 lastDrawPos = new Vec2();
    protected static Vec2 lastDrawScale = new Vec2();
    protected static Vec2 lastDrawPosLeft = new Vec2();
    protected static Vec2 lastDrawScaleLeft = new Vec2();
    protected static Vec2 lastDrawPosRight = new Vec2();
    protected static Vec2 lastDrawScaleRight = new Vec2();
    protected static float damageHitPreTime = 50f;
    protected static float damageHitGreenTime = 250f;
    protected static float maxGreen = 0.5f;
    public static int ballCountMax = 6;
    protected int ballCountTransferRegular;
    protected int ballCountTransferSpike;
    protected static float dyingExplodeTimeMax = 100f;
    protected static float dyingTimeTrigger = 200f;
    protected static float dyingTime = 400f;
    protected float dyingExplodeTimer;
    protected float maxShakeDist = 1200f;
    /// <summary>
    /// -1 means no ball; HasTennisBall treats 0 as a tennis ball, and NeedsBarf counts 8 as a spike
    /// ball and any other value as regular.
    /// </summary>
    protected int hasBallType = -1;
    public bool makesWalkSounds = false;
    public float bodySegmentLen = 128f;
    public bool playsSound = true;
    /// <summary>
    /// Position where movement sound was last flagged; UpdateSegment compares pos against it.
    /// </summary>
    private Vec2 oldPosSound = new Vec2();

    public CentiBase()
    {
    }
    /// <summary>
    /// Links are cleared before base.Spawn so a reused piece keeps no neighbours from its previous
    /// use; CentiBoss relinks pieces after launching them.
    /// </summary>
    public override void Spawn()
    {
        nextSegment = null;
        prevSegment = null;
        headSegment = null;
        base.Spawn();
        hasBallType = -1;
        collFlags |= 8192;
        classFlags |= 65536;
    }
    public void SetHasBall(int value)
    {
        hasBallType = value;
        // Giving a ball to an idle piece re-enters STATE_IDLE, so the subclass's SetState can
        // react to the new ball.
        if (value > -1 && currentState == STATE_IDLE)
            SetState(STATE_IDLE);
    }
    public virtual bool NeedsBall()
    {
        return false;
    }

    public bool HasBall()
    {
        return hasBallType != -1;
    }
    public bool HasTennisBall()
    {
        return hasBallType == 0;
    }
    public int GetBallTransferRegular()
    {
        return ballCountTransferRegular;
    }

    public virtual void StartDying()
    {
        // The guard keeps repeated calls from repeating the explosion, shake, sound and decal.
        if (currentState != STATE_DYING && !deleted)
        {
            ExplosionBig.LaunchObj(this, pos);
            PigGameBase.camera2D.CameraShake(250f, 20f);
            PigGameObj.PlaySoundRand(MidGame.BIG_EXPLODE_SOUND1, 2, 1f);
            SetState(STATE_DYING);
            MakeBarfDecalBig();
        }
    }

    public void DoDyingExplosions(float timestep)
    {
        // Each call renews the player's invincibility and cycles dyingExplodeTimer back to zero
        // once it passes dyingExplodeTimeMax.
        MidGame.staticMidGame.SetPlayerInvincibility(1500f);
        dyingExplodeTimer += timestep;
        if (dyingExplodeTimer > dyingExplodeTimeMax)
        {
            dyingExplodeTimer = 0;
        }
    }
    public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
    {
    }
    public override void SetDeleted()
    {
        // Drops this piece's own links to its neighbours before base deletion.
        nextSegment = null;
        prevSegment = null;
        base.SetDeleted();
    }

    public virtual void NeedsBarf(int newBallsTransferReg, int newBallsTransferSpike)
    {
        // Ignored while a transfer is pending or running, so the counts set at its start are not
        // overwritten.
        if (currentState != STATE_BARF_TRANSFER_PRE && currentState != STATE_BARF_TRANSFER)
        {
            SetState(STATE_BARF_TRANSFER_PRE);
            ballCountTransferRegular = newBallsTransferReg;
            ballCountTransferSpike = newBallsTransferSpike;
            // A held ball is added only while the total stays below ballCountMax. Example: 3
            // regular, 2 spike and a held tennis ball become 4 regular, and the held ball is
            // cleared; with 4 regular and 2 spike the total is already 6, so the piece keeps its
            // ball.
            if (ballCountTransferRegular + ballCountTransferSpike < ballCountMax && hasBallType > -1)
            {
                if (hasBallType == 8)
                {
                    ballCountTransferSpike++;
                }
                else
                {
                    ballCountTransferRegular++;
                }
                hasBallType = -1;
            }
        }
    }
    public virtual void MakePlainSegment()
    {
    }
    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        UpdateSegment();
    }
    public virtual void UpdateSegment()
    {
        // Only pieces with a piece ahead follow; the head skips all of this.
        if (nextSegment != null)
        {
            // Compared against squared distances, so the threshold is about 12.8 units.
            float maxRangeSound = 164;
            if (prevSegment != null && playsSound)
            {
                // Consumes a flag raised during an earlier update: the extend sound plays when
                // this piece is farther than the threshold from the piece behind, otherwise the
                // contract sound plays.
                if (needsExtendSound)
                {
                    needsExtendSound = false;
                    if (Vec2.distanceSquared(pos, prevSegment.pos) > maxRangeSound)
                    {
                        PlayExtendSound();
                    }
                    else
                    {
                        PlayContractSound();
                    }
                }
            }
            // Places this piece exactly bodySegmentLen behind the piece ahead, on the line joining
            // them. Example: ahead at (0,0), this at (300,0), length 128: the unit vector (-1,0)
            // scales to (-128,0), and subtracting that from (0,0) gives (128,0). The angle is that
            // direction converted from radians to degrees.
            scrapVec1.set(nextSegment.pos);
            scrapVec1.subtract(pos);
            scrapVec1.normalize();
            scrapVec1.multiply(bodySegmentLen);
            pos.set(nextSegment.pos);
            pos.subtract(scrapVec1);
            angle = 57.29578f * MathHelp.VectorToAng(scrapVec1);
            kh.set(pos);
            // Only pieces with neighbours on both sides track movement for sound; oldPosSound
            // moves only when the threshold is crossed, so slow drift adds up until it triggers.
            if (prevSegment != null)
            {
                if (Vec2.distanceSquared(pos, oldPosSound) > maxRangeSound)
                {
                    needsExtendSound = true;
                    oldPosSound.set(pos);
                }
            }
       }
    }
    public virtual void PlayExtendSound()
    {

    }
    public virtual void PlayContractSound()
    {

    }

    public virtual void SpecialInit(int newSegmentIndex, CentiBase ownerObj, Vec2 nextSegmentPos)
    {

    }

    // attach part to the boss, and draw it
    // all rewriting to keep from 
    // new Vec2(), which initiates memory-management overhead
    protected void DrawAttach(bool drawShadow, BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
    {

        // Prep must run first because the shadow and the sprite both read the static values it
        // writes; the shadow is drawn before the sprite so it ends up underneath.
        DrawAttachPrep(drawPart, drawSprite, usePartAngle);
        if (drawShadow)
            DrawAttachShadow(drawPart, drawSprite, usePartAngle);
        DrawAttach(drawPart, drawSprite, usePartAngle);
    }

    protected void DrawAttach(bool drawShadow, BossPart drawPart, SpriteAnim drawSprite)
    {

        DrawAttachPrep(drawPart, drawSprite, false);
        if (drawShadow)
            DrawAttachShadow(drawPart, drawSprite, false);
        DrawAttach(drawPart, drawSprite, false);
    }

    protected void DrawAttachPair(BossPart drawPartRight, BossPart drawPartLeft, SpriteAnim drawSprite, bool drawShadow)
    {

        // Each prep overwrites the shared lastDraw values, so both results are copied into the
        // Left and Right statics and restored before each draw. Both shadows are drawn before
        // either sprite, so no shadow covers a part.
        DrawAttachPrep(drawPartLeft, drawSprite, false);
        lastDrawPosLeft.set(lastDrawPos);
        lastDrawScaleLeft.set(lastDrawScale);
        lastDrawAngleLeft = lastDrawAngle;

        DrawAttachPrep(drawPartRight, drawSprite, false);
        lastDrawPosRight.set(lastDrawPos);
        lastDrawScaleRight.set(lastDrawScale);
        lastDrawAngleRight = lastDrawAngle;


        if (drawShadow)
        {
            // lastDraw still holds the right part's prep here, so no restore is needed before the
            // first shadow.
            DrawAttachShadow(drawPartRight, drawSprite, false);
            lastDrawPos.set(lastDrawPosLeft);
            lastDrawScale.set(lastDrawScaleLeft);
            lastDrawAngle = lastDrawAngleLeft;

            DrawAttachShadow(drawPartLeft, drawSprite, false);
        }

        lastDrawPos.set(lastDrawPosRight);
        lastDrawScale.set(lastDrawScaleRight);
        lastDrawAngle = lastDrawAngleRight;

        DrawAttach(drawPartRight, drawSprite, false);

        lastDrawPos.set(lastDrawPosLeft);
        lastDrawScale.set(lastDrawScaleLeft);
        lastDrawAngle = lastDrawAngleLeft;

        DrawAttach(drawPartLeft, drawSprite, false);
    }

    protected void DrawAttachPrep(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
    {
        // The offset is scaled, rotated by the piece's own angle (degrees converted to radians)
        // and then moved to pos; usePartAngle changes only the sprite's angle, not where the part
        // is placed.
        scrapDrawVec1.set(drawPart.posOffset.x, drawPart.posOffset.y);
        scrapDrawVec1.multiply(this.scale);
        float drawGlobalAngle = angle + drawPart.angle;
        if (usePartAngle)
        {
            drawGlobalAngle = drawPart.angle;
        }
        MathHelp.RotateVector(scrapDrawVec1, MathHelp.toRadians(angle));
        scrapDrawVec1.add(pos);
        if (drawPart.animScaleX != 0f || drawPart.animScaleY != 0f)
        {
            // Pulsing parts use this.scale plus a sine wave as their scale; for example, at scale 2
            // animScaleX 0.2 gives a scale from 1.8 to 2.2.
            float xFactor = drawPart.animScaleX * Mathf.Sin(drawPart.animTimeX * drawPart.animSpeedX) + this.scale.x;
            float yFactor = drawPart.animScaleY * Mathf.Sin(drawPart.animTimeY * drawPart.animSpeedY) + this.scale.y;
            scrapDrawVec2.set(xFactor, yFactor);
        }
        else
        {
            scrapDrawVec2.set(this.scale);
        }
        // Kept on the part so DrawDarkAttach can later find the midpoint between two parts drawn
        // this frame.
        drawPart.lastDrawPos.set(scrapDrawVec1);
        scrapDrawVec2.y *= drawPart.animFlipX;
        scrapDrawVec2.y *= drawPart.animFlipY;
        lastDrawPos.set(scrapDrawVec1);
        lastDrawScale.set(scrapDrawVec2);
        lastDrawAngle = drawGlobalAngle;
    }

    private void DrawAttach(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
    {
        if (!drawPart.usesOrigin)
        {
            drawSprite.Draw(lastDrawPos, lastDrawAngle, this.origin, lastDrawScale, this.color, Quad.RENDER_MODE_NORMAL);
        }
        else
        {
            drawSprite.Draw(lastDrawPos, lastDrawAngle, drawPart.origin, lastDrawScale, this.color, Quad.RENDER_MODE_NORMAL);
        }
    }

    protected void DrawAttachShadow(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
    {
        if (!drawPart.usesOrigin)
        {
            // The shadow is drawn black at shadowAlpha, offset from the prepped position by
            // shadowOfsExtraHigh.
            scrapVec1.set(lastDrawPos);
            scrapVec1.add(shadowOfsExtraHigh);
            drawSprite.Draw(scrapVec1, lastDrawAngle, this.origin, lastDrawScale, 0f, 0f, 0f, shadowAlpha, Quad.RENDER_MODE_NORMAL);
        }
        else
        {
            scrapVec1.set(lastDrawPos);
            scrapVec1.add(shadowOfsExtraHigh);
            drawSprite.Draw(scrapVec1, lastDrawAngle, drawPart.origin, lastDrawScale, 0f, 0f, 0f, shadowAlpha, Quad.RENDER_MODE_NORMAL);
        }
    }

    public override void Draw()
    {

    }
    public virtual void DrawPart()
    {

    }

    protected void DrawDarkAttach(BossPart drawPart, BossPart nextDrawPart, CentiBase nextS, SpriteAnim drawSprite, float darkness)
    {
        // Uses the midpoint of two parts' last drawn positions, so both parts must already have
        // been prepped this frame.
        scrapDrawVec1.set(drawPart.lastDrawPos);
        scrapDrawVec1.add(nextDrawPart.lastDrawPos);
        scrapDrawVec1.multiply(0.5f);

        scrapDrawVec2.set(this.scale);
        scrapDrawVec2.y *= drawPart.animFlipX;
        scrapDrawVec2.y *= drawPart.animFlipY;
        float drawGlobalAngle = 0f;
        // Averages the two pieces' angles across the 0/360 seam. Example: 350 and 10 give (350 +
        // 370) / 2 = 360 rather than 180; angles that do not straddle the seam are averaged
        // directly.
        if (nextS.angle > 270f && this.angle < 90f || this.angle > 270f && nextS.angle < 90f)
        {
            drawGlobalAngle = (nextS.angle + (360f + this.angle)) * 0.5f;
        }
        else
        {
            drawGlobalAngle = (nextS.angle + this.angle) * 0.5f;
        }
        // RGB is scaled by darkness while alpha is kept, so darkness 0.5 draws the piece at half
        // brightness.
        drawSprite.Draw(scrapDrawVec1, drawGlobalAngle, this.origin, scrapDrawVec2, darkness * this.Red(), darkness * this.Green(), darkness * this.Blue(), this.Alpha(), Quad.RENDER_MODE_NORMAL);
    }
}
