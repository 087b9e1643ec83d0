using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;
using Rewired;


//****************************************************
// BOSS PILLBUG NECK
//****************************************************
public sealed class CentiNeck : CentiBase
{

    /// <summary>
    /// Per-frame acceleration constant for the neck; kept at the same value as the segment's so
    /// both parts accelerate alike.
    /// </summary>
    static float acc = 0.0005f;

    // SpriteSheet this class uses.
    static SpriteSheet spriteSheet;
    /// <summary>
    /// Indexed by animation slot and shared by every CentiNeck instance, so the constructor's
    /// reassignment replaces it for all instances at once.
    /// </summary>
    static SpriteAnimShared[] spriteAnimShared;

    const int ANIMS_SIDE = 0;
    const int ANIMS_MAX = 1;

    SpriteAnim mainAnim;


    /// <summary>
    /// Fixed pool size: LaunchObj returns null once all six pooled necks in the active list are in
    /// use.
    /// </summary>
    public const int objMax = 6;
    static CentiNeck[] objList;

    // Separate object lists for Editing and Game so that the Editor doesn't need to be notified when Enemies Spawn etc.
    static CentiNeck[] objListGame;
    /// <summary>
    /// Game and editor pools are allocated together and never mixed; LaunchObj picks one by
    /// PigGameBase.editorActive.
    /// </summary>
    static CentiNeck[] objListEditor;

    /// <summary>
    /// Speed passed to PlayAnim in LoadContent; changing it after LoadContent has no effect until
    /// content reloads.
    /// </summary>
    public float playSpeed = 0.4f;

    // Separate simulation Parts from the Animation Parts.
    //
    BossPart partMainLeft = new BossPart(new Vec2(  0, 0), 0, 0.004f, 0.001f, 0.01f, 0.010f, -1, 1);
    /// <summary>
    /// Left and right simulation parts differ only in the side sign (-1 versus 1); DrawAttachPair
    /// and DrawDarkAttach rely on that pairing.
    /// </summary>
    BossPart partMainRight = new BossPart(new Vec2( 0, 0), 0, 0.004f, 0.001f, 0.01f, 0.010f, 1, 1);

    //****************************************************
    // CentiNeck Constructor
    //****************************************************
    public CentiNeck()
    {
        // Every pooled instance runs this constructor, so the shared spriteAnimShared array is
        // reallocated each time and holds no data from earlier instances.
        classType = EditObj.CENTIPEDE_NECK_CLASS;

        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

        // Placeholder cell size; LoadContent overwrites it with 128 before any animation is built.
        cellWidth = 32;
        cellHeight = 32;

        // The hit box is square and sized from hitSize; hitWidthSquared below must be recomputed
        // if this changes.
        hitWidthHalf = hitSize;
        hitHeightHalf = hitWidthHalf;

        worldType = CentiWorld;

        hitWidthSquared = hitWidthHalf * hitWidthHalf;

        // Can't ever get sucked into vacuum.
        suctionBallMag = 0;

        // Matches CentiSegment.flySpeed so the neck keeps pace with the body segments.
        flySpeed = 0.4f;
    }

    public override void SetState(int newState)
    {
        base.SetState(newState);

        switch (currentState)
        {
            ///////////////////////////////////////////////////////
            case STATE_SWORD_POSE:
                ///////////////////////////////////////////////////////
                break;

            ///////////////////////////////////////////////////////
            case STATE_SWORDING:
                ///////////////////////////////////////////////////////
                break;
        } // END switch ( currentState )
    } // END public override void SetState( int newState )

    //****************************************************
    // static void StaticLoad
    //****************************************************
    public static void StaticLoad()
    {
        //***********************************
        // Need to load the SpriteSheet.
        if (spriteSheet == null)
        {
            // Loaded once and reused across reloads; CentiSegment loads the same sheet path into
            // its own static.
            spriteSheet = new SpriteSheet("data/levelobjs.png");
        }
        // END if ( spriteSheet == null )

        //*********************************
        // Allocate space for objects
        if (objListGame == null)
        {
            // Pools are built once; later calls only reset the existing instances, so objMax
            // changes need a fresh start.
            objListGame = new CentiNeck[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new CentiNeck();
                objListGame[i].LoadContent();
            }

            // Keep separate list for the editor so that both editor and the game can run simultaneously.
            objListEditor = new CentiNeck[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new CentiNeck();
                objListEditor[i].LoadContent();
            }
        }
        // END if ( objListGame == null )

        // Set them all to delete on reload.
        objList = objListGame;
        // Every pooled neck in both lists is marked deleted so LaunchObj can reuse it after a
        // level reload.
        for (int i = 0; i < objList.Length; i++)
        {
            objList[i].SetDeleted();
        }

        // objList is left pointing at the editor pool here; LaunchObj reassigns it before each
        // use.
        objList = objListEditor;
        for (int i = 0; i < objList.Length; i++)
        {
            objList[i].SetDeleted();
        }
    } // END static void StaticLoad

    //****************************************************
    // void LoadContent
    //****************************************************
    public override void LoadContent()
    {
        // frameMax is unused; only one animation slot is filled.
        int frameMax = 32;
        int frameNum = 0;

        //***********************************
        // Side
        //
        cellWidth = 128;
        cellHeight = 128;

        // A single 128x128 frame at pixel (608, 1600) on the sheet, looping, drawn at scale 2, so
        // 256 units on screen.
        anims[frameNum] = new SpriteAnim(spriteAnimShared[frameNum], frameNum, true,
                                         spriteSheet, cellWidth, cellHeight, 0,
                                         new Point(608, 1600), 1,
                                         animTimePerFrame);

        mainAnim = anims[0];
        mainAnim.PlayAnim(1);

        // Base-class playback runs separately from mainAnim and uses playSpeed.
        PlayAnim(0, playSpeed);

        scale.set(2);
        // Origin at horizontal centre and top edge, so pos is the top-centre of the sprite.
        origin.set(0.5f, 0);
    } // END public override void LoadContent()

    //****************************************************
    // public static CentiNeck LaunchObj( Vec2 newSpawnPos )
    //****************************************************
    public static CentiNeck LaunchObj( Vec2 newSpawnPos )
    {
        // The static objList is repointed on every call, so which pool is used depends on
        // editorActive at call time.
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
            // A slot is taken only if it is free and the current level accepts it; a negative
            // result from GetNewPillBugObj skips to the next slot.
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
            {
                objList[i].Launch(newSpawnPos);

                return (objList[i]);
            } // END if ( objList[i].Deleted() ... )
        } // END for ( int i=0; i<objMax; ++i )

        // Returns null when every slot is in use or the level refuses them all; callers must
        // handle null.
        return (null);
    } // END CentiNeck LaunchObj

    //****************************************************
    // public static CentiNeck LaunchObj( StringReader scanner, bool verbose )
    //****************************************************
    public static CentiNeck LaunchObj(StringReader scanner, bool verbose)
    {
        // Loading from level data always uses the game pool, even while the editor is active.
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
            {
                objList[i].LoadLevelData(scanner, verbose);
                // LoadLevelData must run first because Launch reads pos, which the loaded data
                // supplies.
                objList[i].Launch(objList[i].pos);

                return (objList[i]);
            } // END if ( objList[i].Deleted() ... )
        } // END for ( int i=0; i<objMax; ++i )

        return (null);
    } // END CentiNeck LaunchObj

    //****************************************************
    // public void Launch( Vec2 newPos )
    //****************************************************
    public void Launch(Vec2 newPos)
    {
        specialAttribute = 20;

        // Spawn runs before the fields are reset, so anything Spawn sets to pos or vel is
        // overwritten below.
        Spawn();

        partType = -1;
        pos.set(newPos);
        angle = 0;
        // The collision rect is rebuilt from the new position before the extents are updated.
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);

        UpdateCollExtents();

        stuckInsideSameCount = 0;
        hadPlayerCollision = false;

        CollOn(true);

        vel.set(0);

        // Launching into this state makes the next gameplay Update move the neck straight into
        // STATE_VALID_FREE_MOVE.
        SetState(STATE_WAIT_TO_DROP_SWORD);

        kh.set(pos);
        lastSpawnPos.set(pos);
        oldVel.set(vel);

        // Exposes this neck's parts so the previous segment can draw its dark attachments to them.
        partLeft = partMainLeft;
        partRight = partMainRight;
    } // END public void Launch( Vec2 newPos )

    //*******************************************
    // void InitAnim
    //*******************************************
    void InitAnim(
                  int newAnimIndex, bool newLooping,
                  int rowEnd, int columnEnd, Point startFrame, int frames
                  )
    {
        // InitAnim builds a multi-frame animation from a row and column range; LoadContent does
        // not call it.
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping,
                                             spriteSheet, cellWidth, cellHeight, 0,
                                             rowEnd, columnEnd, startFrame, frames,
                                             animTimePerFrame);
        // Assign the sharedData of the newly created anim if this is the first time it's being constructed.
        // The sharedData will already exist from last time the Level was (re)loaded and wil be copied from the
        // previous animations.
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    } // END void InitAnim

    public override bool EatenByPig(Player newEaterPlayer)
    {
        return (false);
    } // END EatenByPig

    //****************************************************
    // public override void Update( FrameTime frameTime )
    //****************************************************
    public override void Update(FrameTime frameTime)
    {
        // Time step scaled by lm; it drives both the part simulation and the state timers.
        float lmf = frameTime.GetStep() * lm;

        // While the editor is active, animation and part simulation are frozen, but state time and
        // the collision rect still update.
        if (!PigGameBase.editorActive)
        {
            base.Update(frameTime);

            if (mainAnim != null)
            {
                mainAnim.Update(frameTime);
            } // END if ( mainAnim != null )

            partMainLeft.Update(lmf);
            partMainRight.Update(lmf);
        } // END if ( !PigGameBase.editorActive )

        // Accumulates even while the editor is active, so state timers keep running then.
        currentStateTime += lmf;

        if (!PigGameBase.editorActive && PigGameBase.staticGame.LevelGameplayRunning())
        {
            switch (currentState)
            {
                ///////////////////////////////////////////////////////
                case STATE_VALID_FREE_MOVE:
                    ///////////////////////////////////////////////////////
                    ballCountTransferRegular = 0;
                    ballCountTransferSpike = 0;
                    break;

                ///////////////////////////////////////////////////////
                case STATE_SWORD_POSE:
                    ///////////////////////////////////////////////////////
                    SetState(STATE_VALID_FREE_MOVE);
                    break;

                ///////////////////////////////////////////////////////
                case STATE_WAIT_TO_DROP_SWORD:
                    ///////////////////////////////////////////////////////
                    SetState(STATE_VALID_FREE_MOVE);
                    break;

                ///////////////////////////////////////////////////////
                case STATE_DAMAGE_TRIGGER:
                    ///////////////////////////////////////////////////////
                    if (currentStateTime > damageHitPreTime)
                    {
                        // nextSegment must be non-null here; this case has no null check, unlike
                        // the dying case.
                        nextSegment.NeedsBarf(ballCountTransferRegular, ballCountTransferSpike);
                        ballCountTransferRegular = 0;
                        ballCountTransferSpike = 0;
                        SetState(STATE_BARF_TRANSFER);
                    } // END if ( currentStateTime > damageHitPreTime )

                    break;

                ///////////////////////////////////////////////////////
                case STATE_DAMAGE_GREEN:
                    ///////////////////////////////////////////////////////
                    if (currentStateTime > damageHitGreenTime)
                    {
                        SetState(STATE_VALID_FREE_MOVE);
                    } // END if ( currentStateTime > damageHitGreenTime )
                    break;

                ///////////////////////////////////////////////////////
                case STATE_DYING:
                    ///////////////////////////////////////////////////////

                    DoDyingExplosions(lmf);

                    // Death spreads down the chain: once dyingTimeTrigger passes, the next segment
                    // is told to start dying. This repeats every frame until the neck is deleted,
                    // so StartDying must tolerate repeated calls.
                    if (currentStateTime > dyingTimeTrigger && nextSegment != null)
                    {
                        nextSegment.StartDying();
                    } // END if ( currentStateTime > dyingTimeTrigger && nextSegment != null )

                    if (currentStateTime > dyingTime)
                    {
                        // Deleting the neck returns it to the pool for LaunchObj to reuse.
                        SetDeleted();
                    } // END if ( currentStateTime > dyingTime )
                    break;

            } // END switch ( currentState )
        } // END if ( !PigGameBase.editorActive && ... )

        // Runs in editor mode too, so a neck dragged in the editor keeps a matching collision
        // rect.
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);

        UpdateCollExtents();
    } // END public override void Update( FrameTime frameTime )

    //****************************************************
    // private void FlashEffects( Vec2 startPos )
    //****************************************************
    private void FlashEffects(Vec2 startPos)
    {
        // The shared static pack is cleared first so no values left by an earlier effect leak into
        // this launch.
        FxInfoPack.staticPack.Clear();

        FxInfoPack.staticPack.startPos.set(startPos);
        FxInfoPack.staticPack.spawnRangeX = 50;
        FxInfoPack.staticPack.spawnRangeY = 50;
        FxInfoPack.staticPack.newIdleAnimIndex = 0;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.newRed = 1.0f;
        FxInfoPack.staticPack.newGreen = 1.0f;
        FxInfoPack.staticPack.newBlue = 0.5f;
        FxInfoPack.staticPack.newAlpha = 0.7f;
        FxInfoPack.staticPack.startScale = 2;
        FxInfoPack.staticPack.endScale = 3;

        // Launches three flashes spread within 50 units of startPos, scaling from 2 to 3.
        FlashObj.LaunchGroupSpread(3);
    } // END private void FlashEffects( Vec2 startPos )

    //****************************************************
    // public override void DrawPart()
    //****************************************************
    public override void DrawPart()
    {
        //***********************
        // Can be drawn multiple times in a bucket. Make sure this is only drawn once per bucket.
        if (drawComplete == false)
        {
            // The debug circle uses the hit radius, so it shows the actual collision size.
            PigGameBase.debugDraw.DrawCircle(pos, hitWidthHalf, 0.0f, 1.0f, 0.5f);

            // Right part is passed before left; CentiSegment.DrawPart uses the same order.
            DrawAttachPair(partMainRight, partMainLeft, mainAnim, true);

            // Dereferences nextSegment with no null check, so a drawn neck must have a next
            // segment linked.
            DrawDarkAttach(partMainLeft, nextSegment.partLeft, nextSegment, mainAnim, 1.0f);
            DrawDarkAttach(partMainRight, nextSegment.partRight, nextSegment, mainAnim, 1.0f);

            // Cleared elsewhere between buckets; without this flag the neck would be drawn once
            // per bucket it appears in.
            drawComplete = true;
        } // END if ( drawComplete == false )
    } // END public override void DrawPart()
} // END public sealed class CentiNeck : CentiBase
