/*
 * Pooled star effect that grows from scale 0 to 2, fires one burst of stretched particles in four
 * directions while idle, then shrinks back to 0 and dies. PreLoad builds the sprite set and a
 * 100-instance pool together, and the reset and destroy statics retire or drop that pool.
 * SetFirstState enters the grow state, IdleUpdate fires the burst and starts the shrink, and
 * Update drives the scale during growing and shrinking.
 */
using UnityEngine;
using Rewired;

public sealed class FxBigStarParticles : FxChunksGeneral
{
    public static FxBigStarParticles[] fxList;
    public static int ANIMS_BIG_STAR;
    const int ANIMS_MAX = 1;
    protected static SpriteAnimationSet spriteAnimSet;
    static int fxMax = 100;
    static float growInTime = 1000;
    static float shrinkOutTime = 1000;
    static float finalScale = 2;
    static float starOfsY = 6;

    private const int STATES_GROW_IN = 3;
    private const int STATES_SHRINK_OUT = 4;

    bool launchedBurst = false;

    public FxBigStarParticles()
    {
        cellWidth = 16;
        cellHeight = cellWidth;
    }

    public static void LevelDestroyStatic()
    {
        fxList = null;
    }
    //---------------------------
    // RESET
    //---------------------------
    public static void LevelResetStatic()
    {
        if (fxList != null)
            for (int i = 0; i < fxList.Length; i++)
            {
                fxList[i].Deleted(true);
            }
    }

    public static void PreLoad()
    {
        // The sprite set is created before the pool because each instance's LoadContent reads it.
        if (fxList == null)
        {
            if (spriteAnimSet == null)
            {
                spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 1, 16, 16);
                int maxNum = 64;
                spriteAnimSet.InitAnimData(ANIMS_BIG_STAR, true, maxNum, maxNum, 16, 16, new Point(28, 15), 4);
            }
            fxList = new FxBigStarParticles[fxMax];
            for (int i = 0; i < fxList.Length; i++)
            {
                fxList[i] = new FxBigStarParticles();
                fxList[i].LoadContent();
            }
        }
    }

	public override void LoadContent()
    {
        float fps = (1000f / 12f);
        currentAnimation = spriteAnimSet.NewAnimation(0, fps, aniSpeedMod);
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
        SetState(STATES_DEAD);
    }

    public override void SetFirstState()
    {
        SetState(STATES_GROW_IN);
        // Starting at scale 0 lets the grow state ramp up from nothing.
        Scale(0);
    }

    DelayTimer starTimer = new DelayTimer(5000);

    public override void SpecialInit()
    {
        base.SpecialInit();
        // Passes a random factor in [0, 1) to the burst timer's resetRand on each launch.
        starTimer.resetRand((float)CalnoLioBase.Rand.NextDouble());
        launchedBurst = false;
    }

    void SpawnExtraParticle()
    {
        int minAmtPer = 3;
        int switchRandAmt = 3;
        // scaleMod ranges from 3 to 22; for example, Next(20) = 7 gives 10, so each burst particle
        // grows to ten times the star's current x scale.
        float scaleMod = 3 + CalnoLioBase.Rand.Next(20);
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.fxType = 2;
        FxInfoPack.staticPack.startPos.set(starOfsY, 0);
        FxInfoPack.staticPack.startPos.add(pos);
        FxInfoPack.staticPack.newIdleAnimIndex = 38;
        FxInfoPack.staticPack.newLoopingAnim = true;
        FxInfoPack.staticPack.randomizeFrame = true;
        FxInfoPack.staticPack.launchAngleIsVel = true;
        FxInfoPack.staticPack.velLaunchAngle = 0;
        FxInfoPack.staticPack.newRed = Red();
        FxInfoPack.staticPack.newGreen = Green();
        FxInfoPack.staticPack.newBlue = Blue();
        FxInfoPack.staticPack.newAlpha = 0.6f;
        FxInfoPack.staticPack.speedMin = 0.0005f;
        FxInfoPack.staticPack.speedAdd = 0.02f;
        FxInfoPack.staticPack.startScale = scale.x;
        FxInfoPack.staticPack.endScale = scale.x * scaleMod;
        FxInfoPack.staticPack.lifetime = 7000;
        // Each of the four launches sends 3 to 5 particles (3 plus Next(3)) from the
        // FxYStretchParticles pool; all other pack settings carry over, and only the start
        // position and launch angle change.
        FxChunksGeneral.LaunchGroupSpread(minAmtPer + CalnoLioBase.Rand.Next(switchRandAmt), FxYStretchParticles.fxList);

        FxInfoPack.staticPack.startPos.set(starOfsY, 0);
        // The (6, 0) offset is rotated before pos is added, so it turns about the star; the
        // offsets at 0, 90, 180 and 270 degrees match each group's launch angle.
        MathHelp.RotateVector(FxInfoPack.staticPack.startPos, Mathf.PI / 2f);
        FxInfoPack.staticPack.velLaunchAngle = 90;
        FxInfoPack.staticPack.startPos.add(pos);
        FxChunksGeneral.LaunchGroupSpread(minAmtPer + CalnoLioBase.Rand.Next(switchRandAmt), FxYStretchParticles.fxList);

        FxInfoPack.staticPack.startPos.set(starOfsY, 0);
        MathHelp.RotateVector(FxInfoPack.staticPack.startPos, Mathf.PI);
        FxInfoPack.staticPack.velLaunchAngle = 180;
        FxInfoPack.staticPack.startPos.add(pos);
        FxChunksGeneral.LaunchGroupSpread(minAmtPer + CalnoLioBase.Rand.Next(switchRandAmt), FxYStretchParticles.fxList);

        FxInfoPack.staticPack.startPos.set(starOfsY, 0);
        MathHelp.RotateVector(FxInfoPack.staticPack.startPos, Mathf.PI * 1.5f);
        FxInfoPack.staticPack.velLaunchAngle = 270;
        FxInfoPack.staticPack.startPos.add(pos);
        FxChunksGeneral.LaunchGroupSpread(minAmtPer + CalnoLioBase.Rand.Next(switchRandAmt), FxYStretchParticles.fxList);


    }

    public override void IdleUpdate(FrameTime frameTime)
    {
        base.IdleUpdate(frameTime);
        float step = frameTime.GetStep() * lm;
        starTimer.update(step);
        // launchedBurst limits the burst to one per launch even though the timer is reset and
        // keeps running.
        if(starTimer.isReady() && launchedBurst == false)
        {
            launchedBurst = true;
            starTimer.reset();
            SpawnExtraParticle();
        }
        // Compares the idle state's own time with lifeTime minus 1000, so the shrink begins 1000
        // units before lifeTime, counted from entering idle.
        if(currentStateTime >= lifeTime - shrinkOutTime)
        {
            SetState(STATES_SHRINK_OUT);
        }
    }
    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        float step = frameTime.GetStep() * lm;
        switch (currentState)
        {
            case STATES_GROW_IN:
                // Scale ramps linearly; for example, 500 units in gives 2 × 0.5 = 1. At 1000 it is
                // snapped to exactly 2 and the star goes idle with fading stopped.
                float growInScale = currentStateTime / growInTime;
                Scale(finalScale * growInScale);
                if (currentStateTime >= growInTime)
                {
                    fadeSpeed = 0;
                    Scale(finalScale);
                    SetState(STATES_IDLE);
                }
                break;
            case STATES_SHRINK_OUT:
                // Scale falls linearly; for example, 250 units in gives 2 × 0.75 = 1.5. Once the
                // state time reaches 1000 the star is zeroed and marked dead, and this Scale(0)
                // also overrides any slightly negative scale from an overshooting step.
                float shrinkOutScale = 1 - currentStateTime / shrinkOutTime;
                Scale(finalScale * shrinkOutScale);
                if (currentStateTime >= growInTime)
                {
                    Scale(0);
                    SetState(STATES_DEAD);
                }
                break;
        }
    }
   
}
