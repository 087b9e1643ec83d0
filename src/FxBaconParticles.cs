/*
 * Pooled particle that, once its launch motion has died out, emits one companion particle and then
 * hops in place on small random jumps. PreLoad builds the shared sprite set and a pool of 200
 * instances; LevelResetStatic retires them, and LevelDestroyStatic drops the pool so the next
 * PreLoad rebuilds it. SpecialInit arms the jump timer at each launch, and IdleUpdate adds the hop
 * offset to the remembered launch position every frame.
 */
using UnityEngine;
using Rewired;

public sealed class FxBaconParticles : FxChunksGeneral
{
	public static FxBaconParticles[] fxList;
    public static int ANIMS_BACON;
    public const int ANIMS_MAX = 1;
    protected static SpriteAnimationSet spriteAnimSet;
    static int fxMax = 200;
    static float steamOfsY = -30;
    static float steamOfsYAdd = 6;
    /// <summary>
    /// Hop tuning in per-step units: rising with y speed -0.25 under 0.0025 gravity, a hop takes
    /// about 0.5 / 0.0025 = 200 units to land and peaks about 0.25² / (2 × 0.0025) = 12.5 units
    /// from the ground.
    /// </summary>
    static float jumpSpeedYStart = -0.25f;
    static float jumpSpeedXStart = 0.15f;
    static float gravity = 0.0025f;

    bool spawnedExtra = false;
	
	public FxBaconParticles()
	{
		cellWidth     = 16;
		cellHeight     = cellWidth;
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
        // The sprite set must exist before the pool, because each instance's LoadContent builds
        // its animation from it.
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 1, 16, 16);
            int maxNum = 32;
            spriteAnimSet.InitAnimData(ANIMS_BACON, true, maxNum, maxNum, 16, 16, new Point(16, 23), 4);
        }
        if (fxList == null)
        {
            fxList = new FxBaconParticles[fxMax];
            for (int i = 0; i < fxList.Length; i++)
            {
                fxList[i] = new FxBaconParticles();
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

    DelayTimer jumpTimer = new DelayTimer(1500);
    float startY;
    float jumpSpeedX = 0;
    float jumpSpeedY = 0;
    float jumpPosX = 0;
    float jumpPosY = 0;
    Vec2 launchPos = new Vec2();
    int extraSpawnIndex = -1;

    bool didJump = false;
    public override void SpecialInit()
    {
        spawnedExtra = false;
        startY = pos.y;
        launchPos.set(pos);
        base.SpecialInit();
        extraSpawnIndex = FxInfoPack.staticPack.extraIdleAnimIndex;
        jumpSpeedX = 0;
        jumpSpeedY = 0;
        jumpPosX = 0;
        jumpPosY = 0;
        didJump = false;
        // The first hop waits 500 to 1500 units, or 1300 to 2300 on a coin flip, so particles
        // launched together do not hop in step.
        float addTime = ((float)CalnoLioBase.Rand.NextDouble()) * 1000f + 500f;
        if(CalnoLioBase.Rand.NextDouble() > 0.5)
        {
            addTime += 800;
        }
        jumpTimer.Delay(addTime);
        jumpTimer.resetRand((float)CalnoLioBase.Rand.NextDouble() * 0.4f + 0.6f);
    }
    public void SpawnExtraParticle()
    {
        // The info pack is one shared static object, so it is cleared before refilling to drop
        // settings left by earlier launches.
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(pos);
        FxInfoPack.staticPack.startPos.y += steamOfsY + (((float)CalnoLioBase.Rand.NextDouble()) * steamOfsYAdd);
        FxInfoPack.staticPack.newIdleAnimIndex = 37;
        FxInfoPack.staticPack.newLoopingAnim = true;
        FxInfoPack.staticPack.randomizeFrame = true;
        FxInfoPack.staticPack.startScale = scale.x;
        FxInfoPack.staticPack.endScale = scale.y;
        FxInfoPack.staticPack.lifetime = this.lifeTime;
        FxInfoPack.staticPack.attachMatchAngle = false;
        FxInfoPack.staticPack.newOwner = this.owner;
        FxChunksGeneral temp = FxChunksGeneral.LaunchGroupSpread(1);
        if(temp != null)
        {
            // Passes this particle's time modifier to the companion so both run at the same rate;
            // a null result means nothing was launched and is skipped.
            temp.TimeMod(lm);
        }

    }

    public override void IdleUpdate(FrameTime frameTime)
    {
        base.IdleUpdate(frameTime);
        float step = frameTime.GetStep() * lm;
        if (vel.length() < 0.001f)
        {
            if (spawnedExtra == false)
            {
                spawnedExtra = true;
                SpawnExtraParticle();
                vel.set(0);
                acc.set(0);
                decelSpeed = 0;
                // Freezing motion and zeroing startY turns jumpPosX/Y into plain offsets from
                // launchPos, with 0 as ground level.
                startY = 0;
                launchPos.set(pos);
            }
            else
            {
                if(attachValid == false)
                {
                    pos.set(launchPos);
                }
                // Integrates while the offset is at or above ground (<= 0); at rest this adds a
                // tiny positive offset that the clamp below snaps back to 0 with zero speed, so a
                // resting particle stays still.
                if (jumpPosY <= startY)
                {
                    jumpSpeedY += step * gravity;
                    jumpPosX += jumpSpeedX * step;
                    jumpPosY += jumpSpeedY * step;
                    if (jumpPosY >= startY)
                    {
                        
                        jumpSpeedX = 0;
                        jumpSpeedY = 0;
                        jumpPosY = startY;
                    }
                }
                jumpTimer.update(step);
                // A hop starts only when the timer is ready and the particle is on the ground;
                // later hops use a factor of 0.3 to 0.8 instead of 0.6 to 1.0.
                if (jumpTimer.isReady() && jumpPosY >= startY)
                {
                    jumpTimer.resetRand((float)CalnoLioBase.Rand.NextDouble() * 0.5f + 0.3f);
                    // Horizontal speed is centred on zero: a value in [0, 0.15) minus 0.075 gives
                    // -0.075 to 0.075.
                    jumpSpeedX = ((float)CalnoLioBase.Rand.NextDouble()) * jumpSpeedXStart - jumpSpeedXStart * 0.5f;
                    jumpSpeedY = jumpSpeedYStart;
                    didJump = true;
                }

                pos.x += jumpPosX;
                pos.y += jumpPosY;
            }
        }
    }


}
