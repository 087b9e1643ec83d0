/*
 * Pooled particle effects: two fixed pools of 500 sprite chunks (one tile per cell and two tiles
 * per cell) and a pool of 50 invisible movers that call a delegate at spaced steps along a
 * straight path. PreLoad builds the shared animation table and then the pool, LevelResetStatic
 * resets every slot between levels, and LevelDestroyStatic drops the pool so the next PreLoad
 * rebuilds it. To fire chunks, callers fill FxInfoPack.staticPack and call LaunchGroupSpread. It
 * takes free slots, registers each with a draw list chosen by fxType, and launches it with random
 * speed, spin, direction and spawn offset. SpecialInit then reads the same pack to attach the
 * chunk to an owner and start its idle animation. FxDecalMaker is started by LaunchObj and, in
 * Update, walks its path in steps, clipping it once against walls and alternating runs of delegate
 * calls with runs of skipped steps.
 */
using System;
using UnityEngine;
using JamTemplate;

/// <summary>
/// Chunk effect with one-tile cells; the ANIMS_ constants index spriteAnimSet, and each pooled
/// instance picks one of them as its idle animation at launch.
/// </summary>
public sealed class FxChunksGeneralBig : ChunksObj
{
    /// <summary>
    /// Pool of fxMax reusable effects, built by PreLoad and set to null by LevelDestroyStatic;
    /// slots are reused, never added or removed.
    /// </summary>
    public static FxChunksGeneralBig [] fxList = null;
    static int fxMax = 500;

    /// <summary>
    /// Shared by all instances and built once; each pooled object's LoadContent creates its
    /// animation from this set, so the set must exist before the pool is filled.
    /// </summary>
    protected static SpriteAnimationSet spriteAnimSet	= null;
    public const int ANIMS_DUST_CLOUDS    				= 0;
    public const int ANIMS_FIRE    						= ANIMS_DUST_CLOUDS+1;
    public const int ANIMS_AIR_SUCK    					= ANIMS_FIRE+1;
    public const int ANIMS_CHUNKS_SQUASH    			= ANIMS_AIR_SUCK+2;
    public const int ANIMS_BARF_CHUNKS_BIG    			= ANIMS_CHUNKS_SQUASH+1;
    public const int ANIMS_CHUNKS_FENCE    				= ANIMS_BARF_CHUNKS_BIG+1;
    public const int ANIMS_LEAVES_FULL    				= ANIMS_CHUNKS_FENCE+1;
    public const int ANIMS_LEAVES_MID    				= ANIMS_LEAVES_FULL+1;
    public const int ANIMS_LEAVES_SPARSE    			= ANIMS_LEAVES_MID+1;
    public const int ANIMS_POINTS_PLAYER1              = ANIMS_LEAVES_SPARSE+1;
    public const int ANIMS_POINTS_PLAYER2              = ANIMS_POINTS_PLAYER1+1;
    public const int ANIMS_POINTS_PLAYER3              = ANIMS_POINTS_PLAYER2+1;
    public const int ANIMS_POINTS_PLAYER4              = ANIMS_POINTS_PLAYER3+1;
    public const int ANIMS_POINTS_PILLBUGS             = ANIMS_POINTS_PLAYER4+1;
    public const int ANIMS_BARF_CHUNKS_BIG_FLAVOR    	= ANIMS_POINTS_PILLBUGS+1;
    public const int ANIMS_SMOKE_SNORT              = ANIMS_BARF_CHUNKS_BIG_FLAVOR+1;
    public const int ANIMS_ELECTRIC_SPARK              = ANIMS_SMOKE_SNORT+1;
    public const int ANIMS_BULLY_SHIRT              = ANIMS_ELECTRIC_SPARK+1;
    public const int ANIMS_DUST_CLOUDS_PLAYER          = ANIMS_BULLY_SHIRT+1;
    public const int ANIMS_HIT_BIG_SPARK              = ANIMS_DUST_CLOUDS_PLAYER+1;
    public const int ANIMS_ROOSTER_FEATHERS              = ANIMS_HIT_BIG_SPARK+1;
    public const int ANIMS_TIME_INCREASE              = ANIMS_ROOSTER_FEATHERS+1;
    public const int ANIMS_TIME_DECREASE              = ANIMS_TIME_INCREASE+1;

    /// <summary>
    /// Count of animation slots passed to the SpriteAnimationSet constructor; any new constant must
    /// come before it in the chain.
    /// </summary>
    public const int ANIMS_MAX                          = ANIMS_TIME_DECREASE+1;

    /// <summary>
    /// True while the effect follows an owner; AttachUpdate then drives pos instead of plain
    /// velocity.
    /// </summary>
    bool attachValid = false;

    AttachInfo attachInfo = new AttachInfo();

    /// <summary>
    /// Animation index and loop flag copied from the pack in SpecialInit and replayed by PlayIdle.
    /// </summary>
    int idleAnimIndex = 0;
    bool loopingAnim = false;

    /// <summary>
    /// Cells are one tile square; FxChunksGeneralHuge uses two.
    /// </summary>
    public FxChunksGeneralBig()
    {
        cellWidth = TileMapHelp.TILE_SIZE;
        cellHeight = cellWidth;
    }

    public static void LevelDestroyStatic()
    {
        fxList = null;
    }

    /// <summary>
    /// Calls Deleted(true) on every slot; LaunchGroupSpread counts a slot as free when IsDead() or
    /// Deleted() reports true. Does nothing if the pool was already destroyed.
    /// </summary>
    public static void LevelResetStatic()
    {
        if (fxList != null)
        {
            for (int i = 0; i < fxList.Length; i++)
            {
                fxList[i].Deleted(true);
            }
        }
    }

    /// <summary>
    /// Turns drawing on and plays the chosen idle animation at speed kn. With animLocked set, the
    /// animation jumps to a random frame, and a non-looping one is then stopped so it holds that
    /// frame instead of playing out.
    /// </summary>
    public override void PlayIdle()
    {
        drawOn = true;
        PlayAnim(idleAnimIndex, kn);

        if (animLocked)
        {
            RandomizeAnimFrame();
            if (!loopingAnim)
            {
                StopAnim();
            }
        }
    }
    
    /// <summary>
    /// Builds the shared animation table first, because each new object's LoadContent reads it, and
    /// then builds the pool. Calling again does nothing while both exist.
    /// </summary>
    public static void PreLoad()
    {
        if (spriteAnimSet == null)
        {
            spriteAnimSet			= new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE);

            // Frame cells for this overload are two tiles square.
            int cSize = 2 * TileMapHelp.TILE_SIZE;
            int playerIndex = 0;
            int playerIndexY = 0;
            
            spriteAnimSet.InitAnimData(ANIMS_DUST_CLOUDS, false, cSize, cSize, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE, new Point(0, 16), 6);
            spriteAnimSet.InitAnimData(ANIMS_FIRE, true, cSize, cSize, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE, new Point(0, 20), 6);
            spriteAnimSet.InitAnimData(ANIMS_AIR_SUCK, true, cSize, cSize, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE, new Point(2, 15), 10);
            spriteAnimSet.InitAnimData(ANIMS_CHUNKS_SQUASH, true, cSize, cSize, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE, new Point(54, 5), 3);
            spriteAnimSet.InitAnimData(ANIMS_BARF_CHUNKS_BIG, true, cSize, cSize, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE, new Point(28, 9), 2);
            spriteAnimSet.InitAnimData(ANIMS_BARF_CHUNKS_BIG_FLAVOR, true, cSize, cSize, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE, new Point(28, 9), 2);
            spriteAnimSet.InitAnimData(ANIMS_CHUNKS_FENCE, true, cSize, cSize, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE, new Point(56, 2), 3);
            // The five score popups sit side by side: PLAYER1 to PLAYER4 take columns 12, 13, 14
            // and 15 of row 23, and PILLBUGS takes column 16.
            playerIndex = 12;
            playerIndexY = 23;
            spriteAnimSet.InitAnimData(ANIMS_POINTS_PLAYER1, true, cSize, cSize, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE, new Point(playerIndex, playerIndexY), 1);
            playerIndex++;
            spriteAnimSet.InitAnimData(ANIMS_POINTS_PLAYER2, true, cSize, cSize, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE, new Point(playerIndex, playerIndexY), 1);
            playerIndex++;
            spriteAnimSet.InitAnimData(ANIMS_POINTS_PLAYER3, true, cSize, cSize, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE, new Point(playerIndex, playerIndexY), 1);
            playerIndex++;
            spriteAnimSet.InitAnimData(ANIMS_POINTS_PLAYER4, true, cSize, cSize, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE, new Point(playerIndex, playerIndexY), 1);
            playerIndex++;	
            spriteAnimSet.InitAnimData(ANIMS_POINTS_PILLBUGS, true, cSize, cSize, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE, new Point(playerIndex, playerIndexY), 1);
            spriteAnimSet.InitAnimData(ANIMS_DUST_CLOUDS_PLAYER, false, cSize, cSize, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE, new Point(51, 36), 13);
            
            int cSizeX = 2*TileMapHelp.TILE_SIZE;
            int cSizeY = 3*TileMapHelp.TILE_SIZE/2;

            cSizeX = 3*TileMapHelp.TILE_SIZE/2;
            cSizeY = 3*TileMapHelp.TILE_SIZE/2;

            // These calls use the overload that takes the start position first and the frame width
            // and height last; here the frames are one and a half tiles square.
            spriteAnimSet.InitAnimData(ANIMS_LEAVES_FULL, true, new Point(1792, 368), 1, cSizeX, cSizeY);
            spriteAnimSet.InitAnimData(ANIMS_LEAVES_MID, true, new Point(1840, 368), 1, cSizeX, cSizeY);
            spriteAnimSet.InitAnimData(ANIMS_LEAVES_SPARSE, true, new Point(1888, 368), 1, cSizeX, cSizeY);


            
            // Positions below are passed already multiplied by TILE_SIZE, with frames one tile
            // square.
            cSizeX = TileMapHelp.TILE_SIZE;
            cSizeY = TileMapHelp.TILE_SIZE;
            spriteAnimSet.InitAnimData(ANIMS_SMOKE_SNORT, false, new Point(52*TileMapHelp.TILE_SIZE, 37* TileMapHelp.TILE_SIZE), 12, cSizeX, cSizeY);
            spriteAnimSet.InitAnimData(ANIMS_ELECTRIC_SPARK, true, new Point(25 * TileMapHelp.TILE_SIZE, 19 * TileMapHelp.TILE_SIZE), 10, cSizeX, cSizeY);
            spriteAnimSet.InitAnimData(ANIMS_HIT_BIG_SPARK, false, new Point(43 * TileMapHelp.TILE_SIZE, 37* TileMapHelp.TILE_SIZE), 9, cSizeX, cSizeY);
            
            cSizeX = TileMapHelp.TILE_SIZE;
            cSizeY = TileMapHelp.TILE_SIZE;

            spriteAnimSet.InitAnimData(ANIMS_BULLY_SHIRT, true, new Point(19 * TileMapHelp.TILE_SIZE, 19 * TileMapHelp.TILE_SIZE), 1, cSizeX, cSizeY);
            spriteAnimSet.InitAnimData(ANIMS_CHUNKS_FENCE, true, cSize, cSize, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE, new Point(56, 2), 3);
            spriteAnimSet.InitAnimData(ANIMS_ROOSTER_FEATHERS, false, cSize, cSize, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE, new Point(60, 1), 4);

            spriteAnimSet.InitAnimData(ANIMS_TIME_INCREASE, true, cSize, cSize, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE, new Point(14, 35), 1);
            spriteAnimSet.InitAnimData(ANIMS_TIME_DECREASE, true, cSize, cSize, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE, new Point(15, 35), 1);
        }

        // Every object is created and loaded up front, so launching reuses objects rather than
        // creating them.
        if (fxList == null)
        {
            fxList = new FxChunksGeneralBig [fxMax];
            for	(int i=0; i<fxList.Length; i++)
            {
                fxList[i] = new FxChunksGeneralBig();
                fxList[i].LoadContent();
            }
        }
    }

    /// <summary>
    /// Gives the object one sprite and a placeholder dust-cloud animation with a frame time of
    /// 500/6, about 83.3. PlayIdle later switches it to the animation chosen at launch.
    /// </summary>
    public override void LoadContent()
    {
        float time = 500.0f/6.0f;
        currentAnimation = spriteAnimSet.NewAnimation(ANIMS_DUST_CLOUDS, time, kn);
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
        
        origin.set(0.5f);
        SetState(0);
    }

    /// <summary>
    /// Called after LaunchInternal, so pos and angle already hold the spawn values that NewAttach
    /// records. It reads the same staticPack the launcher used, so the pack must not change between
    /// the two calls. A null owner leaves the effect free-moving.
    /// </summary>
    public override void SpecialInit()
    {
        if (FxInfoPack.staticPack.newOwner != null)
        {
            attachValid = true;
            attachInfo.NewAttach(-1, FxInfoPack.staticPack.newOwner, pos, FxInfoPack.staticPack.attachMatchAngle, angle);
        }
        else
        {
            attachValid = false;
        }
        decelSpeed = FxInfoPack.staticPack.decelSpeed;
        idleAnimIndex = FxInfoPack.staticPack.newIdleAnimIndex;
        animLocked = FxInfoPack.staticPack.randomizeFrame;
        loopingAnim = FxInfoPack.staticPack.newLoopingAnim;
        kn = FxInfoPack.staticPack.playSpeed;
        PlayIdle();
    }

    /// <summary>
    /// Typed entry point over this class's pool. PreLoad must have built fxList, and the cast holds
    /// because every slot is a FxChunksGeneralBig.
    /// </summary>
    static public FxChunksGeneralBig LaunchGroupSpread(int countMax)
    {
        return (FxChunksGeneralBig)LaunchGroupSpread(countMax, fxList);
    }

    /// <summary>
    /// Taking the pool as a parameter lets any ChunksObj pool share this launcher. Returns the last
    /// effect launched, or null when the group is culled or no free slot registered.
    /// </summary>
    public static ChunksObj LaunchGroupSpread(int countMax, ChunksObj[] fxList)
    {
       	// The cull radius grows with the spawn spread: ranges 40 and 20 give 160. FINE effects
       	// skip this test, as do packs with testOffScreen off.
       	float estimateSize = Mathf.Abs(FxInfoPack.staticPack.spawnRangeX) + Mathf.Abs(FxInfoPack.staticPack.spawnRangeY) + 100;
        if (FxInfoPack.staticPack.fxType != FxInfoPack.FX_BIGCHUNKS_FINE && FxInfoPack.staticPack.testOffScreen && !PigGameObj.OnScreen(FxInfoPack.staticPack.startPos, estimateSize))
        {
            return null;
        }

        int launchCount = 0;
        // Directions spread evenly across launchAngleRange, centred on velLaunchAngle: 90 with a
        // range of 60 gives 60 to 120 degrees.
        float halfRangeRad = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange * 0.5f);
        float angleRangeRad = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange);
        float velAngleRad = MathHelp.toRadians(FxInfoPack.staticPack.velLaunchAngle);
        ChunksObj lastFx = null;
        for (int i = 0; i < fxList.Length; i++)
        {
            if (fxList[i].IsDead() || fxList[i].Deleted())
            {
                System.Random rand = CalnoLioBase.Rand;
                // Speed falls between speedMin and speedMin + speedAdd. Spin is drawn the same way
                // and is flipped with even odds only when spinRandomDir is set.
                float speed = FxInfoPack.staticPack.speedMin + FxInfoPack.staticPack.speedAdd * (float)rand.NextDouble();
                float spinSpeed = FxInfoPack.staticPack.spinSpeedMin + FxInfoPack.staticPack.spinSpeedAdd * (float)rand.NextDouble();
                if (rand.NextDouble() > .5f && FxInfoPack.staticPack.spinRandomDir)
                {
                    spinSpeed = -spinSpeed;
                }

                float launDir = velAngleRad + angleRangeRad * (float)rand.NextDouble() - halfRangeRad;
                // The velocity is built in the pack's shared work vector by rotating the unit
                // vector (1, 0) and scaling it by speed.
                FxInfoPack.staticPack.workLaunchVec.set(1.0f, 0);
                MathHelp.RotateVector(FxInfoPack.staticPack.workLaunchVec, launDir);
                FxInfoPack.staticPack.workLaunchVec.multiply(speed);

                bool worked = false;

                bool jumping = false;
                // With zPercentJump 0.25, about a quarter of the chunks go to the jumping list.
                // This check comes before the fxType branches, so a jumping chunk skips them.
                if (FxInfoPack.staticPack.zPercentJump > 0)
                {
                    float percent = (float) CalnoLioBase.Rand.NextDouble();
                    if (percent <= FxInfoPack.staticPack.zPercentJump)
                    {
                        jumping = true;
                    }
                }
                // Registration with a draw list can fail; a failed slot is not launched or
                // counted, and the search moves on.
                if (jumping)
                {
                    worked = MidGame.fxSparkLists.NewFxJumping(fxList[i]);
                }
                else if (FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_ADDITIVE)
                {
                    worked = MidGame.fxSparkLists.NewFxSparkAdditive(fxList[i]);
                }
                else if (FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_HUD)
                {
                    worked = MidGame.fxSparkLists.NewFxSparkHud(fxList[i]);
                }
                else if (FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_MENU)
                {
                    worked = MidGame.fxMenuLists.NewFxSparkMenu(fxList[i]);
                }
                else if (FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_FLOOR_DECAL)
                {
                    worked = MidGame.fxSparkLists.NewFxSparkFloorDecal(fxList[i]);
                }
                else if (FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_WALL_DECAL)
                {
                     worked = MidGame.fxSparkLists.NewFxSparkWallDecal(fxList[i]);
                }
                else if (FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_OVER_WALL_DECAL)
                {
                     worked = MidGame.fxSparkLists.NewFxSparkOverWallDecal(fxList[i]);
                }
                else
                {
                    worked = MidGame.fxSparkLists.NewFxSparkBackground(fxList[i]);
                }

                
                if (worked)
                {
                    launchCount++;
                    FxInfoPack.staticPack.workLaunchVec2.set(FxInfoPack.staticPack.startPos);
                    // The spawn point is offset evenly within half the range on each side:
                    // spawnRangeX 40 places x from startPos.x - 20 up to startPos.x + 20.
                    FxInfoPack.staticPack.workLaunchVec2.x += (float)rand.NextDouble() * FxInfoPack.staticPack.spawnRangeX - 0.5f * FxInfoPack.staticPack.spawnRangeX;
                    FxInfoPack.staticPack.workLaunchVec2.y += (float)rand.NextDouble() * FxInfoPack.staticPack.spawnRangeY - 0.5f * FxInfoPack.staticPack.spawnRangeY;
                    // The facing angle is the launch direction in degrees when launchAngleIsVel is
                    // set, else the fixed launchAngle. The flag after true is set only for the
                    // HUD, FINE and MENU types.
                    fxList[i].LaunchInternal(FxInfoPack.staticPack.newOwner, FxInfoPack.staticPack.workLaunchVec2, FxInfoPack.staticPack.workLaunchVec, FxInfoPack.staticPack.acc, FxInfoPack.staticPack.startScale, FxInfoPack.staticPack.launchAngleIsVel ? MathHelp.toDegrees(launDir) : FxInfoPack.staticPack.launchAngle, spinSpeed, FxInfoPack.staticPack.newAlpha, 0, FxInfoPack.staticPack.endScale, FxInfoPack.staticPack.lifetime, true, FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_HUD || FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_FINE || FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_MENU, FxInfoPack.staticPack.decelSpeedSpin);

                    // Only jumping chunks get vertical motion, and only when the drawn z speed is
                    // non-zero.
                    if (jumping)
                    {
                        float addZ = FxInfoPack.staticPack.speedMinZ + FxInfoPack.staticPack.speedAddZ * (float)rand.NextDouble();
                        if(addZ != 0)
                        {
                            fxList[i].accZ = FxInfoPack.staticPack.accZ;
                            fxList[i].speedZ = addZ;
                        }
                    }
                    
                    fxList[i].SetColor(FxInfoPack.staticPack.newRed, FxInfoPack.staticPack.newGreen, FxInfoPack.staticPack.newBlue, FxInfoPack.staticPack.newAlpha);
                    // Color is set before SpecialInit, which then attaches the chunk and starts
                    // its idle animation.
                    fxList[i].SpecialInit();
                    
                    lastFx = fxList[i];
                    
                    // Checked only after a launch, so a countMax of 0 or less still launches one
                    // chunk if a slot is free.
                    if (launchCount >= countMax)
                    {
                        break;
                    }
                }
            }
        }
        return lastFx;
    }

    /// <summary>
    /// When attached, velocity moves the offset from the owner rather than pos itself, scaled by
    /// the step and lm. pos is then copied from the attachment's computed position. Unattached
    /// chunks are not moved here.
    /// </summary>
    public override void AttachUpdate(FrameTime frameTime)
    {
        if (attachValid)
        {
            float time = frameTime.GetStep() * lm;
            attachInfo.attachOffset.x += time * vel.x;
            attachInfo.attachOffset.y += time * vel.y;
            attachInfo.Update(frameTime);
            pos.set(attachInfo.attachPosUse);
        }
    }
}

/// <summary>
/// Same pool and launch scheme as FxChunksGeneralBig, with two-tile cells and its own animation
/// set. Its launcher has no jumping branch, so zPercentJump and the z speeds are ignored.
/// </summary>
public sealed class FxChunksGeneralHuge : ChunksObj
{
    public static FxChunksGeneralHuge[] fxList = null;
    static int fxMax = 500;

    protected static SpriteAnimationSet spriteAnimSet = null;
    public const int ANIMS_WATER_SPLASH = 0;
    public const int ANIMS_SPIKEY_SPLASH = ANIMS_WATER_SPLASH + 1;
    public const int ANIMS_BUBBLE_SPLASH = ANIMS_SPIKEY_SPLASH + 1;
    public const int ANIMS_BUBBLE_SPLASH_FULL = ANIMS_BUBBLE_SPLASH + 1;
    public const int ANIMS_NACHO_CHEESE_BOSS = ANIMS_BUBBLE_SPLASH_FULL + 1;
    public const int ANIMS_MAX = ANIMS_NACHO_CHEESE_BOSS + 1;

    bool attachValid = false;

    AttachInfo attachInfo = new AttachInfo();

    int idleAnimIndex = 0;
    bool loopingAnim = false;

    public FxChunksGeneralHuge()
    {
        cellWidth = 2 * TileMapHelp.TILE_SIZE;
        cellHeight = cellWidth;
    }

    public static void LevelDestroyStatic()
    {
        fxList = null;
    }

    public static void LevelResetStatic()
    {
        if (fxList != null)
        {
            for (int i = 0; i < fxList.Length; i++)
            {
                fxList[i].Deleted(true);
            }
        }
    }

    public override void PlayIdle()
    {
        drawOn = true;
        PlayAnim(idleAnimIndex, kn);

        if (animLocked)
        {
            RandomizeAnimFrame();
            if (!loopingAnim)
            {
                StopAnim();
            }
        }
    }

    /// <summary>
    /// As in FxChunksGeneralBig, the table is built before the pool because LoadContent reads it.
    /// </summary>
    public static void PreLoad()
    {
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, TileMapHelp.TILE_SIZE, TileMapHelp.TILE_SIZE);

            // Sizes and positions here are given as multiples of 32 or as raw values, such as 336
            // by 1920 for the bubble frames.
            int cSizeX = 2 * 32;
            int cSizeY = 2 * 32;

            spriteAnimSet.InitAnimData(ANIMS_WATER_SPLASH, false, new Point(31*32, 22*32), 6, cSizeX, cSizeY);

            cSizeX = 2 * 32;
            cSizeY = 2 * 32;

            spriteAnimSet.InitAnimData(ANIMS_SPIKEY_SPLASH, false, new Point(43*32, 22*32), 7, cSizeX, cSizeY);

            cSizeX = 48;
            cSizeY = 48;

            spriteAnimSet.InitAnimData(ANIMS_BUBBLE_SPLASH, false, new Point(336, 1920), 8, cSizeX, cSizeY);
            
            cSizeX = 48;
            cSizeY = 48;

            spriteAnimSet.InitAnimData(ANIMS_BUBBLE_SPLASH_FULL, false, new Point(0, 1920), 15, cSizeX, cSizeY);

            cSizeX = 128;
            cSizeY = 64;
            // This entry is 128 by 64, wider than the square splash frames.
            spriteAnimSet.InitAnimData(ANIMS_NACHO_CHEESE_BOSS, true, new Point(32*32, 37 * TileMapHelp.TILE_SIZE), 1, cSizeX, cSizeY);

        }

        if (fxList == null)
        {
            fxList = new FxChunksGeneralHuge[fxMax];
            for (int i = 0; i < fxList.Length; i++)
            {
                fxList[i] = new FxChunksGeneralHuge();
                fxList[i].LoadContent();
            }
        }
    }

    /// <summary>
    /// Same setup as the Big variant, with the water splash as the placeholder animation.
    /// </summary>
    public override void LoadContent()
    {
        float time = 500.0f / 6.0f;
        origin.set(0.5f);
        currentAnimation = spriteAnimSet.NewAnimation(ANIMS_WATER_SPLASH, time, kn);
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);

        SetState(0);
    }

    public override void SpecialInit()
    {
        if (FxInfoPack.staticPack.newOwner != null)
        {
            attachValid = true;
            attachInfo.NewAttach(-1, FxInfoPack.staticPack.newOwner, pos, FxInfoPack.staticPack.attachMatchAngle, angle);
        }
        else
        {
            attachValid = false;
        }
        decelSpeed = FxInfoPack.staticPack.decelSpeed;
        idleAnimIndex = FxInfoPack.staticPack.newIdleAnimIndex;
        animLocked = FxInfoPack.staticPack.randomizeFrame;
        loopingAnim = FxInfoPack.staticPack.newLoopingAnim;
        kn = FxInfoPack.staticPack.playSpeed;
        PlayIdle();
    }

    static public FxChunksGeneralHuge LaunchGroupSpread(int countMax)
    {
        return (FxChunksGeneralHuge)LaunchGroupSpread(countMax, fxList);
    }

    /// <summary>
    /// Same launcher as the Big variant without the jumping branch; every free slot goes straight
    /// to the fxType draw-list choice.
    /// </summary>
    public static ChunksObj LaunchGroupSpread(int countMax, ChunksObj[] fxList)
    {
        float estimateSize = Mathf.Abs(FxInfoPack.staticPack.spawnRangeX) + Mathf.Abs(FxInfoPack.staticPack.spawnRangeY) + 100;
        if (FxInfoPack.staticPack.fxType != FxInfoPack.FX_BIGCHUNKS_FINE && FxInfoPack.staticPack.testOffScreen && !PigGameObj.OnScreen(FxInfoPack.staticPack.startPos, estimateSize))
        {
            return null;
        }

        int launchCount = 0;
        float halfRangeRad = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange * 0.5f);
        float angleRangeRad = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange);
        float velAngleRad = MathHelp.toRadians(FxInfoPack.staticPack.velLaunchAngle);
        ChunksObj lastFx = null;
        for (int i = 0; i < fxList.Length; i++)
        {
            if (fxList[i].IsDead() || fxList[i].Deleted())
            {
                System.Random rand = CalnoLioBase.Rand;
                float speed = FxInfoPack.staticPack.speedMin + FxInfoPack.staticPack.speedAdd * (float)rand.NextDouble();
                float spinSpeed = FxInfoPack.staticPack.spinSpeedMin + FxInfoPack.staticPack.spinSpeedAdd * (float)rand.NextDouble();
                if (rand.NextDouble() > .5f && FxInfoPack.staticPack.spinRandomDir)
                {
                    spinSpeed = -spinSpeed;
                }

                float launDir = velAngleRad + angleRangeRad * (float)rand.NextDouble() - halfRangeRad;
                FxInfoPack.staticPack.workLaunchVec.set(1.0f, 0);
                MathHelp.RotateVector(FxInfoPack.staticPack.workLaunchVec, launDir);
                FxInfoPack.staticPack.workLaunchVec.multiply(speed);

                bool worked = false;
                if (FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_ADDITIVE)
                {
                    worked = MidGame.fxSparkLists.NewFxSparkAdditive(fxList[i]);
                }
                else if (FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_HUD)
                {
                    worked = MidGame.fxSparkLists.NewFxSparkHud(fxList[i]);
                }
                else if (FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_MENU)
                {
                    worked = MidGame.fxMenuLists.NewFxSparkMenu(fxList[i]);
                }
                else if (FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_FLOOR_DECAL)
                {
                    worked = MidGame.fxSparkLists.NewFxSparkFloorDecal(fxList[i]);
                }
                else if (FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_WALL_DECAL)
                {
                    worked = MidGame.fxSparkLists.NewFxSparkWallDecal(fxList[i]);
                }
                else if (FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_OVER_WALL_DECAL)
                {
                    worked = MidGame.fxSparkLists.NewFxSparkOverWallDecal(fxList[i]);
                }
                else
                {
                    worked = MidGame.fxSparkLists.NewFxSparkBackground(fxList[i]);
                }


                if (worked)
                {
                    launchCount++;
                    FxInfoPack.staticPack.workLaunchVec2.set(FxInfoPack.staticPack.startPos);
                    FxInfoPack.staticPack.workLaunchVec2.x += (float)rand.NextDouble() * FxInfoPack.staticPack.spawnRangeX - 0.5f * FxInfoPack.staticPack.spawnRangeX;
                    FxInfoPack.staticPack.workLaunchVec2.y += (float)rand.NextDouble() * FxInfoPack.staticPack.spawnRangeY - 0.5f * FxInfoPack.staticPack.spawnRangeY;
                    fxList[i].LaunchInternal(FxInfoPack.staticPack.newOwner, FxInfoPack.staticPack.workLaunchVec2, FxInfoPack.staticPack.workLaunchVec, FxInfoPack.staticPack.acc, FxInfoPack.staticPack.startScale, FxInfoPack.staticPack.launchAngleIsVel ? MathHelp.toDegrees(launDir) : FxInfoPack.staticPack.launchAngle, spinSpeed, FxInfoPack.staticPack.newAlpha, 0, FxInfoPack.staticPack.endScale, FxInfoPack.staticPack.lifetime, true, FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_HUD || FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_FINE || FxInfoPack.staticPack.fxType == FxInfoPack.FX_BIGCHUNKS_MENU, FxInfoPack.staticPack.decelSpeedSpin);

                    fxList[i].SetColor(FxInfoPack.staticPack.newRed, FxInfoPack.staticPack.newGreen, FxInfoPack.staticPack.newBlue, FxInfoPack.staticPack.newAlpha);
                    fxList[i].SpecialInit();

                    lastFx = fxList[i];

                    // As above, a countMax of 0 or less still launches one chunk.
                    if (launchCount >= countMax)
                    {
                        break;
                    }
                }
            }
        }
        return lastFx;
    }

    public override void AttachUpdate(FrameTime frameTime)
    {
        if (attachValid)
        {
            float time = frameTime.GetStep() * lm;
            attachInfo.attachOffset.x += time * vel.x;
            attachInfo.attachOffset.y += time * vel.y;
            attachInfo.Update(frameTime);
            pos.set(attachInfo.attachPosUse);
        }
    }
}

/// <summary>
/// Invisible mover that travels a straight path and, for each makeSize of distance covered, may
/// call its DecalMakeFunction with itself at the current pos.
/// </summary>
public sealed class FxDecalMaker : FxObj
{
	/// <summary>
	/// Static scratch vectors shared by all makers; their contents matter only within a single
	/// call.
	/// </summary>
	static Vec2 posScrapVec = new Vec2();
	static Vec2 angleVec = new Vec2();
	
	/// <summary>
	/// The initializer makes 50 empty slots; PreLoad must fill them before LaunchObj reads them.
	/// </summary>
	public static FxDecalMaker [] fxList = new FxDecalMaker[50];
	float lifetime = 0;
    public int sizeInt = 0;
	
	protected Vec2 acc = new Vec2();

	/// <summary>
	/// Step length in distance; Launch sets it and makeSizeMax to one tile.
	/// </summary>
	public float makeSize = 32;

	public float makeSizeMax = 32;

	/// <summary>
	/// Distance travelled but not yet spent on steps, carried over between frames.
	/// </summary>
	float moveDistFrame = 0;

	/// <summary>
	/// Path length, set at launch to vel times lifetime and shortened by DoWallTest when the path
	/// meets a wall.
	/// </summary>
	float totalDistToMove = 0;

	/// <summary>
	/// Advances by a full makeSize per step, even though the move itself shrinks toward the end of
	/// the path.
	/// </summary>
	float distMoved = 0;

	/// <summary>
	/// Point where the last decal was finished; FindMakeAngle measures from here.
	/// </summary>
	Vec2 lastPos = new Vec2();

	int frameCount = 0;

    /// <summary>
    /// Frame number on which DoWallTest runs once. A negative value never matches frameCount, so
    /// the test is skipped.
    /// </summary>
    int testWallframeCount = 0;

    /// <summary>
    /// Steps left in the current run of delegate calls.
    /// </summary>
    int allowedCount = 0;

    /// <summary>
    /// Steps to skip before a new run of calls is drawn.
    /// </summary>
    int allowedCountWait = 0;

    int decalCountMade = 0;

    DecalMakeFunction makerFunction;

    public bool makesFlavor = false;


	public FxDecalMaker()
	{
	}
	
	public Vec2 Acceleration()
	{
		return acc;
	}
	
	public Vec2 Velocity()
	{
		return vel;
	}
	
	/// <summary>
	/// The pool is filled only once, tested by its first slot. If LevelDestroyStatic has set
	/// fxList to null, a new pool of 50 is built.
	/// </summary>
	public static void PreLoad()
	{
		if (fxList == null)
		{
			fxList = new FxDecalMaker[50];
		}
		if (fxList[0] == null)
		{
			for	(int i=0; i<fxList.Length; i++)
			{
                fxList[i] = new FxDecalMaker();
			}
		}
	}

	public static void LevelDestroyStatic()
	{
		fxList = null;
	}

	/// <summary>
	/// Only calls DrawOn(false) on each maker; the deleted flag that LaunchObj tests is not changed
	/// here.
	/// </summary>
	public static void LevelResetStatic()
	{
		if (fxList != null)
		{
			for (int i = 0; i < fxList.Length; i++)
			{
				fxList[i].DrawOn(false);
			}
		}

	}

	/// <summary>
	/// Resets all per-path state for a reused slot. The path length follows from speed and
	/// lifetime: vel (3, 4) with lifetime 10 gives 50. The first run length is drawn from 0 up to
	/// total/makeSize + 2, so a 320 path with makeSize 32 gives 0 to 12. With about 40% odds a wait
	/// of 0 to 9 is drawn, but it only matters when the run draw is 0.
	/// </summary>
	void Launch(Vec2 newPos, Vec2 newVel, float newLifetime, int newSizeInt, int collFrameNew, bool newMakesFlavor, DecalMakeFunction newMakerFunction)
	{
		Spawn();
	
		pos.set(newPos);
		lastPos.set(pos);
		vel.set(newVel);
		lifetime = newLifetime;
        makerFunction = newMakerFunction;
        makeSizeMax = 1 * TileMapHelp.TILE_SIZE;
		makeSize = 1 * TileMapHelp.TILE_SIZE;
		sizeInt = newSizeInt;
		moveDistFrame = 0;
        makesFlavor = newMakesFlavor;

		posScrapVec.set(vel);
		posScrapVec.multiply(lifetime);
		totalDistToMove = posScrapVec.length();
		distMoved = 0;
		frameCount = 0;
        testWallframeCount = collFrameNew;

        allowedCount = CalnoLioBase.Rand.Next((int)(totalDistToMove / makeSize) + 3);
        decalCountMade = 0;

        if (CalnoLioBase.Rand.NextDouble() > .6f)
        {
            allowedCountWait = CalnoLioBase.Rand.Next(10);
        }
        else
        {
            allowedCountWait = 0;
        }
	}

	/// <summary>
	/// Takes the first slot whose deleted flag is set; returns null when all 50 are in use.
	/// </summary>
	public static FxDecalMaker LaunchObj(Vec2 newPos, Vec2 newVel, float newLifetime, int newSizeInt, int collFrameNew, bool newMakesFlavor, DecalMakeFunction newMakerFunction)
	{
		for (int i = 0; i < fxList.Length; i++)
		{
			if (fxList[i].deleted == true)
			{
				fxList[i].Launch(newPos, newVel, newLifetime, newSizeInt, collFrameNew, newMakesFlavor, newMakerFunction);
				return fxList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Adds a debug point at the maker's position after the base drawing.
	/// </summary>
	public override void Draw()
	{
		base.Draw();
		PigGameBase.debugDraw.DrawPoint(pos, 10, 1,1,0);
	}
	
	/// <summary>
	/// Drops the delegate so a pooled slot keeps no reference to its last maker function.
	/// </summary>
	public override void SetDeleted()
	{
		base.SetDeleted();
        makerFunction = null;
	}

    /// <summary>
    /// Returns the share of the path still left: 1 at launch and 0 once distMoved reaches
    /// totalDistToMove. Mathf.Min returns its second argument when the ratio is NaN, so a
    /// zero-length path gives 0.
    /// </summary>
    public float LifetimePercentDone()
    {
        return 1 - Mathf.Min(distMoved / totalDistToMove, 1.0f);
    }

    /// <summary>
    /// Sets angle to the direction from lastPos to pos, which is the heading since the last
    /// finished decal.
    /// </summary>
    public void FindMakeAngle()
    {
        angleVec.set(pos);
        angleVec.subtract(lastPos);
        angle = MathHelp.VectorToAng(angleVec);
    }

    /// <summary>
    /// Moves the reference point up to pos so the next FindMakeAngle measures from here.
    /// </summary>
    public void FinishedNewDecal()
    {
        lastPos.set(pos);
    }

    /// <summary>
    /// Casts a ray from pos along vel for the distance still to go. On a hit, the path ends at the
    /// hit point and lifetime becomes total distance over speed: a wall 40 away after 60 moved, at
    /// speed 5, gives a total of 100 and a lifetime of 20. The collision range is raised to 2048
    /// squared for this long ray and put back to 256 squared afterwards.
    /// </summary>
    void DoWallTest()
    {
        PigGameObj.lineStartPos.set(pos);
        PigGameObj.lineEndPos.set(vel);
        PigGameObj.lineEndPos.normalize();
        PigGameObj.lineEndPos.multiply(totalDistToMove - distMoved);
        PigGameObj.lineEndPos.add(pos);
        LevelObj.MAXCOLLISIONDISTANCESQUARED = 2048*2048;
        MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, -1, -1, -1);
        LevelObj.MAXCOLLISIONDISTANCESQUARED = 256*256;
        if (CollHelp.resultCollHit.hit)
        {
            PigGameObj.lineEndPos.set(CollHelp.resultCollHit.pos);
            PigGameObj.lineEndPos.subtract(pos);
            totalDistToMove = PigGameObj.lineEndPos.length() + distMoved;
            float speed = vel.length();
            lifetime = totalDistToMove / speed;
        }

        LevelObj.MAXCOLLISIONDISTANCESQUARED = 256*256;
    }

    

	/// <summary>
	/// Works only while not deleted. The wall test fires on the frame whose count equals
	/// testWallframeCount, so a value of 0 tests on the first update.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		
		if (deleted == false)
		{
			float step = frameTime.GetStep();

            if (frameCount == testWallframeCount)
            {
                DoWallTest();
            }
            frameCount++;
			
			// Each frame's movement is added to moveDistFrame and spent in makeSize steps, so a
			// slow maker takes a step only every few frames.
			posScrapVec.set(vel);
			posScrapVec.multiply(step);
			
			float posDist = posScrapVec.length();
			
			moveDistFrame += posDist;

			float moveFrameUse = moveDistFrame;



			// Each step moves pos by makeSize scaled from 1 at the start down to 0.5 at the end,
			// while distMoved still counts a full makeSize. With makeSize 32 and a path of 320,
			// the step at distMoved 160 has scale 0.75 and moves 24.
			while (moveFrameUse >= makeSize && distMoved < totalDistToMove)
			{
				float sizeScale = .5f * (1 - distMoved / totalDistToMove) + .5f;

				posScrapVec.normalize();
				posScrapVec.multiply(makeSize * sizeScale);

				pos.add(posScrapVec);
				moveFrameUse -= makeSize;
                moveDistFrame -= makeSize * sizeScale;
				distMoved += makeSize;
                
                // Steps alternate between runs and waits. While allowedCount is positive, each
                // step calls the maker and counts down, and reaching 0 draws a wait of 0 to 5.
                // When a wait runs out, a new run of 0 up to total/makeSize + 1 is drawn.
                if (allowedCount > 0)
                {
                    makerFunction(this);
                    allowedCount--;
                    if (allowedCount <= 0)
                    {
                        allowedCountWait = CalnoLioBase.Rand.Next(6);
                    }
                }
                else
                {
                    if (allowedCountWait >= 0)
                    {
                        allowedCountWait--;
                        if (allowedCountWait <= 0)
                        {
                            allowedCount = CalnoLioBase.Rand.Next((int)(totalDistToMove / makeSize) + 2);
                        }
                    }
                }
                // Counts every step, whether or not the maker was called.
                decalCountMade++;

			}
		
			// Lifetime, not distance, ends the maker; DoWallTest shortens lifetime to match a
			// clipped path.
			lifetime -= step;

			if (lifetime <= 0)
			{
				SetDeleted();
			}
		}
    }

    /// <summary>
    /// Receives the maker itself at its current point on the path.
    /// </summary>
    public delegate void DecalMakeFunction(FxDecalMaker makerObj);
}
