/*
 * Pooled race checkpoint that stays hidden until triggered, then counts down while a player tries
 * to reach it. StaticLoad builds one pool for gameplay and one for the editor, and LaunchObj takes
 * the first free slot from whichever pool matches the mode. After a level loads, FinalLevelPrep
 * turns the saved nextIdLink into a reference to the next node. Update then runs a small state
 * machine. A bump on an idle node activates the next node and hands it starterNPC, or tells that
 * NPC the race is finished if there is no next node. If time runs out first, the node buzzes,
 * bursts and hides again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public sealed class WallTimedRaceNode : WallBlock
{
    /// <summary>
    /// Shared by every node and built only once, by the first StaticLoad call.
    /// </summary>
    private static SpriteAnimationSet spriteAnimSet;
    public const int STATE_IDLE = 0;
    public const int STATE_BUMPED_PLAYER = 3;
    public const int STATE_BUMPED_PLAYER_FINISH = 4;
    public const int STATE_START_HIDDEN = 10;
    private const float bumpedTime = 1000f;
    private const float bumpedPlayerTime = 2500f;
    private const float bumpedPlayerTransitionTime = 500f;
    public const int objMax = 30;
    /// <summary>
    /// Points at objListGame or objListEditor. LaunchObj switches it for each call, and it is left
    /// on the editor pool after StaticLoad.
    /// </summary>
    public static WallTimedRaceNode[] objList;
    private static WallTimedRaceNode[] objListGame;
    private static WallTimedRaceNode[] objListEditor;
    public PigGameObj editorNodeObj;

    public WallTimedRaceNode()
    {
        // LoadContent replaces these hit sizes with 16 times the scale.
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 32f;
        hitHeightHalf = 32f;
        collFlags = 10;
        playerCanJumpAgainOnMe = false;
        editorSinglePlacement = true;
        wallBlockType = false;
    }

    /// <summary>
    /// Each state sets its own collision, so only state 0 (idle) can be bumped.
    /// </summary>
    public override void SetState(int newState)
    {
        // currentStateTime restarts at zero on every change, so each state's timers count from its
        // own entry.
        currentState = newState;
        currentStateTime = 0f;
        switch (currentState)
        {
            case STATE_START_HIDDEN:
                CollOn(false);
                break;
            case STATE_IDLE:
                // Restarting totalTime makes the idle pulse begin from the same phase on every
                // activation. The white colour clears any warning tint left from an earlier
                // countdown.
                totalTime = 0f;
                SetColor(1f, 1f, 1f, 1f);
                CollOn(true);
                Scale(defaultScale);
                break;
            case STATE_BUMPED_PLAYER:
                PigGameObj.PlaySoundRand(MidGame.STAR_GRAB1_SOUND, 3);
                SetColor(1f, 1f, 1f, 1f);
                // Restarting the trail timer lets the finish state's trail effects begin on its
                // first ready tick.
                nextFxTimer.reset();
                CollOn(false);
                break;
            case STATE_BUMPED_PLAYER_FINISH:
                SetColor(1f, 1f, 1f, 1f);
                CollOn(false);
                break;
        }
    }

    /// <summary>
    /// Run before any LaunchObj call. Only the first call allocates the pools, while every call
    /// marks all 60 nodes deleted so a new level starts with both pools free.
    /// </summary>
    public static void StaticLoad()
    {
        if (WallTimedRaceNode.spriteAnimSet == null)
        {
            WallTimedRaceNode.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
            int frameSize = 32;

            WallTimedRaceNode.spriteAnimSet.InitAnimData(10, true, frameSize, frameSize, new Point(3, 18), 2);
        }
        if (WallTimedRaceNode.objListGame == null)
        {
            WallTimedRaceNode.objListGame = new WallTimedRaceNode[objMax];
            for (int i = 0; i < WallTimedRaceNode.objListGame.Length; i++)
            {
                WallTimedRaceNode.objListGame[i] = new WallTimedRaceNode();
                WallTimedRaceNode.objListGame[i].LoadContent();
            }
            WallTimedRaceNode.objListEditor = new WallTimedRaceNode[objMax];
            for (int i = 0; i < WallTimedRaceNode.objListEditor.Length; i++)
            {
                WallTimedRaceNode.objListEditor[i] = new WallTimedRaceNode();
                WallTimedRaceNode.objListEditor[i].LoadContent();
            }
        }
        WallTimedRaceNode.objList = WallTimedRaceNode.objListGame;
        for (int i = 0; i < WallTimedRaceNode.objList.Length; i++)
        {
            WallTimedRaceNode.objList[i].SetDeleted();
        }
        WallTimedRaceNode.objList = WallTimedRaceNode.objListEditor;
        for (int i = 0; i < WallTimedRaceNode.objList.Length; i++)
        {
            WallTimedRaceNode.objList[i].SetDeleted();
        }
    }

    public override void LoadContent()
    {
        // Parks the pooled object off at 800,800 until Launch places it.
        pos.x = 800f;
        pos.y = 800f;
        scale.set(defaultScale);
        origin.set(0.5f);
        hitWidthHalf = 16f; // 16f
        hitHeightHalf = 16f; // 16f
        // With scale set to defaultScale 3, each half-extent becomes 16 × 3 = 48, and both use
        // scale.x.
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;        
    }

    public void Launch(Vec2 spawnPos)
    {
        Spawn();
        // A fresh animation from set entry 10 with a random start frame, so neighbouring nodes
        // don't pulse in step.
        currentAnimation = WallTimedRaceNode.spriteAnimSet.NewAnimation(10, animTimePerFrame, playSpeed);
        RandomizeAnimFrame();
        pos.set(spawnPos);
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
        // Cleared here and filled again only by FinalLevelPrep, so a relaunched node has no link
        // until that runs.
        nextRaceNodeObj = null;
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        // Nodes start hidden with collision off, and only TriggerActivate makes them idle and
        // bumpable.
        SetState(STATE_START_HIDDEN);
        Scale(WallTimedRaceNode.defaultScale);
        lastBumpPlayer = null;
        // Recomputed on every launch, so a flyTimeSec changed in the editor takes effect here. A
        // value of 3 seconds gives 3000.
        flyTimeMS = flyTimeSec * 1000f;
    }

    /// <summary>
    /// A slot must be deleted and also accepted by the level's decor list. It is then also
    /// registered for environment collision. Returns null when every slot is in use or refused, and
    /// the extra parameters are not read.
    /// </summary>
    public static WallTimedRaceNode LaunchObj(Vec2 spawnPos, int newMovieIndex, float newFlyTime, int storyState)
    {
        if (PigGameBase.editorActive)
        {
            WallTimedRaceNode.objList = WallTimedRaceNode.objListEditor;
        }
        else
        {
            WallTimedRaceNode.objList = WallTimedRaceNode.objListGame;
        }
        for (int i = 0; i < WallTimedRaceNode.objList.Length; i++)
        {
            if (WallTimedRaceNode.objList[i].Deleted() && MidGame.CurrentLevel().GetNewDecorObj(WallTimedRaceNode.objList[i]) >= 0)
            {
                MidGame.CurrentLevel().GetNewEnvCollObj(WallTimedRaceNode.objList[i]);
                WallTimedRaceNode.objList[i].Launch(spawnPos);
                return WallTimedRaceNode.objList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Always uses the game pool. LoadLevelData runs before Launch so the node spawns at the loaded
    /// position with the loaded link and fly time.
    /// </summary>
    public static WallTimedRaceNode LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        WallTimedRaceNode.objList = WallTimedRaceNode.objListGame;
        for (int i = 0; i < WallTimedRaceNode.objList.Length; i++)
        {
            if (WallTimedRaceNode.objList[i].Deleted() && MidGame.CurrentLevel().GetNewDecorObj(WallTimedRaceNode.objList[i]) >= 0)
            {
                MidGame.CurrentLevel().GetNewEnvCollObj(WallTimedRaceNode.objList[i]);
                WallTimedRaceNode.objList[i].LoadLevelData(scanner, verbose);
                WallTimedRaceNode.objList[i].Launch(WallTimedRaceNode.objList[i].pos);
                return WallTimedRaceNode.objList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Must run after every level object exists. The link resolves only when the found object's
    /// classType is 180, and in any other case it stays null, which marks this as the last node.
    /// </summary>
    public override void FinalLevelPrep()
    {
        nextRaceNodeObj = null;
        PigGameObj pigGameObj = MidGame.CurrentLevel().FindObjByIdLevel(nextIdLink);
        if (pigGameObj != null && pigGameObj.classType == 180)
        {
            nextRaceNodeObj = (WallTimedRaceNode)pigGameObj;
        }
    }

    public void SetStarterNPC(CakeQuestNPC newStarterNPC)
    {
        starterNPC = newStarterNPC;
    }

    /// <summary>
    /// A node that is bumped or finishing ignores activation, so it can't be restarted partway
    /// through its sequence.
    /// </summary>
    public override void TriggerActivate()
    {
        base.TriggerActivate();
        if (currentState == STATE_START_HIDDEN || currentState == STATE_IDLE)
        {
            SetState(STATE_IDLE);
        }
    }

    public override bool PlayerBumped(Player bumpPlayer)
    {
        // Bumps count only while idle. The method returns true in every state.
        if (currentState == STATE_IDLE)
        {
            lastBumpPlayer = bumpPlayer;
            SetState(STATE_BUMPED_PLAYER);
        }
        return true;
    }

    public override bool AirSuckBumped(Player bumpPlayer)
    {
        // The result comes only from the player's testAirSuck flag.
        return bumpPlayer.testAirSuck;
    }

    private void UpdateIdleFx(FrameTime frameTime)
    {
        // Fires every 30 timer units while idle. The particle takes the node's current colour, so
        // it turns pink once the warning starts.
        idleFxTimer.update(frameTime);
        if (idleFxTimer.isReady())
        {
            idleFxTimer.reset();
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pos);
            FxInfoPack.staticPack.spawnRangeX = 32f;
            FxInfoPack.staticPack.spawnRangeY = 32f;
            if (CalnoLioBase.Rand.Next(2) == 1)
            {
                FxInfoPack.staticPack.newIdleAnimIndex = FxAttractParticles.ANIMS_BALL_IDLE;
            }
            else
            {
                FxInfoPack.staticPack.newIdleAnimIndex = FxAttractParticles.ANIMS_TIMED_RACE_FX;
            }
            FxInfoPack.staticPack.newLoopingAnim = false;
            // NextDouble is in [0,1), so the start scale falls in [2,4), alpha in [0.7,1.0) and
            // lifetime in [200,1000).
            FxInfoPack.staticPack.startScale = (float)CalnoLioBase.Rand.NextDouble() * 2f + 2f;
            FxInfoPack.staticPack.newAlpha = (float)CalnoLioBase.Rand.NextDouble() * 0.3f + 0.7f;
            FxInfoPack.staticPack.velLaunchAngle = CalnoLioBase.Rand.Next(360);
            FxInfoPack.staticPack.newRed = color.r;
            FxInfoPack.staticPack.newGreen = color.g;
            FxInfoPack.staticPack.newBlue = color.b;
            FxInfoPack.staticPack.endScale = 0.01f;
            FxInfoPack.staticPack.speedAdd = 0.7f;
            FxInfoPack.staticPack.speedMin = 0.7f;
            FxInfoPack.staticPack.accAdd = 0f;
            FxInfoPack.staticPack.accMin = 0.007f;
            FxInfoPack.staticPack.lifetime = (float)CalnoLioBase.Rand.NextDouble() * 800f + 200f;
            FxInfoPack.staticPack.newOwner = this;
            FxAttractParticles.Launch();
        }
    }

    private void ExplodeDieFX()
    {
        // Sets white first so the burst tint copied below is white, not the warning pink.
        SetColor(1f, 1f, 1f, 1f);
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(pos);
        FxInfoPack.staticPack.spawnRangeX = 10f;
        FxInfoPack.staticPack.spawnRangeY = 10f;
        FxInfoPack.staticPack.newIdleAnimIndex = 83;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.startScale = (float)CalnoLioBase.Rand.NextDouble() * 2f + 2f;
        FxInfoPack.staticPack.endScale = FxInfoPack.staticPack.startScale + 1f;
        FxInfoPack.staticPack.newAlpha = (float)CalnoLioBase.Rand.NextDouble() * 0.3f + 0.7f;
        FxInfoPack.staticPack.newRed = color.r;
        FxInfoPack.staticPack.newGreen = color.g;
        FxInfoPack.staticPack.newBlue = color.b;
        FxInfoPack.staticPack.speedAdd = 0.1f;
        FxInfoPack.staticPack.speedMin = 0.5f;
        FxInfoPack.staticPack.decelSpeed = 0.0006f;
        FxInfoPack.staticPack.lifetime = (float)CalnoLioBase.Rand.NextDouble() * 500f + 500f;
        FxInfoPack.staticPack.newOwner = this;
        // Makes 16 LaunchGroupSpread(8) calls in all, each at a new random angle. The node is left
        // tinted pale blue afterwards, and only entering idle restores white.
        for (int i = 0; i < 8; i++)
        {
            FxInfoPack.staticPack.velLaunchAngle = CalnoLioBase.Rand.Next(360);
            FxChunksGeneral.LaunchGroupSpread(8);
        }
        SetColor(0.8f, 0.8f, 1f, 1f);
        for (int i = 0; i < 8; i++)
        {
            FxInfoPack.staticPack.velLaunchAngle = CalnoLioBase.Rand.Next(360);
            FxChunksGeneral.LaunchGroupSpread(8);
        }
    }

    /// <summary>
    /// Emits one long-lived chunk (1500 to 2000 lifetime) at the given point about every 10 timer
    /// units, so the trail stays visible after the node hides.
    /// </summary>
    private void UpdateNextLineFx(FrameTime frameTime, float useX, float useY)
    {
        nextFxTimer.update(frameTime);
        if (nextFxTimer.isReady())
        {
            nextFxTimer.reset();
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(useX, useY);
            FxInfoPack.staticPack.spawnRangeX = 10f;
            FxInfoPack.staticPack.spawnRangeY = 10f;
            FxInfoPack.staticPack.newIdleAnimIndex = 83;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.startScale = (float)CalnoLioBase.Rand.NextDouble() * 3f + 3f;
            FxInfoPack.staticPack.newAlpha = (float)CalnoLioBase.Rand.NextDouble() * 0.3f + 0.7f;
            FxInfoPack.staticPack.velLaunchAngle = CalnoLioBase.Rand.Next(360);
            FxInfoPack.staticPack.endScale = FxInfoPack.staticPack.startScale * 0.9f;
            FxInfoPack.staticPack.speedAdd = 0.02f;
            FxInfoPack.staticPack.speedMin = 0.01f;
            FxInfoPack.staticPack.lifetime = (float)CalnoLioBase.Rand.NextDouble() * 500f + 1500f;
            FxChunksGeneral.LaunchGroupSpread(1);
        }
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        // A hidden node freezes its timers and only the base update runs.
        if (currentState != STATE_START_HIDDEN)
        {
            float step = frameTime.GetStep() * lm;
            currentStateTime += step;
            switch (currentState)
            {
                case STATE_IDLE:
                    totalTime += step;
                    // Clears the countdown on every frame that gameplay isn't running, so the fly
                    // time only runs down during live play.
                    if (!MidGame.staticMidGame.LevelGameplayRunning())
                    {
                        currentStateTime = 0f;
                    }
                    UpdateIdleFx(frameTime);
                    // Both axes swing between 3 and 4 because sin is in [-1,1]. The second axis
                    // uses the argument (500 − t), so the two axes bulge out of step.
                    float sinScale = 0.5f * Mathf.Sin(totalTime * 0.03f) + defaultScale + 0.5f; 
                    float cosScale = 0.5f * Mathf.Sin((bumpedPlayerTransitionTime - totalTime) * 0.03f) + defaultScale + 0.5f;
                    scale.set(sinScale, cosScale);
                    // With the defaults, the pink warning starts at 3000 − 1000 = 2000 and the
                    // node expires at 3000.
                    if (currentStateTime >= flyTimeMS - warningTime)
                    {
                        SetColor(1f, 0.4f, 0.8f, 1f);
                    }
                    if (currentStateTime >= flyTimeMS)
                    {
                        PigGameObj.PlaySound(MidGame.TIMED_NODE_BUZZER_SOUND);
                        ExplodeDieFX();
                        SetState(STATE_START_HIDDEN);
                    }
                    break;
                case STATE_BUMPED_PLAYER:
                    // This runs for one frame only. It activates the next node and passes on the
                    // race owner, or, at the last node, tells starterNPC the race is finished and
                    // which player finished it.
                    if (nextRaceNodeObj != null)
                    {
                        nextRaceNodeObj.TriggerActivate();
                        nextRaceNodeObj.starterNPC = starterNPC;
                    }
                    else
                    {
                        starterNPC.SetRaceIsFinished();
                        starterNPC.PlayerFinishedQuest(lastBumpPlayer);
                    }
                    SetState(STATE_BUMPED_PLAYER_FINISH);
                    break;
                case STATE_BUMPED_PLAYER_FINISH:
                    // bumpedFinishTime is 250. At 125 the progress is 0.5, so the scale is
                    // Lerp(6,0,0.5) = 3 and the trail point sits halfway to the next node.
                    // Mathf.Lerp clamps, so once past 250 the scale stays at 0.
                    float progPercent = currentStateTime / bumpedFinishTime;
                    if (nextRaceNodeObj != null)
                    {
                        PigGameObj.scrapVec1.set(pos);
                        PigGameObj.scrapVec1.lerp(nextRaceNodeObj.pos, progPercent);
                        UpdateNextLineFx(frameTime, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y);
                    }
                    float finalScale = Mathf.Lerp(bumpStartScale, 0f, progPercent);
                    Scale(finalScale);
                    // The node hides on the first frame after 250, and because it goes back to
                    // hidden it can be activated again later.
                    if (currentStateTime > bumpedFinishTime)
                    {
                        SetState(STATE_START_HIDDEN);
                    }
                    break;
            }
        }
    }

    public override void EditorDraw()
    {
        base.EditorDraw();
        // Labels the node "NODE" at half its scale, then resets the shared editor font scale to 1
        // for later draws.
        MidGame.fontDrawerEditor.SetColor(1f, 1f, 1f, Alpha());
        PigGameObj.scrapDrawVec1.set(pos);
        PigGameObj.scrapDrawVec2.set(scale);
        PigGameObj.scrapDrawVec2.multiply(0.5f);
        MidGame.fontDrawerEditor.Clear();
        MidGame.fontDrawerEditor.AppendLocal("NODE");
        MidGame.fontDrawerEditor.Scale(PigGameObj.scrapDrawVec2);
        MidGame.fontDrawerEditor.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f, 2f, 5f);
        MidGame.fontDrawerEditor.Scale(1f);
        // Draws the link to the node with id nextIdLink. If no object comes back, the id is
        // cleared to -1 so it isn't saved.
        editorNodeObj = PigGameObj.ManageDrawObjLink(editorNodeObj, nextIdLink, pos);
        if (editorNodeObj == null)
        {
            nextIdLink = -1;
        }
    }

    public override void Draw()
    {
        // Hidden nodes draw nothing.
        if (currentState != STATE_START_HIDDEN)
        {
            base.Draw();
        }
    }

    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int nameIndex = 0;
        // Writes the link and then the fly time after the base fields. LoadLevelData must read
        // them in this same order, with editorNames giving the labels.
        saveStr = base.SaveEditorData(saveStr, verbose);
        saveStr = PigGameObj.SaveVerbose(saveStr, WallTimedRaceNode.editorNames[nameIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, nextIdLink);
        nameIndex++;
        saveStr = PigGameObj.SaveVerbose(saveStr, WallTimedRaceNode.editorNames[nameIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, flyTimeSec);
        nameIndex++;
        return saveStr;
    }

    public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);
        PigGameObj.LoadVerbose(scanner, verbose);
        nextIdLink = PigGameObj.LoadInt(scanner);
        PigGameObj.LoadVerbose(scanner, verbose);
        flyTimeSec = PigGameObj.LoadFloat(scanner);
        // Kept in step with the loaded seconds, so 2.5 loads as 2500.
        flyTimeMS = flyTimeSec * 1000f;
    }

    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int nameIndex = 0;
        // Adds the link field and then the fly time, which take info slots 8 and 9 that the two
        // methods below address directly.
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateObjLink(infoButtons[PigGameObj.infoIndex], pmenu, WallTimedRaceNode.editorNames[nameIndex], PigGameObj.infoIndex, this);
        nameIndex++;
        PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, WallTimedRaceNode.editorNames[nameIndex], PigGameObj.infoIndex);
        nameIndex++;
        PigGameObj.infoIndex++;
        return infoButtons;
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], nextIdLink);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[9], flyTimeSec);
    }

    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case 8:
                nextIdLink = inputButton.GetInt();
                break;
            case 9:
                // flyTimeMS isn't refreshed here and keeps its old value until the next Launch or
                // LoadLevelData.
                flyTimeSec = inputButton.GetFloat();
                break;
        }
    }

    public override void Copy(PigGameObj src)
    {
        base.Copy(src);
        // Only the editor-set fields are copied. flyTimeMS is rebuilt from flyTimeSec when the
        // copy is launched.
        WallTimedRaceNode wallTimedRaceNode = (WallTimedRaceNode)src;
        nextIdLink = wallTimedRaceNode.nextIdLink;
        flyTimeSec = wallTimedRaceNode.flyTimeSec;
    }
    
    /// <summary>
    /// Hides the inherited playSpeed, so animations made in this class use this value.
    /// </summary>
    public new float playSpeed = 0.041666668f;
    /// <summary>
    /// Null means this is the last node in the chain.
    /// </summary>
    public WallTimedRaceNode nextRaceNodeObj;
    /// <summary>
    /// Set on the first node through SetStarterNPC and then passed along at each bump, so the last
    /// node can report to it.
    /// </summary>
    public CakeQuestNPC starterNPC;
    /// <summary>
    /// Idle-only clock that drives the scale pulse, kept apart from currentStateTime because that
    /// one is reset while gameplay is paused.
    /// </summary>
    private float totalTime;
    private Player lastBumpPlayer;
    public const int EDITOR_NEXT_LINK = 8;
    public const int EDITOR_FLY_TIME = 9;
    private float flyTimeSec = 3f;
    private float flyTimeMS = 3000f;
    private float warningTime = 1000f;
    private DelayTimer idleFxTimer = new DelayTimer(30f);
    private DelayTimer nextFxTimer = new DelayTimer(10f);
    /// <summary>
    /// -1 means no link. It is resolved in FinalLevelPrep and may be cleared in EditorDraw.
    /// </summary>
    private int nextIdLink = -1;
    private static float introTime = 500f; 
    private static float bumpedFinishTime = 250f;
    private static float defaultScale = 3f;
    private static float bumpStartScale = 6f;
    private static string[] editorNames = new string[]
    {
        "Next ID Link",
        "Fly Time (Sec)"
    };
}
