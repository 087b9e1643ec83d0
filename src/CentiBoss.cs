/*
 * Controls a centipede boss. It is not drawn or collided with itself; on its first gameplay update
 * it launches a chain of head, neck, body, neck and tail pieces, links them and then follows the
 * head. Bosses come from two fixed pools of objMax entries, one for play and one for the editor.
 * StaticLoad fills the pools once, marks every entry deleted on each call and loads the piece
 * classes. LaunchObj claims a deleted entry and Launch puts it in STATE_SETUP_WAIT; Update then
 * builds the body from segmentCount, which the editor sets, saves and reloads.
 */
using UnityEngine;
using System.IO;

public sealed class CentiBoss : CentiBase
{
    private static SpriteSheet spriteSheet = null;
    private static SpriteAnimShared[] spriteAnimShared = null;
    private const int ANIMS_HEAD = 0;
    private const int ANIMS_MAX = 1;
    private static float acc = 0.0005f;
    public float playSpeed = 0.4f;
    public const int objMax = 6;
    /// <summary>
    /// Refers to whichever pool was last selected: LaunchObj and StaticLoad reassign it, and the
    /// static ball counters scan whatever it holds.
    /// </summary>
    private static CentiBoss[] objList;
    private static CentiBoss[] objListGame;
    private static CentiBoss[] objListEditor;
    private int maxBalls;
    private int wormsMax;
    private int wormsMade;
    /// <summary>
    /// The first body segment and every eighth one after it are made plain; the others are given a
    /// ball.
    /// </summary>
    private int madePlainSegmentMax = 8;
    /// <summary>
    /// Number of middle body segments, clamped to 4 through 50 in the editor; the build adds four
    /// more pieces (head, two necks, tail).
    /// </summary>
    private int segmentCount = 16;
    private static string[] editorNames = new string[] {
    "Segment Count"
  };

    public CentiBase[] bodySegments;
    public CentiHead chead;
    public CentiTail ctail;
    /// <summary>
    /// Slot in the editor info buttons that holds the segment count; InfoBoxUpdateExtra reads it
    /// and InfoBoxEditValueExtra matches it as the function number.
    /// </summary>
    public const int EDITOR_SEGMENT_COUNT = 8;

    public CentiBoss()
    {
        classType = 159;
        mIsBoss = true;
        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 80f;
        hitHeightHalf = hitWidthHalf;
        worldType = 1;    // light world
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
        suctionBallMag = 0f;
        flySpeed = 0.4f;
    }

    public void NewWormMade()
    {
        wormsMade++;
    }
    public bool NeedsWorm()
    {
        return wormsMade < wormsMax;
    }
    public override void SetState(int newState)
    {
        base.SetState(newState);
        switch (currentState)
        {
            case STATE_PLAYER_HIT:
                break;
            case STATE_START_UP:
                break;
        }
    }
    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/levelobjs.png");
        }
        // The pools are built only once; later calls reuse them and mark every entry deleted so
        // the whole pool is free again.
        if (objListGame == null)
        {
            objListGame = new CentiBoss[objMax];
            for (int iter = 0; iter < objListGame.Length; iter++)
            {
                objListGame[iter] = new CentiBoss();
                objListGame[iter].LoadContent();
            }
            objListEditor = new CentiBoss[objMax];
            for (int iter = 0; iter < objListEditor.Length; iter++)
            {
                objListEditor[iter] = new CentiBoss();
                objListEditor[iter].LoadContent();
            }
        }
        // After these loops objList is left on the editor pool until LaunchObj picks a pool.
        objList = objListGame;
        for (int iter = 0; iter < objList.Length; iter++)
        {
            objList[iter].SetDeleted();
        }
        objList = objListEditor;
        for (int iter = 0; iter < objList.Length; iter++)
        {
            objList[iter].SetDeleted();
        }
        CentiHead.StaticLoad();
        CentiNeck.StaticLoad();
        CentiSegment.StaticLoad();
        CentiTail.StaticLoad();
    }
    public override void SetDeleted()
    {
        // Deletes every body piece and drops the array, so a reused pool entry builds a fresh body
        // at its next setup.
        if (bodySegments != null)
        {
            for (int iter = 0; iter < bodySegments.Length; iter++)
            {
                if (bodySegments[iter] != null)
                {
                    bodySegments[iter].SetDeleted();
                    bodySegments[iter] = null;
                }
            }
            bodySegments = null;
        }
        base.SetDeleted();
    }
    public override void LoadContent()
    {
        int animLookup = ANIMS_HEAD;
        cellWidth = 128;
        cellHeight = 128;
        anims[animLookup] = new SpriteAnim(spriteAnimShared[animLookup], animLookup, true, spriteSheet, cellWidth, cellHeight, 0, new Point(864 + cellWidth, 1600), 1, animTimePerFrame);
        PlayAnim(ANIMS_HEAD, this.playSpeed);
        this.scale.set(2f);
        this.origin.set(0.5f, 0f);
    }

    public static CentiBoss LaunchObj(Vec2 newSpawnPos)
    {
        // Claims the first deleted entry in the pool for the current mode that the level also
        // accepts; returns null when every entry is in use or refused.
        if (PigGameBase.editorActive)
            objList = objListEditor;
        else
            objList = objListGame;
        for (int iter = 0; iter < objList.Length; iter++)
        {
            if (objList[iter].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[iter]) >= 0)
            {
                objList[iter].Launch(newSpawnPos);
                return objList[iter];
            }
        }
        return null;
    }
    /// <summary>
    /// Level loading always draws from the gameplay pool, and Launch reuses the position left in
    /// pos after loading.
    /// </summary>
    public static CentiBoss LaunchObj(StringReader scanner, bool verbose)
    {
        objList = objListGame;
        for (int iter = 0; iter < objList.Length; iter++)
        {
            if (objList[iter].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[iter]) >= 0)
            {
                objList[iter].LoadLevelData(scanner, verbose);
                objList[iter].Launch(objList[iter].pos);
                return objList[iter];
            }
        }
        return null;
    }

    public float GetPercentFull()
    {
        return (float)GetBallCount() / (float)maxBalls;
    }
    public int MaxBalls()
    {
        return maxBalls;
    }
    /// <summary>
    /// Only resets the boss and enters STATE_SETUP_WAIT with collision off; the next gameplay
    /// Update builds the body.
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
        wormsMade = 0;
        chead = null;
        ctail = null;
        CollOn(false);
        vel.set(0f);
        SetState(STATE_SETUP_WAIT);
        kh.set(pos);
        lastSpawnPos.set(pos);
        oldVel.set(vel);
        SetForceDrawAlways();
    }

    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        this.anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    public override bool EatenByPig(Player newEaterPlayer)
    {
        return false;
    }
    public override bool DamageHit(DamageInfo damageInfo)
    {
        return false;
    }
    /// <summary>
    /// Delegates to the head once the body exists; before setup there is no head and the count is
    /// 1.
    /// </summary>
    public override int GetBallCount()
    {
        if (chead != null)
            return chead.GetBallCount();
        return 1;
    }
    public override int GetBallCountForArrow()
    {
        // Reduces the count to 1 or 0, so each live boss adds at most one to
        // ActiveYellowBallCount.
        if (GetBallCount() >= 1)
            return 1;
        return 0;
    }
    public static int ActiveYellowBallCount()
    {
        int ballCount = 0;
        // Counts only undeleted bosses in the current level, within the pool objList currently
        // refers to.
        for (int iter = 0; iter < objList.Length; iter++)
        {
            if (objList[iter] != null && !objList[iter].Deleted() && objList[iter].currentLevel == MidGame.CurrentLevel())
                ballCount += objList[iter].GetBallCountForArrow();
        }
        return ballCount;
    }
    public static int ActiveBallCount()
    {
        int ballCount = 0;
        for (int iter = 0; iter < objList.Length; iter++)
        {
            if (objList[iter] != null && !objList[iter].Deleted() && objList[iter].currentLevel == MidGame.CurrentLevel())
                ballCount += objList[iter].GetBallCount();
        }
        return ballCount;
    }
    public override void Update(FrameTime frameTime)
    {
        float step = frameTime.GetStep() * lm;
        // In the editor neither the base update nor the state machine runs, so no body is built;
        // only the collision rectangle at the end is refreshed.
        if (!PigGameBase.editorActive)
            base.Update(frameTime);
        currentStateTime += step;

        if (PigGameBase.staticGame.LevelGameplayRunning())
        {
            // During gameplay, an update with no wall collision clears the stuck counter, while
            // one with a collision only clears the flag; kh and oldVel are recorded only while the
            // counter is zero.
            if (!hadWallCollision)
            {
                stuckInsideSameCount = 0;
            }
            else
            {
                hadWallCollision = false;
            }
            hadPlayerCollision = false;
            if (stuckInsideSameCount == 0)
            {
                kh.set(pos);
                oldVel.set(vel);
            }
        }
        float speed = vel.length();


        if (!PigGameBase.editorActive)
        {
            switch (currentState)
            {
                case STATE_IDLE:
                    {
                        // The boss has no body of its own, so it tracks the head with collision
                        // kept off; this depends on the setup state having built bodySegments.
                        this.pos.set(bodySegments[0].pos);
                        this.CollOn(false);
                    }
                    break;

                case STATE_DELETED:
                    {
                        this.SetDeleted();
                    }
                    break;

                case STATE_DYING:
                    {
                        // Deleted once 400 units of scaled step have passed in STATE_DYING; the
                        // following STATE_DELETED update calls SetDeleted, which also deletes the
                        // body.
                        if (currentStateTime > dyingTime)
                        {
                            this.SetState(STATE_DELETED);
                        }
                    }
                    break;

                case STATE_SETUP_WAIT:
                    {
                        // Velocity is decelerated and rescaled, but the state moves to idle before
                        // this same update ends.
                        speed = MathHelp.Decel(speed, step, lu);
                        vel.normalize();
                        vel.multiply(speed);

                        // Layout: 0 head, 1 neck, 2 to Length-3 body segments, Length-2 neck,
                        // Length-1 tail. Example: segmentCount 16 gives 20 entries, with body
                        // segments at 2 through 17. Each piece starts at pos moved by index times
                        // its bodySegmentLen toward negative x, so the chain starts in a straight
                        // line.
                        this.bodySegments = new CentiBase[this.segmentCount + 4];
                        int iter = 1;
                        this.bodySegments[iter] = CentiNeck.LaunchObj(this.pos);
                        scrapVec1.set(-iter * this.bodySegments[iter].bodySegmentLen, 0f);
                        scrapVec1.add(this.pos);
                        this.bodySegments[iter].pos.set(scrapVec1);


                        // head segment
                        iter = 0;
                        // Index 0 gives zero offset, so the head sits exactly at the boss
                        // position; the back-reference lets the head reach this boss.
                        this.bodySegments[iter] = CentiHead.LaunchObj(this.pos);
                        scrapVec1.set(-iter * this.bodySegments[iter].bodySegmentLen, 0f);
                        scrapVec1.add(this.pos);
                        this.bodySegments[iter].pos.set(scrapVec1);
                        this.chead = (CentiHead)this.bodySegments[iter];
                        this.chead.centiBoss = this;



                        int makePlainSegCount = 0;
                        int soundIter = 0;
                        int MAX_SOUND_STAGE = 4;
                        bool needsMakeSound = true;
                        for (iter = 2; iter < this.bodySegments.Length - 2; iter++)
                        {
                            this.bodySegments[iter] = CentiSegment.LaunchObj(this.pos);
                            scrapVec1.set(-iter * this.bodySegments[iter].bodySegmentLen, 0f);
                            scrapVec1.add(this.pos);
                            this.bodySegments[iter].pos.set(scrapVec1);
                            // The flag starts true and flips first, so only odd indices (3, 5,
                            // ...) get sound settings. Their pitch offset is soundIter times 0.02;
                            // soundIter runs 0 to 4 and then jumps to -4, so offsets range from
                            // -0.08 to 0.08.
                            needsMakeSound = !needsMakeSound;
                            if (needsMakeSound == true)
                            {
                                bodySegments[iter].playsSound = needsMakeSound;
                                bodySegments[iter].pitchSoundVar = soundIter * (1f / 50f);
                                soundIter++;
                                if (soundIter > MAX_SOUND_STAGE)
                                    soundIter = -MAX_SOUND_STAGE;

                            }

                            // With madePlainSegmentMax 8 the pattern repeats every eight: index 2
                            // plain, 3 to 9 given ball type 0, 10 plain, and so on.
                            if (makePlainSegCount == 0)
                            {
                                this.bodySegments[iter].MakePlainSegment();
                            }
                            else
                            {
                                this.bodySegments[iter].SetHasBall(0);
                            }
                            makePlainSegCount++;
                            if (makePlainSegCount >= this.madePlainSegmentMax)
                            {
                                makePlainSegCount = 0;
                            }
                        }
                        // Only the first body segment is marked for walk sounds.
                        bodySegments[2].makesWalkSounds = true;
                        // neck segment
                        iter = this.bodySegments.Length - 2;
                        this.bodySegments[iter] = CentiNeck.LaunchObj(this.pos);
                        scrapVec1.set(-iter * this.bodySegments[iter].bodySegmentLen, 0f);
                        scrapVec1.add(this.pos);
                        this.bodySegments[iter].pos.set(scrapVec1);


                        // tail segment
                        iter = this.bodySegments.Length - 1;
                        this.bodySegments[iter] = CentiTail.LaunchObj(this.pos);
                        scrapVec1.set(-iter * this.bodySegments[iter].bodySegmentLen, 0f);
                        scrapVec1.add(this.pos);
                        this.bodySegments[iter].pos.set(scrapVec1);
                        this.ctail = (CentiTail)this.bodySegments[iter];


                        // Each piece gets its head-ward neighbour as nextSegment and its tail-ward
                        // neighbour as prevSegment, so each piece follows the one before it in the
                        // array; the tail's head reference is set after the loop, which stops one
                        // short.
                        for (iter = 0; iter < this.bodySegments.Length - 1; iter++)
                        {
                            this.bodySegments[iter].damageOnTouch = false;
                            this.bodySegments[iter + 1].nextSegment = this.bodySegments[iter];
                            this.bodySegments[iter].prevSegment = this.bodySegments[iter + 1];
                            this.bodySegments[iter].headSegment = this.chead;
                        }
                        this.bodySegments[this.bodySegments.Length - 1].headSegment = this.chead;
                        // The loop cleared contact damage for every piece but the tail, which it
                        // never visits; this turns it back on for the head.
                        this.chead.damageOnTouch = true;
                        for (iter = 2; iter < this.bodySegments.Length - 2; iter++)
                        {
                            // Each body segment receives its index, the piece behind it and its
                            // starting position.
                            this.bodySegments[iter].SpecialInit(iter, this.bodySegments[iter + 1], this.bodySegments[iter].pos);
                        }
                        // Integer division: 16 segments allow 3 worms, 4 allow none.
                        wormsMax = segmentCount / 5;
                        wormsMade = 0;
                        this.SetState(STATE_IDLE);
                        WatchBounds();
                    }
                    break;
            }
        }
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }
    public override void Draw()
    {
        if (bodySegments != null)
        {
            // Drawn from tail to head so the head ends up on top; deleted pieces are skipped.
            for (int iter = (bodySegments.Length - 1); iter >= 0; iter--)
            {
                if (!bodySegments[iter].Deleted())
                    bodySegments[iter].DrawPart();
            }
        }
    }
    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int menuSelectIndex = 0;
        saveStr = base.SaveEditorData(saveStr, verbose);
        // Writes the label and then the segment count; LoadLevelData must read them back in this
        // order after the base data.
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[menuSelectIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, segmentCount);
        menuSelectIndex++;
        return saveStr;
    }
    public override void LoadLevelData(StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);
        PigGameObj.LoadVerbose(scanner, verbose);
        segmentCount = PigGameObj.LoadInt(scanner);
    }
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int localIndex = 0;
        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[localIndex], infoIndex);
        localIndex++;
        infoIndex++;
        return infoButtons;
    }
    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        PigGameObj.UpdateEditorBox(((EditorButtonInput)infoButtons[EDITOR_SEGMENT_COUNT]), segmentCount);
    }
    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        int newVal;
        int minSegments = 4;
        switch (functionNumber)
        {
            case EDITOR_SEGMENT_COUNT:
                newVal = inputButton.GetInt();
                // Clamps to 4 through 50: an entry of 2 becomes 4 and 80 becomes 50. The change
                // applies when a body is next built.
                if (newVal < minSegments)
                {
                    newVal = minSegments;
                }
                else if (newVal > 50)
                {
                    newVal = 50;
                }
                segmentCount = newVal;
                break;
        }
    }
    public override void Copy(PigGameObj src)
    {
        // Beyond the base fields only segmentCount is copied; setup rebuilds the body from it.
        base.Copy(src);
        CentiBoss srcC = (CentiBoss)src;
        segmentCount = srcC.segmentCount;
    }
}
