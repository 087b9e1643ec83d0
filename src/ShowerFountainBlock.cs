/*
 * Places a shower block whose sprite animation, collision box and timed water particles are set up
 * from a spawn position, and which makes any ball that touches it use the shower. StaticLoad must
 * run before any launch: it builds the shared animation set once, fills a game pool and an editor
 * pool once, and marks every pooled object deleted on each call. LaunchObj takes the first deleted
 * pooled object the current level accepts and calls Launch on it. After that, Update counts down a
 * water timer while idle and calls DrawWater each time it fires. DrawWater switches between two
 * side jets and one centre jet.
 */
using System;

public sealed class ShowerFountainBlock : WallBlock
{
    // Constant values:
    private static float centerMoveRange = 7f;

    /// <summary>
    /// Shared by every shower. It is built once by StaticLoad and read by Launch when each shower
    /// starts its animation.
    /// </summary>
    private static SpriteAnimationSet spriteAnimSet = null;

    /// <summary>
    /// Size of each pool. If every object in the active pool is live, LaunchObj returns null.
    /// </summary>
    private const int objMax = 1800;
    /// <summary>
    /// Points at whichever pool was used last. LaunchObj switches it, and StaticLoad leaves it on
    /// the editor pool.
    /// </summary>
    private static ShowerFountainBlock[] objList;
    private static ShowerFountainBlock[] objListGame;
    private static ShowerFountainBlock[] objListEditor;
    private static int nextAnimFrame;

    private const int STATE_IDLE = 0;
    public const int ANIMS_BASE = 0;

    // Object values:
    public int alternaterShower = 0;
    public float playSpeed = 0.5f;

    // Launch Object values:
    Vec2 startSide = new Vec2();
    Vec2 diffSide = new Vec2();
    float diffLenSquared = 1f;
    /// <summary>
    /// Counts down by the lm-scaled frame step. Each time it is ready, Update calls DrawWater and
    /// resets it.
    /// </summary>
    DelayTimer waterTimer = new DelayTimer(120);

    public ShowerFountainBlock():base()
    {
        
        // Object type id for this block.
        classType = 158;

        cellWidth = 64;
        cellHeight = 96;

        hitWidthHalf = 32;
        hitHeightHalf = 64;

        collFlags = 14;

        playerCanJumpAgainOnMe = false;

        editorSinglePlacement = true;
    }

    public static void StaticLoad()
    {
        // The animation set is built only once; later calls reuse it.
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 64, 96);
            // Normal.

            int newCellWidth = 64;
            int newCellHeight = 96;
            // Animation slots 7 and 0 are filled with the same one-frame cell. Launch plays slot 0
            // through ANIMS_BASE.
            spriteAnimSet.InitAnimData(7, true, new Point(1984, 928), 1, newCellWidth, newCellHeight);
            newCellWidth = 64;
            newCellHeight = 96;
            spriteAnimSet.InitAnimData(0, true, new Point(1984, 928), 1, newCellWidth, newCellHeight);
        }

        // Both pools are allocated together, so checking the game pool is enough to know the
        // editor pool exists too.
        if (objListGame == null)
        {
            objListGame = new ShowerFountainBlock[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new ShowerFountainBlock();
                objListGame[i].LoadContent();
            }

            objListEditor = new ShowerFountainBlock[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new ShowerFountainBlock();
                objListEditor[i].LoadContent();
            }
        }

        // Every call marks all objects in both pools deleted, which clears any showers left from a
        // previous level.
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            objList[i].SetDeleted();
        }

        objList = objListEditor;
        for (int i = 0; i < objList.Length; i++)
        {
            objList[i].SetDeleted();
        }
    }

    public override void LoadContent()
    {
        // Doubles the draw scale. The hit box below is scaled by the same factor.
        scale.set(2);
        origin.set(0.5f);

        // These values replace the ones set in the constructor. With scale 2 the hit half-sizes
        // become 40 by 64.
        hitWidthHalf = 20;
        hitHeightHalf = 32;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;

    }

    public void Launch(Vec2 spawnPos)
    {
        // Marks the object live again. Its position is set next, so the collision rectangle below
        // is built at the new spot.
        Spawn();

        pos.set(spawnPos);


        CollOn();

        

        currentAnimation = NewAnimationFull(spriteAnimSet, ANIMS_BASE, animTimePerFrame, playSpeed);

        // The collision rectangle and its extents are built from the spawn point and the current
        // angle. They are not rebuilt in Update.
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf, angle);
        UpdateCollExtents();
    }

    public static ShowerFountainBlock LaunchObj(Vec2 spawnPos)
    {
        // Editor placements and gameplay spawns come from separate pools.
        if (PigGameBase.editorActive)
        {
            objList = objListEditor;
        }
        else
        {
            objList = objListGame;
        }
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted())
            {
                // A negative result means the level did not take this object, so the loop moves on
                // to the next deleted slot.
                if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
                {
                    objList[i].Launch(spawnPos);
                    return objList[i];
                }
            }
        }
        // Reached only when no deleted slot was accepted by the level.
        PigGameObj.CouldntGetNewObj();
        return null;
    }

    /// <summary>
    /// Used when a level is loaded. It always draws from the game pool, reads the saved fields into
    /// the chosen object, then launches it at the position it just loaded.
    /// </summary>
    public static ShowerFountainBlock LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted())
            {
                if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
                {
                    objList[i].LoadLevelData(scanner, verbose);
                    objList[i].Launch(objList[i].pos);
                    return objList[i];
                }
            }
        }
        PigGameObj.CouldntGetNewObj();
        return null;
    }

    public override bool PlayerBumped(Player bumpPlayer)
    {
        return true;
    }

    /// <summary>
    /// Switches the touching ball into shower mode and reports the bump as handled.
    /// </summary>
    public override bool BallBumped(BallObj bumpBall)
    {
        bumpBall.UseShower(true);
        return true;
    }

    public bool ObjBumped(PigGameObj bumpObj, Vec2 objVel)
    {
        return true;
    }
    public void DrawWater()
    {
        
        // FxInfoPack.staticPack is shared by every effect call. Clearing it first stops settings
        // from earlier calls leaking into this one.
        FxInfoPack.staticPack.Clear();
        // A small downward acceleration with a straight launch angle makes the particles fall.
        FxInfoPack.staticPack.acc.set(0,0.00006f);
        FxInfoPack.staticPack.speedMin = 0.2f;
        FxInfoPack.staticPack.velLaunchAngle = 90;
        FxInfoPack.staticPack.newIdleAnimIndex = 74;
        FxInfoPack.staticPack.playSpeed = 0.1f;
        FxInfoPack.staticPack.newLoopingAnim = true;
        FxInfoPack.staticPack.randomizeFrame = true;
        FxInfoPack.staticPack.startScale = 2;
        FxInfoPack.staticPack.endScale = 2;
        FxInfoPack.staticPack.lifetime = 650;

        if (alternaterShower <= 0) {
            FxInfoPack.staticPack.spawnRangeX = 0;
            // First branch: two jets 24 units to each side, 32 units above the block's position.
            PigGameObj.scrapVec2.set(pos.x - 24, pos.y - 32);
            FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
            FxChunksGeneral.LaunchGroupSpread(1);
            PigGameObj.scrapVec2.set(pos.x +24, pos.y - 32);
            FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
            FxChunksGeneral.LaunchGroupSpread(1);
            alternaterShower++;
        }
        else {
            // Other branch: a single jet centred 32 units above the block.
            PigGameObj.scrapVec2.set(pos.x, pos.y - 32);
            FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
            FxChunksGeneral.LaunchGroupSpread(1);
            alternaterShower--;
        }

    }

    /// <summary>
    /// Shared helper that reads only its arguments, not a shower instance. It draws bubbles only
    /// when particleOption is above PARTICLE_OPTION_SOME.
    /// </summary>
    public static void DrawBubbles(Vec2 sourcePos, bool isPillBug, PigGameObj newOwner)
    {
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
        {
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(sourcePos);

            FxInfoPack.staticPack.decelSpeed = 0.0003f;
            FxInfoPack.staticPack.decelSpeedSpin = 0.0035f;

            FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
            FxInfoPack.staticPack.spinSpeedMin = 0.1f;

            FxInfoPack.staticPack.launchAngleRange = 20;
            FxInfoPack.staticPack.velLaunchAngle = 90;

            FxInfoPack.staticPack.newIdleAnimIndex = 51;
            FxInfoPack.staticPack.playSpeed = 0.1f;
            FxInfoPack.staticPack.newLoopingAnim = true;
            FxInfoPack.staticPack.randomizeFrame = true;

            FxInfoPack.staticPack.startScale = 5;
            FxInfoPack.staticPack.endScale = 1;
            FxInfoPack.staticPack.lifetime = 2000;

            if (isPillBug)
            {
                FxInfoPack.staticPack.speedAdd = 0.2f;
                FxInfoPack.staticPack.speedMin = 0.1f;
                FxInfoPack.staticPack.spawnRangeX = 10;
                FxInfoPack.staticPack.spawnRangeY = 16;
                // For the pill-bug case the bubbles start 20 units higher and spread over a 10 by
                // 16 area. Four are launched, then three more at a larger start scale.
                FxInfoPack.staticPack.startPos.y -= 20;
                FxChunksGeneral.LaunchGroupSpread(4);

                FxInfoPack.staticPack.startScale = 7;
                FxChunksGeneral.LaunchGroupSpread(3);
            }
            else
            {
                // For any other source the bubbles take newOwner as their owner. Two are launched,
                // then one larger.
                FxInfoPack.staticPack.newOwner = newOwner;

                FxInfoPack.staticPack.spawnRangeX = 5;
                FxInfoPack.staticPack.spawnRangeY = 5;
                FxChunksGeneral.LaunchGroupSpread(2);

                FxInfoPack.staticPack.startScale = 7;
                FxChunksGeneral.LaunchGroupSpread(1);
            }
        }
    }

    /// <summary>
    /// Same bubble settings as DrawBubbles, but with a stronger slowdown and one particle per
    /// group. It runs whenever particleOption is above PARTICLE_OPTION_LEAST.
    /// </summary>
    public static void DrawBubbleSingle(Vec2 sourcePos, bool isPillBug, PigGameObj newOwner)
    {
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
        {
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(sourcePos);

            FxInfoPack.staticPack.decelSpeed = 0.0005f;
            FxInfoPack.staticPack.decelSpeedSpin = 0.0035f;

            FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
            FxInfoPack.staticPack.spinSpeedMin = 0.1f;

            FxInfoPack.staticPack.launchAngleRange = 20;
            FxInfoPack.staticPack.velLaunchAngle = 90;

            FxInfoPack.staticPack.newIdleAnimIndex = 51;
            FxInfoPack.staticPack.playSpeed = 0.1f;
            FxInfoPack.staticPack.newLoopingAnim = true;
            FxInfoPack.staticPack.randomizeFrame = true;

            FxInfoPack.staticPack.startScale = 5;
            FxInfoPack.staticPack.endScale = 1;
            FxInfoPack.staticPack.lifetime = 2000;

            if (isPillBug)
            {
                FxInfoPack.staticPack.speedAdd = 0.2f;
                FxInfoPack.staticPack.speedMin = 0.1f;
                FxInfoPack.staticPack.spawnRangeX = 10;
                FxInfoPack.staticPack.spawnRangeY = 16;
                FxInfoPack.staticPack.startPos.y -= 20;
                FxChunksGeneral.LaunchGroupSpread(1);

                FxInfoPack.staticPack.startScale = 7;
                FxChunksGeneral.LaunchGroupSpread(1);
            }
            else
            {
                FxInfoPack.staticPack.newOwner = newOwner;

                FxInfoPack.staticPack.spawnRangeX = 5;
                FxInfoPack.staticPack.spawnRangeY = 5;
                FxChunksGeneral.LaunchGroupSpread(1);

                FxInfoPack.staticPack.startScale = 7;
                FxChunksGeneral.LaunchGroupSpread(1);
            }
        }
    }
    public override void SetState(int newState)
    {
        // lastState is captured but not read.
        int lastState = currentState;
        currentState = newState;
        // Resetting the time means each state measures its own elapsed time.
        currentStateTime = 0;

        switch (currentState)
        {
            case STATE_IDLE:
                {
                    angle = 0;
                }
                break;
        }
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);

        // The timer advances by the frame step times lm. currentStateTime below adds only the raw
        // step.
        float step = frameTime.GetStep() * lm;

        currentStateTime += frameTime.GetStep();

        switch (currentState)
        {
            case STATE_IDLE:
                {
                    // Water is only produced in the idle state, once every 120 units of the scaled
                    // timer.
                    waterTimer.update(step);
                    if (waterTimer.isReady())
                    {
                        DrawWater();
                        waterTimer.reset();
                    }
                }
                break;
        }
    }

    public override void EditorDraw()
    {
        // The editor uses the same drawing as the game.
        Draw();
    }

    public override void Draw()
    {
        base.Draw();
    }
}
