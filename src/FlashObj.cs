/*
 * Keeps a pool of up to 400 short-lived sprite effects that are launched in groups from the shared
 * FxInfoPack.staticPack. PreLoad builds the animation set once and fills fxList with entries that
 * start dead. A caller fills staticPack and calls LaunchGroupSpread, which gives free entries a
 * random speed, spin, direction and spawn offset. It then registers each entry with the effect
 * list chosen by fxType. AttachUpdate keeps effects that have an owner pinned to that owner.
 * LevelResetStatic marks every entry deleted, and LevelDestroyStatic drops the pool so the next
 * PreLoad rebuilds it.
 */
using System;
using UnityEngine;

public sealed class FlashObj : ChunksObj
{
    /// <summary>
    /// Null until PreLoad runs. LaunchGroupSpread indexes it directly, so PreLoad must come first.
    /// </summary>
    public static FlashObj[] fxList = null;

    protected static SpriteAnimationSet spriteAnimSet = null;

    public const int ANIMS_FLASH_WHITE = 0;
    public const int ANIMS_FLASH_ORANGE = 1;
    public const int ANIMS_SPARKLES = 2;
    public const int ANIMS_STAB = 3;
    public const int ANIMS_ATTACKED = 4;
    public const int ANIMS_FLASH_WHITE_BIG = 5;
    public const int ANIMS_MAX = 6;

    private static int fxMax = 400;

    /// <summary>
    /// Set on each launch and true only when staticPack named an owner; AttachUpdate does nothing
    /// while it is false.
    /// </summary>
    private bool attachValid = false;
    private int idleAnimIndex = 0;
    private bool loopingAnim = false;
    private AttachInfo attachInfo = new AttachInfo();
    private bool attachMatchAngle = true;

    public FlashObj()
    {
        cellWidth = 32;
        cellHeight = cellWidth;
    } // end of FlashObj()

    public static void LevelDestroyStatic()
    {
        fxList = null;
    } // end of levelDestroyStatic()

    public static void LevelResetStatic()
    {
        if (fxList != null)
        {
            for (int i = 0; i < fxList.Length; i++)
            {
                fxList[i].Deleted(true);
            }
        }
    } // end of levelResetStatic()

    /// <summary>
    /// When animLocked is set from staticPack.randomizeFrame, the effect shows one random frame of
    /// its animation, held still, instead of playing it through.
    /// </summary>
    public override void PlayIdle()
    {
        PlayAnim(idleAnimIndex, kn);
        if (animLocked)
        {
            RandomizeAnimFrame();
            StopAnim();
        }
    } // end of playIdle()


    /// <summary>
    /// The animation set and the pool are each created once, so repeated calls are cheap.
    /// </summary>
    public static void PreLoad()
    {
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png",
                ANIMS_MAX, 32, 32);

            int drawSize = 32;

            spriteAnimSet.InitAnimData(ANIMS_FLASH_WHITE, false, drawSize, drawSize, new Point(10, 2), 6);
            spriteAnimSet.InitAnimData(ANIMS_FLASH_ORANGE, false, drawSize, drawSize, new Point(0, 6), 6);
            spriteAnimSet.InitAnimData(ANIMS_SPARKLES, false, drawSize, drawSize, new Point(6, 6), 6);
            spriteAnimSet.InitAnimData(ANIMS_STAB, false, drawSize, drawSize, new Point(0, 13), 6);
            int cellSize = 32;
            // With 32-pixel cells, the two larger effects draw at 64 with an origin offset of 64.
            // The ATTACKED start point works out to (192, 512).
            int drawSizeSpecialDestruction = cellSize * 2;
            int originOffset = cellSize * 2;
            spriteAnimSet.InitAnimData(ANIMS_ATTACKED, true, new Point(
                cellSize * 6, cellSize * 16), 1, drawSizeSpecialDestruction, originOffset);
            spriteAnimSet.InitAnimData(ANIMS_FLASH_WHITE_BIG, false, new Point(256, 1152),
                8, drawSizeSpecialDestruction, originOffset);

        }

        if (fxList == null)
        {
            fxList = new FlashObj[FlashObj.fxMax];

            for (int i = 0; i < fxList.Length; i++)
            {
                fxList[i] = new FlashObj();
                fxList[i].LoadContent();
            }
        }
    } // end of preLoad()


    public override void LoadContent()
    {
        // 1000 / 12 is about 83.3, the time per frame for 12 frames per 1000 time units.
        const float animFps = 1000 / 12.0f;

        origin.set(0.5f);

        this.currentAnimation = spriteAnimSet.NewAnimation(ANIMS_FLASH_WHITE, animFps, kn);
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);

        // Entries start dead, so LaunchGroupSpread treats them as free.
        SetState(STATES_DEAD);

    } // End of loadContent

    public static void LaunchGroupSpread(int countMax)
    {
        // fxType 1 and 5 go to the HUD and menu lists, so they skip the on-screen test. Other
        // types return early when their start point fails OnScreen with a margin of both spawn
        // ranges plus 100; for example, ranges 20 and -30 give a margin of 150.
        bool testFlag = (FxInfoPack.staticPack.fxType == 1 ||
            FxInfoPack.staticPack.fxType == 5);

        float testDist = Mathf.Abs(FxInfoPack.staticPack.spawnRangeX) +
            Mathf.Abs(FxInfoPack.staticPack.spawnRangeY) + 100;
        if (!PigGameObj.OnScreen(FxInfoPack.staticPack.startPos, testDist) &&
            !testFlag)
        {
            return; // Early out, can't see it anyway.
        }

        int countLaunch = 0;
        const double RAD_TO_DEGREES = 57.2957795130823;
        float launchDeg, startScale, endScale;
        float newAlpha;

        // The pack stores angles in degrees, and these lines convert them to radians. For example,
        // a range of 90 around direction 0 gives launch angles from about -0.785 to +0.785, which
        // launchDeg holds in radians.
        float halfLaunchAngle = (float)(FxInfoPack.staticPack.launchAngleRange / 2.0 / RAD_TO_DEGREES);
        float workRange = (float)(FxInfoPack.staticPack.launchAngleRange / RAD_TO_DEGREES);
        float launchDirRad = (float)(FxInfoPack.staticPack.velLaunchAngle / RAD_TO_DEGREES);

        for (int i = 0; i < fxList.Length; i++)
        {
            // Dead or deleted entries count as free. If the entry's registration below fails, the
            // loop moves on to the next free entry.
            if (fxList[i].IsDead() || fxList[i].Deleted())
            {
                System.Random workRandom = CalnoLioBase.Rand;
                float workSpeed = FxInfoPack.staticPack.speedMin +
                    FxInfoPack.staticPack.speedAdd * (float)workRandom.NextDouble();
                float workSpinSpeed = FxInfoPack.staticPack.spinSpeedMin +
                    FxInfoPack.staticPack.spinSpeedAdd * (float)workRandom.NextDouble();
                if (workRandom.NextDouble() > 0.5)
                {
                    // The spin direction is picked at random with even odds.
                    workSpinSpeed *= -1;
                }
                newAlpha = FxInfoPack.staticPack.newAlpha;
                startScale = FxInfoPack.staticPack.startScale;
                endScale = FxInfoPack.staticPack.endScale;
                float decelSpeedSpin = FxInfoPack.staticPack.decelSpeedSpin;

                launchDeg = launchDirRad + workRange * (float)(workRandom.NextDouble()) - halfLaunchAngle;
                FxInfoPack.staticPack.workLaunchVec.set(1, 0);
                MathHelp.RotateVector(FxInfoPack.staticPack.workLaunchVec, launchDeg);
                FxInfoPack.staticPack.workLaunchVec.multiply(workSpeed);

                bool success = false;

                // fxType chooses the list: 1 uses NewFxSparkHud, 5 NewFxSparkMenu, 3
                // NewFxSparkFloorDecal, and any other value NewFxSparkAdditive. A false return
                // leaves the entry free and uncounted.
                if (FxInfoPack.staticPack.fxType == 1)
                {
                    success = MidGame.fxSparkLists.NewFxSparkHud(fxList[i]);
                }
                else if (FxInfoPack.staticPack.fxType == 5)
                {
                    success = MidGame.fxMenuLists.NewFxSparkMenu(fxList[i]);
                }
                else if (FxInfoPack.staticPack.fxType == 3)
                {
                    success = MidGame.fxSparkLists.NewFxSparkFloorDecal(fxList[i]);
                }
                else
                {
                    success = MidGame.fxSparkLists.NewFxSparkAdditive(fxList[i]);
                }

                if (success)
                {
                    countLaunch++;

                    // Setup launching
                    FxInfoPack.staticPack.workLaunchVec2.set(FxInfoPack.staticPack.startPos);
                    // The spawn point is moved by a uniform offset within half of each range on
                    // either side; a range of 40 gives offsets from -20 to +20.
                    FxInfoPack.staticPack.workLaunchVec2.x += (float)workRandom.NextDouble() * FxInfoPack.staticPack.spawnRangeX
                        - 0.5f * FxInfoPack.staticPack.spawnRangeX;
                    FxInfoPack.staticPack.workLaunchVec2.y += (float)workRandom.NextDouble() * FxInfoPack.staticPack.spawnRangeY
                        - 0.5f * FxInfoPack.staticPack.spawnRangeY;

                    // Launch command
                    fxList[i].LaunchInternal(FxInfoPack.staticPack.newOwner, FxInfoPack.staticPack.workLaunchVec2, FxInfoPack.staticPack.workLaunchVec,
                        Vec2.ZERO, startScale, FxInfoPack.staticPack.launchAngleIsVel ? (float)(launchDeg * RAD_TO_DEGREES) : FxInfoPack.staticPack.launchAngle,
                        workSpinSpeed, newAlpha, 0, endScale,
                        FxInfoPack.staticPack.lifetime, true, testFlag, decelSpeedSpin);
                    fxList[i].SetColor(FxInfoPack.staticPack.newRed, FxInfoPack.staticPack.newGreen,
                        FxInfoPack.staticPack.newBlue, FxInfoPack.staticPack.newAlpha);

                    // NewAttach receives the effect's launched position and angle together with
                    // the owner. attachValid tells AttachUpdate whether to follow that owner.
                    fxList[i].attachMatchAngle = FxInfoPack.staticPack.attachMatchAngle;
                    if (FxInfoPack.staticPack.newOwner != null)
                    {
                        fxList[i].attachValid = true;
                        fxList[i].attachInfo.NewAttach(-1, FxInfoPack.staticPack.newOwner, fxList[i].pos,
                            FxInfoPack.staticPack.attachMatchAngle, fxList[i].angle);
                    }
                    else
                    {
                        fxList[i].attachValid = false;
                    }


                    // Setup specific fx info
                    fxList[i].idleAnimIndex = FxInfoPack.staticPack.newIdleAnimIndex;

                    // These fields must be set before PlayIdle, which reads idleAnimIndex,
                    // animLocked and kn.
                    fxList[i].animLocked = FxInfoPack.staticPack.randomizeFrame;
                    fxList[i].kn = FxInfoPack.staticPack.playSpeed;
                    fxList[i].PlayIdle();

                    // Launching stops once countMax effects are out. If fewer free entries exist,
                    // it launches the ones it finds and returns without reporting anything.
                    if (countLaunch >= countMax)
                    {
                        break;
                    }
                }
            }
        }
    }


    /// <summary>
    /// The position is rebuilt every frame from the stored offset: the offset is copied, rotated by
    /// the owner's angle when angle matching is on, and then added to the owner's position. For
    /// example, without matching, an offset of (10, 0) on an owner at (100, 50) gives (110, 50).
    /// </summary>
    public override void AttachUpdate(FrameTime frameTime)
    {
        if (attachValid && attachInfo.attachObj != null)
        {
            if (attachMatchAngle)
            {
                angle = attachInfo.attachObj.angle;
            }
            attachInfo.attachOffsetWork.set(attachInfo.attachOffset);
            scrapVec1.set(1f);
            attachInfo.attachOffsetWork.multiply(scrapVec1);

            if (attachMatchAngle)
            {
                MathHelp.RotateVector(attachInfo.attachOffsetWork, MathHelp.toRadians(angle));
            }
            attachInfo.attachOffsetWork.x += attachInfo.attachObj.pos.x;
            attachInfo.attachOffsetWork.y += attachInfo.attachObj.pos.y;

            pos.set(attachInfo.attachOffsetWork);
        }
    }
} // end of class FlashObj
