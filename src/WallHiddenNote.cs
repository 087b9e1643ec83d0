/*
 * Implements a hidden note floor object that players uncover by standing on it, chaining on to
 * further notes and finally to a prize. On the first running gameplay frame, Update turns the
 * editor-stored level ids of the next note and the prize into object references and caches the
 * grid offset to the next note. Once the note is triggered, PlayerBumped builds up sit time and
 * calls DoUnlock. DoUnlock reveals the note, activates the next note and the prize, and passes the
 * owning NPC along the chain. A tutorial message object created in LoadContent is repositioned on
 * each bump after unlock to point toward the next note. The three link and flag values are saved,
 * loaded, edited and copied in one fixed order.
 */
using System;
using UnityEngine;

public sealed class WallHiddenNote : WallBlock
{
    static int nextAnimFrame = 0;
    static float centerMoveRange = 7.0f;

    static SpriteAnimationSet spriteAnimSet;

    public const int STATES_INIT = 0;
    public const int STATES_UPDATE = 1;

    public float playSpeed = 0.5f;
    float slideSpeed = 0.3f;

    Vec2 startSide = new Vec2();
    Vec2 diffSide = new Vec2();
    float diffLenSquared = 1.0f;
    /// <summary>
    /// Counts sit time only on frames where PlayerBumped runs while the note is triggered and not
    /// yet unlocked. Nothing in this class resets it, so time from separate visits adds up.
    /// </summary>
    DelayTimer sitOnTimer = new DelayTimer(4000);


    /// <summary>
    /// Labels for the three extra editor values, indexed in the same order by SaveEditorData and
    /// InfoBoxPopulateExtra.
    /// </summary>
    static string[] editorNames = new string[] { "Next Note Link", "Unlock Obj Link", "Start Triggered" };

    PigGameObj nextNoteObj;
    public const int EDITOR_NEXT_NOTE_LINK = 8;
    /// <summary>
    /// Level id of the next note in the chain, where -1 means no link. It is resolved into
    /// nextNoteObj in the init state of Update.
    /// </summary>
    int nextNoteLink = -1;
    
    /// <summary>
    /// Set by the previous note's DoUnlock, so that this note can hide that note's message when it
    /// is unlocked in turn.
    /// </summary>
    PigGameObj lastNoteObj;

    PigGameObj unlockPrizeObj;
    public const int EDITOR_UNLOCK_PRIZE_LINK = 9;
    int unlockPrizeLink = -1;

    bool beenSatOn = false;

    WallTutorialMessage tutorialMessageObj = null;
    /// <summary>
    /// Grid offset from this note to the next note. It is filled once in Update and passed to the
    /// tutorial message when it shows.
    /// </summary>
    int nextPosX;
    int nextPosY;

    public const int EDITOR_START_TRIGGERED = 10;
    bool startTriggered = false;

    bool activatedPrize = false;
    bool showMessage = false;

    /// <summary>
    /// NPC to notify when the prize is unlocked. It is set by ExternalUnlockThis and copied forward
    /// along the chain by DoUnlock.
    /// </summary>
    CakeQuestNPC ownerNPC;

    public bool ActivatedPrize()
    {
        return activatedPrize;
    }

    public WallHiddenNote()
    {
        useStaticRendering = false;
        cellWidth = 32;
        cellHeight = 32;

        hitWidthHalf = 16;
        hitHeightHalf = 16;
        collFlags = Player.COLL_ALL;
        playerCanJumpAgainOnMe = false;
        classFlags |= EditObj.CLASS_FLAG_POWERUP;
        layerType = LAYER_TYPE.FLOOR_NEAR;
        editorCanRotate = true;
        editorSinglePlacement = true;
        wallBlockType = false;
    }

    public override void SetState(int newState)
    {
        int oldState = currentState;
        currentState = newState;
        currentStateTime = 0;
        switch (currentState)
        {
            case STATES_INIT:
                {
                    break;
                }

            case STATES_UPDATE:
                {
                    break;
                }

        }
    }

    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            int height = 32;
            int width = 32;

            // The sprite set is shared by all instances and built only while it is still null.
            // Launch uses animation slot 7, which is set up here.
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, height, width);
            spriteAnimSet.InitAnimData(7, true, 32, 16, 32, 32, new Point(2, 18), 1);
        }
    }

    public override void LoadContent()
    {
        // Sets a default position and a 2x scale. The hit half extents are reset to 16 and then
        // scaled, giving 32 each, which Launch uses for the side points and the collision box.
        pos.x = 800;
        pos.y = 800;
        scale.set(2.0f);
        origin.set(0.5f);
        hitWidthHalf = 16;
        hitHeightHalf = 16;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;

        // Only one tutorial message is created per note. It is put under outside control so that
        // this note decides when it shows.
        if (tutorialMessageObj == null)
        {
            tutorialMessageObj = WallTutorialMessage.LaunchObj(pos, 0);
            if (tutorialMessageObj != null)
            {
                tutorialMessageObj.LoadContent();
                tutorialMessageObj.Launch(pos, MenuTutorialMessage.HIDDEN_NOTE_MESSAGE);
                tutorialMessageObj.SetOutsideControl();
            }
        }
    }

    public void Launch(Vec2 spawnPos, float newAngle)
    {
        Spawn();
        pos.set(spawnPos);
        angle = newAngle;
        currentAnimation = spriteAnimSet.NewAnimation(7, animTimePerFrame, playSpeed);
        currentAnimation.PlayAnim(playSpeed);
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
        // Side points for angle 0, hit half width 32 and pos (100, 50): startSide is (68, 50),
        // scrapVec1 is (132, 50), diffSide is (64, 0) and diffLenSquared is 4096. Rotating before
        // adding pos keeps both points on the note's local horizontal axis at any angle.
        startSide.set(-hitWidthHalf, 0);
        MathHelp.RotateVector(startSide, MathHelp.toRadians(angle));
        startSide.add(pos);
        scrapVec1.set(hitWidthHalf, 0);
        MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
        scrapVec1.add(pos);
        diffSide.set(scrapVec1);
        diffSide.subtract(startSide);
        diffLenSquared = diffSide.length2();

        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf, angle);
        UpdateCollExtents();

        // Launching clears unlock progress and the owner NPC, but not sitOnTimer or the resolved
        // links.
        beenSatOn = false;
        activatedPrize = false;
        ownerNPC = null;
        showMessage = false;
    }


    public static WallHiddenNote LaunchObj(Vec2 spawnPos, float newAngle)
    {
        // LoadContent runs before the level accepts the object, so the scale and hit sizes are in
        // place when Launch computes geometry. A negative slot index means the level refused the
        // object, and null is returned.
        WallHiddenNote newObj = new WallHiddenNote();
        newObj.LoadContent();
        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(newObj) >= 0)
        {
            newObj.Launch(spawnPos, newAngle);
            return newObj;
        }
        return null;
    }

    public static WallHiddenNote LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        WallHiddenNote newObj = new WallHiddenNote();

        newObj.LoadContent();
        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(newObj) >= 0)
        {
            // Level data is read before Launch so that the saved position, angle and link ids are
            // what Launch works with.
            newObj.LoadLevelData(scanner, verbose);
            newObj.Launch(newObj.pos, newObj.angle);
            return newObj;
        }
        return null;
    }

    /// <summary>
    /// Unlock order: reveal this note, then hide the previous note's message so only the newest one
    /// shows. Next, activate the next note and hand it this note and the owner NPC. Finally, fire
    /// the prize.
    /// </summary>
    void DoUnlock()
    {
        TriggerActivate();
        beenSatOn = true;
        showMessage = true;

        if (lastNoteObj != null)
        {
            // Only a hidden note has a message to hide; the class check guards the cast.
            if (lastNoteObj.classType == EditObj.WALL_HIDDEN_NOTE_CLASS)
            {
                WallHiddenNote lastNote = (WallHiddenNote)lastNoteObj;
                lastNote.showMessage = false;
            }
        }

        if (nextNoteObj != null)
        {
            nextNoteObj.TriggerActivate();
            // Any linked object is triggered, but only another hidden note receives the back link
            // and the owner.
            if (nextNoteObj.classType == EditObj.WALL_HIDDEN_NOTE_CLASS)
            {
                WallHiddenNote nextNote = (WallHiddenNote)nextNoteObj;
                nextNote.lastNoteObj = this;
                nextNote.ownerNPC = ownerNPC;
            }
        }

        if (unlockPrizeObj != null)
        {
            unlockPrizeObj.TriggerActivate();
            activatedPrize = true;

            // With an owner NPC the chain counts as finished, so this note's own message is turned
            // off again.
            if (ownerNPC != null)
            {
                ownerNPC.SetPuzzleIsFinished();
                showMessage = false;
            }
        }

    }




    public void ExternalUnlockThis(CakeQuestNPC ownerNPCNew)
    {
        // The owner must be set before DoUnlock so that it is passed on to the next note.
        ownerNPC = ownerNPCNew;
        DoUnlock();
    }

    public override bool PlayerBumped(Player bumpPlayer)
    {
        // Nothing happens until the note has been triggered, either by a previous note's unlock or
        // by startTriggered.
        if (triggered)
        {
            if (!beenSatOn)
            {
                // The timer advances by the frame step scaled by lm on each bump frame. DoUnlock
                // runs on the first bump where the timer reports ready, and beenSatOn then stops
                // further timing.
                float step = MidGame.staticMidGame.frameTime.GetStep() * lm;
                sitOnTimer.update(step);
                if (sitOnTimer.isReady())
                {
                    DoUnlock();
                }
            }

            // This is checked again rather than placed in an else, so the message shows on the
            // same bump that unlocks.
            if (beenSatOn)
            {
                if (showMessage && tutorialMessageObj != null)
                {
                    tutorialMessageObj.pos.set(pos);
                    tutorialMessageObj.StartHiddenNote(nextPosX, nextPosY);
                }
            }
        }
        // Always reports the bump as handled.
        return true;
    }

    public override bool BallBumped(BallObj bumpBall)
    {
        return true;
    }

    public override bool AirSuckBumped(Player bumpPlayer)
    {
        // Only a player with testAirSuck set registers an air-suck hit.
        if (bumpPlayer.testAirSuck)
        {
            return true;
        }
        return false;
    }

    public bool ObjBumped(PigGameObj bumpObj, Vec2 objVel)
    {
        return false;
    }
    
    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        float step = frameTime.GetStep() * lm;

        if (MidGame.staticMidGame.LevelGameplayRunning())
        {
            switch (currentState)
            {
                case STATES_INIT:
                    {
                        // Resolution waits for the first running gameplay frame. SetState then
                        // moves on so that it happens only once.
                        if(unlockPrizeLink != -1)
                        {
                            unlockPrizeObj = MidGame.CurrentLevel().FindObjByIdLevel(unlockPrizeLink);
                        }

                        if (nextNoteLink != -1)
                        {
                            nextNoteObj = MidGame.CurrentLevel().FindObjByIdLevel(nextNoteLink);
                            // The offset is in blocks and the cast truncates toward zero: with a
                            // divisor of 64, a difference of 200 gives 3 and -150 gives -2.
                            nextPosX = (int)((nextNoteObj.pos.x - pos.x) / blockSizeDouble);
                            nextPosY = (int)((nextNoteObj.pos.y - pos.y) / blockSizeDouble);
                        }
                        

                        SetState(STATES_UPDATE);
                        break;
                    }

                case STATES_UPDATE:
                    {
                        break;
                    }
            }
        }

        // Checked every frame outside the gameplay check, so a startTriggered note activates even
        // while gameplay is not running. The guard in TriggerActivate keeps this to one
        // activation.
        if ((!triggered) && startTriggered)
        {
            TriggerActivate();
        }
    }

    public override void TriggerActivate()
    {
        // The guard runs base activation once, even though Update, DoUnlock and other notes can
        // call this repeatedly.
        if (!triggered)
        {
            base.TriggerActivate();
        }
        
    }

    public override void EditorDraw()
    {
        base.EditorDraw();

        // A null result from ManageDrawObjLink resets the stored id to -1.
        nextNoteObj = ManageDrawObjLink(nextNoteObj, nextNoteLink, pos);
        if(nextNoteObj == null)
        {
            nextNoteLink = -1;
        }

        unlockPrizeObj = ManageDrawObjLink(unlockPrizeObj, unlockPrizeLink, pos);
        if (unlockPrizeObj == null)
        {
            unlockPrizeLink = -1;
        }
    }

    public override void Draw()
    {
        // The note stays hidden until it is triggered and unlocked; a triggered note still draws
        // nothing before it is sat on.
        if (!triggered)
        {
            return;
        }

        if (beenSatOn)
        {
            Alpha(1.0f);
            base.Draw();
        }
    }

    public override String SaveEditorData(String saveStr, bool verbose)
    {
        int editIndex = 0;

        // Field order here must match LoadLevelData: next note link, unlock link, then start
        // triggered.
        saveStr = base.SaveEditorData(saveStr, verbose);

        // next note
        saveStr = SaveVerbose(saveStr, editorNames[editIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, nextNoteLink);
        editIndex++;

        // unlock obj
        saveStr = SaveVerbose(saveStr, editorNames[editIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, unlockPrizeLink);
        editIndex++;

        // start triggered
        saveStr = SaveVerbose(saveStr, editorNames[editIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, startTriggered);


        return saveStr;
    }

    public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
    {
        // Reads values in the order SaveEditorData writes them.
        base.LoadLevelData(scanner, verbose);

        // next note
        LoadVerbose(scanner, verbose);
        nextNoteLink = LoadInt(scanner);

        // unlock obj
        LoadVerbose(scanner, verbose);
        unlockPrizeLink = LoadInt(scanner);

        // start triggered
        LoadVerbose(scanner, verbose);
        startTriggered = LoadBoolean(scanner);
    }

    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int editIndex = 0;

        // next note
        infoButtons[infoIndex] = InternalInfoBoxPopulateObjLink(infoButtons[infoIndex], pmenu, editorNames[editIndex], infoIndex, this);
        editIndex++;
        infoIndex++;

        // unlock note link
        infoButtons[infoIndex] = InternalInfoBoxPopulateObjLink(infoButtons[infoIndex], pmenu, editorNames[editIndex], infoIndex, this);
        editIndex++;
        infoIndex++;

        // start trigger
        infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[editIndex], infoIndex);
        editIndex++;
        infoIndex++;


        return infoButtons;
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        UpdateEditorBox((EditorButtonInput)(infoButtons[EDITOR_NEXT_NOTE_LINK]), nextNoteLink);
        UpdateEditorBox((EditorButtonInput)(infoButtons[EDITOR_UNLOCK_PRIZE_LINK]), unlockPrizeLink);
        UpdateEditorBox((EditorButtonInput)(infoButtons[EDITOR_START_TRIGGERED]), startTriggered);
    }

    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case EDITOR_NEXT_NOTE_LINK:
                // The edited id is what EditorDraw draws from and what SaveEditorData writes.
                nextNoteLink = inputButton.GetInt();
                break;

            case EDITOR_UNLOCK_PRIZE_LINK:
                unlockPrizeLink = inputButton.GetInt();
                break;

            case EDITOR_START_TRIGGERED:
                startTriggered = inputButton.GetBoolean();
                break;

        }
    }

    public override void Copy(PigGameObj src)
    {
        base.Copy(src);

        // The cast requires src to be a WallHiddenNote; only the three editor values are copied.
        WallHiddenNote srcGameObj = (WallHiddenNote)src;
        nextNoteLink = srcGameObj.nextNoteLink;
        unlockPrizeLink = srcGameObj.unlockPrizeLink;
        startTriggered = srcGameObj.startTriggered;
    }


}
