/*
 * Draws a lantern light that drifts across the level and wraps around it. Each launch creates a
 * new object rather than taking one from a pool. LoadContent builds two sprites on the 64-pixel
 * grid and one 32-pixel lantern frame from the level objects sheet, and keeps the lantern as a
 * separate SpriteAnim handle. Launch turns the object's current angle into a drift velocity of
 * length moveSpeed and then sets angle to zero. Outside the editor, Update sways the scale, alpha
 * and angle with sines and moves the light. Draw always shows the lantern and adds the base sprite
 * only while level gameplay is running.
 */
using UnityEngine;

public sealed class DecorationSushiLight : PigGameObj
{
    public DecorationSushiLight()
    {
        anims = new SpriteAnim[3];
        spriteAnimShared = new SpriteAnimShared[3];
        cellWidth = 64;
        cellHeight = 64;
        hitWidthHalf = 20f;
        hitHeightHalf = 20f;
        worldType = 4;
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
        InitAnim(0, true, spriteSize, spriteSize, new Point(7, 7), 1);
        InitAnim(1, true, spriteSize, spriteSize, new Point(6, 7), 1);
        int spriteWorldSize = 32;
        int animIndex = 2;
        cellWidth = spriteWorldSize;
        cellHeight = spriteWorldSize;
        // cellWidth and cellHeight are set to 32 before this constructor reads them. The lantern
        // frame starts at (736, 256).
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(23 * spriteWorldSize, 8 * spriteWorldSize), 1, animTimePerFrame);
        lightAnim = PlayAnimExternal(2, playSpeed);
        // This class only ever plays animation 1 as the base animation.
        PlayAnim(1, playSpeed);
        pos.x = 600f;
        pos.y = 600f;
        // The lantern is drawn with startScale, so the scale pulse in Update does not change its
        // size.
        startScale.set(2f);
        scale.set(startScale);
        origin.set(0.5f, 0.2f);
    }

    public static DecorationSushiLight LaunchObj(Vec2 spawnPos)
    {
        DecorationSushiLight obj = new DecorationSushiLight();
        obj.LoadContent();
        if (MidGame.CurrentLevel().GetNewDecorObj(obj) >= 0)
        {
            obj.Scale(2f);
            obj.Launch(spawnPos);
            return obj;
        }
        return null;
    }

    public static DecorationSushiLight LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        DecorationSushiLight obj = new DecorationSushiLight();
        obj.LoadContent();
        if (MidGame.CurrentLevel().GetNewDecorObj(obj) >= 0)
        {
            obj.LoadLevelData(scanner, verbose);
            // Launch reads whatever angle is on the object at this point as the drift direction.
            obj.Launch(obj.pos);
            return obj;
        }
        return null;
    }

    public void Launch(Vec2 spawnPos)
    {
        Spawn();
        startScale.set(2f);
        pos.set(spawnPos);
        // The velocity (0.1, 0) is rotated by the current angle in degrees, so an angle of 180
        // gives (−0.1, 0), a leftward drift. angle is then set to zero, and the sway starts level.
        vel.set(moveSpeed, 0f);
        MathHelp.RotateVector(vel, MathHelp.toRadians(angle));
        angle = 0f;
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        RandomizeAnimFrame();
        StopAnim();
        // Each light gets a random start time, so separate lights pulse out of step.
        currentStateTime = 2000f * (float)CalnoLioBase.Rand.NextDouble();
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
        if (!PigGameBase.editorActive)
        {
            float timeMod = 0.001f;
            // The scale runs from 1.0 to 2.0 over about 6283 step units. The alpha runs from 0.1
            // to 0.3 with a period of about 1047. The angle sways by up to 0.2 radians, about 11.5
            // degrees.
            Scale(0.5f * Mathf.Sin(timeMod * currentStateTime) + 1.5f);
            Alpha(0.2f * Mathf.Abs(Mathf.Sin(0.003f * currentStateTime)) + 0.1f);
            angle = MathHelp.toDegrees(0.2f * Mathf.Sin(timeMod * currentStateTime));
            float borderSize = 128f;
            PigGameObj.scrapVec1.set(vel.x * mgStep, vel.y * mgStep);
            pos.add(PigGameObj.scrapVec1);
            // Wrapping is checked on each axis only in the direction of travel. A light moving
            // right past levelExtentsMax.x + 128 jumps to levelExtentsMin.x − 128, and the other
            // three cases work the same way.
            if (vel.x > 0f && pos.x > MidGame.CurrentLevel().levelExtentsMax.x + borderSize)
            {
                pos.x = MidGame.CurrentLevel().levelExtentsMin.x - borderSize;
            }
            if (vel.x < 0f && pos.x < MidGame.CurrentLevel().levelExtentsMin.x - borderSize)
            {
                pos.x = MidGame.CurrentLevel().levelExtentsMax.x + borderSize;
            }
            if (vel.y > 0f && pos.y > MidGame.CurrentLevel().levelExtentsMax.y + borderSize)
            {
                pos.y = MidGame.CurrentLevel().levelExtentsMin.y - borderSize;
            }
            if (vel.y < 0f && pos.y < MidGame.CurrentLevel().levelExtentsMin.y - borderSize)
            {
                pos.y = MidGame.CurrentLevel().levelExtentsMax.y + borderSize;
            }
        }
        base.Update(frameTime);
    }

    public override void EditorObjListDraw()
    {
        // The object-list view draws the lantern with the pulsing scale and color, plus a 100-unit
        // arrow along the current angle.
        lightAnim.Draw(pos, angle, origin, scale, color, 0);
        PigGameBase.debugDraw.DrawArrow(pos, angle, 100f, 1f, 0.3f, 0.3f);
    }

    public override void EditorDraw()
    {
        lightAnim.Draw(pos, 0f, origin, startScale, Red(), Green(), Blue(), 1f, 0);
        PigGameBase.debugDraw.DrawArrow(pos, angle, 100f, 1f, 0.3f, 0.3f);
    }

    public override void Draw()
    {
        lightAnim.Draw(pos, angle, origin, startScale, Red(), Green(), Blue(), 1f, 0);
        // While gameplay runs, the base sprite is drawn twice with blendMode 1: once before the
        // loop and once by its single pass.
        if (MidGame.staticMidGame.LevelGameplayRunning())
        {
            currentAnim.ClampFrameNum();
            DrawSpriteAnimCamera(currentAnim, blendMode);
            for (int i = 0; i < 1; i++)
            {
                DrawSpriteAnimCamera(currentAnim, blendMode);
            }
        }
    }

    public static int makeLightChance = 10;

    private const int ANIMS_IDLE = 0;

    private const int ANIMS_SCREEN = 1;

    private const int ANIMS_LANTERN = 2;

    private const int ANIMS_MAX = 3;

    private static SpriteSheet spriteSheet;

    private static SpriteAnimShared[] spriteAnimShared;

    public const int objMax = 100;

    private SpriteAnim lightAnim;

    public float playSpeed = 1f;

    private Vec2 startScale = new Vec2(2f);

    private float moveSpeed = 0.1f;

    private Vec2 vel = new Vec2(0f);

    private int blendMode = 1;
}
