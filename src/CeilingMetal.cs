/*
 * A ceiling tile that fades to partial transparency when a player bumps it and later fades back to
 * opaque. Either LaunchObj overload builds an instance, loads its content, claims a ceiling slot
 * from the current level and then calls Launch. StaticLoad must already have loaded the shared
 * sprite sheet, because LoadContent builds every animation from it. The shape chosen at launch is
 * simply the animation index that gets played. Update runs a two-state machine, and SetState
 * resets the state clock that drives the alpha fade.
 */
using System.IO;
using UnityEngine;

public sealed class CeilingMetal : CeilingBlock
{
    /// <summary>
    /// Shared by every instance and loaded once in StaticLoad; InitAnim reads it, so StaticLoad
    /// must run before any LoadContent.
    /// </summary>
    private static SpriteSheet spriteSheet;
    /// <summary>
    /// One slot per animation index, shared across instances: the constructor allocates the array
    /// only while it is null, and InitAnim stores each animation's sharedData here so later
    /// instances pass it in.
    /// </summary>
    private static SpriteAnimShared[] spriteAnimShared;
    public const int ANIMS_IDLE = 0;
    public const int ANIMS_GLASS = 1;
    public const int ANIMS_HOLE = 2;
    public const int ANIMS_SUSHI1 = 3;
    public const int ANIMS_SUSHI2 = 4;
    public const int ANIMS_SUSHI3 = 5;
    public const int ANIMS_SUSHI4 = 6;
    /// <summary>
    /// Also sizes anims and spriteAnimShared in the constructor, so it must stay equal to the
    /// number of ANIMS_ indices above.
    /// </summary>
    public static int ANIMS_MAX = 7;
    public const int STATE_IDLE = 0;
    public const int STATE_TRANSPARENT = 1;
    private static int nextAnimFrame;
    private static float defaultScale = 2f;
    private int shapeType;
    public float playSpeed = 0.5f;
    /// <summary>
    /// Fade lengths are in the same units as the scaled frame step; transPercent is the alpha
    /// reached while transparent.
    /// </summary>
    private float timeToTransBack = 5000f;
    private float timeToTrans = 100f;
    private float transPercent = 0.25f;
    /// <summary>
    /// Advanced by the scaled step only while transparent; the block considers returning to idle
    /// only once this is ready.
    /// </summary>
    private DelayTimer playerTestTimer = new DelayTimer(500f);

    public CeilingMetal()
    {
        useStaticRendering = true;
        animMax = ANIMS_MAX;
        anims = new SpriteAnim[ANIMS_MAX];
        if (spriteAnimShared == null)
        {
            spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
        }

        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 16f;
        hitHeightHalf = 16f;
        worldType = 0;
        collFlags = 7;
    }

    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/levelobjs.png");
        }
    }

    public override void LoadContent()
    {
        cellWidth = 32;
        cellHeight = 32;

        // Each shape is one 64 by 64 frame; the seven sit side by side on row 0 from column 40, so
        // ANIMS_SUSHI4 reads column 46.
        int cellWidthExt = 64;
        int cellHeightExt = 64;
        int animRow = 0;
        int animColumn = 40;
        InitAnim(ANIMS_IDLE, false, cellWidthExt, cellHeightExt, new Point(animColumn, animRow), 1);
        animColumn += 1;

        InitAnim(ANIMS_GLASS, false, cellWidthExt, cellHeightExt, new Point(animColumn, animRow), 1);
        animColumn += 1;

        InitAnim(ANIMS_HOLE, false, cellWidthExt, cellHeightExt, new Point(animColumn, animRow), 1);
        animColumn += 1;

        InitAnim(ANIMS_SUSHI1, false, cellWidthExt, cellHeightExt, new Point(animColumn, animRow), 1);
        animColumn += 1;

        InitAnim(ANIMS_SUSHI2, false, cellWidthExt, cellHeightExt, new Point(animColumn, animRow), 1);
        animColumn += 1;

        InitAnim(ANIMS_SUSHI3, false, cellWidthExt, cellHeightExt, new Point(animColumn, animRow), 1);
        animColumn += 1;

        InitAnim(ANIMS_SUSHI4, false, cellWidthExt, cellHeightExt, new Point(animColumn, animRow), 1);
        animColumn += 1;

        PlayAnim(ANIMS_IDLE, this.playSpeed);
        this.pos.x = 0f;
        this.pos.y = 0f;
        this.scale.set(defaultScale);
        this.origin.set(0.5f);
        // Widened from the constructor's 16 to 60, and Launch builds the collision rectangle from
        // these larger values.
        this.hitHeightHalf = 60f;
        this.hitWidthHalf = 60f;
    }

    /// <summary>
    /// Writes the new animation's sharedData back into the static table so later instances reuse it
    /// for the same index.
    /// </summary>
    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        this.anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }
    /// <summary>
    /// Steps through indices in direction dir, wrapping at both ends, and plays the first non-null
    /// animation at the current speed; at most animMax indices are tried. Example: from 6 with dir
    /// +1, 7 reaches animMax and wraps to 0. The return value is the last index tried, which is the
    /// played one when a match was found.
    /// </summary>
    public override int CycleAnim(int dir)
    {
        int lastAnimIndex = this.currentAnim.AnimIndex();
        int loopCount = 0;
        for (bool foundAnim = false; (!foundAnim) && (loopCount < this.animMax); loopCount++)
        {
            lastAnimIndex += dir;
            if (lastAnimIndex >= this.animMax)
            {
                lastAnimIndex = 0;
            }
            else if (lastAnimIndex < 0)
            {
                lastAnimIndex = this.animMax - 1;
            }
            if (this.anims[lastAnimIndex] != null)
            {
                foundAnim = true;
                this.PlayAnim(lastAnimIndex, this.currentAnim.GetPlaySpeed());
            }
        }
        return lastAnimIndex;
    }

    /// <summary>
    /// Mirrors the SUSHI1 and SUSHI3 shapes by negating scale.x when the angle lies from 180 to 360
    /// inclusive; other shapes and angles leave scale untouched.
    /// </summary>
    private void AdjustAngles()
    {
        shapeType = this.currentAnim.AnimIndex();
        if (shapeType == ANIMS_SUSHI1 ||
            shapeType == ANIMS_SUSHI3)
        {
            if (angle <= 360f && angle >= 180f)
                scale.x = -1 * defaultScale;
        }
    }

    public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        Spawn();
        this.shapeType = newShapeType;
        PlayAnim(this.shapeType, this.playSpeed);
        this.pos.set(spawnPos);
        this.angle = newAngle;

        // Must follow the angle assignment, because the mirror test reads angle.
        AdjustAngles();

        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }

    /// <summary>
    /// Returns null when the level has no free ceiling slot; otherwise Launch receives the pos,
    /// angle and loadAnimIndex held after LoadLevelData.
    /// </summary>
    public static CeilingMetal LaunchObj(StringReader scanner, bool verbose)
    {
        CeilingMetal launchObj = new CeilingMetal();
        launchObj.LoadContent();
        if (MidGame.CurrentLevel().GetNewCeilingObj(launchObj) >= 0)
        {
            launchObj.LoadLevelData(scanner, verbose);
            launchObj.Launch(launchObj.pos, launchObj.angle, launchObj.loadAnimIndex);
            return launchObj;
        }
        return null;
    }
    public static CeilingMetal LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        CeilingMetal launchObj = new CeilingMetal();
        launchObj.LoadContent();
        if (MidGame.CurrentLevel().GetNewCeilingObj(launchObj) >= 0)
        {
            launchObj.Launch(spawnPos, newAngle, newShapeType);
            return launchObj;
        }
        return null;
    }

    public override bool BallBumped(BallObj ballObj)
    {
        return true;
    }
    /// <summary>
    /// Switching only when not already transparent keeps repeated bumps from restarting the fade
    /// clock and the player timer.
    /// </summary>
    public override bool PlayerBumped(Player bumpPlayer)
    {
        if (currentState != STATE_TRANSPARENT)
            SetState(STATE_TRANSPARENT);
        return true;
    }

    public bool PlayerInRange()
    {
        return MidGame.CurrentLevel().CircleHitPlayers(pos, hitWidthHalf)[0] == null;
    }

    public override void SetState(int newState)
    {
        // Zeroing the state clock restarts whichever alpha fade the new state drives in Update.
        currentStateTime = 0f;
        currentState = newState;
        switch (currentState)
        {
            case STATE_IDLE:
                break;
            case STATE_TRANSPARENT:
                playerTestTimer.reset(); // reset time for state
                break;
        }
    }
    public override void Update(FrameTime frameTime)
    {
        if (PigGameBase.editorActive)
        {
            AdjustAngles();
        }
        base.Update(frameTime);
        float step = frameTime.GetStep() * lm;
        currentStateTime += step;
        switch (currentState)
        {
            case STATE_IDLE:
                {
                    // Because Lerp starts from the current alpha each frame with a growing
                    // fraction, the fade front-loads; once the clock passes timeToTransBack alpha
                    // is set to exactly 1, so this test stops firing.
                    if (color.a != 1f)
                    {
                        if (currentStateTime < timeToTransBack)
                            color.a = Mathf.Lerp(color.a, 1f, currentStateTime / timeToTransBack);
                        else
                            color.a = 1f;
                    }
                }
                break;

            case STATE_TRANSPARENT:
                {
                    playerTestTimer.update(step);
                    if (color.a != transPercent)
                    {
                        // Example: 50 into a 100-long fade from alpha 1 gives a fraction of 0.5,
                        // so alpha moves halfway toward 0.25, to 0.625, in that frame; from 100 on
                        // it is set to exactly 0.25.
                        if (currentStateTime < timeToTrans)
                            color.a = Mathf.Lerp(color.a, transPercent, currentStateTime / timeToTrans);
                        else
                            color.a = transPercent;
                    }
                    // The timer is reset before leaving, and SetState(STATE_IDLE) restarts the
                    // clock that drives the fade back to opaque.
                    if (playerTestTimer.isReady() && PlayerInRange())
                    {
                        playerTestTimer.reset();
                        SetState(STATE_IDLE);
                    }
                }
                break;

        }
    }
}
