/*
 * Tracks up to six player spawn points per level in two pools built ahead of time, one for the
 * game and one for the editor, with the static objList pointing at whichever pool the last call
 * chose. StaticLoad builds both pools once and marks every entry deleted. The LaunchObj overloads
 * then reuse the first deleted entry the current level accepts, and Launch registers it in the
 * editor's playerStart table by player type. Player type picks one of four idle sprites and, with
 * the facing-angle flag, is saved, loaded, clamped to 0..3 and edited through the editor info box.
 */
using System;
using UnityEngine;

//
// Keep track of where the player is initially
// spawned. The Editor mode spawns this when a 
// map is made.
//
public sealed class EditorPlayerStart : AnimSpriteObj
{
    //Obj list of objects.
    public const int objMax=6;
    /// <summary>
    /// Pool that LaunchObj searches; each call reassigns it, and StaticLoad leaves it on the editor
    /// pool.
    /// </summary>
    private static EditorPlayerStart [] objList;
    private static EditorPlayerStart [] objListGame;
    public static EditorPlayerStart [] objListEditor;

    // Sprite.
    private static SpriteSheet spriteSheet = null;
    private static SpriteAnimShared [] spriteAnimShared = null;

    // Animations.
    protected const int ANIMS_IDLE_P1=0;
    protected const int ANIMS_IDLE_P2=ANIMS_IDLE_P1+1;
    protected const int ANIMS_IDLE_P3=ANIMS_IDLE_P2+1;
    protected const int ANIMS_IDLE_P4=ANIMS_IDLE_P3+1;
    /// <summary>
    /// ANIMS_MAX is 4, matching the 0..3 range playerType is clamped to, since EditorDraw indexes
    /// anims by playerType.
    /// </summary>
    protected const int ANIMS_MAX=ANIMS_IDLE_P4+1;

    private static float playSpeed = 1;

    public int playerType;
    private bool setsFacingAngle;
    /// <summary>
    /// Labels shared by the save code and the info box; their order fixes the order of the two
    /// saved fields.
    /// </summary>
    private static string[] editorNames = { "Player Type", "Control Facing Angle" };

    // Editor toolbox values.
    public const int EDITOR_PLAYER_TYPE = 8;
    /// <summary>
    /// InfoBoxUpdateExtra reads slots 8 and 9, so the two entries added in InfoBoxPopulateExtra are
    /// expected to land at those indexes.
    /// </summary>
    public const int EDITOR_FACING_ANGLE = 9;

    // Constructor.
    public EditorPlayerStart():base()
    {
        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
        cellWidth = 32;
        cellHeight = 32;
        // These 32-pixel half extents become 64 in LoadContent once scale is 2.
        hitWidthHalf = 1.0f * 32.0f;
        hitHeightHalf = 1.0f * 32.0f;
        canDeleteInEditor = false;
        editorSinglePlacement = true;
    }

    // Launch object.
    public static EditorPlayerStart LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        // Level data is only loaded into the game pool, whatever the editor state.
        objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
        {
            // A slot is used only if it is free and the current level accepts it as a new object;
            // otherwise the search moves on, and null is returned when all six fail.
            if (objList[i].Deleted() == true &&
                (MidGame.CurrentLevel().GetNewOtherObj(objList[i])) >= 0)
            {
                // Loading fills pos and angle first, and Launch then reapplies them and uses the
                // loaded type to register the start.
                objList[i].LoadLevelData(scanner, verbose);
                objList[i].Launch(objList[i].pos, objList[i].angle);

                return objList[i];
            }
        }

        return null;
    }

    // Launch object.
    public static EditorPlayerStart LaunchObj(Vec2 newPos)
    {
        // Picks the pool by editor state, so starts placed while editing never take game slots.
        if (PigGameBase.editorActive == true)
        {
            objList = objListEditor;
        }
        else
        {
            objList = objListGame;
        }

        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() == true &&
                (MidGame.CurrentLevel().GetNewOtherObj(objList[i])) >= 0)
            {
                objList[i].Launch(newPos, 0.0f);

                return objList[i];
            }
        }

        return null;
    }

    public void SetPlayerIcon(int newIcon)
    {
        PlayAnim(newIcon, playSpeed);
    }
    public  void Launch(Vec2 newPos, float newAngle)
    {
        Spawn();
        pos.set(newPos);
        angle = newAngle;

        // Always starts the first idle animation; EditorDraw swaps in anims[playerType] itself.
        PlayAnim(ANIMS_IDLE_P1, playSpeed);

        if (GameModeEditor.lastGameModeEditor != null)
        {
            // Only the first live start of each type is registered; a later start of the same type
            // leaves the existing entry in place unless that entry is deleted.
            if (GameModeEditor.lastGameModeEditor.playerStart[playerType] == null ||
                GameModeEditor.lastGameModeEditor.playerStart[playerType].Deleted() == true)
            {
                GameModeEditor.lastGameModeEditor.playerStart[playerType] = this;
            }
        }
    }

    //
    // Static load
    //
    public static void StaticLoad()
    {
        // The sheet and the pools are created once; later calls only mark every entry deleted,
        // which frees both pools for a new level.
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/playeranims.png");
        }

        if (objListGame == null)
        {
            objListGame = new EditorPlayerStart[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new EditorPlayerStart();
                objListGame[i].LoadContent();
            }

            objListEditor = new EditorPlayerStart[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new EditorPlayerStart();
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

    //
    // Load Content
    //
    public override void LoadContent()
    {
        int yMove = 16;
        int xMove = 16;

        // Each type shows one frame from a different cell of the sheet, with 16 as the row and
        // column extents.
        InitAnim(ANIMS_IDLE_P1, true, yMove, xMove, new Point(0, 2), 1);
        InitAnim(ANIMS_IDLE_P2, true, yMove, xMove, new Point(0, 4), 1);
        InitAnim(ANIMS_IDLE_P3, true, yMove, xMove, new Point(1, 4), 1);
        InitAnim(ANIMS_IDLE_P4, true, yMove, xMove, new Point(2, 4), 1);
        scale.set( 2.0f);

        origin.set(0.5f);
        hitWidthHalf = 1.0f * 32.0f;
        hitHeightHalf = 1.0f * 32.0f;
        // With scale 2 the 32-pixel half extents become 64.
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    //
    // Init animations.
    //
    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd,
                            Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex,
                    newLooping, spriteSheet,
                    cellWidth, cellHeight, 0,
                    rowEnd,
                    columnEnd,
                    startFrame, frames,
                    animTimePerFrame);

        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    //
    // Complete Spawn.
    //
    public void CompleteSpawn()
    {
        SetDeleted();
    }

    //
    // Draw
    //
    public override void Draw()
    {
        // Don't draw the starting spawn point in standard editor mode
    }

    // Draw - called in the editor!
    public override void EditorDraw()
    {
        // playerType is kept in 0..3, so it indexes one of the four idle animations directly.
        currentAnim = anims[playerType];

        // The type-0 start, and every start in simple editor mode, cannot be deleted; other types
        // can.
        if (playerType == 0)
            canDeleteInEditor = false;
        else if (MidGame.staticMidGame.editorActiveSimple == true)
            canDeleteInEditor = false;
        else
            canDeleteInEditor = true;

        currentAnim.ClampFrameNum();
        this.DrawSpriteAnimCamera(currentAnim, 0);

        // The arrow shows the stored angle only when this start controls facing.
        if (setsFacingAngle == true)
        {
            PigGameBase.debugDraw.DrawArrow(pos, angle, 100.0f, 1, 0.3f, 0.3f);
        }
    }

    public override bool CycleVariables(int arg0)
    {
        // Steps by arg0 and clamps, so type 3 stepped by 1 stays 3 and type 0 stepped by -1 stays
        // 0.
        playerType += arg0;
        if (playerType > 3)
            playerType = 3;
        else if (playerType < 0)
            playerType = 0;

        return true;
    }

    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int editorNamesIndex = 0;

        // Fields follow the base data in the same order LoadLevelData reads them: type, then
        // facing flag.
        saveStr = base.SaveEditorData(saveStr, verbose);

        saveStr = SaveVerbose(saveStr, editorNames[editorNamesIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, playerType);
        editorNamesIndex++;

        saveStr = SaveVerbose(saveStr, editorNames[editorNamesIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, setsFacingAngle);
        editorNamesIndex++;

        return saveStr;
    }

    public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);

        // These defaults stay in force for files older than version 12, which carry neither field.
        playerType = 0;
        setsFacingAngle = false;

        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 12)
        {
            LoadVerbose(scanner, verbose);
            playerType = LoadInt(scanner);
            LoadVerbose(scanner, verbose);
            setsFacingAngle = LoadBoolean(scanner);
        }

        // Loading the type-0 start moves the camera to the start's position less half the game
        // width and height.
        if (playerType == 0)
        {
            PigGameObj.scrapVec1.set(pos.x - CalnoLioBase.GameWidth * 0.5f, pos.y - CalnoLioBase.GameHeight * 0.5f);
            PigGameBase.camera2D.Pos(scrapVec1);
        }

    }

    // Adds value editing for the player type and facing angle entries.
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int editorNamesIndex = 0;

        // PigGameObj.infoIndex is a shared cursor; each entry claims the current slot and then
        // advances it.
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[editorNamesIndex], PigGameObj.infoIndex);
        editorNamesIndex++;
        PigGameObj.infoIndex++;

        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[editorNamesIndex], PigGameObj.infoIndex);
        editorNamesIndex++;
        PigGameObj.infoIndex++;
        return infoButtons;
    }

    public override void EditorCleanUp()
    {
        // Renumbers editor starts not held by an EditorObjToPlace as 0, 1, 2, 3 in pool order,
        // capping at 3, and registers each in the editor table if that slot is empty or deleted.
        // With three such starts they get 0, 1 and 2, and the object being placed below is given
        // 3.
        int newPlayerType = 0;

        for (int i = 0; i < EditorPlayerStart.objListEditor.Length; i++)
        {
            if (EditorPlayerStart.objListEditor[i] != null &&
                EditorPlayerStart.objListEditor[i].editOwner != null &&
                EditorPlayerStart.objListEditor[i].editOwner is EditorObjToPlace == false)
            {
                EditorPlayerStart.objListEditor[i].playerType = newPlayerType;
                if (GameModeEditor.lastGameModeEditor != null)
                {
                    if (GameModeEditor.lastGameModeEditor.playerStart[EditorPlayerStart.objListEditor[i].playerType] == null ||
                        GameModeEditor.lastGameModeEditor.playerStart[EditorPlayerStart.objListEditor[i].playerType].Deleted() == true)
                    {
                        GameModeEditor.lastGameModeEditor.playerStart[EditorPlayerStart.objListEditor[i].playerType] = EditorPlayerStart.objListEditor[i];
                    }
                }

                if (newPlayerType < 3)
                    newPlayerType++;
            }
        }

        // When the object being placed is of class 10, its reference object is cast to a player
        // start and given the next number.
        if (MidGame.objToPlace.gameplayClassType == 10)
        {
            ((EditorPlayerStart)MidGame.objToPlace.gameplayRefObj).playerType = newPlayerType;
        }
    }

    private string GetPlayerString(int playerNum)
    {
        switch (playerNum)
        {
            case 0:
                return "Bow";
            case 1:
                return "Sparky";
            case 2:
                return "Leif";
            case 3:
                return "Inja";
        }

        // Types outside 0..3 give an empty string, so the label only gains a trailing space.
        return string.Empty;
    }

    private void SetupDetails(EditorButtonBase[] infoButtons, int playerNum)
    {
        EditorButtonInput updateButton = (EditorButtonInput)infoButtons[EDITOR_PLAYER_TYPE];
        String playerString = GetPlayerString(playerNum);
        // Appends the type's name to the player-type button label.
        updateButton.AddToButtonName(" " + playerString);
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        SetupDetails(infoButtons, playerType);

        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_PLAYER_TYPE], playerType);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_FACING_ANGLE], setsFacingAngle);
    }

    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case EDITOR_PLAYER_TYPE:
                // Typed values are clamped as in CycleVariables, so -2 becomes 0 and 7 becomes 3.
                playerType = inputButton.GetInt();
                if (playerType < 0)
                    playerType = 0;
                else if (playerType > 3)
                    playerType = 3;
                break;
            case EDITOR_FACING_ANGLE:
                setsFacingAngle = inputButton.GetBoolean();
                break;
        }
    }

    public override void Copy(PigGameObj src)
    {
        base.Copy(src);
        // src must be an EditorPlayerStart, or the cast throws InvalidCastException.
        EditorPlayerStart temp = (EditorPlayerStart)src;
        playerType = temp.playerType;
        setsFacingAngle = temp.setsFacingAngle;
    }
}
