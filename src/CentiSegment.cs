using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;
using Rewired;

//****************************************************
// Represents a moving part of the centipede boss.
// The head is seperate from these segments to allow for animation differences.
//****************************************************

public sealed class CentiSegment : CentiBase
{
    /// <summary>
    /// Spacing used when the segment holds a ball; bodySegmentLenEmpty, 25, applies when empty, so
    /// the chain contracts when balls leave.
    /// </summary>
    static float bodySegmentLenBall = 80;
    static float bodySegmentLenEmpty = 25;
    static float acc = 0.0005f;

    // SpriteSheet this class uses.
    static SpriteSheet spriteSheet;
    /// <summary>
    /// Shared across all instances; reallocated by every constructor call.
    /// </summary>
    static SpriteAnimShared[] spriteAnimShared;

    /// <summary>
    /// Slot indices into anims; LoadContent fills them in this order and ANIMS_MAX must stay one
    /// past the last.
    /// </summary>
    const int ANIMS_PANEL_FULL = 0;
    const int ANIMS_PANEL_EMPTY = 1;
    const int ANIMS_SEPERATOR = 2;
    const int ANIMS_CLAW = 3;
    const int ANIMS_MAX = 4;

    SpriteAnim segmentAnim;
    SpriteAnim metalAnim;

    SpriteAnim clawAnim;

    /// <summary>
    /// Pool size per list; both the game and editor lists hold 336, for 672 instances in all.
    /// </summary>
    public const int objMax = 336;
    static CentiSegment[] objList;

    // Separate object lists for Editing and Game so that the Editor doesn't need to be notified when Enemies Spawn etc.
    static CentiSegment[] objListGame;
    static CentiSegment[] objListEditor;

    // Separate simulation Parts from the Animation Parts.
    //
    BossPart partSegmentLeft = new BossPart(new Vec2(0, 0), 0, 0.004f, 0.001f, 0.01f, 0.010f, -1, 1);
    BossPart partSegmentRight = new BossPart(new Vec2(0, 0), 0, 0.004f, 0.001f, 0.01f, 0.010f, 1, 1);

    /// <summary>
    /// Claw parts start 64 units above and below the centre; their aim distance is set in
    /// LoadContent.
    /// </summary>
    BossPart partClawLeft = new BossPart(new Vec2(0, -64), 0, 0.004f, 0.001f, 0.01f, 0.010f, 1, -1);
    BossPart partClawRight = new BossPart(new Vec2(0, 64), 0, 0.004f, 0.001f, 0.01f, 0.010f, 1, 1);

    /// <summary>
    /// False once MakePlainSegment runs; such segments never take balls or change panel art. Launch
    /// resets it to true.
    /// </summary>
    bool segmentCanSquish = true;

    public float playSpeed = 0.4f;

    /// <summary>
    /// Audible range for the extend and contract sounds, separate from soundMaxDist (1200) used for
    /// bite sounds.
    /// </summary>
    static float soundMaxDistAccordion = 1000;

    /// <summary>
    /// Limits the move sounds to one per interval; Launch randomises its phase so segments do not
    /// sound in unison.
    /// </summary>
    DelayTimer moveSoundTimer = new DelayTimer(1500.0f);
    long moveSoundId;
    int moveSoundType;

    //****************************************************
    // CentiSegment Constructor
    //****************************************************
    public CentiSegment()
    {
        classType = EditObj.CENTIPEDE_SEGMENT_CLASS;

        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

        cellWidth = 32;
        cellHeight = 32;

        hitWidthHalf = hitSize;
        hitHeightHalf = hitWidthHalf;

        worldType = CentiWorld;

        hitWidthSquared = hitWidthHalf * hitWidthHalf;

        // Can't ever get sucked into vacuum.
        suctionBallMag = 0;

        flySpeed = 0.4f;

        // Volume is full within 400 units and fades to silence by 1200.
        soundFullVolume = 400;
        soundMaxDist = 1200;

        // Starts at the ball spacing to match the full panel animation chosen in LoadContent.
        bodySegmentLen = bodySegmentLenBall;
    }

    public override bool NeedsBall()
    {
        if (segmentCanSquish)
        {
            // Values at or below TYPE_NO_BALL count as empty, so empty squishable segments ask for
            // a ball.
            return (hasBallType <= -1);
        } // END if ( segmentCanSquish )
        else
        {
            return (false);
        } // END else
    } // END public override bool NeedsBall()

    public override void SetState(int newState)
    {
        base.SetState(newState);

        switch (currentState)
        {
            ///////////////////////////////////////////////////////
            case STATE_DAMAGE_TRIGGER:
                ///////////////////////////////////////////////////////
                SetColor(maxGreen, 1.0f, maxGreen, 1.0f);
                break;

            ///////////////////////////////////////////////////////
            case STATE_VALID_FREE_MOVE:
                ///////////////////////////////////////////////////////
                if (hasBallType < 0)
                {
                    // Can eject.
                    SetColor(1, 1, 1, 1);
                } // END if ( hasBallType < 0 )
                else
                {
                    // Can't eject.
                    SetColor(1, 1, 0.8f, 1);
                } // END else

                // Only squishable segments switch spacing and panel art; plain separators keep
                // their fixed look.
                if (segmentCanSquish)
                {
                    if (hasBallType > -1)
                    {
                        bodySegmentLen = bodySegmentLenBall;

                        segmentAnim = anims[ANIMS_PANEL_FULL];
                        segmentAnim.PlayAnim(1);
                    } // END if ( hasBallType > -1 )
                    else
                    {
                        bodySegmentLen = bodySegmentLenEmpty;

                        segmentAnim = anims[ANIMS_PANEL_EMPTY];
                        segmentAnim.PlayAnim(1);
                    } // END else
                } //  END if ( segmentCanSquish )

                // Re-entering free movement drops any transfer counts not yet passed on.
                ballCountTransferRegular = 0;
                ballCountTransferSpike = 0;
                break;

            ///////////////////////////////////////////////////////
            case STATE_SWORDING:
                ///////////////////////////////////////////////////////
                SetColor(1, 1, 1, 1);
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
            // Same sheet path as CentiNeck; each class keeps its own static reference.
            spriteSheet = new SpriteSheet("data/levelobjs.png");
        }
        // END if ( spriteSheet == null )


        //*********************************
        // Allocate space for objects
        if (objListGame == null)
        {
            // Allocated once; with 336 per list, first load creates and loads 672 segments.
            objListGame = new CentiSegment[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new CentiSegment();
                objListGame[i].LoadContent();
            }

            // Keep separate list for the editor so that both editor and the game can run simultaneously.
            objListEditor = new CentiSegment[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new CentiSegment();
                objListEditor[i].LoadContent();
            }
        }
        // END if ( objListGame == null )

        // Set them all to delete on reload.
        objList = objListGame;
        // All pooled segments are marked deleted on every reload so the level can relaunch them.
        for (int i = 0; i < objList.Length; i++)
        {
            objList[i].SetDeleted();
        }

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
        // Scale is set before the claw aim distances are computed below, which multiply by
        // scale.x.
        scale.set(2);

        // frameMax is unused.
        int frameMax = 32;
        int frameNum = 0;

        //***********************************
        // Panel full
        //
        cellWidth = 64;
        cellHeight = 96;

        // Row 15 times cell height 96 gives a source y of 1440 for all three panel frames.
        int rowNum = 15;

        anims[frameNum] = new SpriteAnim(spriteAnimShared[frameNum], frameNum, true,
                                         spriteSheet, cellWidth, cellHeight, 0,
                                         new Point(864, rowNum * cellHeight), 1,
                                         animTimePerFrame);
        segmentAnim = anims[ANIMS_PANEL_FULL];
        segmentAnim.PlayAnim(1);

        //***********************************
        // Panel empty
        //
        frameNum = 1;

        // The empty panel sits one 64-pixel cell right of the full panel: 928 = 864 + 64.
        anims[frameNum] = new SpriteAnim(spriteAnimShared[frameNum], frameNum, true,
                                         spriteSheet, cellWidth, cellHeight, 0,
                                         new Point(928, rowNum * cellHeight), 1,
                                         animTimePerFrame);

        //***********************************
        // Seperator
        //
        frameNum = 2;

        anims[frameNum] = new SpriteAnim(spriteAnimShared[frameNum], frameNum, true,
                                         spriteSheet, cellWidth, cellHeight, 0,
                                         new Point(992, rowNum * cellHeight), 1,
                                         animTimePerFrame);
        metalAnim = anims[ANIMS_SEPERATOR];
        metalAnim.PlayAnim(1);



        // The claw uses a 96x32 cell; row 47 gives source y = 47 * 32 = 1504.
        cellWidth = 96;
        cellHeight = 32;

        rowNum = 47;

        frameNum = ANIMS_CLAW;

        anims[frameNum] = new SpriteAnim(spriteAnimShared[frameNum], frameNum, true,
                                         spriteSheet, cellWidth, cellHeight, 0,
                                         new Point(768, rowNum * cellHeight), 1,
                                         animTimePerFrame);
        clawAnim = anims[ANIMS_CLAW];
        clawAnim.PlayAnim(1);

        // Claw reach equals its drawn width: 96 * 2 = 192.
        partClawRight.aimAngleDist = cellWidth * scale.x;
        partClawLeft.aimAngleDist = cellWidth * scale.x;

        // The pivot sits near the claw's inner end, so claws rotate around their attachment point.
        partClawLeft.origin = new Vec2(0.1f, 0.5f);
        partClawLeft.usesOrigin = true;

        partClawRight.origin = new Vec2(0.1f, 0.5f);
        partClawRight.usesOrigin = true;

        // Only the left claw is flagged, even though the two claws' constructor sign values differ
        // in the other slot.
        partClawLeft.leftSide = true;

        PlayAnim(0, playSpeed);

        origin.set(0.5f, 0);
    } // END public override void LoadContent()

    //****************************************************
    // public static CentiSegment LaunchObj( Vec2 newSpawnPos )
    //****************************************************
    public static CentiSegment LaunchObj(Vec2 newSpawnPos)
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
            // Takes the first free slot that the level accepts; it returns null when none is
            // available.
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
            {
                objList[i].Launch(newSpawnPos);

                return (objList[i]);
            } // END if ( objList[i].Deleted() ... )
        } // END for ( int i=0; i<objMax; ++i )

        return (null);
    } // END CentiSegment LaunchObj

    //****************************************************
    // public static CentiSegment LaunchObj( StringReader scanner, bool verbose )
    //****************************************************
    public static CentiSegment LaunchObj(StringReader scanner, bool verbose)
    {
        // Level data always fills the game pool, whatever editorActive is.
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
            {
                objList[i].LoadLevelData(scanner, verbose);
                // Launch reads pos, so LoadLevelData must come first.
                objList[i].Launch(objList[i].pos);

                return (objList[i]);
            } // END if ( objList[i].Deleted() ... )
        } // END for ( int i=0; i<objMax; ++i )

        return (null);
    } // END CentiSegment LaunchObj

    //****************************************************
    // public void Launch( Vec2 newPos )
    //****************************************************
    public void Launch(Vec2 newPos)
    {
        specialAttribute = 20;

        Spawn();

        partType = -1;
        pos.set(newPos);
        angle = 0;
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);

        UpdateCollExtents();

        stuckInsideSameCount = 0;
        hadPlayerCollision = false;

        // Pooled segments may have been made plain by an earlier use; this restores squish before
        // the state is set.
        segmentCanSquish = true;

        ballCountTransferRegular = 0;
        ballCountTransferSpike = 0;

        bodySegmentLen = bodySegmentLenBall;

        // A random phase in [0,1) staggers each segment's first move sound.
        moveSoundTimer.resetRand( (float)(CalnoLioBase.Rand.NextDouble()) );

        CollOn(true);

        vel.set(0);

        // The next gameplay frame moves the segment to STATE_VALID_FREE_MOVE, where the panel art
        // and spacing are chosen from hasBallType.
        SetState(STATE_WAIT_TO_DROP_SWORD);

        PlayAnimSegment(ANIMS_PANEL_FULL, 1.0f);

        kh.set(pos);
        lastSpawnPos.set(pos);
        oldVel.set(vel);

        partLeft = partSegmentLeft;
        partRight = partSegmentRight;
        // Segments are drawn even when off screen, likely so links to neighbours are never
        // missing.
        SetForceDrawAlways();
    } // END public void Launch( Vec2 newPos )

    //*******************************************
    public override void SpecialInit(int newSegmentIndex, CentiBase ownerObj, Vec2 nextSegmentPos)
    {
        // Claws need the segment index and the next segment position to pick their starting aim.
        partClawLeft.PickFirstAimAngle(newSegmentIndex, ownerObj, nextSegmentPos);
        partClawRight.PickFirstAimAngle(newSegmentIndex, ownerObj, nextSegmentPos);
    } // END public override void SpecialInit()

    //*******************************************
    void PlayAnimSegment(int newIndex, float playS)
    {
        segmentAnim = PlayAnimExternal(newIndex, playS);
    } // END void PlayAnimSegment
    

    //*******************************************
    // void InitAnim
    //*******************************************
    void InitAnim(
                  int newAnimIndex, bool newLooping,
                  int rowEnd, int columnEnd, Point startFrame, int frames
                  )
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping,
                                             spriteSheet, cellWidth, cellHeight, 0,
                                             rowEnd, columnEnd, startFrame, frames,
                                             animTimePerFrame);
        // Assign the sharedData of the newly created anim if this is the first time it's being constructed.
        // The sharedData will already exist from last time the Level was (re)loaded and wil be copied from the
        // previous animations.
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    } // END void InitAnim

    public override void MakePlainSegment()
    {
        // Also stops NeedsBall requesting balls and freezes the spacing at its current value.
        segmentCanSquish = false;

        PlayAnimSegment(ANIMS_SEPERATOR, 1.0f);
    } // END public override void MakePlainSegment()

    public override bool EatenByPig(Player newEaterPlayer)
    {
        return (false);
    } // END EatenByPig

    public override bool DamageHit(DamageInfo damageInfo)
    {
        // Segments ignore direct damage; damage reaches them through state changes instead.
        return(false);
    } // END public override bool DamageHit( DamageInfo damageInfo )

    public override void PlayExtendSound()
    {
        if (moveSoundTimer.isReady() && this.OnScreen())
        {
            int soundType = SoundType.CENTIBOSS_EXTEND;

            // A negative pitch variation switches to the rising sound variant.
            if (pitchSoundVar < 0)
            {
                soundType = SoundType.CENTIBOSS_EXTEND_UP;
            } // END if ( pitchSoundVar < 0 )

            moveSoundId = PlaySoundInRange(soundType, soundMaxDistAccordion, soundFullVolume);
            // The pitch multiplier is 1 plus the variation, e.g. -0.2 gives 0.8.
            MidGame.soundManager.setSoundPitch(soundType, moveSoundId, (pitchSoundVar + 1.0f) );
        } // END if ( moveSoundTimer.isReady() && this.OnScreen() )
    } // END public override void PlayExtendSound()

    public override void PlayContractSound()
    {
        if (moveSoundTimer.isReady() && this.OnScreen())
        {
            moveSoundId = PlaySoundInRange(SoundType.CENTIBOSS_EXTEND_UP, soundMaxDistAccordion, soundFullVolume);
            MidGame.soundManager.setSoundPitch(SoundType.CENTIBOSS_EXTEND_UP, moveSoundId, (pitchSoundVar + 1.0f));
        } // END if ( moveSoundTimer.isReady() && this.OnScreen() )
    } // END public override void PlayContractSound()

    //****************************************************
    // public override void Update( FrameTime frameTime )
    //****************************************************
    public override void Update(FrameTime frameTime)
    {
        float lmf = frameTime.GetStep() * lm;

        if (!PigGameBase.editorActive)
        {
            base.Update(frameTime);

            if (segmentAnim != null)
            {
                segmentAnim.Update(frameTime);
                // metalAnim is assumed to be set whenever segmentAnim is; both are assigned in
                // LoadContent.
                metalAnim.Update(frameTime);
            } // END if ( segmentAnim != null )

            partSegmentLeft.Update(lmf);
            partSegmentRight.Update(lmf);

            // Update Claws too.
            partClawLeft.Update(lmf);
            partClawRight.Update(lmf);

            if (nextSegment != null)
            {
                // |= makes sure both claws update even when the left one already picked a new
                // angle.
                bool newPickedAngle = partClawLeft.UpdateAimAngle(lmf, this, nextSegment.pos);
                     newPickedAngle |= partClawRight.UpdateAimAngle(lmf, this, nextSegment.pos);

                // One bite sound for each pick of a new angle, and only for segments that make
                // walk sounds.
                if (newPickedAngle && makesWalkSounds)
                {
                    PlaySoundInRangeRand(SoundType.CENTIBOSS_SEGMENT_BITE, 2, soundMaxDist, soundFullVolume);
                } // END if ( newPickedAngle && makesWalkSounds )
            } // END if ( nextSegment != null )
        } // END if ( !PigGameBase.editorActive )

        currentStateTime += lmf;
        
        if (!PigGameBase.editorActive && PigGameBase.staticGame.LevelGameplayRunning())
        {
            // The move sound timer runs only during live gameplay, so the cooldown pauses
            // otherwise.
            moveSoundTimer.update(lmf);

            switch (currentState)
            {
                ///////////////////////////////////////////////////////
                case STATE_VALID_FREE_MOVE:
                    ///////////////////////////////////////////////////////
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
                        // nextSegment must be non-null here; there is no guard.
                        nextSegment.NeedsBarf(ballCountTransferRegular, ballCountTransferSpike);
                        ballCountTransferRegular = 0;
                        ballCountTransferSpike = 0;
                        SetState(STATE_BARF_TRANSFER);
                    } // END if ( currentStateTime > damageHitPreTime )

                    break;

                ///////////////////////////////////////////////////////
                case STATE_DAMAGE_GREEN:
                    ///////////////////////////////////////////////////////
                    float green = 1.0f - Mathf.Lerp(1.0f, maxGreen, (currentStateTime / damageHitGreenTime));
                    SetColor(green, 1.0f, green, 1.0f);

                    if (currentStateTime > damageHitGreenTime)
                    {
                        SetState(STATE_VALID_FREE_MOVE);
                    } // END if ( currentStateTime > damageHitGreenTime )
                    break;

                ///////////////////////////////////////////////////////
                case STATE_DYING:
                    ///////////////////////////////////////////////////////

                    DoDyingExplosions(lmf);

                    // Death spreads to the next segment once dyingTimeTrigger passes, and is
                    // repeated every frame until this segment is deleted.
                    if (currentStateTime > dyingTimeTrigger && nextSegment != null)
                    {
                        nextSegment.StartDying();
                    } // END if ( currentStateTime > dyingTimeTrigger && nextSegment != null )

                    if (currentStateTime > dyingTime)
                    {
                        SetDeleted();
                    } // END if ( currentStateTime > dyingTime )
                    break;

            } // END switch ( currentState )
        } // END if ( !PigGameBase.editorActive && ... )
        
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);

        UpdateCollExtents();
    } // END public override void Update( FrameTime frameTime )

    //****************************************************
    // private void FlashEffects( Vec2 startPos )
    //****************************************************
    private void FlashEffects(Vec2 startPos)
    {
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
            PigGameBase.debugDraw.DrawCircle(pos, hitWidthHalf, 1.0f, 1.0f, 1.0f);

            // Claws are drawn first so the panel drawn afterwards covers their base.
            DrawAttach(false, partClawLeft, clawAnim, true);
            DrawAttach(false, partClawRight, clawAnim, true);

            DrawAttachPair(partSegmentRight, partSegmentLeft, segmentAnim, true);

            // Dark links at 0.75, dimmer than the neck's 1.0; nextSegment must not be null.
            DrawDarkAttach(partSegmentLeft, nextSegment.partLeft, nextSegment, segmentAnim, 0.75f);
            DrawDarkAttach(partSegmentRight, nextSegment.partRight, nextSegment, segmentAnim, 0.75f);

            drawComplete = true;
        } // END if ( drawComplete == false )
    } // END public override void DrawPart()
} // END public sealed class CentiSegment : CentiBase
