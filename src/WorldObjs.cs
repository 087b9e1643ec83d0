/*
 * Defines three pooled world-map objects. WorldArrow is a player-owned pointer: every 1000 steps
 * of its DelayTimer it looks for a target (the next clam the player needs, or else a warp), then
 * each update places itself, an exclamation mark and a clam icon along the line from the player to
 * that target and fades in and out on a timer. WorldBillboard keeps two fixed pools, one for play
 * and one for the editor, and draws either an area or world sign that bobs, or a pearl-count sign.
 * WorldNodeEditor is an editor-only node whose fields go through save, load and the info box in
 * one shared order. The pools exist only after each class's StaticLoad has run, and the scrap
 * vectors they use belong to PigGameObj.
 */
using System.IO;

using UnityEngine;

public sealed class WorldArrow : SpriteObj {
    /// <summary>
    /// Gets the default value of 0.
    /// </summary>
    public static int STATE_INIT;
    public static int STATE_ON = 1;
    /// <summary>
    /// Fade timings in frame-step units: the off phase lasts up to 10000 and the on phase up to
    /// 4000 before they swap.
    /// </summary>
    private static float alphaOffTime = 10000f;
    private static float alphaOnTime = 4000f;
    public Player ownerPlayer;
    private MapTouchLevelNode mapClam;
    private InterLevelWarp mapWarp;
    private PigGameObj mapObj;
    private float alphaTimer;
    private bool alphaOn;
    private SpriteObj exclamationPointSprite;
    private SpriteObj clamSprite;
    /// <summary>
    /// Sets how often the target search in Update runs; the fade and positioning run on every
    /// update.
    /// </summary>
    private DelayTimer updateTimer = new DelayTimer(1000f);

    public WorldArrow(string _resource, string spriteName, Player newOwner) : base(_resource, spriteName) {
        ownerPlayer = newOwner;
    }

    /// <summary>
    /// Starting alphaTimer at half the off time (5000) makes the first fade-in come after 5000 more
    /// steps, not 10000. The three cleared references mean no target until the first search.
    /// </summary>
    public void Init() {
        origin = new Vec2(0.5f, 0.5f);
        scale = new Vec2(2f, 2f);

        mapClam = null;
        mapWarp = null;
        mapObj = null;
        alphaTimer = alphaOffTime * 0.5f;
        alphaOn = false;
    }

    /// <summary>
    /// The companion sprites take scale and origin as they stand, so this should follow Init to
    /// give them the 2x scale and the centred origin.
    /// </summary>
    public void LoadContent() {
        exclamationPointSprite = new SpriteObj("data/playeranims.png", "mapExclamationPoint");
        exclamationPointSprite.Scale(scale);
        exclamationPointSprite.origin.set(origin);

        clamSprite = new SpriteObj("data/playeranims.png", "mapClam");
        clamSprite.Scale(scale);
        clamSprite.origin.set(origin);
    }

    public override void SetState(int newState) {
        base.SetState(newState);
    }

    /// <summary>
    /// The arrow shows only when its target is in the current level, there is no power-out and it
    /// has an owner. It also needs a squared distance above 60000 (about 245 units), so it hides
    /// near the target. The angle is taken again here from the target-minus-player vector; 57.29578
    /// is 180/π.
    /// </summary>
    public override void Draw() {
        if (mapObj != null && mapObj.currentLevel == MidGame.CurrentLevel() && !MapClam.powerOutActive && ownerPlayer != null) {
            PigGameObj.scrapVec2.set(mapObj.pos);
            PigGameObj.scrapVec2.subtract(ownerPlayer.pos);
            float len2 = PigGameObj.scrapVec2.length2();
            angle = 57.29578f * MathHelp.VectorToAng(PigGameObj.scrapVec2);
            if (len2 > 60000) {
                base.Draw();
                exclamationPointSprite.Draw();
                clamSprite.Draw();
            }
        }
    }

    /// <summary>
    /// Update calls base.Update first. currentStateTime then drives the scale pulse below, and
    /// updateTimer spaces out the costly scans of the clam list and the level's objects.
    /// </summary>
    public override void Update(FrameTime frameTime) {
        base.Update(frameTime);

        float step = frameTime.GetStep();
        updateTimer.update(step);
        currentStateTime += step;
        if (updateTimer.isReady()) {
            updateTimer.reset();
            LevelObj levelObj = MidGame.CurrentLevel();
            // The old target is kept so the fade can restart when the search picks something else.
            PigGameObj oldMapObj = mapObj;
            mapObj = null;
            mapClam = null;
            mapWarp = null;
            // When worldIndexMap is outside pearlWorldCounts, all three targets stay null and the
            // arrow stops drawing and moving.
            if (MidGame.worldIndexMap >= 0 && MidGame.worldIndexMap < MidGame.pearlWorldCounts.Length) {
                int pearlCountWorld = MidGame.playerProgress.PearlCountWorld();
                PlayerProgressLevel nextClamNeeded = MidGame.playerProgress.pearlWorlds[MidGame.worldIndexMap].FindNextClamNeeded();
                // A clam is dropped if the player can't reach it yet. With 3 pearls in the world,
                // clam number 4 is kept and clam number 5 is dropped.
                if (nextClamNeeded != null  &&  nextClamNeeded.clamNum > (pearlCountWorld + 1)) {
                    nextClamNeeded = null;
                }
                // Of the unwon clam nodes in this level with the needed number, the last one in
                // objList wins.
                for (int i = 0;i < MapTouchLevelNode.objList.Length;i++) {
                    if (MapTouchLevelNode.objList[i] != null) {
                        MapTouchLevelNode mapElm = MapTouchLevelNode.objList[i];
                        if (!mapElm.PearlWon() && mapElm.currentLevel == levelObj && nextClamNeeded != null && mapElm.clamNum == nextClamNeeded.clamNum) {
                            mapClam = mapElm;
                            mapObj = mapClam;
                        }
                    }
                }
                // With no clam here, the search moves to warps (classType 151) in this level that
                // lead somewhere (nextAreaType above -1). It notes a warp into the needed clam's
                // area and a warp into area 0.
                if (mapClam == null) {
                    InterLevelWarp interLevelWarp1 = null;
                    InterLevelWarp areaZeroWarp = null;
                    LevelObj activeLevel = MidGame.CurrentLevel();
                    for (int i = 0;i < activeLevel.envCollListCurr;i++) {
                        if (activeLevel.envCollList[i] != null && activeLevel.envCollList[i].classType == 151) {
                            InterLevelWarp warp = (InterLevelWarp)activeLevel.envCollList[i];
                            if (warp.nextAreaType > -1 && warp.currentLevel == levelObj) {
                                if (nextClamNeeded != null && warp.nextAreaType == nextClamNeeded.areaType) {
                                    interLevelWarp1 = warp;
                                }
                                if (warp.nextAreaType == 0) {
                                    areaZeroWarp = warp;
                                }
                            }
                        }
                    }
                    if (interLevelWarp1 != null) {
                        mapObj = interLevelWarp1;
                    } else if (pearlCountWorld < MidGame.pearlWorldCounts[MidGame.worldIndexMap]) {
                        int bestStartPearls = 0;
                        InterLevelWarp bestInterLevel = null;
                        // For each warp, startPearls is the threshold of its area type, if the
                        // player has reached it, or -1. The highest threshold wins, and ties go to
                        // the later warp because of >=. With 12 pearls and thresholds of 0 for the
                        // main hub, 10 for alpha and 20 for beta, the alpha warp wins with 10.
                        int startPearls = -1;
                        for (int i = 0;i < activeLevel.envCollListCurr;i++) {
                            if (activeLevel.envCollList[i] != null && activeLevel.envCollList[i].classType == 151) {
                                InterLevelWarp warp = (InterLevelWarp)activeLevel.envCollList[i];
                                if (warp.nextAreaType > -1 && warp.currentLevel == levelObj) {
                                    // interLevelWarp1 is reused here to hold the last warp that
                                    // leads somewhere. It is the fallback when no warp's threshold
                                    // is met.
                                    interLevelWarp1 = warp;
                                    startPearls = -1;
                                    if (warp.nextAreaType == 0 && pearlCountWorld >= MidGame.startingPearlsMainHub[MidGame.worldIndexMap]) {
                                        startPearls = MidGame.startingPearlsMainHub[MidGame.worldIndexMap];
                                    }
                                    if (warp.nextAreaType == 1 && pearlCountWorld >= MidGame.startingPearlsAlphaModule[MidGame.worldIndexMap]) {
                                        startPearls = MidGame.startingPearlsAlphaModule[MidGame.worldIndexMap];
                                    }
                                    if (warp.nextAreaType == 2 && pearlCountWorld >= MidGame.startingPearlsBetaModule[MidGame.worldIndexMap]) {
                                        startPearls = MidGame.startingPearlsBetaModule[MidGame.worldIndexMap];
                                    }
                                    if (warp.nextAreaType == 3 && pearlCountWorld >= MidGame.startingPearlsGammaModule[MidGame.worldIndexMap]) {
                                        startPearls = MidGame.startingPearlsGammaModule[MidGame.worldIndexMap];
                                    }
                                    if (startPearls > -1 && startPearls >= bestStartPearls) {
                                        bestStartPearls = startPearls;
                                        bestInterLevel = warp;
                                    }
                                }
                            }
                        }
                        if (bestInterLevel != null) {
                            mapWarp = bestInterLevel;
                            mapObj = mapWarp;
                        } else if (interLevelWarp1 != null) {
                            mapWarp = interLevelWarp1;
                            mapObj = interLevelWarp1;
                        } else if (areaZeroWarp != null) {
                            mapObj = areaZeroWarp;
                        }
                    }
                }
                // A new target restarts the fade at half the off time, so the arrow fades out and
                // waits before showing again.
                if (oldMapObj != mapObj) {
                    alphaTimer = alphaOffTime * 0.5f;
                    alphaOn = false;
                }
            }
        }
        // In the on phase alpha moves 3% of the way to 1 on each update; in the off phase it moves
        // 10% of the way to 0, so fading out is faster. From alpha 0, one on-phase update gives
        // 0.03.
        if (mapObj != null) {
            alphaTimer += step;
            if (alphaOn) {
                if (alphaTimer > alphaOnTime) {
                    alphaTimer = 0f;
                    alphaOn = false;
                }
                Alpha(Mathf.Lerp(color.a, 1.0f, 0.03f));
            } else {
                if (alphaTimer > alphaOffTime) {
                    alphaTimer = 0f;
                    alphaOn = true;
                }
                Alpha(Mathf.Lerp(color.a, 0.0f, 0.1f));
            }

            // scrapVec2 becomes a vector of length 80 from the player towards the target, and the
            // arrow sits at its tip. These scrap vectors are shared statics, so they are used at
            // once and not kept.
            PigGameObj.scrapVec2.set(mapObj.pos);
            PigGameObj.scrapVec2.subtract(ownerPlayer.pos);
            PigGameObj.scrapVec2.normalize();
            PigGameObj.scrapVec2.multiply(80f);
            angle = 57.29578f * MathHelp.VectorToAng(PigGameObj.scrapVec1);
            PigGameObj.scrapVec1.set(ownerPlayer.pos);
            PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
            pos.set(PigGameObj.scrapVec1);
            exclamationPointSprite.pos.set(PigGameObj.scrapVec1);
            // The same vector is rescaled to 160, so the clam icon sits twice as far out on the
            // same line. The icons copy the arrow's alpha so all three fade together.
            PigGameObj.scrapVec2.normalize();
            PigGameObj.scrapVec2.multiply(160f);
            PigGameObj.scrapVec1.set(ownerPlayer.pos);
            PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
            clamSprite.pos.set(PigGameObj.scrapVec1);
            exclamationPointSprite.Alpha(Alpha());
            clamSprite.Alpha(Alpha());

            // The scale pulses between 2.0 and 2.6 around 2.3, with a period of 2π/0.01, about 628
            // units of state time. It is pushed to both icons so they pulse with the arrow.
            float newScale = 0.3f * Mathf.Sin(currentStateTime * 0.01f) + 2.3f;
            scale.set(newScale, newScale);
            origin.set(0.5f);
            exclamationPointSprite.Scale(scale);
            exclamationPointSprite.origin.set(origin);
            clamSprite.Scale(scale);
            clamSprite.origin.set(origin);
        }
    }
}
/// <summary>
/// A wall object that shows either the next-world sign with a pearl count or a bobbing area or
/// world sign. Instances come only from the two static pools.
/// </summary>
public sealed class WorldBillboard : WallBlock {
    /// <summary>
    /// Anim 0 is the next-world sign, 1 to 4 follow area type and 5 to 13 follow world type;
    /// PlayAnimAreaType and PlayAnimWorldType add the type to these bases.
    /// </summary>
    private const int ANIMS_NEXT_WORLD = 0;
    private const int ANIMS_MAIN_HUB = 1;
    private const int ANIMS_ALPHA = 2;
    private const int ANIMS_BETA = 3;
    private const int ANIMS_GAMMA = 4;
    private const int ANIMS_TENNIS = 5;
    private const int ANIMS_TUBESTATION = 6;
    private const int ANIMS_CAKE = 7;
    private const int ANIMS_SUSHI = 8;
    private const int ANIMS_POOL = 9;
    private const int ANIMS_UNLOCK = 10;
    private const int ANIMS_KITCHEN = 11;
    private const int ANIMS_FARM = 12;
    private const int ANIMS_RACE = 13;
    private const int ANIMS_MAX = 14;

    /// <summary>
    /// Each of the two pools holds 12 objects.
    /// </summary>
    public const int objMax = 12;
    /// <summary>
    /// objList points at the game or the editor pool, whichever was chosen last; it is not a pool
    /// of its own.
    /// </summary>
    private static WorldBillboard[] objList;
    private static WorldBillboard[] objListGame;
    private static WorldBillboard[] objListEditor;
    private static SpriteAnimationSet spriteAnimSet;
    private static float defaultScale = 2f;
    private static Vec2 bodyOfs = new Vec2(-16f, -16f);
    /// <summary>
    /// The bob sine has a period of 2π/0.0025, about 2513 units of scaled time.
    /// </summary>
    private static float bobTimeMod = 0.0025f;

    private FontDrawer fontDrawer;
    private Vec2 numberOfs = new Vec2(65f, -20f);
    private float bobTime;
    /// <summary>
    /// bobY holds 14 only until the first Update, which replaces it with a sine in -1..1. Before
    /// that, GetBobPosY returns 14 × 3 = 42; after it, the lift stays within ±3.
    /// </summary>
    private float bobY = 14f;
    private float bobYMod = 3f;
    
    /// <summary>
    /// These hit sizes are replaced by LoadContent, which StaticLoad calls on every pooled
    /// instance.
    /// </summary>
    public WorldBillboard() {
        cellWidth = 96;
        cellHeight = 96;
        hitWidthHalf = 200f;
        hitHeightHalf = 150f;
        worldType = 0;
        editorSinglePlacement = true;
    }

    /// <summary>
    /// Unlike the base class, this only records the state and restarts its clock.
    /// </summary>
    public override void SetState(int newState) {
        currentStateTime = 0f;
        currentState = newState;
    }

    /// <summary>
    /// The animation set is built once. Anims 1–4 sit on row 0 from x 1152 in 144-pixel steps
    /// (1152, 1296, 1440, 1584). The world anims start at x 0 with the same step, except that x is
    /// not advanced after index 10 (ANIMS_UNLOCK). So index 10 and 11 both start at 720, and index
    /// 13 starts at 1008.
    /// </summary>
    public static void StaticLoad() {
        if (spriteAnimSet == null) {
            spriteAnimSet = new SpriteAnimationSet("data/menuart.png", ANIMS_MAX, 96, 96);
            int cellSize = 32;
            int yPos = cellSize * 5;
            int col = cellSize * 3;
            spriteAnimSet.InitAnimData(ANIMS_NEXT_WORLD, true, new Point(35 * cellSize, 12 * cellSize), 1, yPos, col);
            int xPos = 1152;
            int startY = 0;
            yPos = 144;
            col = 80;
            spriteAnimSet.InitAnimData(ANIMS_MAIN_HUB, true, new Point(xPos, startY), 1, yPos, col); xPos += yPos;
            spriteAnimSet.InitAnimData(ANIMS_ALPHA, true, new Point(xPos, startY), 1, yPos, col); xPos += yPos;
            spriteAnimSet.InitAnimData(ANIMS_BETA, true, new Point(xPos, startY), 1, yPos, col); xPos += yPos;
            spriteAnimSet.InitAnimData(ANIMS_GAMMA, true, new Point(xPos, startY), 1, yPos, col); xPos += yPos;
            
            startY = 0;
            xPos = 0;
            for (int i = 0;i < 9;i++) {
                spriteAnimSet.InitAnimData(ANIMS_TENNIS + i, true, new Point(xPos, startY), 1, yPos, col);
                if (ANIMS_TENNIS + i != ANIMS_UNLOCK) {
                    xPos += yPos;
                }
            }
        }

        // The pools are made once, but every call marks all 24 objects deleted, so each load
        // starts with empty pools. The call ends with objList on the editor pool.
        if (objListGame == null) {
            objListGame = new WorldBillboard[objMax];
            for (int i = 0;i < objListGame.Length;i++) {
                objListGame[i] = new WorldBillboard();
                objListGame[i].LoadContent();
            }
            objListEditor = new WorldBillboard[objMax];
            for (int i = 0;i < objListEditor.Length;i++) {
                objListEditor[i] = new WorldBillboard();
                objListEditor[i].LoadContent();
            }
        }
        objList = objListGame;
        for (int i = 0;i < objList.Length;i++) {
            objList[i].SetDeleted();
        }
        objList = objListEditor;
        for (int i = 0;i < objList.Length;i++) {
            objList[i].SetDeleted();
        }
    }

    /// <summary>
    /// The hit half-size becomes 150 × scale 2 = 300 on each axis. The 800,800 position holds only
    /// until Launch sets the real one.
    /// </summary>
    public override void LoadContent() {
        base.LoadContent();
        fontDrawer = new FontDrawer(MidGame.talkFont);
        fontDrawer.SetColor(0.9f, 0.9f, 1.0f);
        pos.x = 800;
        pos.y = 800;
        scale.set(defaultScale);
        origin.set(0.5f);
        hitWidthHalf = 150f;
        hitHeightHalf = 150f;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    /// <summary>
    /// Area type 0 plays anim 1 (main hub) and 3 plays anim 4 (gamma). There is no range check.
    /// </summary>
    public void PlayAnimAreaType(int newAreaType) {
        PlayAnim(ANIMS_MAIN_HUB + newAreaType, 1f);
    }

    /// <summary>
    /// World type 0 plays anim 5 and 8 plays anim 13, the last anim in the set.
    /// </summary>
    public void PlayAnimWorldType(int newWorldType) {
        PlayAnim(ANIMS_TENNIS + newWorldType, 1f);
    }

    /// <summary>
    /// Launch always switches to anim 0, the next-world sign. To show an area or world sign, call
    /// PlayAnim after Launch.
    /// </summary>
    public void Launch(Vec2 spawnPos) {
        Spawn();
        pos.set(spawnPos);
        currentAnimation = NewAnimationAndShadow(spriteAnimSet, 0, animTimePerFrame, 1f);
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }

    /// <summary>
    /// Level files always load into the game pool and register with the level as wall objects.
    /// LoadLevelData sets pos before Launch reuses it. It returns null when every slot is in use or
    /// the level gives no slot.
    /// </summary>
    public static WorldBillboard LaunchObj(StringReader scanner, bool verbose) {
        objList = objListGame;
        for (int i = 0;i < objList.Length;i++) {
            if (objList[i].Deleted()) {
                if (MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0) {
                    objList[i].LoadLevelData(scanner, verbose);
                    objList[i].Launch(objList[i].pos);
                    return objList[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The pool is chosen by the editor flag, and the object registers as an other object instead
    /// of a wall object.
    /// </summary>
    public static WorldBillboard LaunchObj(Vec2 spawnPos) {
        if (PigGameBase.editorActive) {
            objList = objListEditor;
        } else {
            objList = objListGame;
        }
        for (int i = 0;i < objList.Length;i++) {
            if (objList[i].Deleted()) {
                if (MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0) {
                    objList[i].Launch(spawnPos);
                    return objList[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The return value is always true.
    /// </summary>
    public override bool PlayerBumped(Player player) {
        return true;
    }

    /// <summary>
    /// The step is scaled by lm before it drives the state clock and the bob.
    /// </summary>
    public override void Update(FrameTime frameTime) {
        base.Update(frameTime);
        float step = frameTime.GetStep();
        step *= lm;
        currentStateTime += step;

        bobTime += step;
        bobY = Mathf.Sin(bobTimeMod * bobTime);
    }

    public float GetBobPosY() {
        return bobY * bobYMod;
    }

    /// <summary>
    /// The next-world sign draws its count at pos plus numberOfs, centred by taking half the text
    /// width. In world-map goal mode it shows the pearls needed until the player's total reaches
    /// worldPearlsToFinish, then the localized "OPEN!". Other signs draw layer 1 with shadowAlpha
    /// at pos, then layer 0 moved by bodyOfs and lifted by the bob.
    /// </summary>
    public override void Draw() {
        if (currentAnimation.AnimIndex() == ANIMS_NEXT_WORLD) {
            base.Draw();
            PigGameObj.scrapDrawVec1.set(pos);
            PigGameObj.scrapDrawVec1.add(numberOfs);
            PigGameObj.PrepScrapDrawVecs_ObjPostoScreenPosGame(PigGameObj.scrapDrawVec1, 0f);
            fontDrawer.Clear();
            GameMode gameMode = MidGame.CurrentLevel().gameMode;
            if (gameMode.goalType == LevelObj.GOAL_WORLD_MAP) {
                GameModeWorldMap gameModeWorldMap = (GameModeWorldMap)gameMode;
                if (MidGame.playerProgress.PearlCount() < gameModeWorldMap.worldPearlsToFinish) {
                    fontDrawer.Append(gameModeWorldMap.worldPearlsToFinish);
                    fontDrawer.drawString(PigGameObj.scrapDrawVec1.x - fontDrawer.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y);
                } else {
                    fontDrawer.AppendLocal("OPEN!");
                    fontDrawer.drawString(PigGameObj.scrapDrawVec1.x - fontDrawer.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y);
                }
            }
        } else {
            currentAnimation.Draw(1, pos, angle, origin, scale, 0f, 0f, 0f, PigGameObj.shadowAlpha);
            PigGameObj.scrapDrawVec1.set(pos);
            PigGameObj.scrapDrawVec1.add(bodyOfs);
            PigGameObj.scrapDrawVec1.y -= GetBobPosY();
            currentAnimation.Draw(0, PigGameObj.scrapDrawVec1, angle, origin, scale, color);
        }
    }
}
/// <summary>
/// An editor node that carries a target level file, a title, a connect id, a pearl requirement, a
/// boss icon and a next world. Instances come only from a static pool of 10.
/// </summary>
public sealed class WorldNodeEditor : AnimSpriteObj {
    protected const int ANIMS_IDLE = 0;
    protected const int ANIMS_MAX = 1;

    public const int objMax = 10;
    private static WorldNodeEditor[] objList;
    private static SpriteSheet spriteSheet = null;
    private static SpriteAnimShared[] spriteAnimShared = null; 
    private static float playSpeed = 1.0f;
    /// <summary>
    /// These numbers index the info-button array, so the extra buttons are taken to start at slot
    /// 8. They must keep the order of editorNames and of InfoBoxPopulateExtra.
    /// </summary>
    public const int EDITOR_TALK_INDEX = 8;
    public const int EDITOR_LEVEL_NAME1 = 9;
    public const int EDITOR_TAG = 10;
    public const int EDITOR_CONNECT_ID1 = 11;
    public const int EDITOR_PEARLS_REQUIRED1 = 12;
    public const int EDITOR_BOSS_ICON_REQUIRED = 13;
    public const int EDITOR_NEXT_WORLD = 14;
    /// <summary>
    /// One label order serves save, load and the info box. A change here must go into all three.
    /// </summary>
    private static string[] editorNames = new string[]{"Talk Index", 
        "LevelWorldFile1", 
        "LevelWorldTitle1",
        "ConnectObjId_InWorld1",
        "PearlsRequired1",
        "Boss Icon Required",
        "Next World"
    };

    public int pearlsRequired;
    private int talkIndex = -1;
    public string levelFileName1 = "Test";
    public string nameTag = "My World Node";
    public int connectId1 = -1;
    public int bossIconRequired = -1;
    /// <summary>
    /// The default of -1 means no next world; it is also the low end of the range
    /// InfoBoxEditValueExtra allows.
    /// </summary>
    public int nextWorldType = -1;

    public WorldNodeEditor() {
        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
        cellWidth = 64;
        cellHeight = 64;
        hitWidthHalf = 16f;
        hitHeightHalf = 16f;
    }

    /// <summary>
    /// StaticLoad runs first so spriteSheet exists before InitAnim. When StaticLoad builds the
    /// pool, objList is assigned before these LoadContent calls, so the nested call doesn't build
    /// the pool again.
    /// </summary>
    public override void LoadContent() {
        StaticLoad();
        int cellWidthStart = 16;
        int cellHeightStart = 16;
        InitAnim(ANIMS_IDLE, true, cellWidthStart, cellHeightStart, new Point(8, 2), 1);
        scale.set(1f);
        origin.set(0.5f);
        hitWidthHalf = 16f;
        hitHeightHalf = 16f;     
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    /// <summary>
    /// The new anim's shared data is written back into spriteAnimShared at its index.
    /// </summary>
    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames) {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// The object registers with the level as an other object. Collision is turned off at launch.
    /// </summary>
    public static WorldNodeEditor LaunchObj(Vec2 newPos, float newAngle) {
        for (int i = 0;i < objList.Length;i++) {
            if (objList[i].Deleted()) {
                if (MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0) {
                    objList[i].Launch(newPos, newAngle);
                    return objList[i];
                }
            }
        }
        return null;
    }

    public void Launch(Vec2 newPos, float newAngle) {
        Spawn();
        pos.set(newPos.x, newPos.y);
        angle = newAngle;
        PlayAnim(ANIMS_IDLE, playSpeed);
        collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        CollOn(false);
    }

    /// <summary>
    /// Loading from a level file takes the first deleted slot without asking the level for one. It
    /// returns null only when all 10 slots are in use.
    /// </summary>
    public static WorldNodeEditor LaunchObj(System.IO.StringReader scanner, bool verbose) {
        for (int i = 0;i < objList.Length;i++) {
            if (objList[i].Deleted()) {
                objList[i].LoadLevelData(scanner, verbose);
                objList[i].Launch(objList[i].pos, objList[i].angle);
                return objList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The sheet and pool are made once, and the pool starts with every object deleted.
    /// MapTouchWorldNode.StaticLoad runs on every call.
    /// </summary>
    public static void StaticLoad() {
        if (spriteSheet == null) {
            spriteSheet = new SpriteSheet("data/levelobjs.png");
        }

        if (objList == null) {
            objList = new WorldNodeEditor[objMax];
            for (int i = 0;i < objList.Length;i++) {
                objList[i] = new WorldNodeEditor();
                objList[i].LoadContent();
            }
            for (int i = 0;i < objList.Length;i++) {
                objList[i].SetDeleted();
            }
        }
        MapTouchWorldNode.StaticLoad();
    }

    /// <summary>
    /// The frame number is clamped before drawing, so a frame index left out of range is pulled
    /// back into range.
    /// </summary>
    public override void EditorDraw() {
        currentAnim.ClampFrameNum();
        DrawSpriteAnimCamera(currentAnim, 0);
    }

    /// <summary>
    /// Values follow the base data in a fixed order: talk index, level file, title, connect id,
    /// pearls, boss icon, next world. iter only picks the label for verbose output. LoadLevelData
    /// must read them in the same order.
    /// </summary>
    public override string SaveEditorData(string saveStr, bool verbose) {
        int iter = 0;
        saveStr = base.SaveEditorData(saveStr, verbose);
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[iter], verbose);
        saveStr = EditObj.saveValue(saveStr, talkIndex);    iter++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[iter], verbose);
        saveStr = EditObj.saveValue(saveStr, levelFileName1);    iter++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[iter], verbose);
        saveStr = EditObj.saveValue(saveStr, nameTag);    iter++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[iter], verbose);
        saveStr = EditObj.saveValue(saveStr, connectId1);    iter++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[iter], verbose);
        saveStr = EditObj.saveValue(saveStr, pearlsRequired);    iter++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[iter], verbose);
        saveStr = EditObj.saveValue(saveStr, bossIconRequired);    iter++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[iter], verbose);
        saveStr = EditObj.saveValue(saveStr, nextWorldType);    iter++;
        return saveStr;
    }

    /// <summary>
    /// Fields later than the title are read only from files new enough to hold them: connect id
    /// from version 6, pearls from 5, boss icon from 44 and next world from 54. A version-5 file
    /// gets connectId1 0, reads its pearls and gets bossIconRequired -1.
    /// </summary>
    public override void LoadLevelData(System.IO.StringReader scanner, bool verbose) {
        base.LoadLevelData(scanner, verbose);
        PigGameObj.LoadVerbose(scanner, verbose);
        talkIndex = PigGameObj.LoadInt(scanner);
        PigGameObj.LoadVerbose(scanner, verbose);
        levelFileName1 = PigGameObj.LoadString(scanner);
        PigGameObj.LoadVerbose(scanner, verbose);
        nameTag = PigGameObj.LoadString(scanner);
        connectId1 = 0;
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 6) {
            PigGameObj.LoadVerbose(scanner, verbose);
            connectId1 = PigGameObj.LoadInt(scanner);
        }
        pearlsRequired = 0;
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 5) {
            PigGameObj.LoadVerbose(scanner, verbose);
            pearlsRequired = PigGameObj.LoadInt(scanner);
        }
        bossIconRequired = -1;
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 44) {
            PigGameObj.LoadVerbose(scanner, verbose);
            bossIconRequired = PigGameObj.LoadInt(scanner);
        }
        // nextWorldType is not reset here, so below version 54 it keeps its current value, -1 on a
        // fresh object.
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 54) {
            PigGameObj.LoadVerbose(scanner, verbose);
            nextWorldType = PigGameObj.LoadInt(scanner);
        }

    }

    /// <summary>
    /// Seven buttons are added in editorNames order, and PigGameObj.infoIndex moves forward by 7.
    /// The level-file button is built from null with the file helper, not from the existing button.
    /// </summary>
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu) {
        int iter = 0;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[iter], PigGameObj.infoIndex);    iter++;    PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFile(null, pmenu, editorNames[iter], PigGameObj.infoIndex);    iter++;    PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateText(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[iter], PigGameObj.infoIndex);    iter++;    PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[iter], PigGameObj.infoIndex);    iter++;    PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[iter], PigGameObj.infoIndex);    iter++;    PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[iter], PigGameObj.infoIndex);    iter++;    PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[iter], PigGameObj.infoIndex);    iter++;    PigGameObj.infoIndex++;
        return infoButtons;
    }

    /// <summary>
    /// A valid index adds " (3)" plus the localized world name to the button label. An index out of
    /// range, -1 included, adds nothing.
    /// </summary>
    public static void SetupDetailsWorldType(EditorButtonInput exButton, int worldIndexNew) {
        if (worldIndexNew >= 0 && worldIndexNew < MidGame.getWorldNames().Length) {
            string wName = "(" + worldIndexNew + ")" + I2.Loc.ScriptLocalization.Get(MidGame.getWorldNames(worldIndexNew));
            exButton.AddToButtonName(" " + wName);
        }
    }

    /// <summary>
    /// The boss icon and next-world buttons get their detail text before their values are set.
    /// </summary>
    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons) {
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_TALK_INDEX], talkIndex);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_LEVEL_NAME1], levelFileName1);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_TAG], nameTag);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_CONNECT_ID1], connectId1);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_PEARLS_REQUIRED1], pearlsRequired);
        UnlockTubeDoor.SetupDetailsBossIcon((EditorButtonInput)infoButtons[EDITOR_BOSS_ICON_REQUIRED], bossIconRequired);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_BOSS_ICON_REQUIRED], bossIconRequired);
        SetupDetailsWorldType((EditorButtonInput)infoButtons[EDITOR_NEXT_WORLD], nextWorldType);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_NEXT_WORLD], nextWorldType);
    }

    /// <summary>
    /// The boss icon input goes through GetBossWorldIndex before it is stored. The next world is
    /// clamped to -1..12, so 20 becomes 12 and -5 becomes -1. Both set updateInfoButton so their
    /// labels are rebuilt.
    /// </summary>
    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj) {
        switch (functionNumber) {
        case EDITOR_TALK_INDEX:
            talkIndex = inputButton.GetInt();
            break;
        case EDITOR_LEVEL_NAME1:
            levelFileName1 = inputButton.GetString();
            break;
        case EDITOR_TAG:
            nameTag = inputButton.GetString();
            break;
        case EDITOR_CONNECT_ID1:
            connectId1 = inputButton.GetInt();
            break;
        case EDITOR_PEARLS_REQUIRED1:
            pearlsRequired = inputButton.GetInt();
            break;
        case EDITOR_BOSS_ICON_REQUIRED:
            bossIconRequired = inputButton.GetInt();
            bossIconRequired = UnlockTubeDoor.GetBossWorldIndex(bossIconRequired);
            PigGameObj.updateInfoButton = true;
            break;
        case EDITOR_NEXT_WORLD:
            nextWorldType = inputButton.GetInt();
            if (nextWorldType < -1) {
                nextWorldType = -1;
            } else if (nextWorldType > 12) {
                nextWorldType = 12;
            } 
            PigGameObj.updateInfoButton = true;
            break;
        }
    }

    /// <summary>
    /// The base fields are copied first. The cast throws InvalidCastException if src is not a
    /// WorldNodeEditor.
    /// </summary>
    public override void Copy(PigGameObj src) {
        base.Copy(src);
        WorldNodeEditor srcObj = (WorldNodeEditor)src;
        talkIndex = srcObj.talkIndex;
        levelFileName1 = srcObj.levelFileName1;
        nameTag = srcObj.nameTag;
        connectId1 = srcObj.connectId1;
        pearlsRequired = srcObj.pearlsRequired;
        bossIconRequired = srcObj.bossIconRequired;
        nextWorldType = srcObj.nextWorldType;
    }
}
