using UnityEngine;

public sealed class PigBossManager : PillBugBase
{
    /// <summary>
    /// Sets fixed per-instance values before any load. hitHeightHalf copies hitWidthHalf, so the
    /// hit box is square, and hitWidthSquared works out to 80 * 80 = 6400.
    /// </summary>
    public PigBossManager()
    {
        classType = 188;
        anims = new SpriteAnim[1];
        spriteAnimShared = new SpriteAnimShared[1];
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 80f;
        hitHeightHalf = hitWidthHalf;
        worldType = 7;
        collFlags |= 8192;
        mIsBoss = true;
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
        suctionBallMag = 0f;
        flySpeed = 0.4f;
    }

    private void StartMovingSound()
    {
    }

    private void UpdateMovingVolume(float timestep)
    {
    }

    public override void onPause()
    {
    }

    public override void onUnPause()
    {
    }

    public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
    {
    }

    /// <summary>
    /// On the first call only, builds two fixed pools of 12 instances, one for play and one for the
    /// editor; later calls reuse them. Every call then marks all 24 instances deleted so LaunchObj
    /// can hand them out, and loads the three stage classes plus the head and body.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/levelobjs.png");
        }
        if (objListGame == null)
        {
            objListGame = new PigBossManager[12];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new PigBossManager();
                objListGame[i].LoadContent();
            }
            objListEditor = new PigBossManager[12];
            for (int j = 0; j < objListEditor.Length; j++)
            {
                objListEditor[j] = new PigBossManager();
                objListEditor[j].LoadContent();
            }
        }
        objList = objListGame;
        for (int k = 0; k < objList.Length; k++)
        {
            objList[k].SetDeleted();
        }
        // After this objList is left on the editor pool, so LaunchObj reselects the pool before
        // searching.
        objList = objListEditor;
        for (int l = 0; l < objList.Length; l++)
        {
            objList[l].SetDeleted();
        }
        PigBoss1.StaticLoad();
        PigBoss2.StaticLoad();
        PigBoss3.StaticLoad();
        PigBossHead.StaticLoad();
        PigBossBody.StaticLoad();
    }

    /// <summary>
    /// Deletes each live stage object before the base deletion and nulls the reference, so a later
    /// SetDeleted skips stages already removed.
    /// </summary>
    public override void SetDeleted()
    {
        if (PigBossStage1 != null)
        {
            PigBossStage1.SetDeleted();
            PigBossStage1 = null;
        }
        if (PigBossStage2 != null)
        {
            PigBossStage2.SetDeleted();
            PigBossStage2 = null;
        }
        if (PigBossStage3 != null)
        {
            PigBossStage3.SetDeleted();
            PigBossStage3 = null;
        }
        base.SetDeleted();
    }

    /// <summary>
    /// Replaces the constructor's 32x32 cell with a 128x64 cell and builds the single animation
    /// from spriteSheet, which StaticLoad must load first. The sprite is drawn at scale 2 and
    /// centred horizontally by the 0.5 origin.
    /// </summary>
    public override void LoadContent()
    {
        int animIndex = 0;
        cellWidth = 128;
        cellHeight = 64;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1504, 1408), 1, animTimePerFrame);
        PlayAnim(0, playSpeed);
        scale.set(2f);
        origin.set(0.5f, 0f);
    }

    /// <summary>
    /// Picks the pool by editor state and takes the first deleted instance for which
    /// GetNewPillBugObj returns zero or more. Returns null when all 12 slots are in use or the
    /// level refuses every free one.
    /// </summary>
    public static PigBossManager LaunchObj(Vec2 newSpawnPos)
    {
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
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
            {
                objList[i].Launch(newSpawnPos);
                return objList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Level-file path: always uses the game pool, reads the instance's data from the scanner, then
    /// launches it at the pos that LoadLevelData just set.
    /// </summary>
    public static PigBossManager LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
            {
                objList[i].LoadLevelData(scanner, verbose);
                objList[i].Launch(objList[i].pos);
                return objList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Resets placement, collision and motion, then enters STAGE_ONE, which spawns the first stage
    /// at pos. kh, lastSpawnPos and oldVel then record the spawn position and zero velocity.
    /// SetForceDrawAlways keeps Draw, and with it the stage drawing, running.
    /// </summary>
    public void Launch(Vec2 newPos)
    {
        specialAttribute = 20;
        Spawn();
        partType = -1;
        pos.set(newPos);
        angle = 0f;
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        stuckInsideSameCount = 0;
        hadPlayerCollision = false;
        CollOn(false);
        vel.set(0f);
        SetState(STAGE_ONE);
        kh.set(pos);
        lastSpawnPos.set(pos);
        oldVel.set(vel);
        SetForceDrawAlways();
    }

    /// <summary>
    /// Each call turns collision off and restarts state time, then swaps stage objects. The normal
    /// order is one, two, three, end, and each case deletes and nulls the stage made by the case
    /// before it. The cases for stages two and three play a talk sound before launching the next
    /// stage at the manager's pos.
    /// </summary>
    public override void SetState(int newState)
    {
        CollOn(false);
        currentState = newState;
        currentStateTime = 0f;
        switch (currentState)
        {
            case STAGE_ONE:
                PigBossStage1 = PigBoss1.LaunchObj(pos);
                // When PigBoss1 has no free slot, PigBossStage1 stays null and no pBManager link
                // is made.
                if (PigBossStage1 != null)
                {
                    PigBossStage1.pBManager = this;
                    return;
                }
                break;
            case STAGE_TWO:
                PigBossStage1.SetDeleted();
                PigBossStage1 = null;
                PigGameObj.PlaySound(MidGame.BOSS_PIG_TALK_SOUND1);
                PigBossStage2 = PigBoss2.LaunchObj(pos);
                PigBossStage2.pBManager = this;
                break;
            case STAGE_THREE:
                PigBossStage2.SetDeleted();
                PigBossStage2 = null;
                PigGameObj.PlaySound(MidGame.BOSS_PIG_TALK_SOUND2);
                PigBossStage3 = PigBoss3.LaunchObj(pos);
                PigBossStage3.pBManager = this;
                break;
            case STAGE_END:
                PigBossStage3.SetDeleted();
                PigBossStage3 = null;
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Base update runs first. The per-stage cases add no work of their own, so stage behaviour is
    /// left to the stage objects.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        switch (currentState)
        {
            case STATE_INIT:
                return;
            case STAGE_ONE:
                break;
            case STAGE_TWO:
                break;
            case STAGE_THREE:
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Draws only the active stage through DrawFromManager; STATE_INIT and STAGE_END draw no stage.
    /// Every state then draws all of the level's balls.
    /// </summary>
    public override void Draw()
    {
        switch (currentState)
        {
            case STAGE_ONE:
                PigBossStage1.DrawFromManager();
                break;
            case STAGE_TWO:
                PigBossStage2.DrawFromManager();
                break;
            case STAGE_THREE:
                PigBossStage3.DrawFromManager();
                break;
        }
        currentLevel.DrawAllBalls_Expensive();
    }

    /// <summary>
    /// Values kept in currentState; SetState moves through 1 to 4 in order.
    /// </summary>
    public const int STATE_INIT = 0;

    public const int STAGE_ONE = 1;

    public const int STAGE_TWO = 2;

    public const int STAGE_THREE = 3;

    public const int STAGE_END = 4;

    private static SpriteAnimShared[] spriteAnimShared;

    private const int ANIMS_HEAD = 0;

    private const int ANIMS_MAX = 1;

    public const int objMax = 12;

    /// <summary>
    /// Points at whichever pool StaticLoad or LaunchObj selected last.
    /// </summary>
    private static PigBossManager[] objList;

    private static PigBossManager[] objListGame;

    private static PigBossManager[] objListEditor;

    /// <summary>
    /// Set by the matching SetState case and cleared by the next case or by SetDeleted; each stage
    /// gets pBManager pointing back to this manager.
    /// </summary>
    public PigBoss1 PigBossStage1;

    public PigBoss2 PigBossStage2;

    public PigBoss3 PigBossStage3;

    private static SpriteSheet spriteSheet = null;

    /// <summary>
    /// Passed to PlayAnim in LoadContent.
    /// </summary>
    public float playSpeed = 0.4f;
}
