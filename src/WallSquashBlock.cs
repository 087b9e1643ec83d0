/// <summary>
/// Wall blocks that form chains in the editor and, during play, wither away piece by piece once
/// their linked source object has been deleted. In the editor, setting a source link searches the
/// grid for an end-shaped block. ontoNext links pieces forward with next and prev ids, and
/// returnTrip flips links back from the far end up to a middle piece, so next links on both halves
/// run toward that middle piece. setSourceFromEnd then gives every piece the source id. The ids are
/// saved with the level and turned back into references by FinalLevelPrep. At runtime Update moves
/// a block from idle to wither once its source is deleted, and each withering piece starts its next
/// piece, fades, shakes and deletes itself.
/// </summary>
public sealed class WallSquashBlock : WallBlock
{
    /// <summary>
    /// Shared by every instance and built once by StaticLoad; Launch and CycleAnim pick animations
    /// from it by shape index.
    /// </summary>
    private static SpriteAnimationSet spriteAnimSet;

    /// <summary>
    /// Phase handed to each launched block and then raised by 175, so blocks launched one after
    /// another breathe out of step in Draw.
    /// </summary>
    private static float timerOffset = 0;

    /// <summary>
    /// Idle waits for the source to be deleted; wither holds pieces until another piece starts
    /// them; withering fades and deletes; perm never changes in Update.
    /// </summary>
    private const int STATE_IDLE = 0;
    private const int STATE_WITHER = 1;

    private const int STATE_WITHERING = 2;
    private const int STATE_PERM = 3;

    /// <summary>
    /// Index into the info button array read by InfoBoxUpdateExtra, and the functionNumber handled
    /// by InfoBoxEditValueExtra.
    /// </summary>
    public const int EDITOR_SOURCE_LINK = 8;

    /// <summary>
    /// Side codes used by checkSideTrackerSquash and getNeighbor; the search loops run i from 0 to
    /// 3 over them.
    /// </summary>
    private const int LEFT_SIDE = 0;
    private const int BOTTOM_SIDE = 1;
    private const int RIGHT_SIDE = 2;
    private const int TOP_SIDE = 3;
    private const int LOOP_END = 4;

    /// <summary>
    /// Recursion counter shared by all blocks; setSourceFromEnd and returnTrip stop once it passes
    /// returnTripMax, and callers reset it to 0 before each walk.
    /// </summary>
    private static int debugCount = 0;
    private static int returnTripMax = 500;
    public float personalOffset;
    /// <summary>
    /// Idle blocks wait until this 500 timer has run out before reacting to a deleted source.
    /// </summary>
    DelayTimer startDelayTimer = new DelayTimer(500);
    /// <summary>
    /// Length of the fade; after 0.075 of it the next piece is started, and when it is ready the
    /// block deletes itself.
    /// </summary>
    DelayTimer witherTimer = new DelayTimer(1500);
    /// <summary>
    /// Set on the piece where the two halves meet; its nextPiece is null and its prevPiece points
    /// into the endCap2 half.
    /// </summary>
    private bool middleBlock;
    public float playSpeed = .1f / 24;
    /// <summary>
    /// endCap1 is the end piece that started the link walk; endCap2 is the far end, or this piece
    /// for a one-piece chain. A non-null endCap2 also makes SourceLinkSet return at once.
    /// </summary>
    private WallSquashBlock endCap1;
    private WallSquashBlock endCap2;
    private WallSquashBlock nextPiece;
    private WallSquashBlock prevPiece;
    /// <summary>
    /// Level ids of nextPiece and prevPiece, saved with the level and resolved in FinalLevelPrep;
    /// -1 means no link.
    /// </summary>
    int nextIdLink = -1;
    int prevIdLink = -1;
    private int shapeType;
    private PigGameObj sourceGameObj;
    private int sourceIdLink = -1;
    /// <summary>
    /// Marks a block already visited by the SourceLinkSet search so the recursive neighbour walk
    /// does not revisit it; setSourceFromEnd clears it again.
    /// </summary>
    private bool endChecked;
    public DecorationSquashLeaves ownedLeaf;
    /// <summary>
    /// Offset added to pos only while drawing; Update recomputes it during withering.
    /// </summary>
    Vec2 shakePos = new Vec2(0);
    Vec2 oldPos = new Vec2(0);
    float shakeSize = 5;
    float totalTime = 0;
    /// <summary>
    /// Scratch cursors for getNeighbor and getNext; they hold the last neighbour looked at.
    /// </summary>
    private EditObj workingSquash;
    private WallSquashBlock tempSquash;

    /// <summary>
    /// Round-robin starting frame shared across launches; Launch wraps it to 0 at the animation's
    /// frame count.
    /// </summary>
    static int nextAnimFrame = 0;

    /// <summary>
    /// Blocks take a 32 by 32 cell and are solid to both pigs and balls.
    /// </summary>
    public WallSquashBlock()
    {
        animEditorCycleMax = this.animUpMax;
        cellWidth = 32;
        cellHeight = 32;
        cellHeightUnder = 64F;
        hitWidthHalf = 16F;
        hitHeightHalf = 16F;
        worldType = WORLD_TYPE_FARM;
        collFlags = EditObj.COLL_FLAG_SOLID |
                    EditObj.COLL_FLAG_PIG_HITS |
                    EditObj.COLL_FLAG_BALL_HITS;
    }

    /// <summary>
    /// Builds the animation set only on the first call. Each shape index gets one frame from
    /// consecutive 32 by 32 cells starting at column 47 of row 1, assigned in the order 0, 1, 2, 4,
    /// 3, 5, then 9 to 13, so indices 6 to 8 are never set up.
    /// </summary>
    public static void StaticLoad()
    {
        if(spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);

            int imgWidth = 64;
            int imgHeight = 64;
            int indexStart = 47;
            int cellY = 1;

            spriteAnimSet.InitAnimData(0, true, imgWidth, imgHeight, 32, 32, new Point(indexStart, cellY), 1);
            indexStart++;
            spriteAnimSet.InitAnimData(1, true, imgWidth, imgHeight, 32, 32, new Point(indexStart, cellY), 1);
            indexStart++;
            spriteAnimSet.InitAnimData(2, true, imgWidth, imgHeight, 32, 32, new Point(indexStart, cellY), 1);
            indexStart++;
            spriteAnimSet.InitAnimData(4, true, imgWidth, imgHeight, 32, 32, new Point(indexStart, cellY), 1);
            indexStart++;
            spriteAnimSet.InitAnimData(3, true, imgWidth, imgHeight, 32, 32, new Point(indexStart, cellY), 1);
            indexStart++;
            spriteAnimSet.InitAnimData(5, true, imgWidth, imgHeight, 32, 32, new Point(indexStart, cellY), 1);
            indexStart++;

            spriteAnimSet.InitAnimData(9, true, imgWidth, imgHeight, 32, 32, new Point(indexStart, cellY), 1);
            indexStart++;
            spriteAnimSet.InitAnimData(10, true, imgWidth, imgHeight, 32, 32, new Point(indexStart, cellY), 1);
            indexStart++;
            spriteAnimSet.InitAnimData(11, true, imgWidth, imgHeight, 32, 32, new Point(indexStart, cellY), 1);
            indexStart++;
            spriteAnimSet.InitAnimData(12, true, imgWidth, imgHeight, 32, 32, new Point(indexStart, cellY), 1);

            indexStart++;
            spriteAnimSet.InitAnimData(13, true, imgWidth, imgHeight, 32, 32, new Point(indexStart, cellY), 1);
            indexStart++;

        }
    }

    /// <summary>
    /// The default position is replaced by Launch; hit half sizes are scaled with the sprite, so 16
    /// at scale 2 becomes 32.
    /// </summary>
    public override void LoadContent()
    {
        pos.x = 800F;
        pos.y = 800F;
        scale.set(2F);
        origin.set(.5F);
        hitWidthHalf = 16F;
        hitHeightHalf = 16F;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    /// <summary>
    /// Spawns the block with the shape given as an animation index and sets up two sprites on the
    /// same pos, angle and scale. The collision rect is built from spawnPos before SetState puts
    /// the block into idle, so the final position has to be given here.
    /// </summary>
    public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        Spawn();
        shapeType = newShapeType;
        pos.set(spawnPos);
        angle = newAngle;
        currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;
        personalOffset = timerOffset;
        // Example: three blocks launched in a row get offsets 0, 175 and 350.
        timerOffset += 175;
        if(nextAnimFrame >= currentAnimation.NumFrames())
        {
            nextAnimFrame = 0;
        }
        currentAnimation.CreateSprites(2);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
        currentAnimation.SetupSprite(1, false, origin, 0, pos, angle, scale, color);
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        SetState(STATE_IDLE);
    }

    /// <summary>
    /// The block is registered with the level first, and the scanner is read only if GetNewWallObj
    /// returns a non-negative value; LoadLevelData fills pos, angle and loadAnimIndex, which Launch
    /// then uses. Returns null when the level refuses the block.
    /// </summary>
    public static WallSquashBlock LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        WallSquashBlock newSquash = new WallSquashBlock();
        newSquash.LoadContent();
        if (MidGame.CurrentLevel().GetNewWallObj(newSquash) >= 0)
        {
            newSquash.LoadLevelData(scanner, verbose);
            newSquash.Launch(newSquash.pos, newSquash.angle, newSquash.loadAnimIndex);
            return newSquash;
        }
        else
        {
            return null;
        }
        
    }

    /// <summary>
    /// Same as the scanner version but with explicit spawn data; returns null when the level does
    /// not accept another wall object.
    /// </summary>
    public static WallSquashBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        WallSquashBlock newSquash = new WallSquashBlock();
        newSquash.LoadContent();
        if (MidGame.CurrentLevel().GetNewWallObj(newSquash) >= 0)
        {
            newSquash.Launch(spawnPos, newAngle, newShapeType);
            return newSquash;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Steps the shape by dir through indices 0 to 13 with wrap-around, skipping slots whose
    /// animation is null, and plays the first usable one at the current play speed. Example: from
    /// 13 with dir 1 it wraps to 0. After 14 tries without a usable slot it returns the last index
    /// tried and leaves the animation unchanged.
    /// </summary>
    public override int CycleAnim(int dir)
    {
        int index = currentAnimation.AnimIndex();
        int tryCount = 0;
        bool doEscape = false;
        while(!doEscape && tryCount < 14)
        {
            index += dir;
            if (index >= 14)
            {
                    index = 0;
            }
            else
            {
                if (index < 0)
                {
                    index = 13;
                }
            }
            if (spriteAnimSet.animations[index] != null)
            {
                doEscape = true;
                PlayAnim(index, currentAnimation.GetPlaySpeed());
            }
            tryCount++;
        }
        return index;
    }

    /// <summary>
    /// Drops every chain reference before deletion and deletes the owned leaf along with the block.
    /// </summary>
    public override void SetDeleted()
    {
        sourceGameObj = null;
        endCap1 = null;
        endCap2 = null;
        nextPiece = null;
        prevPiece = null;
        if(ownedLeaf != null)
        {
            ownedLeaf.SetDeleted();
            ownedLeaf = null;
        }
        base.SetDeleted();
    }

    /// <summary>
    /// Entering any state resets currentStateTime, which also restarts the breathing phase in Draw.
    /// </summary>
    public override void SetState(int newState)
    {
        currentState = newState;
        currentStateTime = 0;
        switch (currentState)
        {
            case STATE_IDLE:
                startDelayTimer.reset();
                color.r = 1;
                break;
            // A piece with no prev piece is a chain end and starts withering at once; other pieces
            // stay here until a piece that has them as nextPiece sets them withering from its
            // Update.
            case STATE_WITHER:
                if (prevPiece == null)
                {
                    SetState(STATE_WITHERING);
                }
                break;
            // Collision is turned off straight away so the fading block no longer blocks play, and
            // the shake starts at full size.
            case STATE_WITHERING:
                CollOn(false);
                float vol = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
                PigGameObj.PlaySoundRand(MidGame.FRUIT_SMASH1_SOUND, 3, vol);
                witherTimer.reset();
                shakePos.set(shakeSize);
                totalTime = 0;
                break;
            case STATE_PERM:
                color.r = 0;
                break;
        }
    }

    /// <summary>
    /// Chain logic runs only outside the editor; the step is the frame step scaled by lm.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        float step = frameTime.GetStep() * lm;
        currentStateTime += step;
        if (!editorActive)
        {
            switch (currentState)
            {
                case STATE_IDLE:
                    // Needs the start delay to pass, a linked source, and that source deleted;
                    // blocks with a null source stay idle.
                    startDelayTimer.update(step);
                    if(startDelayTimer.isReady() && sourceGameObj != null && sourceGameObj.Deleted())
                    {
                        SetState(STATE_WITHER);
                    }
                    break;
                case STATE_WITHER:
                    break;
                case STATE_WITHERING:
                    totalTime += step;
                    witherTimer.update(step);
                    // Passes the wither on early, once 0.075 of the timer is done. The state check
                    // keeps the next piece's timer from being reset on every later frame.
                    if(witherTimer.percentDone() >= .075F)
                    {
                        if(nextPiece != null && nextPiece.currentState != STATE_WITHERING)
                        {
                            nextPiece.SetState(STATE_WITHERING);
                        }
                    }
                    if(witherTimer.isReady())
                    {
                        SetDeleted();
                    }
                    else
                    {
                        // Alpha falls from 1 toward 0 as the timer fills.
                        color.a = 1 - witherTimer.percentDone();
                        // Shapes in this list shake vertically with amplitude shakeSize (5) and
                        // rate 1.2 times totalTime.
                        if(currentAnimation.AnimIndex() == 9 || // vert, point fwd
                           currentAnimation.AnimIndex() == 11 || // point fwd, vert
                           currentAnimation.AnimIndex() == 0 || // stub bottom protrude
                           currentAnimation.AnimIndex() == 4 || // point left, up
                           currentAnimation.AnimIndex() == 1 || // all pointy
                           currentAnimation.AnimIndex() == 3 || // point right, up
                           currentAnimation.AnimIndex() == 2 || // stub right protrude
                           currentAnimation.AnimIndex() == 4 || // point left, up
                           currentAnimation.AnimIndex() == 1 || // all pointy
                           currentAnimation.AnimIndex() == 3 || // point right, up
                           currentAnimation.AnimIndex() == 10) // point right down, left up
                        {
                            shakePos.set(0, shakeSize * UnityEngine.Mathf.Sin(1.2F * totalTime));
                        }
                        // Shapes in this list shake horizontally; shapes in both lists end up
                        // horizontal because this assignment runs second. Every shape set up by
                        // StaticLoad appears in at least one of the two lists.
                        if(currentAnimation.AnimIndex() == 12 || // point fwd, right
                            currentAnimation.AnimIndex() == 13 || // horiz, down
                            currentAnimation.AnimIndex() == 5 || // stub left protrude
                            currentAnimation.AnimIndex() == 4 || // point left, up
                            currentAnimation.AnimIndex() == 1 || // all pointy
                            currentAnimation.AnimIndex() == 3 || // point right up
                            currentAnimation.AnimIndex() == 2 || // stub right protrude
                            currentAnimation.AnimIndex() == 10) // point right down, left up
                        {
                            shakePos.set(shakeSize * UnityEngine.Mathf.Sin(1.2F * totalTime), 0);
                        }
                        if(ownedLeaf != null)
                        {
                            // The leaf fades and shakes together with its block.
                            ownedLeaf.updateWither(1 - witherTimer.percentDone(), shakePos);
                        }
                    }
                    break;
                case STATE_PERM:
                    break;
            }
        }
    }

    /// <summary>
    /// Empty override, so these blocks draw no shadow.
    /// </summary>
    public override void DrawShadow()
    {
    }

    /// <summary>
    /// ManageDrawObjLink is only called while alpha is exactly 1; when it returns null the stored
    /// source id is cleared to -1.
    /// </summary>
    public override void EditorDraw()
    {
        UpdateColor();
        base.Draw();
        if(color.a == 1F)
        {
            sourceGameObj = ManageDrawObjLink(sourceGameObj, sourceIdLink, pos);
            if (sourceGameObj == null)
            {
                sourceIdLink = -1;
            }
        }
    }

    /// <summary>
    /// The shake offset is applied only around the base draw call and pos is restored afterwards,
    /// so pos itself never drifts.
    /// </summary>
    public override void Draw()
    {
        oldPos.set(pos);
        pos.add(shakePos);
        base.Draw();
        pos.set(oldPos);
        if(currentState != STATE_WITHERING)
        {
            // Breathing scale swings between 2.3 and 2.7 around 2.5; while withering it keeps its
            // last value.
            float returnScale = .2f * UnityEngine.Mathf.Sin(currentStateTime * .00125f + personalOffset) + 2.5f;
            scale.set(returnScale, returnScale);
        }
    }

    /// <summary>
    /// Red 0 marks a block with no source link, red 1 a linked one.
    /// </summary>
    public void UpdateColor()
    {
        if(sourceIdLink == -1)
        {
            color.r = 0;
        }
        else
        {
            color.r = 1;
        }
    }

    /// <summary>
    /// Turns saved ids into references; only objects with classType 131 are accepted as next or
    /// prev pieces. sourceGameObj serves as scratch for each lookup and ends up holding the source.
    /// When no source object is found the block becomes permanent and never withers.
    /// </summary>
    public override void FinalLevelPrep()
    {
        sourceGameObj = null;
        sourceGameObj = MidGame.CurrentLevel().FindObjByIdLevel(nextIdLink);
        if (sourceGameObj != null && sourceGameObj.classType == 131)
        {
            nextPiece = (WallSquashBlock)sourceGameObj;
        }
        sourceGameObj = null;
        sourceGameObj = MidGame.CurrentLevel().FindObjByIdLevel(prevIdLink);
        if (sourceGameObj != null && sourceGameObj.classType == 131)
        {
            prevPiece = (WallSquashBlock)sourceGameObj;
        }
        sourceGameObj = null;
        sourceGameObj = MidGame.CurrentLevel().FindObjByIdLevel(sourceIdLink);
        if (sourceGameObj != null)
        {
            if (sourceGameObj.classType != 132)
            {
                sourceGameObj = null;
                SetState(STATE_PERM);
            }
            SetState(STATE_IDLE);
        }
        else
        {
            SetState(STATE_PERM);
        }
    }

    /// <summary>
    /// Writes sourceIdLink, nextIdLink and prevIdLink in that order after the base data;
    /// LoadLevelData reads them back in the same order.
    /// </summary>
    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int i = 0;
        saveStr = base.SaveEditorData(saveStr, verbose);

        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);
        saveStr = EditObj.saveValue(saveStr, sourceIdLink);
        i++;

        saveStr = PigGameObj.SaveVerbose(saveStr, "Next Id Link ", verbose);
        saveStr = EditObj.saveValue(saveStr, nextIdLink);
        saveStr = PigGameObj.SaveVerbose(saveStr, "Prev Id Link ", verbose);
        saveStr = EditObj.saveValue(saveStr, prevIdLink);

        return saveStr;
    }

    public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);

        PigGameObj.LoadVerbose(scanner, verbose);
        sourceIdLink = PigGameObj.LoadInt(scanner);
        // Files older than version 34 carry no chain ids, so nextIdLink and prevIdLink stay -1 and
        // FinalLevelPrep finds no neighbours.
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 34)
        {
            PigGameObj.LoadVerbose(scanner, verbose);
            nextIdLink = PigGameObj.LoadInt(scanner);
            PigGameObj.LoadVerbose(scanner, verbose);
            prevIdLink = PigGameObj.LoadInt(scanner);
        }
    }

    private static string[] editorNames = new string[]
    {
        "Source Id Link"
    };

    /// <summary>
    /// Adds one link button for the source id at the shared PigGameObj.infoIndex and advances that
    /// index for later populators.
    /// </summary>
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int i = 0;
        infoButtons[PigGameObj.infoIndex] = InternalInfoBoxPopulateObjLink(infoButtons[PigGameObj.infoIndex], pmenu,
            editorNames[i], PigGameObj.infoIndex, this);
        i++;
        PigGameObj.infoIndex++;
        return infoButtons;
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_SOURCE_LINK], sourceIdLink);
        UpdateColor();
    }

    /// <summary>
    /// A source id of -1 just clears the link; any other id rebuilds the chain and spreads the id
    /// through it.
    /// </summary>
    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case EDITOR_SOURCE_LINK:
                sourceIdLink = inputButton.GetInt();
                if (sourceIdLink != -1)
                {
                    SourceLinking(sourceIdLink);
                }
                break;
        }
    }

    /// <summary>
    /// Only the source link is copied; chain ids and end caps stay as they are on this block.
    /// </summary>
    public override void Copy(PigGameObj src)
    {
        base.Copy(src);
        WallSquashBlock squashSrc = (WallSquashBlock)src;
        sourceIdLink = squashSrc.sourceIdLink;
    }

    /// <summary>
    /// Editor only. SourceLinkSet runs first so endCap1 is known, then debugCount is reset and the
    /// walk from endCap1 hands the new id to every piece it reaches.
    /// </summary>
    public void SourceLinking(int passedSourceId)
    {
        if(editorActive)
        {
            SourceLinkSet();
            sourceIdLink = passedSourceId;
            if(endCap1 != null)
            {
                debugCount = 0;
                endCap1.setSourceFromEnd(passedSourceId, false);
            }
        }
    }

    /// <summary>
    /// Walks from endCap1 along next links up to the middle block, then follows prev links from
    /// there, which lead out to endCap2. Each visited piece takes the id and clears endChecked so a
    /// later SourceLinkSet searches again. Stops after returnTripMax calls.
    /// </summary>
    public void setSourceFromEnd(int passedSourceId, bool passedMid)
    {
        debugCount++;
        if(debugCount > returnTripMax)
        {
            return;
        }
        sourceIdLink = passedSourceId;
        endChecked = false;
        if(passedMid)
        {
            if (prevPiece == null)
            {
                return;
            }
            prevPiece.setSourceFromEnd(passedSourceId, true);
        }
        else
        {
            if (!middleBlock)
            {
                if (nextPiece != null)
                {
                    nextPiece.setSourceFromEnd(passedSourceId, false);
                }
            }
            else
            {
                if (prevPiece == null)
                {
                    return;
                }
                prevPiece.setSourceFromEnd(passedSourceId, true);
            }
        }
    }

    /// <summary>
    /// A piece that is not an end shape recurses into each squash neighbour on its open sides until
    /// an end shape is found; that piece becomes endCap1 and links the chain with ontoNext. An end
    /// with no neighbour is a one-piece chain and is its own middle and both end caps.
    /// </summary>
    public void SourceLinkSet()
    {
        if (endCap2 != null)
        {
            return;
        }
        if (!endChecked)
        {
            endChecked = true;
            if (sideTrackerEnd(this))
            {
                endCap1 = this;
                int pieceCount = 1; // start at 1, because this obj is the 1st piece
                nextPiece = getNext();
                if (nextPiece != null)
                {
                    nextIdLink = nextPiece.editOwner.idLevel;
                    nextPiece.prevPiece = this;
                    nextPiece.prevIdLink = editOwner.idLevel;
                    nextPiece.ontoNext(this, pieceCount);
                }
                else
                {
                    middleBlock = true;
                    endCap2 = this;
                }
            }
            else
            {
                // Example: shape 0 gives 1010, so only the left and right sides are searched.
                int trackerGrab = sideTracker(this);
                for (int i = 0; i < 4; i++)
                {
                    if (checkSideTrackerSquash(trackerGrab, i))
                    {
                        WallSquashBlock neighbor = getNeighbor(this, editOwner.pos, i, true);
                        if (neighbor != null)
                        {
                            neighbor.SourceLinkSet();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first squash neighbour found in side order left, bottom, right, top; for any
    /// piece other than endCap1 the prev piece is skipped so the walk keeps moving forward. Returns
    /// null at the far end.
    /// </summary>
    public WallSquashBlock getNext()
    {
        if (this == endCap1)
        {
            for (int i = 0; i < 4; i++)
            {
                int trackerGrab = sideTracker(this);
                if (checkSideTrackerSquash(trackerGrab, i))
                {
                    tempSquash = getNeighbor(this, editOwner.pos, i, true);
                    if (tempSquash != null)
                    {
                        return tempSquash;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                int trackerGrab = sideTracker(this);
                if (checkSideTrackerSquash(trackerGrab, i))
                {
                    tempSquash = getNeighbor(this, editOwner.pos, i, true);
                    // Hunting for the next value and avoiding the 'prev' object
                    if (tempSquash != null && tempSquash != prevPiece)
                    {
                        return tempSquash;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Links forward one piece at a time, storing ids on both sides, until there is no next piece.
    /// The last piece then becomes endCap2, turns its link back toward the chain and starts
    /// returnTrip with a middle count worked out from the piece count. Example: in a five-piece
    /// chain the last piece receives pieceCount 4, so middlePass starts at 5.
    /// </summary>
    public void ontoNext(WallSquashBlock passedEnd, int pieceCount)
    {
        nextPiece = getNext();
        if (nextPiece != null)
        {
            nextIdLink = nextPiece.editOwner.idLevel;
            nextPiece.prevPiece = this;
            nextPiece.prevIdLink = editOwner.idLevel;
            endCap1 = passedEnd; // Inform next piece where the last most endCap is
            nextPiece.ontoNext(passedEnd, pieceCount + 1);
        }
        else
        {
            // Be sure to copy about every value before nulling things to 'flip' the loop
            if (prevPiece != null)
            {
                endCap2 = this;
                nextPiece = prevPiece;
                nextIdLink = nextPiece.editOwner.idLevel;
                prevPiece = null;
                prevIdLink = -1;
                // Odd totals halve with integer division, even totals halve and subtract one: 5
                // gives 2, 6 gives 2.
                int middlePass = pieceCount + 1;
                if (middlePass % 2 == 1)
                {
                    middlePass /= 2;
                }
                else
                {
                    middlePass = middlePass / 2 - 1;
                }
                debugCount = 0;
                nextPiece.returnTrip(endCap2, middlePass);
            }
        }
    }

    /// <summary>
    /// Walks back from endCap2, setting endCap2 on each piece. While the count is above 0 a piece
    /// swaps next and prev so next points back; the piece reached at 0 becomes the middle block,
    /// moving its next link into prev and clearing next. Below 0 the walk follows prev links and
    /// only sets endCap2. In the five-piece example, pieces four, three and two get counts 2, 1 and
    /// 0, so piece two becomes the middle block.
    /// </summary>
    public void returnTrip(WallSquashBlock passedEnd, int middleCount)
    {
        debugCount++;
        if (debugCount > returnTripMax)
        {
            return;
        }
        // FIRST: Check passed swap requirements
        endCap2 = passedEnd;
        int newMiddleCount = middleCount;
        if (newMiddleCount >= 0)
        {
            if(middleCount == 0)
            {
                if (nextPiece != null)
                {
                    middleBlock = true; // Middle block checks the other end, if it is assigned it will swap
                    prevPiece = nextPiece;
                    prevIdLink = prevPiece.editOwner.idLevel;
                    nextPiece = null;
                    nextIdLink = -1;
                }
            }
            else
            {
                if (prevPiece != null) // Handles single block triads
                {
                    tempSquash = nextPiece;
                    nextPiece = prevPiece;
                    nextIdLink = nextPiece.editOwner.idLevel;
                    prevPiece = tempSquash;
                    prevIdLink = prevPiece.editOwner.idLevel;
                }
            }
        }

        newMiddleCount--;
        if (newMiddleCount < 0)
        {
            if (prevPiece != null)
            {
                prevPiece.returnTrip(endCap2, newMiddleCount);
            }
        }
        else
        {
            if (nextPiece != null)
            {
                nextPiece.returnTrip(endCap2, newMiddleCount);
            }
        }
    }

    /// <summary>
    /// True for shapes 9 to 13, which SourceLinkSet treats as chain ends.
    /// </summary>
    public bool sideTrackerEnd(WallSquashBlock objToTrack)
    {
        bool returnBool = false;
        if (objToTrack != null)
        {
            if (objToTrack.GetAnimIndex() == 9 || // vert, point fwd
                objToTrack.GetAnimIndex() == 13 || // horiz, down
                objToTrack.GetAnimIndex() == 11 || // point fwd, vert
                objToTrack.GetAnimIndex() == 12 || // point fwd, right
                objToTrack.GetAnimIndex() == 10) // point right down, left up
            {
                returnBool = true;
            }
        }
        return returnBool;
    }
    /// <summary>
    /// Packs the open sides of a shape into decimal digits: thousands, hundreds, tens and ones.
    /// Example: shape 3 is in the first two lists and gives 1100. Shapes in no list give 0.
    /// </summary>
    public int sideTracker(WallSquashBlock objToTrack)
    {
        int returnInt = 0;
        int downVal = 1000;
        int leftVal = 100;
        int upVal = 10;
        int rightVal = 1;
        if (objToTrack != null)
        {
            if (objToTrack.GetAnimIndex() == 2 || // stub, right protrude
                    objToTrack.GetAnimIndex() == 9 || // vert, point fwd
                    objToTrack.GetAnimIndex() == 3 || // point right, up
                    objToTrack.GetAnimIndex() == 0) // stub, bottom protrude
                {
                    returnInt += downVal;
                }
                if (objToTrack.GetAnimIndex() == 3 || // point right, up
                    objToTrack.GetAnimIndex() == 13 || // horiz, down
                    objToTrack.GetAnimIndex() == 4 || // point left, up
                    objToTrack.GetAnimIndex() == 5) // stub, left protrude
                {
                    returnInt += leftVal;
                }
                if (objToTrack.GetAnimIndex() == 1 || // all pointy
                    objToTrack.GetAnimIndex() == 11 || // point fwd, vert
                    objToTrack.GetAnimIndex() == 4 || // point left, up
                    objToTrack.GetAnimIndex() == 0) // stub, bottom protrude
                {
                    returnInt += upVal;
                }
                if (objToTrack.GetAnimIndex() == 2 || // stub, right protrude
                    objToTrack.GetAnimIndex() == 12 || // point fwd, right
                    objToTrack.GetAnimIndex() == 1 || // all pointy
                    objToTrack.GetAnimIndex() == 5) // stub, left protrude
                {
                    returnInt += rightVal;
                }
        }
        return returnInt;
    }
    /// <summary>
    /// Reads the digits from the highest down and maps each side code to one flag: left reads the
    /// tens digit, bottom the ones, right the thousands and top the hundreds. Example: 1100 answers
    /// true for right and top only. An unknown side code gives false.
    /// </summary>
    public bool checkSideTrackerSquash(int sideTracker, int SIDE_TO_CHECK)
    {
        bool hasDown = false;
        bool hasLeft = false;
        bool hasUp = false;
        bool hasRight = false;
        if (sideTracker >= 1000)
        {
            sideTracker -= 1000;
            hasDown = true;
        }
        if (sideTracker >= 100)
        {
            sideTracker -= 100;
            hasLeft = true;
        }
        if (sideTracker >= 10)
        {
            sideTracker -= 10;
            hasUp = true;
        }
        if (sideTracker >= 1)
        {
            sideTracker -= 1;
            hasRight = true;
        }
        if (SIDE_TO_CHECK == LEFT_SIDE)
        {
            return hasUp;
        }
        if (SIDE_TO_CHECK == BOTTOM_SIDE)
        {
            return hasRight;
        }
        if (SIDE_TO_CHECK == RIGHT_SIDE)
        {
            return hasDown;
        }
        if (SIDE_TO_CHECK == TOP_SIDE)
        {
            return hasLeft;
        }
        return false;
    }
    // prevObj used for 'flip backs'
    public WallSquashBlock getNeighbor(WallSquashBlock prevObj, Vec2 posToCheck, int SIDE_TO_CHECK, bool checkEnd)
    {
        // Scans the editor objects under prevObj's parent for one exactly gridSize away from
        // posToCheck on the given side whose gameplay object is a squash block. Positions are
        // compared with exact equality, so pieces must sit on the grid. Left and right shift x;
        // bottom adds gridSize to y and top subtracts it. Returns null if prevObj, its owner or
        // its parent is missing, or if nothing matches.
        if (prevObj == null)
        {
            return null;
        }
        if (prevObj.editOwner == null)
        {
            return null;
        }
        if (prevObj.editOwner.parentInLine == null)
        {
            return null;
        }
        workingSquash = prevObj.editOwner.parentInLine.childInLine;
        if (SIDE_TO_CHECK == LEFT_SIDE)
        {
            while (workingSquash != null)
            {
                if (workingSquash.pos.x == posToCheck.x - MidGame.gridSize &&
                    workingSquash.pos.y == posToCheck.y &&
                        workingSquash.gameplayRefObj is WallSquashBlock)
                {
                    return (WallSquashBlock)workingSquash.gameplayRefObj;
                }
                else
                {
                    workingSquash = workingSquash.nextInLine;
                }
            }
        }
        if (SIDE_TO_CHECK == BOTTOM_SIDE)
        {
            while (workingSquash != null)
            {
                if (workingSquash.pos.x == posToCheck.x &&
                    workingSquash.pos.y == posToCheck.y + MidGame.gridSize &&
                        workingSquash.gameplayRefObj is WallSquashBlock)
                {
                    return (WallSquashBlock)workingSquash.gameplayRefObj;
                }
                else
                {
                    workingSquash = workingSquash.nextInLine;
                }
            }
        }
        if (SIDE_TO_CHECK == RIGHT_SIDE)
        {
            while (workingSquash != null)
            {
                if (workingSquash.pos.x == posToCheck.x + MidGame.gridSize &&
                    workingSquash.pos.y == posToCheck.y &&
                        workingSquash.gameplayRefObj is WallSquashBlock)
                {
                    return (WallSquashBlock)workingSquash.gameplayRefObj;
                }
                else
                {
                    workingSquash = workingSquash.nextInLine;
                }
            }
        }
        if (SIDE_TO_CHECK == TOP_SIDE)
        {
            while (workingSquash != null)
            {
                if (workingSquash.pos.x == posToCheck.x &&
                    workingSquash.pos.y == posToCheck.y - MidGame.gridSize &&
                        workingSquash.gameplayRefObj is WallSquashBlock)
                {
                    return (WallSquashBlock)workingSquash.gameplayRefObj;
                }
                else
                {
                    workingSquash = workingSquash.nextInLine;
                }
            }
        }

        return null;
    }
}
