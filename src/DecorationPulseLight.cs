/*
 * Draws a pulsing light made of a main sprite, a spinning cross and two expanding circles. Each
 * launch creates a new object rather than taking one from a pool. LoadContent builds three
 * animations on the level objects sheet: the idle sprite, which is drawn through the base
 * animation, and the cross and circle, which are kept as separate SpriteAnim handles. Update
 * pulses the main scale with a sine, turns the cross and runs two circle cycles that start at
 * different phases. Draw skips objects outside the screen margin, and it draws the circle and
 * cross layers only when the particle option is set to lots.
 */
using UnityEngine;

public sealed class DecorationPulseLight : PigGameObj
{
    public DecorationPulseLight()
    {
        anims = new SpriteAnim[3];
        spriteAnimShared = new SpriteAnimShared[3];
        cellWidth = 64;
        cellHeight = 64;
        hitWidthHalf = 20f;
        hitHeightHalf = 20f;
    }

    public override void SetState(int newState)
    {
        currentState = newState;
        currentStateTime = 0f;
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
        int spriteSize = 8;
        // The idle animation is built while the cell is still the 64 by 64 set in the constructor,
        // with single frame (7, 7).
        InitAnim(0, true, spriteSize, spriteSize, new Point(7, 7), 1);
        int spriteWorldSize = 16;
        int animIndex = 2;
        // cellWidth and cellHeight are instance fields that the SpriteAnim constructor reads. They
        // are set to 16 for the cross at (480, 160) and the circle at (496, 160), then set back to
        // 64 (4 × 16) for culling and the main sprite.
        cellWidth = spriteWorldSize;
        cellHeight = spriteWorldSize;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(30 * spriteWorldSize, 10 * spriteWorldSize), 1, animTimePerFrame);
        crossAnim = PlayAnimExternal(2, playSpeed);
        animIndex = 1;
        cellWidth = spriteWorldSize;
        cellHeight = spriteWorldSize;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(31 * spriteWorldSize, 10 * spriteWorldSize), 1, animTimePerFrame);
        circleAnim = PlayAnimExternal(1, playSpeed);
        cellWidth = 4 * spriteWorldSize;
        cellHeight = 4 * spriteWorldSize;
        PlayAnim(0, playSpeed);
        pos.x = 600f;
        pos.y = 600f;
        scale.set(4f);
        origin.set(0.5f);
    }

    public static DecorationPulseLight LaunchObj(Vec2 spawnPos)
    {
        DecorationPulseLight obj = new DecorationPulseLight();
        obj.LoadContent();
        // The object is created and loaded before the level is asked. If the level refuses it, the
        // object is dropped and null is returned.
        if (MidGame.CurrentLevel().GetNewDecorObj(obj) >= 0)
        {
            obj.Launch(spawnPos);
            return obj;
        }
        return null;
    }

    public void Launch(Vec2 spawnPos)
    {
        Spawn();
        pos.set(spawnPos);
        // The sprite sits 16 units above the spawn point, while the collision rectangle is built
        // from the unshifted spawnPos.
        float yOffset = -16f;
        pos.y += yOffset;
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        RandomizeAnimFrame();
        StopAnim();
        circleMod = 0f;
        circleModX = 0f;
        circleTime = 0f;
        circleMod2 = 0f;
        circleModX2 = 0f;
        // The second circle starts at time 1577.5, and sin(0.0015775) ≈ 1. It therefore begins
        // near full size while the first circle starts at zero.
        circleTime2 = DecorationPulseLight.circleSpinTimeMS * 0.5f;
    }

    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    public override void Update(FrameTime frameTime)
    {
        float mgStep = frameTime.GetStep() * lm;
        currentStateTime += mgStep;
        float timeMod = 0.001f;
        // With timeMod 0.001 the scale follows 4·sin at a period of about 6283 step units.
        // currentStateTime is not reset in Launch, so the phase carries on from earlier updates.
        Scale(4f * Mathf.Sin(timeMod * currentStateTime));
        crossAngle -= mgStep * 0.05f;
        float movementSpeed = 0.007f;
        circleTime += mgStep;
        float lastCircleMod = circleMod;
        circleMod = Mathf.Sin(timeMod * circleTime);
        // A reset happens when the sine moves from 0 or above to below 0, at circleTime ≈ 3142.
        // Each circle therefore plays only the positive half-wave, growing from 0 to 1 and back.
        // Over that half-wave it drifts about 22 units (3142 × 0.007) before it restarts.
        if (lastCircleMod >= 0.0 && circleMod < 0.0)
        {
            circleModX = 0f;
            circleTime = 0f;
        }
        // Abs covers the step on which the sine has just gone negative and the reset has already
        // happened, so the stored size stays 0 or more.
        circleMod = Mathf.Abs(circleMod);
        circleModX += mgStep * movementSpeed;
        circleTime2 += mgStep;
        lastCircleMod = circleMod2;
        circleMod2 = Mathf.Sin(timeMod * circleTime2);
        if (lastCircleMod >= 0.0 && circleMod2 < 0.0)
        {
            circleModX2 = 0f;
            circleTime2 = 0f;
        }
        circleMod2 = Mathf.Abs(circleMod2);
        circleModX2 += mgStep * movementSpeed;
        base.Update(frameTime);
    }

    private void DrawBackCircle(float cModX, float cMod)
    {
        // The scratch vectors are static fields shared by all objects, so each helper fills them
        // and draws before anything else writes them.
        PigGameObj.scrapDrawVec1.set(pos);
        // The back circle starts 11 units right of pos, moves left as cModX grows and rises by up
        // to 10. Its width is squashed by cMod, and its brightness runs from 0.3 to 0.7.
        PigGameObj.scrapDrawVec1.x = PigGameObj.scrapDrawVec1.x + -1f * cModX + circleSize;
        PigGameObj.scrapDrawVec1.y -= circleHeight * cMod;
        PigGameObj.scrapDrawVec2.set(circleScale);
        PigGameObj.scrapDrawVec2.x *= cMod;
        float alphaMod = 0.3f + 0.4f * cMod;
        circleAnim.Draw(PigGameObj.scrapDrawVec1, 0f, origin, PigGameObj.scrapDrawVec2, alphaMod, alphaMod, alphaMod, 1f, 0);
    }

    private void DrawFrontCircle(float cModX, float cMod)
    {
        PigGameObj.scrapDrawVec1.set(pos);
        // This mirrors the back circle. It starts 11 units left, moves right and drops by up to
        // 10, and its brightness runs from 0.6 to 1.0, so it stands out over the back layer.
        PigGameObj.scrapDrawVec1.x = PigGameObj.scrapDrawVec1.x + cModX - circleSize;
        PigGameObj.scrapDrawVec1.y += circleHeight * cMod;
        PigGameObj.scrapDrawVec2.set(circleScale);
        PigGameObj.scrapDrawVec2.x *= cMod;
        float alphaMod = 0.6f + 0.4f * cMod;
        circleAnim.Draw(PigGameObj.scrapDrawVec1, 0f, origin, PigGameObj.scrapDrawVec2, alphaMod, alphaMod, alphaMod, 1f, 0);
    }

    public override void Draw()
    {
        PigGameObj.PrepScrapDrawVecsCamera(pos, scale);
        // The cull test uses the camera-space position with a margin of one cell, which is 64
        // after LoadContent.
        if (!PigGameObj.drawEverything && (PigGameObj.scrapDrawVecCam.x <= -cellWidth || PigGameObj.scrapDrawVecCam.x >= CalnoLioBase.GameWidth + cellWidth || PigGameObj.scrapDrawVecCam.y <= -cellHeight || PigGameObj.scrapDrawVecCam.y >= CalnoLioBase.GameHeight + cellHeight))
        {
            return;
        }
        if (MidGame.particleOption == MidGame.PARTICLE_OPTION_LOTS)
        {
            DrawBackCircle(circleModX, circleMod);
            DrawBackCircle(circleModX2, circleMod2);
            PigGameObj.scrapDrawVec1.set(pos);
            // The cross is drawn first 5 units lower at half brightness, then at pos at full
            // brightness.
            PigGameObj.scrapDrawVec1.y += 5f;
            crossAnim.Draw(PigGameObj.scrapDrawVec1, crossAngle, origin, crossScale, 0.5f, 0.5f, 0.5f, 1f, 0);
            crossAnim.Draw(pos, crossAngle, origin, crossScale, 1f, 1f, 1f, 1f, 0);
            DrawFrontCircle(circleModX, circleMod);
            DrawFrontCircle(circleModX2, circleMod2);
        }
        currentAnim.ClampFrameNum();
        DrawSpriteAnimCamera(currentAnim, blendMode);
        // blendMode starts at 4 and this class never changes it. With lots of particles the main
        // sprite is therefore drawn three times in all.
        if (MidGame.particleOption == MidGame.PARTICLE_OPTION_LOTS && blendMode == 4)
        {
            for (int i = 0; i < 2; i++)
            {
                DrawSpriteAnimCamera(currentAnim, blendMode);
            }
        }
    }

    private const int ANIMS_IDLE = 0;

    private const int ANIMS_CIRCLE = 1;

    private const int ANIMS_CROSS = 2;

    private const int ANIMS_MAX = 3;

    private static SpriteSheet spriteSheet;

    private static SpriteAnimShared[] spriteAnimShared;

    public const int objMax = 100;

    public static int makeLightChance = 10;

    /// <summary>
    /// This value is used only to set the second circle's starting time.
    /// </summary>
    private static float circleSpinTimeMS = 3155f;

    private SpriteAnim circleAnim;

    private Vec2 circleScale = new Vec2(2f);

    private Vec2 crossScale = new Vec2(2f);

    private float crossAngle;

    private SpriteAnim crossAnim;

    private float circleMod;

    private float circleModX;

    private float circleTime;

    private float circleMod2;

    private float circleModX2;

    private float circleTime2;

    public float playSpeed = 1f;

    private float circleSize = 11f;

    private float circleHeight = 10f;

    private static float spinSpeedAdd = 0.1f;

    private float spinSpeed = 0.1f;

    private Vec2 forwardVec = new Vec2(0f);

    private int blendMode = 4;
}
