/// <summary>
/// Breakable source block that squash blocks are linked to; deleting it lets those blocks start
/// withering. Instances come from two preallocated pools, one for the game and one for the editor,
/// and LaunchObj hands out the first deleted slot the level accepts. Launch puts a source into
/// init, where on the world map it waits for saved progress and removes itself if it was already
/// activated. Explode records activation on the world map, deletes the source and plays shake,
/// particles, flash and sound. Every frame Update makes the scale breathe.
/// </summary>
public sealed class WallSquashSource : WallBreakableBlock
{
    private static SpriteAnimationSet spriteAnimSet = null;

    /// <summary>
    /// Points at whichever pool the last call used; StaticLoad and LaunchObj reassign it.
    /// </summary>
    private static WallSquashSource[] objList;

    private static WallSquashSource[] objListGame;

    private static WallSquashSource[] objListEditor;

    public new const int ANIMS_IDLE = 0;

    public new const int ANIMS_MAX = 1;


    public new const int STATE_IDLE = 0;
    public new const int STATE_INIT = 1;

    private static int nextAnimFrame = 0;
    private static float timerOffset = 0;
    /// <summary>
    /// Size of each pool; when every slot is taken, LaunchObj reports failure and returns null.
    /// </summary>
    private const int objMax = 1800;

    public float personalOffset;

    public float playSpeed = .1f / 24;

    public WallSquashSource()
    {
        cellWidth = 64;
        cellHeight = 48;
        hitWidthHalf = 32F;
        hitHeightHalf = 24F;
        worldType = WORLD_TYPE_FARM;
        breakable = true;
        cancelsBoostOnTouch = false;
        collFlags = EditObj.COLL_FLAG_PIG_HITS |
                    EditObj.COLL_FLAG_BALL_HITS |
                    EditObj.COLL_FLAG_SOLID |
                    EditObj.COLL_FLAG_BREAKABLE;
        editorSinglePlacement = true;
    }

    /// <summary>
    /// The sprite and both pools are created only on the first call, but every call marks all 3600
    /// pooled objects deleted, so calling it again frees every source in use.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 1, 64, 48);
            int cellWidth = 64;
            int cellHeight = 48;

            int spriteSize = 32;
            // The single idle frame comes from the 32-pixel grid at column 52, row 5, with a 64 by
            // 48 cell.
            spriteAnimSet.InitAnimData(0, true, new Point(52 * spriteSize, 5 * spriteSize), 1, cellWidth, cellHeight);
        }
        if (objListGame == null)
        {
            objListGame = new WallSquashSource[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new WallSquashSource();
                objListGame[i].LoadContent();
            }
            objListEditor = new WallSquashSource[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new WallSquashSource();
                objListEditor[i].LoadContent();
            }
        }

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

    /// <summary>
    /// Sources report no balls.
    /// </summary>
    public override int GetBallCount()
    {
        return 0;
    }

    /// <summary>
    /// Ends in init so Update can check saved world-map progress before the source goes idle.
    /// </summary>
    public void Launch(Vec2 spawnPos, float newAngle)
    {
        Spawn();
        currentAnimation = spriteAnimSet.NewAnimation(ANIMS_IDLE, animTimePerFrame, playSpeed);
        pos.set(spawnPos);
        angle = newAngle;
        personalOffset = timerOffset;
        timerOffset += 175;

        // Consecutive instances would otherwise start on the same animation frame and look
        // synchronized, so the starting frame is handed out round robin
        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;
        if (nextAnimFrame >= currentAnimation.NumFrames())
        {
            nextAnimFrame = 0;
        }
        
        // The animation is stopped, so each source keeps its round-robin starting frame.
        StopAnim();
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        SetState(STATE_INIT);
    }

    /// <summary>
    /// The editor and the game draw from separate pools; a deleted slot the level refuses is
    /// skipped and the search continues.
    /// </summary>
    public static WallSquashSource LaunchObj(Vec2 spawnPos, float newAngle)
    {
        if (editorActive)
        {
            objList = objListEditor;
        }
        else
        {
            objList = objListGame;
        }
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
            {
                objList[i].Launch(spawnPos, newAngle);
                return objList[i];
            }
        }
        PigGameObj.CouldntGetNewObj();
        return null;
    }

    /// <summary>
    /// Always uses the game pool; level data is read into the slot before Launch, which takes pos
    /// and angle from it.
    /// </summary>
    public static WallSquashSource LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
            {
                objList[i].LoadLevelData(scanner, verbose);
                objList[i].Launch(objList[i].pos, objList[i].angle);
                return objList[i];
            }
        }
        PigGameObj.CouldntGetNewObj();
        return null;
    }

    /// <summary>
    /// Half sizes of 32 by 24 scaled by 2 give a 64 by 48 hit box.
    /// </summary>
    public override void LoadContent()
    {
        pos.x = 800F;
        pos.y = 800F;
        scale.set(2F);
        origin.set(.5F);
        hitWidthHalf = 32F;
        hitHeightHalf = 24F;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    /// <summary>
    /// Returns false for a source already deleted, so a second hit does nothing. On the world map
    /// the activation is saved by ID and level file, so Update removes the source on later visits.
    /// </summary>
    protected override bool Explode(DamageInfo damageInfo)
    {
        PigGameObj instigator = null;
        bool fromWaveBlast = false;
        if (damageInfo != null)
        {
            instigator = damageInfo.instigator;
            fromWaveBlast = damageInfo.HasDamage(DamageInfo.FLAG_FORCE);
        }
        if (!deleted)
        {
            if(currentLevel.goalType == LevelObj.GOAL_WORLD_MAP)
            {
                MidGame.playerProgress.ActivatedObjectSave(GetID(), MidGame.CurrentLevel().levelFileName);
            }
            SetDeleted();
            if (OnScreen())
            {
                camera2D.CameraShake(350F, 12F);
            }
            // Chunk particles appear only above the lowest option: 10 big chunks above
            // PARTICLE_OPTION_SOME, otherwise 4 regular ones.
            if(MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
            {
                FxInfoPack.staticPack.Clear();
                FxInfoPack.staticPack.startPos.set(pos);
                FxInfoPack.staticPack.spawnRangeX = 30F;
                FxInfoPack.staticPack.spawnRangeY = 60F;
                FxInfoPack.staticPack.speedAdd = .4F;
                FxInfoPack.staticPack.speedMin = .2F;
                FxInfoPack.staticPack.decelSpeed = .0009F;
                FxInfoPack.staticPack.launchAngleRange = 360;
                FxInfoPack.staticPack.spinSpeedAdd = .3F;
                FxInfoPack.staticPack.spinSpeedMin = .4F;
                FxInfoPack.staticPack.decelSpeedSpin = .001F;
                FxInfoPack.staticPack.speedAddZ = .7F;
                FxInfoPack.staticPack.speedMinZ = .5F;
                FxInfoPack.staticPack.zPercentJump = .35F;
                FxInfoPack.staticPack.newIdleAnimIndex = 4;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.randomizeFrame = true;
                FxInfoPack.staticPack.startScale = 3;
                FxInfoPack.staticPack.endScale = 2;
                FxInfoPack.staticPack.lifetime = 1500;
                if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
                {
                    FxChunksGeneralBig.LaunchGroupSpread(10);
                }
                else
                {
                    FxChunksGeneral.LaunchGroupSpread(4);
                }
            }

            // The flash is launched at every particle setting, after clearing the shared pack so
            // chunk settings do not carry over.
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pos);
            FxInfoPack.staticPack.newIdleAnimIndex = 0;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.startScale = 8;
            FxInfoPack.staticPack.endScale = 4;
            FlashObj.LaunchGroupSpread(1);

            PigGameObj.PlaySoundRand(MidGame.FRUIT_SMASH1_SOUND, 3);

            return true;
        }
        return false;
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        float step = frameTime.GetStep() * lm;
        currentStateTime += step;
        // Width and height breathe at different rates between 2.9 and 3.1, replacing the scale of
        // 2 set by LoadContent.
        float newZoom = .1f * UnityEngine.Mathf.Sin(currentStateTime * .00200f + personalOffset) + 3;
        float newZoom2 = .1f * UnityEngine.Mathf.Sin(currentStateTime * .00300f + personalOffset) + 3;
        scale.set(newZoom, newZoom2);
        switch (currentState)
        {
            case STATE_INIT:
                if (currentLevel.goalType == LevelObj.GOAL_WORLD_MAP)
                {
                    // On the world map the saved-progress check waits until game data is loaded or
                    // 1800 time units have passed; a source already saved as activated deletes
                    // itself and returns.
                    if (currentStateTime > 1800 || MidGame.staticMidGame.gameDataLoaded)
                    {
                        if (MidGame.playerProgress.ActivatedObjectCheckSaved(GetID(), MidGame.CurrentLevel().levelFileName))
                        {
                            SetDeleted();
                            return;
                        }
                        SetState(STATE_IDLE);
                    }
                }
                else
                {
                    SetState(STATE_IDLE);
                }
                break;
            case STATE_IDLE:
                break;
        }
    }
}
