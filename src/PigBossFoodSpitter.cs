/*
 * A pooled level object that repeatedly launches sandwich parts from where it stands. StaticLoad
 * builds two fixed pools of 50, one for gameplay and one for the editor, and marks every slot
 * deleted; each LaunchObj overload claims the first deleted slot that the level accepts. Each live
 * instance runs a state machine: setup looks once for a nearby conveyor, idle waits, pre-shoot
 * plays a sound, and shoot launches a part and can advance to the next part type. The editor
 * methods save, load, show and clamp the start part type and the cycle flag, all in the same
 * order.
 */
using System;
using System.IO;

// can spit specific type
public sealed class PigBossFoodSpitter : AnimSpriteObj
{
    #region STATIC VARS
    /// <summary>
    /// Animation indices; ANIMS_MAX sets the size of the per-instance anims array and the
    /// shared-data array.
    /// </summary>
    const int ANIMS_IDLE = 0;
    const int ANIMS_SHOOT = 1;
    const int ANIMS_MAX = 2;

    /// <summary>
    /// Static, so all instances share one sheet and one shared-animation array.
    /// </summary>
    static SpriteSheet spriteSheet = null;
    static SpriteAnimShared[] spriteAnimShared = null;

    static float playSpeed = 1.0f;
    static int nextAnimFrame = 0;
    static float shootProb = 0.40f;

    /// <summary>
    /// Times are compared against currentStateTime, which grows by the lm-scaled frame step in
    /// Update.
    /// </summary>
    static float preShootTime = 800.0f;
    static float waitTimeAdd = 0.0f;
    static float waitTimeBase = 2000.0f;

    public const int objMax = 50;
    /// <summary>
    /// Points at whichever pool a LaunchObj overload or StaticLoad last selected.
    /// </summary>
    static PigBossFoodSpitter[] objList;

    static PigBossFoodSpitter[] objListGame;
    static PigBossFoodSpitter[] objListEditor;

    /// <summary>
    /// Order matters: SaveEditorData, LoadLevelData and InfoBoxPopulateExtra all step through these
    /// names in this order.
    /// </summary>
    static string[] editorNames = {
		"Part Start Type",
        "Cycle Parts"
		};
    #endregion

    /// <summary>
    /// Indices into the editor's infoButtons array for the two extra fields this class adds.
    /// </summary>
    public const int EDITOR_PART_START_TYPE = 8;
    public const int EDITOR_CYCLE_PARTS = 9;

    Vec2 startingPos = new Vec2(0);
    float moveRange = 128.0f;

    public Vec2 vel = new Vec2(0.0f);
    float driveSpeed = 0.3f;

    /// <summary>
    /// Set during STATE_SETUP if a conveyor is found; cleared again by Launch and SetDeleted.
    /// </summary>
    WallConveyor conveyorObj;

    #region States
    const int STATE_SETUP = 0;
    const int STATE_IDLE = 1;
    const int STATE_PRE_SHOOT = 2;
    const int STATE_SHOOT = 3;
    #endregion

    /// <summary>
    /// The most recently launched part; idle will not move on to another shot while this part is
    /// still live with no eater player and no last eater player set.
    /// </summary>
    SandwichPart lastPart = null;
    int partType = 0;
    float waitTime;

    int objListIndex = 0;
    bool cycleParts = true;

    public PigBossFoodSpitter()
    {
        anims = new SpriteAnim[ANIMS_MAX];
        // Each construction replaces the static shared array, so InitAnim in LoadContent fills the
        // array made by the latest construction.
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

        cellWidth = 32;
        cellHeight = 32;

        hitWidthHalf = 16.0f;
        hitHeightHalf = 16.0f;

        worldType = 7;
    }

    public override void SetState(int newState)
    {
        currentState = newState;
        currentStateTime = 0;

        switch (currentState)
        {
            case STATE_IDLE:
                {
                    vel.setZero();
                    PlayAnim(ANIMS_IDLE, playSpeed);
                    // With waitTimeAdd at 0 the random term drops out: 0.4 * (2000 + r * 0) = 800
                    // every time. IncRandFloat then advances the shared random value for its next
                    // user.
                    waitTime = 0.4f * (waitTimeBase + SandwichPlate.randNextFloat * waitTimeAdd);
                    SandwichPlate.IncRandFloat();
                    break;
                }
            case STATE_PRE_SHOOT:
                {
                    // Because lastPart is cleared here, the check in STATE_SHOOT always passes
                    // after pre-shoot, so the real gating happens in STATE_IDLE.
                    lastPart = null;
                    PlaySoundInRange(MidGame.EIGHTBALL_DISPENSE_SOUND, 1500, 100.0f);
                    break;
                }
            case STATE_SHOOT:
                {
                    PlayAnim(ANIMS_SHOOT, playSpeed);

                    // the eater player can also be NULL when the lastEaterPlayer is here, so we need to check for both
                    //this is because they setup the lastEater's stuff BEFORE they null it out.
                    if (lastPart == null ||
                        lastPart.Deleted() || 
                        lastPart.eaterPlayer != null ||
                        lastPart.lastEaterPlayer != null)
                    {
                        //shoot something
                        lastPart = SandwichPart.LaunchObj(pos, partType);

                        // The next shot uses the following type; once the type passes
                        // SandwichPart.ANIMS_MAX_INTERNAL it wraps back to 0.
                        if (cycleParts)
                        {
                            partType++;
                            if (partType > SandwichPart.ANIMS_MAX_INTERNAL)
                            {
                                partType = 0;
                            }
                        }

                        // A part is added to the moving list only when setup found a conveyor
                        // under the spitter.
                        if (conveyorObj != null)
                        {
                            lastPart.AddToMovingList();
                        }

                        // The fx pack is static and shared, so it is cleared and refilled before
                        // every flash to keep earlier settings from carrying over.
                        FxInfoPack.staticPack.Clear();
                        FxInfoPack.staticPack.startPos.set(pos);
                        FxInfoPack.staticPack.newIdleAnimIndex = 0;
                        FxInfoPack.staticPack.newLoopingAnim = false;
                        FxInfoPack.staticPack.startScale = 3.0f;
                        FxInfoPack.staticPack.endScale = 3.0f;
                        FlashObj.LaunchGroupSpread(1);
                    }
                    break;
                }
        }
    }

    public override void LoadContent()
    {
        // editorPart is static, so one preview part is created for all instances and reused by
        // EditorDraw.
        if (editorPart == null)
        {
            editorPart = new SandwichPart();
            editorPart.LoadContent();
        }

        int animSheetWidth = 16, animSheetHeight = 16;

        // Both animations use the same single frame at cell (11, 4); the shoot one does not loop,
        // so AnimDone can end STATE_SHOOT.
        InitAnim(ANIMS_IDLE, true, animSheetWidth, animSheetHeight, new Point(11, 4), 1);
        InitAnim(ANIMS_SHOOT, false, animSheetWidth, animSheetHeight, new Point(11, 4), 1);

        scale.set(3.0f);
        origin.set(0.5f);

        // The box is reset before scaling so repeated LoadContent calls do not compound it: 16 * 3
        // gives a half-size of 48.
        hitWidthHalf = 16.0f;
        hitHeightHalf = 16.0f;

        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;

        Red(0.0f);
    }

    public override void SetDeleted()
    {
        // Drops the conveyor reference so a deleted slot keeps no link to another level object.
        base.SetDeleted();
        conveyorObj = null;
    }

    void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        // Passes any shared data already stored for this index, then keeps the anim's shared data
        // for the next caller.
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
                                             newAnimIndex, newLooping,
                                             spriteSheet,
                                             cellWidth, cellHeight,
                                             0, rowEnd,
                                             columnEnd, startFrame,
                                             frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// Used when reading a level: it only searches the game pool and launches with the slot's own
    /// pos and the partType that LoadLevelData has just read.
    /// </summary>
    static public PigBossFoodSpitter LaunchObj(StringReader scanner, bool verbose)
    {
        objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted())
            {
                // A slot is taken only if the level gives a non-negative result; otherwise the
                // search goes on, and null is returned when no slot fits.
                if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
                {
                    objList[i].LoadLevelData(scanner, verbose);
                    objList[i].Launch(objList[i].pos, objList[i].partType);
                    return objList[i];
                }
            }
        }

        return null;
    }

    static public PigBossFoodSpitter LaunchObj(Vec2 newPos, int newPartType)
    {
        // Objects placed while the editor is active go into the separate editor pool.
        if (PigGameBase.editorActive)
            objList = objListEditor;
        else
            objList = objListGame;
        
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted())
            {
                if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
                {
                    objList[i].Launch(newPos, newPartType);
                    objList[i].objListIndex = i;
                    return objList[i];
                }
            }
        }

        return null;
    }

    public void Launch(Vec2 newPos, int newPartType)
    {
        // Spawn runs before pos is set, and STATE_SETUP makes the next gameplay update run the
        // conveyor search at the new position.
        partType = newPartType;
        Spawn();

        pos.set(newPos);
        startingPos.set(pos);
        angle = 0.0f;

        conveyorObj = null;

        SetState(STATE_SETUP);

        PlayAnim(ANIMS_IDLE, playSpeed);

        collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        // Collision is turned off, so the spitter does not take part in collision.
        CollOn(false);

        lastPart = null;
    }

    static public void LoadTextures()
    {
    }

    static SandwichPart editorPart;

    /// <summary>
    /// Pools are built only on the first call, but every call marks all 100 slots deleted so each
    /// load starts with free slots. objList is left pointing at the editor pool.
    /// </summary>
    static public void StaticLoad()
    {
        SandwichPart.StaticLoad();

        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/levelobjs.png");
        }

        if (objListGame == null)
        {
            objListGame = new PigBossFoodSpitter[objMax];

            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new PigBossFoodSpitter();
                objListGame[i].LoadContent();
            }

            objListEditor = new PigBossFoodSpitter[objMax];

            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new PigBossFoodSpitter();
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

    void UpdateStates(float timeStep)
    {
        currentStateTime += timeStep;

        switch (currentState)
        {
            case STATE_SETUP:
            {
                // One circle query of radius 32 at the spitter's position; a hit of class type 9
                // or 187 is kept as the conveyor. Setup lasts a single update and always goes on
                // to idle.
                PigGameObj foundObj = currentLevel.CircleHitAllObjs(pos, 32.0f, 8, -1, -1, 9, false, false, false);

                if (foundObj != null)
                {
                    if (foundObj.classType == 9)
                    {
                        conveyorObj = (WallConveyor)(object)foundObj;
                    }
                }

                if (foundObj != null) {
                    if (foundObj.classType == 187) {
                        conveyorObj = (WallConveyor)(object)foundObj;
                    }
                }

                SetState(STATE_IDLE);
                break;
            }
            case STATE_IDLE:
            {
                // Once the wait is over, a shot starts only when the previous part is gone or has
                // an eater player set.
                if (currentStateTime > waitTime)
                {
                    if (lastPart == null ||
                        lastPart.Deleted() || 
                        lastPart.eaterPlayer != null ||
                        lastPart.lastEaterPlayer != null)
                    {
                        SetState(STATE_PRE_SHOOT);
                    }
                    else
                    {
                        // Otherwise the timer restarts, so the check runs again after another full
                        // waitTime, for example 800 more.
                        currentStateTime = 0.0f;
                    }
                }
                break;
            }
            case STATE_PRE_SHOOT:
            {
                if (currentStateTime > preShootTime)
                {
                    SetState(STATE_SHOOT);
                }
                break;
            }
            case STATE_SHOOT:
            {
                // Returns to idle when the non-looping shoot animation finishes, which also rolls
                // a new waitTime.
                if (AnimDone())
                {
                    SetState(STATE_IDLE);
                }
                break;
            }
        }
    }

    public override void Update(FrameTime frameTime)
    {
        // States advance only while level gameplay is running, but base.Update runs every frame
        // either way.
        float timeStep = frameTime.GetStep() * lm;

        if (PigGameBase.staticGame.LevelGameplayRunning())
        {
            UpdateStates(timeStep);
        }

        base.Update(frameTime);
    }

    public override void Draw()
    {
        currentAnim.ClampFrameNum();
        DrawSpriteAnimCamera(currentAnim, 0);
    }

    public override void EditorDraw()
    {
        Draw();

        // The part preview is drawn only at full alpha; since editorPart is shared, its position
        // and animation are set again on each draw.
        if (Alpha() == 1.0f)
        {
            editorPart.pos.set(pos);
            editorPart.PlayAnim(partType, 1.0f);
            editorPart.DrawSpriteAnimCamera(editorPart.currentAnim, 0);
        }
    }

    /// <summary>
    /// Appends partType and then cycleParts after the base data; LoadLevelData must read them back
    /// in this same order.
    /// </summary>
    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int editorNamesIndex = 0;
        saveStr = base.SaveEditorData(saveStr, verbose);

        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editorNamesIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, partType);
        editorNamesIndex++;

        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editorNamesIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, cycleParts);
        editorNamesIndex++;

        return saveStr;
    }

    public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);

        // Reads the two values in the order SaveEditorData wrote them, each after its optional
        // verbose label.
        PigGameObj.LoadVerbose(scanner, verbose); partType = PigGameObj.LoadInt(scanner);
        PigGameObj.LoadVerbose(scanner, verbose); cycleParts = PigGameObj.LoadBoolean(scanner);
    }

    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int editorNamesIndex = 0;
        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[editorNamesIndex], infoIndex);
        editorNamesIndex++;
        infoIndex++;

        infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[editorNamesIndex], infoIndex);
        editorNamesIndex++;
        infoIndex++;

        return infoButtons;
    }

    /// <summary>
    /// Maps types 0 to 3 to names; any other type gives an empty string, so the button name only
    /// gets a trailing space.
    /// </summary>
    string GetPlayerString(int playerNum)
    {
        switch (playerNum)
        {
            case 0: return "Bread";
            case 1: return "Lettuce";
            case 2: return "Cheese";
            case 3: return "Meat";
        }
        return string.Empty;
    }

    void SetupDetails(EditorButtonBase[] infoButtons, int newPartType)
    {
        // Casts the button at EDITOR_PART_START_TYPE to EditorButtonInput.
        EditorButtonInput button = (EditorButtonInput)infoButtons[EDITOR_PART_START_TYPE];
        string tempPlayerString = GetPlayerString(newPartType);
        button.AddToButtonName(" " + tempPlayerString);
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        SetupDetails(infoButtons, partType);

        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_PART_START_TYPE], partType);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_CYCLE_PARTS], cycleParts);
    }

    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case EDITOR_PART_START_TYPE:
                {
                    // Clamps the typed value to 0 to 11 and sets updateInfoButton so the box shows
                    // the corrected value; for example, 15 becomes 11 and -2 becomes 0.
                    partType = inputButton.GetInt();
                    if (partType < 0)
                    {
                        partType = 0;
                        updateInfoButton = true;
                    }
                    if (partType >= 12)
                    {
                        partType = 11;
                        updateInfoButton = true;
                    }
                    break;
                }
            case EDITOR_CYCLE_PARTS:
                {
                    cycleParts = inputButton.GetBoolean();
                    break;
                }
        }
    }

    public override void Copy(PigGameObj src)
    {
        // After the base copy, only the two editor settings are copied; runtime state such as
        // lastPart and conveyorObj is not.
        base.Copy(src);

        PigBossFoodSpitter casted = (PigBossFoodSpitter)src;

        partType = casted.partType;
        cycleParts = casted.cycleParts;
    }
}
