/*
 * Runs a pooled, talkable NPC on the map whose state machine goes from waiting to a confrontation
 * and then to a talk exchange. Touches only set a flag. Update then finishes the check once no
 * menu is open: it tests line of sight, keeps the player "in tile" through a short frame
 * countdown, and starts the talk when the NPC is in the confront state. Draw activates the talk
 * button once a confrontation has begun, and PlayerActionButtonPressed reads that flag to move the
 * state on. A talkingGroup of -1 turns off all talking. The editor can set the talk group and talk
 * index, and these are saved and loaded in a fixed order.
 */
using System;

public sealed class ShrimpNPC : MapTouchObj
{
    public const int ANIMS_IDLE = 0;
    public const int ANIMS_MAX = 1;


    public const int STATES_SLEEPING = 0;
    public const int STATES_WAKE_UP = 1;
    public const int STATES_WAIT = 2;
    public const int STATES_CONFRONT_START = 3;
    public const int STATES_CONFRONT_CONTROLS_WAIT = 4;    
    public const int STATES_CONFRONT = 5;
    public const int STATES_CONFRONT_FINISHED = 6;
    /// <summary>
    /// Offset from pos to where the bobbing upper image is drawn.
    /// </summary>
    private static Vec2 topOfs = new Vec2(-18, -50);

    /// <summary>
    /// Labels for the two editor fields. The save, load and info-box code index into this array in
    /// order.
    /// </summary>
    private static string[] editorNames = new string[] { "Talk Group", "Talk Index" };

    /// <summary>
    /// Action id given to the talk button's actioner.
    /// </summary>
    private static int PLAY_BUTTON = 1;
    public float playSpeed = 1f/6;
    /// <summary>
    /// Offset of the talk button. The x part is multiplied by scale.x in Update, so it mirrors when
    /// the NPC faces the other way.
    /// </summary>
    private Vec2 playButtonDrawOfs = new Vec2(-130, -60);

    private static float confrontMoveSpeed = 0.3f;
    private static float returnMoveSpeed = 0.1f;
    private Vec2 vel = new Vec2(0);
    /// <summary>
    /// Sine of the bob time, in the range -1 to 1. Draw multiplies it by bobYMod, so the upper
    /// image moves up to 3 units either way.
    /// </summary>
    private float bobY = 2;
    private float bobYMod = 3;
    /// <summary>
    /// With this factor one full bob cycle takes about 2513 units of scaled time, which is 2π /
    /// 0.0025.
    /// </summary>
    private static float bobTimeMod = 0.0025f;
    private static float mapShadowYOfs = 10;

    /// <summary>
    /// Number of updates left before the player counts as gone. It is set to 2 on each confirmed
    /// touch and counts down by 1 per update.
    /// </summary>
    private int playerInTileCount = 0;

    private int talkingIndex = 0;
    private int talkingGroup = 0;
    private Vec2 collOfs = new Vec2();
    private Vec2 origPos = new Vec2();

    /// <summary>
    /// Set by PlayerEnteredTile and handled in Update, so the line-of-sight and talk checks run
    /// only when no menu is open.
    /// </summary>
    private bool playerTileCheck = false;

    private static float wakeUpTime = 1000;
    private static float confrontWaitTime = 200;
    private float travelTime = 0;
    private float bobTime = 0;
    private float mapShadowYOfsUse = 0;

    private static SpriteSheet spriteSheet = null;
    private static SpriteAnimShared[] spriteAnimShared = null;

    /// <summary>
    /// Size of each pool. LaunchObj returns null when every object in the chosen pool is live.
    /// </summary>
    public const int objMax = 12;
    private static ShrimpNPC[] objList;
    private static ShrimpNPC[] objListGame;
    private static ShrimpNPC[] objListEditor;

    private DelayTimer sleepTimer = new DelayTimer(1000);

    /// <summary>
    /// One sign shared by all NPCs. Draw places it relative to the NPC's original position.
    /// </summary>
    public static SpriteObj hackGamesSign;

    /// <summary>
    /// Slots in the editor info box that InfoBoxUpdateExtra reads and that InfoBoxEditValueExtra
    /// receives as function numbers.
    /// </summary>
    public const int EDITOR_TALK_GROUP = 8;
    public const int EDITOR_TALK_INDEX = 9;

    private static float defaultScale = 2;
    private string headName = string.Empty;
    
    public ShrimpNPC():base()
    {
        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

        cellWidth = 32 * 3;
        cellHeight = 32 * 4;

        // A 224 by 224 half-size trigger box, which is much larger than the 96 by 128 cell.
        hitWidthHalf = 32 * 7;
        hitHeightHalf = 32 * 7;

        worldType = 0;

        animUpMax = 1;
        collFlags = 10;


        editorSinglePlacement = true;
        editorDoNotPlaceOnWalls = true;
        
    }

    /// <summary>
    /// Unlike the base flow, entering CONFRONT_FINISHED also asks the game to update the player
    /// zoom.
    /// </summary>
    public override void SetState(int newState)
    {
        currentStateTime = 0;
        currentState = newState;
        switch (currentState)
        {
            case STATES_CONFRONT_FINISHED:
                {
                    MidGame.staticMidGame.UpdateZoomPlayer();
                }
                break;
        }
    }
    public void WakeUp()
    {
        // Only the sleeping state reacts, so repeated touches while awake have no effect.
        if (currentState == STATES_SLEEPING)
        {
            SetState(STATES_WAKE_UP);
        }
    }

    public static void StaticLoad()
    {
        // Sheet and sign are loaded once and shared by every NPC.
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/clamchars.png");
            hackGamesSign = new SpriteObj("data/levelobjs.png","GamesSign");
            hackGamesSign.LoadContent();
            hackGamesSign.Scale(2);
            hackGamesSign.origin = new Vec2(0.5f,0.5f);
        }

        if (objListGame == null)
        {
            objListGame = new ShrimpNPC[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new ShrimpNPC();
                objListGame[i].LoadContent();
            }

            objListEditor = new ShrimpNPC[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new ShrimpNPC();
                objListEditor[i].LoadContent();
            }
        }

        // Every call marks all objects in both pools deleted. It leaves objList on the editor
        // pool.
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

    public override void LoadContent()
    {
        int cellSize = 32;
        int newCellWidth = cellSize * 3;
        int newCellHeight = cellSize * 5;
        int typeInt = 0;
        cellWidth = cellSize * 3;
        cellHeight = cellSize * 5;
        // A two-frame idle animation is taken from the sheet, starting 640 pixels across on the
        // top row, in 96 by 160 cells.
        anims[typeInt] = new SpriteAnim(spriteAnimShared[typeInt], typeInt, true, spriteSheet, newCellWidth, newCellHeight, 0, new Point(cellSize * 20, cellSize * 0), 2, animTimePerFrame);
        PlayAnim(0, playSpeed);

        SetState(STATES_WAIT);

        pos.x = 800;
        pos.y = 800;

        scale.set(defaultScale);

        origin.set(0.5f, 0.7f);
        drawOffsetY = 32f;

        // scale.x has just been set to 2, so dirMod is -1. With hitWidthHalf 224, collOfs.x is
        // -224 × 0.8 = -179.2, which moves the trigger box to one side of the body.
        float dirMod = scale.x > 0 ? -1 : 1;
        float aimAngle = hitWidthHalf * dirMod;

        collOfs.set(aimAngle * 0.8f, 0);

        // The talk button is created once and kept across relaunches. It is first placed at the
        // screen centre plus the offset, and Update moves it next to the NPC.
        if (la == null)
        {
            la = new PigGameButton(null, "button_talk", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PLAY_BUTTON), 0);
            la.DoActive();
            la.DrawOffset(CalnoLioBase.GameWidth * 0.5f + playButtonDrawOfs.x, CalnoLioBase.GameHeight * 0.5f + playButtonDrawOfs.y);
            la.SetPadding(1, 1);
        }
    }

    public void Launch(Vec2 spawnPosNew, int newTalkingIndex, float aimDir)
    {
        Spawn();
        pos.set(spawnPosNew);
        // origPos holds the spawn point. The collision box and the sign are placed from it.
        origPos.set(spawnPosNew);
        
        hackGamesSign.pos.set(origPos);
        SetState(STATES_WAIT);

        talkingIndex = newTalkingIndex;
        playerTouched = false;
        fadeLevelActive = fadeLevel;
        fadeInTime = 0;
        exchangeCount = 0;

        // A random starting phase between 0 and 2000 keeps several NPCs from bobbing in step.
        bobTime = (float)CalnoLioBase.Rand.NextDouble() * 2000;

        
        // The trigger box uses collOfs as set in LoadContent. Flipping scale.x below does not
        // change it.
        collRect.FindCollRect(origPos.x + collOfs.x, origPos.y + collOfs.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();

        // A negative direction mirrors the sprite by making scale.x negative. Zero or positive
        // faces the default way.
        if (aimDir < 0)
        {
            scale.x = -defaultScale;
        }
        else
        {
            scale.x = defaultScale;
        }

        scale.y = defaultScale;

        // The head name shown in talk exchanges is picked here on each launch.
        headName = TalkingHead.headNames[TalkingHead.GetHeadTypeInc(48)];
    }

    /// <summary>
    /// Builds the four corners of a rectangle centred on pos plus collOfs, rotated by the angle
    /// converted to radians.
    /// </summary>
    public override void UpdateCollExtents()
    {
        scrapVec1.set(pos);
        scrapVec1.add(collOfs);
        CollHelp.GetRectPoints(scrapVec1, hitWidthHalf, hitHeightHalf, MathHelp.toRadians(angle), collRect.extentPts);
    }

    /// <summary>
    /// Level-load path. It uses the game pool, registers the object as a wall object, reads the
    /// saved fields, and then launches with the loaded position, talk index and angle. A negative
    /// saved angle mirrors the NPC.
    /// </summary>
    public static ShrimpNPC LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted())
            {
                if (MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
                {
                    objList[i].LoadLevelData(scanner, verbose);
                    objList[i].Launch(objList[i].pos, objList[i].talkingIndex, objList[i].angle);
                    return objList[i];
                }
            }
        }

        // Unlike the shower block, a full pool returns null without reporting it.
        return null;
    }

    /// <summary>
    /// Runtime and editor path. The pool depends on editorActive, and the object is registered as
    /// an "other" object instead of a wall object.
    /// </summary>
    public static ShrimpNPC LaunchObj(Vec2 spawnPos, int newTalkingIndex, float aimDir)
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
            if (objList[i].Deleted())
            {
                if (MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
                {
                    objList[i].Launch(spawnPos, newTalkingIndex, aimDir);
                    return objList[i];
                }
            }
        }
        return null;
    }


    /// <summary>
    /// Only records the touch. The real handling runs in PlayerEnteredTileFinish during Update.
    /// </summary>
    public override bool PlayerEnteredTile()
    {
        playerTileCheck = true;
        return true;
    }

    bool PlayerEnteredTileFinish()
    {
        playerTileCheck = false;
        // The closest player is checked here, but the countdown in Update tests line of sight to
        // MidGame.CurrentPlayer().
        Player player = MidGame.ClosestCurrentPlayer(pos);
        if (!testLOS(pos, player.pos))
        {
            return false;
        }
        player.lastTouchObj = this;
        // Setting the count to 2 survives the decrement later in the same update. If no new touch
        // arrives, the next update brings it to 0 and the player is treated as having left.
        playerInTileCount = 2;
        playerInTile = true;
        

        WakeUp();
        // A talk starts only when the NPC is already in STATES_CONFRONT and the player agrees to
        // start talking.
        if (talkingGroup > -1 && PlayerConfronted())
        {
            if (player.StartTalking())
            {
                // The exchange table depends on the level type: cake palace, demo map, or the
                // game-start table for any other level. In each case it is indexed by
                // talkingGroup, then talkingIndex.
                if (MidGame.CakePalaceLevel())
                {
                    player.SetMenuAimTarget(this);
                    MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.shrimpExchangesCakePalace[talkingGroup][talkingIndex], headName);
                }
                else if (MidGame.DemoMapLevel())
                {
                    player.SetMenuAimTarget(this);
                    MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.shrimpExchangesDemo[talkingGroup][talkingIndex], headName);
                }
                else
                {
                    player.SetMenuAimTarget(this);
                    MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.shrimpExchangesGameStart[talkingGroup][talkingIndex], headName);
                }
            }
        }

        return true;
    }

    public override void PlayerExitedTile()
    {
        playerInTile = false;
    }

    public override void PlayerTalkFinished()
    {
        // A finished talk only moves to CONFRONT_FINISHED while the player is still in range.
        // Otherwise the state is left for Update to handle.
        if (currentState == STATES_CONFRONT && playerInTile)
        {
            SetState(STATES_CONFRONT_FINISHED);
        }
        
    }
    public bool PlayerStartedConfront()
    {
        return currentState == STATES_CONFRONT_START;
    }

    public bool PlayerConfronted()
    {
        return currentState == STATES_CONFRONT;
    }
    public bool PlayerCanConfront()
    {
        // Confrontation can begin from waiting or from a just-finished talk.
        return currentState == STATES_WAIT || currentState == STATES_CONFRONT_FINISHED;
    }

    public void SetPlayerStartConfront()
    {
        SetState(STATES_CONFRONT_START);
    }

    public void SetPlayerConfrontControlsWait()
    {
        SetState(STATES_CONFRONT_CONTROLS_WAIT);
    }

    public void SetPlayerConfrontFinished()
    {
        SetState(STATES_CONFRONT_FINISHED);
    }

    public override bool AirSuckBumped(Player bumpPlayer)
    {
        return bumpPlayer.testAirSuck;
    }


    public override bool PlayerBumped(Player player)
    {
        // Touches count only when talking is enabled and the player is in a state that can talk.
        if (talkingGroup > -1 && player.CanTalkInteract())
        {
            PlayerEnteredTile();
        }
        return true;
    }

    public override bool PlayerActionButtonPressed(Player player)
    {
        // The button's active flag is set by Draw. It turns on only after 500 units in
        // CONFRONT_START, so earlier presses are ignored and return false.
        if (talkingGroup > -1 && la.HasFocus() && la.active && PlayerStartedConfront())
        {
            SetPlayerConfrontControlsWait();
            return true;
        }
        return false;

    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        float step = frameTime.GetStep() * lm;
        currentStateTime += step;
        bobTime += step;
        // Bob time advances with the lm-scaled step, as the state time does.
        bobY = UnityEngine.Mathf.Sin(bobTimeMod * (bobTime));

        // All touch and button handling pauses while any menu is open.
        if (MidGame.staticMidGame.getCurrentMenu() == null)
        {
            if (talkingGroup > -1)
            {
                if (playerTileCheck)
                {
                    PlayerEnteredTileFinish();
                }
                if (playerInTileCount > 0)
                {
                    // Keeps the talk button beside the NPC, mirrored on x by the facing direction.
                    la.DrawOffset(pos.x + scale.x * playButtonDrawOfs.x, pos.y + playButtonDrawOfs.y);
                    la.Update(frameTime);
                    CheckButtonFocus();
                    playerInTileCount--;
                    Player player = MidGame.CurrentPlayer();
                    // Losing line of sight to the current player ends the presence at once instead
                    // of waiting for the countdown.
                    if (!testLOS(pos, player.pos))
                    {
                        playerInTileCount = 0;
                    }
                    if (playerInTileCount <= 0)
                    {
                        playerInTileCount = 0;
                        if (playerInTile)
                        {
                            playerInTile = false;
                            PlayerExitedTile();
                        }
                    }
                }
            }
        }
        
        switch (currentState)
        {
            case STATES_SLEEPING:
            {
                    // While sleeping, one particle is released each time the 1000-unit timer
                    // fires. It drifts up at launch angle 270 and grows from 0.5 to 1.5 over 2500.
                    sleepTimer.update(step);
                    if (sleepTimer.isReady())
                    {
                        sleepTimer.reset();
                        scrapVec1.set(1, 0);
                        FxInfoPack.staticPack.Clear();
                        FxInfoPack.staticPack.startPos.set(pos);

                        FxInfoPack.staticPack.speedAdd = 0.01f;
                        FxInfoPack.staticPack.speedMin = 0.03f;
                        FxInfoPack.staticPack.velLaunchAngle =270;
                        FxInfoPack.staticPack.launchAngleRange = 20;

                        FxInfoPack.staticPack.newIdleAnimIndex = 5;
                        FxInfoPack.staticPack.newLoopingAnim = true;

                        FxInfoPack.staticPack.startScale = 0.5f;
                        FxInfoPack.staticPack.endScale = 1.5f;
                        FxInfoPack.staticPack.lifetime = 2500;

                        FxChunksGeneral.LaunchGroupSpread(1);
                    }
                }
                break;
            case STATES_WAKE_UP:
                {
                    // After 1000 units awake the NPC goes back to waiting.
                    if (currentStateTime >= wakeUpTime)
                    {
                        SetState(STATES_WAIT);
                    }
                }
                break;
            case STATES_WAIT:
                {
                    if (playerInTile)
                    {
                        SetState(STATES_CONFRONT_START);
                    }
                }
                break;
            case STATES_CONFRONT_START:
                {


                    // Returns to waiting only when at least 100 units have passed and the player
                    // is gone.
                    if (currentStateTime > 100 && playerInTile == false)
                    {
                        SetState(STATES_WAIT);
                    }
                }
                break;
            case STATES_CONFRONT_CONTROLS_WAIT:
                {
                    // Moves on only after the map player's boost button reports released. If the
                    // player has also left in the same update, the check below sets the state back
                    // to WAIT.
                    if (MidGame.staticMidGame.mapPlayerNew.boostButtonReleased)
                    {
                        SetState(STATES_CONFRONT);
                    }
                    if (playerInTile == false)
                    {
                        SetState(STATES_WAIT);
                    }
                }
                break;
            case STATES_CONFRONT:
                {
                    // Keeps asking the camera to zoom in for as long as the confrontation lasts.
                    PigGameBase.camera2D.ZoomTarget(cameraCloseZoom);
                    
                }
                break;
            case STATES_CONFRONT_FINISHED:
                {
                    // Stays in the finished state for at most 1000 units, and less if the player
                    // leaves first.
                    if (playerInTile == false || currentStateTime > 1000)
                    {
                        SetState(STATES_WAIT);
                    }
                }
                break;
            
        }
    }
    public override void Draw()
    {
        // Nothing is drawn while the shrimp tutorial message is active. That includes the button
        // activation below, so the talk button stays in whatever state it was last left.
        if (!WallTutorialMessage.shrimpActive)
        {
            currentAnim.ClampFrameNum();
            // Body drawn at pos with zero colour components and shadowAlpha.
            currentAnim.Draw(pos, angle, origin, scale, 0, 0, 0, shadowAlpha);
            scrapDrawVec1.set(pos);
            scrapDrawVec1.add(topOfs);
            scrapDrawVec1.y -= bobY * bobYMod;

            // The upper image is drawn first with the same shadow settings at a point shifted back
            // by shadowOfs2, then in full colour at the bobbing point.
            scrapDrawVec1.subtract(shadowOfs2);
            currentAnim.Draw(scrapDrawVec1, angle, origin, scale, 0, 0, 0, shadowAlpha);
            scrapDrawVec1.add(shadowOfs2);
            currentAnim.Draw(scrapDrawVec1, angle, origin, scale, color);
            // Cleared every draw, so the button is active only while this condition holds.
            la.active = false;
            if (PlayerStartedConfront() && currentStateTime > 500)
            {
                la.active = true;
                // Registers the NPC for this frame's special menu draw, which calls
                // DrawMenuSpecial.
                MidGame.CurrentLevel().GetNewMenuSpecialDrawObj(this);
            }
            // The sign is drawn 500 units right of and 50 units above the spawn point, at scale 2,
            // on every draw.
            scrapDrawVec1.set(origPos);
            scrapDrawVec1.x += 500;
            scrapDrawVec1.y -= 50;
            scrapDrawVec2.set(2);
            hackGamesSign.scale.set(scrapDrawVec2);
            hackGamesSign.drawAt(scrapDrawVec1.x, scrapDrawVec1.y);
        }
    }

    /// <summary>
    /// The shadow passes do nothing because Draw renders its own shadows.
    /// </summary>
    public override void DrawShadow(float shadowOfsX, float colorUse){}
    public override void DrawShadow() { }
    public override void DrawMenuSpecial()
    {
        if (talkingGroup > -1 && la.active)
        {
            la.Draw();
            DrawTalkPrompt(pos);
        }
    }

    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int editorIndex = 0;
        // Writes the base fields first, then the talk group and talk index. LoadLevelData must
        // read them in the same order.
        saveStr = base.SaveEditorData(saveStr, verbose);
        saveStr = SaveVerbose(saveStr, editorNames[editorIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, talkingGroup);
        editorIndex++;

        saveStr = SaveVerbose(saveStr, editorNames[editorIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, talkingIndex);
        editorIndex++;


        return saveStr;
    }

    public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
    {
        // Reads the base fields, then the talk group, then the talk index, matching
        // SaveEditorData.
        base.LoadLevelData(scanner, verbose);

        LoadVerbose(scanner, verbose);
        talkingGroup = LoadInt(scanner);
        LoadVerbose(scanner, verbose);
        talkingIndex = LoadInt(scanner);
    }
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int editorIndex = 0;

        // Adds the two integer rows at the shared infoIndex and moves it past each one.
        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[editorIndex], infoIndex);
        editorIndex++;
        infoIndex++;

        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[editorIndex], infoIndex);
        editorIndex++;
        infoIndex++;


        return infoButtons;
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        // Reads fixed slots 8 and 9. This relies on the rows added above landing in those slots.
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_TALK_GROUP], talkingGroup);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_TALK_INDEX], talkingIndex);
    }

    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch(functionNumber)
        {
            case EDITOR_TALK_GROUP:
                talkingGroup = inputButton.GetInt();
                break;
            case EDITOR_TALK_INDEX:
                talkingIndex = inputButton.GetInt();
                break;
        }
    }

    /// <summary>
    /// Copies the base fields and then the two talk settings. src must be a ShrimpNPC, or the cast
    /// throws.
    /// </summary>
    public override void Copy(PigGameObj src)
    {
        base.Copy(src);
        ShrimpNPC shrimpNPC = (ShrimpNPC)src;


        talkingGroup = shrimpNPC.talkingGroup;
        talkingIndex = shrimpNPC.talkingIndex;
    }
}
