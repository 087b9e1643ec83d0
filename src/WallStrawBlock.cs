/*
 * Runs a chain of straw wall tiles that carries balls sucked in at one end through each tile in
 * turn and spits them out at the far end. Tiles link through prevStraw and nextStraw, which
 * FinalLevelPrep resolves from saved ids and the editor maintains, and on the first non-editor
 * Update after Launch each tile walks the chain to cache its begin and end tiles, while the end
 * tiles work out an exit side, angle and position. A player's air suction reported through
 * AirSuckBumped is checked in the next Update, turning on suction at the opposite end, and a ball
 * that bumps an end tile on its exit side is deleted and stored as attribute numbers. Update hands
 * that record one tile onward per transit timer tick until the last tile respawns the object. A
 * static holdingBallList of 30 slots records which tiles hold something, so static methods can
 * count held balls across the level.
 */
using UnityEngine;
using System;

public class WallStrawBlock : WallBlock {
    /// <summary>
    /// Indices 14 to 25 name cells that StaticLoad takes from row 6 of the sheet; Launch uses the
    /// row-6 bulge cells when classType is not 112.
    /// </summary>
    public const int ANIMS_SUB_HORIZ = 14;
    public const int ANIMS_SUB_CORNER_UP_RIGHT = 15;
    public const int ANIMS_SUB_CORNER_UP_LEFT = 16;
    public const int ANIMS_SUB_CORNER_LO_LEFT = 17;
    public const int ANIMS_SUB_CORNER_LO_RIGHT = 18;
    public const int ANIMS_SUB_VERT = 19;
    public const int ANIMS_SUB_END_LEFT = 20;
    public const int ANIMS_SUB_BULGE = 21;
    public const int ANIMS_SUB_END_RIGHT = 22;
    public const int ANIMS_SUB_END_UP = 23;
    public const int ANIMS_SUB_END_DOWN = 24;
    public const int ANIMS_SUB_BULGE_SPIKES = 25;
    public const int ANIMS_ABOVE_BULGE_SPIKES = 26;
    /// <summary>
    /// ANIMS_ABOVE_BULGE maps to cell (47, 5), and ANIMS_MAX sizes the animation set, so valid
    /// indices run from 0 to 26.
    /// </summary>
    protected static int ANIMS_ABOVE_BULGE = 10;
    protected static int ANIMS_MAX = 27;

    /// <summary>
    /// END moves a held object toward nextStraw and endStraw, and BEGIN moves it toward prevStraw
    /// and beginStraw. NONE is set once transitSuctionTimer runs out without being reset, and a
    /// held object then stays where it is.
    /// </summary>
    public enum TRANSIT_DIRECTION : int {
        NONE = 0,
        BEGIN = 1,
        END = 2,
    }

    /// <summary>
    /// Caps the shared holdingBallList; when all 30 slots belong to other tiles, AddHoldingObj
    /// returns -1 but still stores the attribute on the tile.
    /// </summary>
    private const int holdingListMax = 30;
    /// <summary>
    /// Shared across instances so that tiles launched one after another start on different
    /// animation frames.
    /// </summary>
    private static int nextAnimFrame = 0;
    public TRANSIT_DIRECTION transitDirection;
    /// <summary>
    /// Bounds the chain walks in FindTheEnd and FindTheBegin to 500 links, so a looping link cannot
    /// keep them running.
    /// </summary>
    private static int strawConnectMax = 500;
    /// <summary>
    /// Shared cursor for the chain walks in PassDirection, FindTheEnd and FindTheBegin; each walk
    /// overwrites it.
    /// </summary>
    public static WallStrawBlock tempStraw = null;
    private static WallStrawBlock tempBall = null;
    /// <summary>
    /// Distance from the tile centre to exitPos, measured along the exit angle.
    /// </summary>
    private static float exitDist = 38f;
    private static int maxSuction = 8;
    /// <summary>
    /// Static and shared by every instance; each constructor refills it with i * 60, giving 0, 60,
    /// 120 and so on up to 420 for the 8 forward suction points.
    /// </summary>
    private static float[] forwardSuctionPosDist = new float[maxSuction];
    /// <summary>
    /// The player's head must be closer than 192 units for suction on this tile to count.
    /// </summary>
    private static float strawSuctionCloseDist = 192f;
    /// <summary>
    /// Centre value for the bulge scale while the tile holds something; DrawBulge also uses it as
    /// the point of full opacity.
    /// </summary>
    private static float transitBulgeSize = 3.5f;
    private static float defaultScale = 2.0f;
    /// <summary>
    /// Limits the recursion of BumpUpScaleNext and BumpUpScalePrev to 500 tiles per pulse.
    /// </summary>
    private static int recurseCheckMax = 500;
    /// <summary>
    /// Public and static, so one list serves every straw; each entry is a tile that holds an
    /// object, or null.
    /// </summary>
    public static WallStrawBlock[] holdingBallList = new WallStrawBlock[holdingListMax];
    /// <summary>
    /// Side numbers that SideMatchesExit compares SideHit (from CoveredSideFind) and exitSide
    /// against.
    /// </summary>
    private int LEFT_SIDE = 0;
    private int BOTTOM_SIDE = 1;
    private int RIGHT_SIDE = 2;
    private int TOP_SIDE = 3;
    private SpriteAnimation bulgeAnim = null;
    private SpriteAnimation bulgeAnimSpikes = null;
    protected static SpriteAnimationSet spriteAnimSet = null;
    /// <summary>
    /// Stays -1 until Launch; EditorDraw refreshes it from GetAnimIndex.
    /// </summary>
    private int shapeType = -1;
    public float playSpeed = 0.5f;
    /// <summary>
    /// Level ids of the neighbouring tiles, where -1 means none. They are saved and loaded as
    /// editor data, and FinalLevelPrep turns them into the prevStraw and nextStraw references.
    /// </summary>
    public int prevIdLink = -1;
    public int nextIdLink = -1;
    /// <summary>
    /// Set by InfoBoxEditValueExtra when an id is typed in; EditorDraw then writes the matching
    /// back-link onto the neighbour and clears the flag.
    /// </summary>
    public bool previdUpdated;				// used for serialization
    public bool nextidUpdated;				// used for serialization
    /// <summary>
    /// Typed as PigGameObj but cast to WallStrawBlock wherever the chain is walked; FinalLevelPrep
    /// nulls them unless the target's class type is 112 or 113.
    /// </summary>
    public PigGameObj prevStraw;
    public PigGameObj nextStraw;
    /// <summary>
    /// Cached chain ends, filled by FindEnds or by another tile's walk; a tile equal to either one
    /// is an entry and exit point.
    /// </summary>
    private WallStrawBlock endStraw;
    private WallStrawBlock beginStraw;
    /// <summary>
    /// Set by AirSuckBumped and nulled at the end of every TestSuckingPlayer, so suction has to be
    /// reported again on each frame to keep working.
    /// </summary>
    private Player lastSuckingPlayer = null;
    /// <summary>
    /// A tile with neither neighbour gets both flags from FindTheEnd and FindTheBegin, and FindEnds
    /// then clears both.
    /// </summary>
    private bool isTheEnd = false;
    private bool isTheBegin = false;
    private int collHitFlags = 49;
    private bool findEnds = true;
    /// <summary>
    /// Stays -1 on tiles that are not chain ends; -1 matches no case in SideMatchesExit, so such
    /// tiles never take in balls or react to suction.
    /// </summary>
    private int exitSide = -1;
    /// <summary>
    /// exitPos and exitAng give the spawn point and direction for objects leaving the straw, and
    /// also orient the forward suction points.
    /// </summary>
    private Vec2 exitPos = new Vec2(0f);
    private float exitAng = 0;
    private int SideHit = -1;
    /// <summary>
    /// Set on the far end tile while a player sucks at this chain; Update clears it each time
    /// airSuckResetTimer fires.
    /// </summary>
    private bool airSucking = false;
    private Vec2[] forwardSuctionPos = new Vec2[maxSuction];
    /// <summary>
    /// How many forward suction points are used; passedAirSuckBump sets it to the player's
    /// maxSuckIndex + 1.
    /// </summary>
    private int forwardMaxSuckIndex = 2;
    private Vec2 bulgeScale = new Vec2(defaultScale);
    private DelayTimer airSuckResetTimer = new DelayTimer(100);
    private DelayTimer airSuckDrawTimer = new DelayTimer(500);
    /// <summary>
    /// Counts the links visited by the latest FindTheEnd or FindTheBegin walk.
    /// </summary>
    private int inBetweenCount = 0;
    /// <summary>
    /// Extra data about the held object, such as quest, disguise, powerup or part type, or bomb
    /// flags packed into bits; -1 when the tile is empty.
    /// </summary>
    private int holdingAttr = -1;
    /// <summary>
    /// specialAttribute of the held object, or -1 when empty. oldTransitBallAttr keeps the last
    /// value so DrawBulge can choose the right sprite while the bulge shrinks.
    /// </summary>
    private int transitBallAttr = -1;
    private int oldTransitBallAttr = -1;
    /// <summary>
    /// Spawn position and velocity of a held bomb or bramble ball, passed along the chain so a
    /// respawning bomb keeps them.
    /// </summary>
    private Vec2 transitBallOriginPos = new Vec2(0f);
    private Vec2 transitBallOriginVel = new Vec2(0f);
    /// <summary>
    /// transitTimer sets the pace of hand-offs between tiles (100); transitSuctionTimer clears
    /// transitDirection after 250 without a reset.
    /// </summary>
    private DelayTimer transitTimer = new DelayTimer(100);
    private DelayTimer transitSuctionTimer = new DelayTimer(250);
    /// <summary>
    /// Pulsing scale is defaultScale + 0.5 + 0.2 * sin(0.01 t), which swings between 2.3 and 2.7.
    /// </summary>
    private float movingStrawScaleExt = 0.5f;
    private float movingStrawScale = 0.2f;
    /// <summary>
    /// Reset to 0 before each recursive scale pulse.
    /// </summary>
    private int recurseCheckCount = 0;
    /// <summary>
    /// Starts at -1 and goes down by one each Update, while TestSuckingPlayer raises it to 2. With
    /// suction every frame it reads 1 when tested, so the start sound is skipped; after one frame
    /// without suction it reaches 0, and the sound plays again.
    /// </summary>
    private int wasPlayerSucking = -1;


    /// <summary>
    /// Gives a 32 by 32 cell with 16-unit hit half extents. LoadContent later scales these extents
    /// by the tile scale.
    /// </summary>
    public WallStrawBlock() {
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 16.0f;
        hitHeightHalf = 16.0f;
        worldType = 0;
        classType = 112;		// Straw Block
        collFlags = 7;

        // Every instance rewrites the shared distance table with the same values, and also gets
        // its own Vec2 for each forward point.
        for (int i = 0; i < forwardSuctionPosDist.Length; i++) {
            forwardSuctionPosDist[i] = i * 60.0f;
            forwardSuctionPos[i] = new Vec2();
        }

        drawOffsetY = -80f;
    }

    /// <summary>
    /// Resetting currentStateTime also restarts the phase of the sine pulses that Update and
    /// TestSuckingPlayer use.
    /// </summary>
    public override void SetState(int newState) {
        currentState = newState;
        currentStateTime = 0;
    }

    /// <summary>
    /// Builds the shared animation set only once; later calls do nothing. Entries 0 to 13 and 26
    /// use cells in row 5 and entries 14 to 25 use row 6, columns 40 to 51. Index 4 takes column 43
    /// and index 3 takes column 44, and row 6 swaps its lower corners the same way.
    /// </summary>
    public static void StaticLoad() {
        if (spriteAnimSet == null) {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, 32, 32);
            int dw = 64; int dh = 64;
            spriteAnimSet.InitAnimData(0, false, dw, dh, 32, 32, new Point(40, 5), 1);
            spriteAnimSet.InitAnimData(1, true, dw, dh, 32, 32, new Point(41, 5), 1);
            spriteAnimSet.InitAnimData(2, true, dw, dh, 32, 32, new Point(42, 5), 1);
            spriteAnimSet.InitAnimData(4, true, dw, dh, 32, 32, new Point(43, 5), 1);
            spriteAnimSet.InitAnimData(3, true, dw, dh, 32, 32, new Point(44, 5), 1);
            spriteAnimSet.InitAnimData(5, true, dw, dh, 32, 32, new Point(45, 5), 1);
            spriteAnimSet.InitAnimData(9, true, dw, dh, 32, 32, new Point(46, 5), 1);
            spriteAnimSet.InitAnimData(ANIMS_ABOVE_BULGE, true, dw, dh, 32, 32, new Point(47, 5), 1);
            spriteAnimSet.InitAnimData(11, true, dw, dh, 32, 32, new Point(48, 5), 1);
            spriteAnimSet.InitAnimData(12, true, dw, dh, 32, 32, new Point(49, 5), 1);
            spriteAnimSet.InitAnimData(13, true, dw, dh, 32, 32, new Point(50, 5), 1);
            spriteAnimSet.InitAnimData(ANIMS_ABOVE_BULGE_SPIKES, true, dw, dh, 32, 32, new Point(51, 5), 1);

            spriteAnimSet.InitAnimData(ANIMS_SUB_HORIZ, false, dw, dh, 32, 32, new Point(40, 6), 1);
            spriteAnimSet.InitAnimData(ANIMS_SUB_CORNER_UP_RIGHT, true, dw, dh, 32, 32, new Point(41, 6), 1);
            spriteAnimSet.InitAnimData(ANIMS_SUB_CORNER_UP_LEFT, true, dw, dh, 32, 32, new Point(42, 6), 1);
            spriteAnimSet.InitAnimData(ANIMS_SUB_CORNER_LO_RIGHT, true, dw, dh, 32, 32, new Point(43, 6), 1);
            spriteAnimSet.InitAnimData(ANIMS_SUB_CORNER_LO_LEFT, true, dw, dh, 32, 32, new Point(44, 6), 1);
            spriteAnimSet.InitAnimData(ANIMS_SUB_VERT, true, dw, dh, 32, 32, new Point(45, 6), 1);
            spriteAnimSet.InitAnimData(ANIMS_SUB_END_LEFT, true, dw, dh, 32, 32, new Point(46, 6), 1);
            spriteAnimSet.InitAnimData(ANIMS_SUB_BULGE, true, dw, dh, 32, 32, new Point(47, 6), 1);
            spriteAnimSet.InitAnimData(ANIMS_SUB_END_RIGHT, true, dw, dh, 32, 32, new Point(48, 6), 1);
            spriteAnimSet.InitAnimData(ANIMS_SUB_END_UP, true, dw, dh, 32, 32, new Point(49, 6), 1);
            spriteAnimSet.InitAnimData(ANIMS_SUB_END_DOWN, true, dw, dh, 32, 32, new Point(50, 6), 1);
            spriteAnimSet.InitAnimData(ANIMS_SUB_END_DOWN, true, dw, dh, 32, 32, new Point(50, 6), 1);
            spriteAnimSet.InitAnimData(ANIMS_SUB_BULGE_SPIKES, true, dw, dh, 32, 32, new Point(51, 6), 1);
        }
    }


    /// <summary>
    /// Drops all references to other tiles and players before base deletion. The tile's
    /// holdingBallList entry stays, but AddHoldingObj clears deleted entries and the static
    /// counters skip them.
    /// </summary>
    public override void SetDeleted() {
        prevStraw = null;
        nextStraw = null;
        endStraw = null;
        beginStraw = null;
        lastSuckingPlayer = null;
        base.SetDeleted();
    }


    /// <summary>
    /// Each call empties the shared holdingBallList for every straw instance, not only this one.
    /// </summary>
    public override void LoadContent() {
        for (int i = 0; i < holdingBallList.Length; i++) {
            holdingBallList[i] = null;
        }

        pos.x = 800;
        pos.y = 800;
        // With scale 2, the 16-unit half extents below become 32.
        scale.set(defaultScale);

        origin.set(0.5f);

        hitHeightHalf = 16.0f;
        hitWidthHalf = 16.0f;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }


    /// <summary>
    /// Spawns the tile with the given shape animation, position and angle. It resets the chain
    /// links, cached ends, suction and transit state, and sets findEnds so the next non-editor
    /// Update searches the chain again. holdingAttr and transitDirection keep their values.
    /// </summary>
    public void Launch(Vec2 spawnPos, float newAngle, int newShapeType) {
        Spawn();
        shapeType = newShapeType;
        currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
        pos.set(spawnPos);
        angle = newAngle;
        
        // --- sprite anim creation
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin,
                                     0, pos, angle,
                                     scale, color);
        // ----

        prevStraw = null;
        nextStraw = null;
        endStraw = null;
        beginStraw = null;
        findEnds = true;
        exitPos.set(0);
        airSucking = false;
        inBetweenCount = 0;
        transitBallAttr = -1;
        oldTransitBallAttr = -1;

        isTheEnd = false;
        isTheBegin = false;
        for (int i = 0; i < forwardSuctionPos.Length; i++) {
            forwardSuctionPos[i].set(0);
        }

        // Hands out start frames in turn across launches; with a 4-frame animation, successive
        // tiles start on frames 0, 1, 2, 3 and then 0 again.
        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;
        if (nextAnimFrame >= currentAnimation.NumFrames()) {
            nextAnimFrame = 0;
        }
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();

        // Class type 112 uses the row-5 bulge cells (10 and 26); any other class type uses row 6
        // (21 and 25).
        if (classType == 112) { // regular straw version
            bulgeAnim = spriteAnimSet.NewAnimation(ANIMS_ABOVE_BULGE, animTimePerFrame, playSpeed);
            bulgeAnimSpikes = spriteAnimSet.NewAnimation(ANIMS_ABOVE_BULGE_SPIKES, animTimePerFrame, playSpeed);
        }
        else { // wall straw version
            bulgeAnim = spriteAnimSet.NewAnimation(ANIMS_SUB_BULGE, animTimePerFrame, playSpeed);
            bulgeAnimSpikes = spriteAnimSet.NewAnimation(ANIMS_SUB_BULGE_SPIKES, animTimePerFrame, playSpeed);
        }
        // Both bulge animations are built here, and DrawBulge chooses between them each frame.
        bulgeAnim.CreateSprites(1);
        bulgeAnim.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
        bulgeAnimSpikes.CreateSprites(1);
        bulgeAnimSpikes.SetupSprite(0, false, origin, 0, pos, angle, scale, color);

    }

    /// <summary>
    /// Builds a tile from level text. If the level gives no slot (negative result), it returns null
    /// without reading from the scanner. Otherwise the base data and the two id links are read, and
    /// Launch uses the loaded position, angle and animation index. Links are resolved later by
    /// FinalLevelPrep.
    /// </summary>
    static public WallStrawBlock LaunchObj(System.IO.StringReader scanner, bool verbose) {
        WallStrawBlock newWall = new WallStrawBlock();
        newWall.LoadContent();
        if (MidGame.CurrentLevel().GetNewWallObj(newWall) >= 0) {
            newWall.LoadLevelData(scanner, verbose);
            newWall.Launch(newWall.pos, newWall.angle, newWall.loadAnimIndex);
            return newWall;
        }
        return null;
    }
    /// <summary>
    /// Same as the level-text version, but it takes the position, angle and shape directly and
    /// reads no stored links.
    /// </summary>
    static public WallStrawBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType) {
        WallStrawBlock newWall = new WallStrawBlock();
        newWall.LoadContent();
        if (MidGame.CurrentLevel().GetNewWallObj(newWall) >= 0) {
            newWall.Launch(spawnPos, newAngle, newShapeType);
            return newWall;
        }
        return null;
    }


    /// <summary>
    /// Sets the direction on this tile and every tile reached from it, and restarts each tile's
    /// transitSuctionTimer. The walk follows nextStraw when there is one and otherwise prevStraw,
    /// so when called on a chain end it covers the whole chain.
    /// </summary>
    private void PassDirection(TRANSIT_DIRECTION newDir) {
        transitSuctionTimer.reset();
        transitDirection = newDir;
        if (nextStraw != null) {
            tempStraw = (WallStrawBlock)nextStraw;
            while (tempStraw != null) {
                tempStraw.transitDirection = newDir;
                tempStraw.transitSuctionTimer.reset();
                tempStraw = (WallStrawBlock)tempStraw.nextStraw;
            }
        }
        else if (prevStraw != null) {
            tempStraw = (WallStrawBlock)prevStraw;
            while (tempStraw != null) {
                tempStraw.transitDirection = newDir;
                tempStraw.transitSuctionTimer.reset();
                tempStraw = (WallStrawBlock)tempStraw.prevStraw;
            }
        }
    }


    /// <summary>
    /// Recursively gives every tile after nStraw the pulsing scale. The phase comes from this
    /// tile's currentStateTime, so the whole chain pulses together.
    /// </summary>
    private void BumpUpScaleNext(WallStrawBlock nStraw) {
        if (nStraw != null && recurseCheckCount < recurseCheckMax) {
            recurseCheckCount++;
            nStraw.scale.set(defaultScale + movingStrawScaleExt + movingStrawScale * Mathf.Sin(0.01f * currentStateTime));
            BumpUpScaleNext((WallStrawBlock)nStraw.nextStraw);
        }
    }

    /// <summary>
    /// Mirror of BumpUpScaleNext that walks toward the start of the chain.
    /// </summary>
    private void BumpUpScalePrev(WallStrawBlock nStraw) { 
        if (nStraw != null && recurseCheckCount < recurseCheckMax) {
            recurseCheckCount++;
            nStraw.scale.set(defaultScale + movingStrawScaleExt + movingStrawScale * Mathf.Sin(0.01f * currentStateTime));
            BumpUpScalePrev((WallStrawBlock)nStraw.prevStraw);
        }
    }


    /// <summary>
    /// Counts a player's suction only when the player is on this level and sucking, the line from
    /// the head to this tile is clear, the covered side matches the exit side, and the head is
    /// within 192 units. Then an end tile takes the suck target and pulses the chain, the start
    /// sound may play, and the opposite end turns on suction toward this end.
    /// </summary>
    private void TestSuckingPlayer() {
        if (lastSuckingPlayer != null && lastSuckingPlayer.currentLevel == currentLevel && lastSuckingPlayer.pigHead.SuckingInAir()) {
            lineStartPos.set(lastSuckingPlayer.pigHead.pos);
            lineEndPos.set(pos);
            PigGameBase.debugDraw.DrawLine(lineStartPos, lineEndPos, 1, 1, 0);
            // The collision distance limit is raised only for this long line test and then set to
            // 65536 for other queries.
            LevelObj.MAXCOLLISIONDISTANCESQUARED = 4194304f;
            PigGameObj wallHit = MidGame.CurrentLevel().LineHitAllObjsSuper(lineStartPos, lineEndPos, collHitFlags, 8, 0, -1, -1, -1, false, false, false, this);
            LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
            if (wallHit == null) {
                // The side is worked out from the player's body position, not the head.
                SideHit = CoveredSideFind(lastSuckingPlayer.pos);
                if (SideMatchesExit()) {
                    float playerDist = Vec2.distance(lastSuckingPlayer.pigHead.pos, pos); 
                    if (playerDist < strawSuctionCloseDist) {
                        if (this == endStraw || this == beginStraw) {
                            lastSuckingPlayer.pigHead.SetSuckPosObj(this);
                            scale.set(defaultScale + movingStrawScaleExt + movingStrawScale * Mathf.Sin(0.01f * currentStateTime));
                            // The pulse spreads away from this end: forward when the tile has a
                            // next neighbour, otherwise backward.
                            if (nextStraw != null) {
                                recurseCheckCount = 0;
                                BumpUpScaleNext((WallStrawBlock)nextStraw);
                            }
                            else if (prevStraw != null) {
                                recurseCheckCount = 0;
                                BumpUpScalePrev((WallStrawBlock)prevStraw);
                            }
                        }
                        if (wasPlayerSucking <= 0 && OnScreen()) {
                            PlaySound(MidGame.STRAW_STUCK_START_SOUND);
                        }
                        if (wasPlayerSucking < 2) {
                            wasPlayerSucking = 2;
                        }
                        // No nextStraw means this is the end tile, so the begin tile sucks in
                        // balls with direction END and sends them toward this end and the player.
                        // The else branch does the same from the other side.
                        if (nextStraw == null && beginStraw != null) {
                            beginStraw.airSucking = true;
                            beginStraw.scale.set(defaultScale + movingStrawScaleExt + movingStrawScale * Mathf.Sin(0.01f * currentStateTime));
                            beginStraw.PassDirection(TRANSIT_DIRECTION.END);
                            beginStraw.passedAirSuckBump(lastSuckingPlayer);
                        }
                        else if (prevStraw == null && endStraw != null) {
                            endStraw.airSucking = true;
                            endStraw.scale.set(defaultScale + movingStrawScaleExt + movingStrawScale * Mathf.Sin(0.01f * currentStateTime));
                            endStraw.PassDirection(TRANSIT_DIRECTION.BEGIN);
                            endStraw.passedAirSuckBump(lastSuckingPlayer);
                        }
                    }
                }
            }
        }
        // Cleared on every call, so each frame needs a new AirSuckBumped.
        lastSuckingPlayer = null;
    }

    /// <summary>
    /// Only records the player; the real checks happen in TestSuckingPlayer during the next Update.
    /// </summary>
    public override bool AirSuckBumped(Player bumpPlayer) {
        lastSuckingPlayer = bumpPlayer;
        return false;
    }


    /// <summary>
    /// Restarts both timers so the object waits a full transit period before moving on. It stores
    /// the ball's type-specific data through AddHoldingObj, then deletes the ball. For example,
    /// attribute 27 is cast to CakeQuestObj and its questType is stored.
    /// </summary>
    private void SuckInBallToStraw(BallObj bumpBall) {
        transitSuctionTimer.reset();
        transitTimer.reset();
        if (bumpBall.specialAttribute == 27) {
            CakeQuestObj cqo = (CakeQuestObj)bumpBall;
            AddHoldingObj(bumpBall.specialAttribute, cqo.questType);
        }
        else if (bumpBall.specialAttribute == 25) {
            DisguisePowerupObj dpo = (DisguisePowerupObj)bumpBall;
            AddHoldingObj(bumpBall.specialAttribute, dpo.disguiseType);
        }
        else if (bumpBall.specialAttribute == 11) {
            PowerupBase pu = (PowerupBase)bumpBall;
            AddHoldingObj(bumpBall.specialAttribute, pu.powerupType);
        }
        else if (bumpBall.specialAttribute == 6) {
            AddHoldingObj(bumpBall.specialAttribute, bumpBall.partType);
        }
        else if (bumpBall.specialAttribute == 12 || bumpBall.specialAttribute == 30) {
            BombBall bb = (BombBall)bumpBall;
            // Packs the bomb flags into bits: explodeOn gives 1 and respawnerVersion gives 2, so a
            // respawning bomb with its fuse on is stored as 3.
            int exPackInt = bb.explodeOn ? 1 : 0;
            exPackInt |= bb.respawnerVersion ? 2 : 0;
            AddHoldingObj(bb.specialAttribute, exPackInt, bb.originalPos, bb.originalVel);
        }
        else if (bumpBall.specialAttribute == 52) {
            // Bramble balls store only the explode bit.
            BrambleBall bb = (BrambleBall)bumpBall;
            int exPackInt = bb.explodeOn ? 1 : 0;
            AddHoldingObj(bb.specialAttribute, exPackInt, bb.originalPos, bb.originalVel);
        }
        else {
            AddHoldingObj(bumpBall.specialAttribute, -1);
        }
        bumpBall.SetDeleted();
        PlaySound(MidGame.STRAW_SUCK_BALL_SOUND);
    }

    /// <summary>
    /// Takes in a live, suckable ball only when this tile is empty, and only if this tile is being
    /// air-sucked or the ball was last spat by a Player. The ball must also hit the exit side of an
    /// end tile. The direction is set toward the opposite end.
    /// </summary>
    public override bool BallBumped(BallObj bumpBall) {
        // Both Strict Block Version and regular
        if (bumpBall.Deleted() == false && bumpBall.suckableBall && transitBallAttr == -1) {
            if (airSucking || bumpBall.lastSpitterObj is Player) {
                SideHit = CoveredSideFind(bumpBall.pos);
                if (SideMatchesExit()) {
                    if (this == beginStraw) {
                        transitDirection = TRANSIT_DIRECTION.END;
                        SuckInBallToStraw(bumpBall);
                    }
                    else if (this == endStraw) {
                        transitDirection = TRANSIT_DIRECTION.BEGIN;
                        SuckInBallToStraw(bumpBall);
                    }
                }
            }
        }
        return false;
    }


    /// <summary>
    /// Pulls level balls toward the mouth of this tile. A ball must be live and collidable and lie
    /// within the player's suction reach around the tile. The first forward point whose circle
    /// overlaps the ball with no wall in between is used to find a target point, and the ball is
    /// accelerated toward it with its speed capped.
    /// </summary>
    public void passedAirSuckBump(Player bumpPlayer) {
        BallObj testBall = null;
        for (int i = 0; i < MidGame.CurrentLevel().ballListCurr; i++) {
            testBall = MidGame.CurrentLevel().ballList[i];
            if (testBall != null && testBall.CollOn() && testBall.Deleted() == false) {
                // Tests points 0 to maxSuckIndex inclusive; with maxSuckIndex 3 that is the four
                // points at 0, 60, 120 and 180 units.
                forwardMaxSuckIndex = bumpPlayer.pigHead.maxSuckIndex + 1;
                if (bumpPlayer.pigHead.SuckingInAir() && CollHelp.CircleCircleHit(pos, PigHead.forwardSuctionPosDistDefault[bumpPlayer.pigHead.maxSuckIndex] + PigHead.forwardSuctionRadiusScreen, testBall.pos, testBall.hitWidthHalf, true)) {
                    bool foundSuck = false;
                    int wallHitIndex = -1;
                    for (int i2 = 0; i2 < forwardMaxSuckIndex; i2++) {
                        PigGameBase.debugDraw.DrawCircle(forwardSuctionPos[i2], bumpPlayer.suctionSize, 1, 1, 1);
                        if (CollHelp.CircleCircleHit(forwardSuctionPos[i2], bumpPlayer.suctionSize, testBall.pos, testBall.hitWidthHalf, true)) {
                            lineStartPos.set(forwardSuctionPos[i2]);
                            lineEndPos.set(testBall.pos);
                            PigGameBase.debugDraw.DrawLine(lineStartPos, lineEndPos, 1, 1, 0);

                            PigGameObj wallHit = MidGame.CurrentLevel().LineHitWallObjs6(lineStartPos, lineEndPos, collHitFlags, 0, -1, -1, -1);
                            if (wallHit == null) {
                                foundSuck = true;
                                // Remembers the point one step back toward the tile: a match at
                                // point 3 gives 2, and a match at point 0 gives 0.
                                if(i2 > 0) {
                                    wallHitIndex = i2 - 1;
                                }
                                else { 
                                    wallHitIndex = 0;
                                }
                                break;
                            }
                        }
                    }
                    if (foundSuck) {
                        // lineStartPos and lineEndPos still hold the matched point and the ball,
                        // because the loop broke right after setting them. For example, a ball 90
                        // units from that point with the farthest point 180 units from the tile
                        // gives 0.5, capped at 1.
                        float origDist = Vec2.distance(lineStartPos, lineEndPos);
                        float actualDist = Vec2.distance(forwardSuctionPos[bumpPlayer.pigHead.maxSuckIndex], pos);
                        float dLerp = origDist / actualDist;
                        if (origDist > actualDist) {
                            dLerp = 1;
                        }
                        if (CollHelp.finalCollHit.ballScreenCount == 0) { // hit a wall and no balls, but we did get a wallColl. Redo line intersection on straw's traveling end, vs. raw straw pos.
                            lineStartPos.set(pos);
                            lineEndPos.set(testBall.pos);
                            // If the line from the tile to the ball is blocked, the target becomes
                            // the stepped-back forward point; otherwise it is the tile centre.
                            if (wallHitIndex > -1 && MidGame.CurrentLevel().LineHitWallObjs6(lineStartPos, lineEndPos, collHitFlags, 0, -1, -1, -1) != null) {
                                scrapVec2.set(forwardSuctionPos[wallHitIndex]);
                            }
                            else {
                                scrapVec2.set(pos);
                            }
                        }
                        else { 
                            // The target lies between the tile and the farthest forward point. A
                            // ratio of 0.5 becomes 0.6, so with the farthest point 180 units out
                            // the target is 108 units from the tile.
                            dLerp += 0.1f;
                            if(dLerp > 1) {
                                dLerp = 1;
                            }
                            scrapVec2.set(pos);
                            scrapVec2.lerp(forwardSuctionPos[bumpPlayer.pigHead.maxSuckIndex], dLerp);
                        }
                        scrapVec1.set(scrapVec2);
                        scrapVec1.subtract(testBall.pos);
                        // Skipped when the ball already sits on the target, because a zero vector
                        // cannot be normalized.
                        if (scrapVec1.isZero() == false) {
                            if (testBall.SuctionBallMag() > 0) {
                                testBall.LaunchAttractParticles(this);
                                scale.set(defaultScale + movingStrawScaleExt + movingStrawScale * Mathf.Sin(0.01f * currentStateTime));
                                scrapVec1.normalize();
                                scrapVec1.multiply(PigHead.suctionBallAccMod * testBall.SuctionBallMag());
                                testBall.vel.add(scrapVec1);
                                if (testBall.vel.isZero() == false) {
                                    // Compares squared lengths so no square root is needed; faster
                                    // balls are scaled back to exactly suckInSpeedMax.
                                    if (testBall.vel.length2() > testBall.suckInSpeedMaxSquared) {
                                        testBall.vel.normalize();
                                        testBall.vel.multiply(testBall.suckInSpeedMax);
                                    }
                                }
                                testBall.VelocityAdded();
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Empties the tile and keeps the last attribute in oldTransitBallAttr for the bulge sprite,
    /// then frees this tile's slot in the shared list. The origin position and velocity are left as
    /// they are.
    /// </summary>
    private void RemoveHoldingObj() {
        WallStrawBlock tempObj = this;
        if (transitBallAttr != -1) {
            oldTransitBallAttr = transitBallAttr;
            transitBallAttr = -1;
            holdingAttr = -1;
        }
        for (int i = 0; i < holdingBallList.Length; i++) {
            if (holdingBallList[i] != null && holdingBallList[i] == tempObj) {
                holdingBallList[i] = null;
                break;
            }
        }
    }


    /// <summary>
    /// Stores the origin data before the plain overload runs, so the next tile in the chain
    /// receives it.
    /// </summary>
    public int AddHoldingObj(int newTransitAttr, int otherAttr, Vec2 passedOriginPos, Vec2 passedOriginVel) {
        transitBallOriginPos.set(passedOriginPos);
        transitBallOriginVel.set(passedOriginVel);
        return AddHoldingObj(newTransitAttr, otherAttr);
    }

    /// <summary>
    /// Stores the attribute even when no slot is free. The scan clears entries for deleted tiles,
    /// returns the index at once if this tile is already listed, and otherwise claims the first
    /// free slot. It returns -1 when the list has no room.
    /// </summary>
    public int AddHoldingObj(int newTransitAttr, int otherAttr) {
        WallStrawBlock tempObj = this;
        transitBallAttr = newTransitAttr;
        holdingAttr = otherAttr;
        int nextIndex = -1;
        if (holdingBallList != null) {
            for (int i = 0; i < holdingBallList.Length; i++) {
                if (holdingBallList[i] != null && holdingBallList[i].Deleted()) {
                    holdingBallList[i] = null;
                }
                if (holdingBallList[i] == tempObj) {
                    return i;
                }
                if (holdingBallList[i] == null && nextIndex == -1) {
                    holdingBallList[i] = tempObj;
                    nextIndex = i;
                }
            }
        }
        return nextIndex;
    }

    /// <summary>
    /// Returns the first index at or after currIndex whose tile is live, on the current level, and
    /// holding attribute 0 or 1, or -1 if there is none. Passing the last result + 1 steps through
    /// all of them.
    /// </summary>
    static public int GetFirstBalls(int currIndex) {
        for (int i = currIndex; i < holdingBallList.Length; i++) {
            if (holdingBallList[i] != null && holdingBallList[i].Deleted() == false && (holdingBallList[i].currentLevel == MidGame.CurrentLevel())) {
                WallStrawBlock heldStraw = holdingBallList[i];
                if (heldStraw.transitBallAttr == 0 || heldStraw.transitBallAttr == 1) {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Only attributes 0 and 1 count as a held ball.
    /// </summary>
    public override int GetBallCount() {
        if (transitBallAttr == 0 || transitBallAttr == 1) {
            return 1;
        }
        else {
            return 0;
        }
    }
    /// <summary>
    /// Clamps GetBallCount to 0 or 1.
    /// </summary>
    public override int GetBallCountForArrow() {
        if (GetBallCount() >= 1) {
            return 1;
        }
        else {
            return 0;
        }
    }

    /// <summary>
    /// Adds up GetBallCountForArrow over live listed tiles on the current level.
    /// </summary>
    static public int ActiveYellowBallCount() {
        int activeYellow = 0;
        for (int i = 0; i < holdingBallList.Length; i++) {
            if (holdingBallList[i] != null && holdingBallList[i].Deleted() == false && (holdingBallList[i].currentLevel == MidGame.CurrentLevel())) {
                WallStrawBlock heldStraw = holdingBallList[i];
                activeYellow += heldStraw.GetBallCountForArrow();
            }
        }
        return activeYellow;
    }

    /// <summary>
    /// Counts live listed tiles on the current level that hold attribute 0 or 1.
    /// </summary>
    static public int ActiveBallCount() {
        int activeBalls = 0;
        for (int i = 0; i < holdingBallList.Length; i++) {
            if (holdingBallList[i] != null && holdingBallList[i].Deleted() == false && (holdingBallList[i].currentLevel == MidGame.CurrentLevel())) {
                WallStrawBlock heldStraw = holdingBallList[i];
                if (heldStraw.transitBallAttr == 0 || heldStraw.transitBallAttr == 1) {
                    activeBalls++;
                }
            }
        }
        return activeBalls;
    }


    /// <summary>
    /// Accepts four pairs: hit TOP with exit LEFT, RIGHT with RIGHT, BOTTOM with BOTTOM, and hit
    /// LEFT with exit TOP. Any other pair, including exitSide -1, returns false.
    /// </summary>
    public bool SideMatchesExit() {
        bool sideCheck = false;
        // check exit against hit
        if (SideHit == TOP_SIDE && exitSide == LEFT_SIDE) {
            sideCheck = true;
        }
        else if (SideHit == RIGHT_SIDE && exitSide == RIGHT_SIDE) {
            sideCheck = true;
        }
        else if (SideHit == BOTTOM_SIDE && exitSide == BOTTOM_SIDE) {
            sideCheck = true;
        }
        else if (SideHit == LEFT_SIDE && exitSide == TOP_SIDE) {
            sideCheck = true;
        }
        return sideCheck;
    }


    /// <summary>
    /// Releases the held object at exitPos, facing exitAng. Attribute 8 also raises the level's
    /// spike counter and, in single-player outside the editor, fires a stat event. The tile is then
    /// emptied and the spit sound plays.
    /// </summary>
    private void SpawnBallsOutOfStraw() {
        if (transitBallAttr == 8) {
            currentLevel.spikeBallsSuckedStraws++;
            if (MidGame.staticMidGame.SinglePlayerNotEditor()) {
                EventsManager.TriggerStatEvent(EventName.VacuumSpikes, currentLevel.spikeBallsSuckedStraws);
            }
        }
        if (transitBallAttr == 27) {
            // The launch velocity is (0.3, 0) rotated by the exit angle, so at angle 0 it stays
            // (0.3, 0).
            scrapVec1.set(0.3f, 0);
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(exitAng));
            CakeQuestObj.LaunchObj(exitPos.x, exitPos.y, exitAng, scrapVec1.x, scrapVec1.y, true, holdingAttr, this).vel.set(scrapVec1);
        }
        else if (transitBallAttr == 25) {
            scrapVec1.set(0.3f, 0);
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(exitAng));
            DisguisePowerupObj.LaunchObj(exitPos.x, exitPos.y, scrapVec1.x, scrapVec1.y, true, holdingAttr, false, this).vel.set(scrapVec1);
        }
        else if (transitBallAttr == 11) {
            scrapVec1.set(0.3f, 0);
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(exitAng));
            PowerupBase.LaunchObj(exitPos.x, exitPos.y, exitAng, scrapVec1.x, scrapVec1.y, true, holdingAttr, this).vel.set(scrapVec1);
        }
        else if (transitBallAttr == 12 || transitBallAttr == 30) {
            BombBall bb;
            // Bit 1 or attribute 30 gives a respawning bomb that keeps its original velocity and
            // position; masking to bit 0 leaves only the explode flag. Stored value 3 becomes 1
            // and starts the fuse, while 2 becomes 0 and does not.
            if (holdingAttr >= 2 || transitBallAttr == 30) {
                bb = (BombBall)WallSpaceBigBlock.SpawnOtherBalls(exitPos, exitAng, null, true, 30, this, 1, holdingAttr)[0];
                bb.SetAsRespawningWithVel(transitBallOriginVel);
                bb.originalPos.set(transitBallOriginPos);
                holdingAttr = holdingAttr & 1;
            }
            else { 
                bb = (BombBall)WallSpaceBigBlock.SpawnOtherBalls(exitPos, exitAng, null, true, transitBallAttr, this, 1, holdingAttr)[0];
            }
            if (holdingAttr > 0) {
                bb.StartExplodeTimer();
            }
        }
        else if (transitBallAttr == 52) {
            BrambleBall bb = (BrambleBall)WallSpaceBigBlock.SpawnOtherBalls(exitPos, exitAng, null, true, transitBallAttr, this, 1, holdingAttr)[0];
            if (holdingAttr > 0) {
                bb.StartExplodeTimer();
            }
        }
        else {
            WallSpaceBigBlock.SpawnOtherBalls(exitPos, exitAng, null, true, transitBallAttr, this, 1, holdingAttr);
        }
        RemoveHoldingObj();
        PlaySound(MidGame.STRAW_SPIT_BALL_SOUND);
    }

    /// <summary>
    /// Counts down the suction memory and advances this tile's clock. Outside the editor it handles
    /// suction, moves a held object along, animates scale and bulge, and clears stale directions.
    /// The forward suction points are updated every frame; the air-suck timers and the end search
    /// run only outside the editor.
    /// </summary>
    public override void Update(FrameTime frameTime) {
        base.Update(frameTime);
        wasPlayerSucking--;
        float dt = frameTime.GetStep() * lm;
        currentStateTime += dt;
        if (PigGameBase.editorActive == false) {
            if (lastSuckingPlayer != null) {
                TestSuckingPlayer();
            }
            if (transitBallAttr != -1) {
                transitTimer.update(dt);
                // On each tick a held object leaves through the end tile for its direction or
                // moves to the neighbour. If the neighbour is full, it stays and tries again on
                // the next tick.
                if (transitTimer.isReady()) {
                    if (transitDirection == TRANSIT_DIRECTION.END) {
                        if (this == endStraw) {
                            SpawnBallsOutOfStraw();
                        }
                        else {
                            WallStrawBlock nextWallStraw = (WallStrawBlock)nextStraw;
                            if (nextWallStraw.transitBallAttr == -1) {
                                nextWallStraw.AddHoldingObj(transitBallAttr, holdingAttr, transitBallOriginPos, transitBallOriginVel);
                                nextWallStraw.transitTimer.reset();
                                nextWallStraw.transitDirection = transitDirection;
                                nextWallStraw.transitSuctionTimer.reset();
                                RemoveHoldingObj(); // this must come after transit ball origins are passed if we need them
                            }
                        }
                    }
                    else if (transitDirection == TRANSIT_DIRECTION.BEGIN) {
                        if (this == beginStraw) {
                            SpawnBallsOutOfStraw();
                        }
                        else {
                            WallStrawBlock prevWallStraw =(WallStrawBlock)prevStraw;
                            if (prevWallStraw.transitBallAttr == -1) {
                                prevWallStraw.AddHoldingObj(transitBallAttr, holdingAttr, transitBallOriginPos, transitBallOriginVel);
                                prevWallStraw.transitTimer.reset();
                                prevWallStraw.transitDirection = transitDirection;
                                prevWallStraw.transitSuctionTimer.reset();
                                RemoveHoldingObj(); // this must come after transit ball origins are passed if we need them
                            }
                        }
                    }
                    transitTimer.reset();
                }
                // While holding, the bulge swings between 3.0 and 4.0 and the tile scale between
                // 2.0 and 2.4.
                bulgeScale.set(transitBulgeSize + 0.5f * Mathf.Sin(0.005f * currentStateTime));
                scale.set(defaultScale + 0.2f * Mathf.Sin(0.01f * currentStateTime) + 0.2f);
            }
            else {
                // An empty tile eases its bulge back toward defaultScale by a factor of 0.1 per
                // Update, which fades DrawBulge until it is within 0.01 of 2.
                float newLerp = MathHelp.Lerp(bulgeScale.x, defaultScale, 0.1f);
                bulgeScale.set(newLerp);
                scale.set(defaultScale);
                // An empty tile still pulses while its chain carries a direction.
                if (transitDirection != TRANSIT_DIRECTION.NONE) {
                    scale.set(defaultScale + 0.2f * Mathf.Sin(0.01f * currentStateTime) + 0.2f);
                }
            }
            // PassDirection and hand-offs reset this timer; after 250 with no reset, the direction
            // goes back to NONE.
            transitSuctionTimer.update(dt);
            if (transitSuctionTimer.isReady()) {
                transitSuctionTimer.reset();
                transitDirection = TRANSIT_DIRECTION.NONE;
            }
        }

        // Point i lies i * 60 units from the tile along exitAng; at angle 0, point 2 is pos +
        // (120, 0).
        for (int i = 0; i < forwardSuctionPosDist.Length; i++) { // update forward positions for suction and rendering
            scrapVec1.set(forwardSuctionPosDist[i], 0);
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(exitAng));
            forwardSuctionPos[i].set(scrapVec1);
            forwardSuctionPos[i].add(pos);
        }

        if (PigGameBase.editorActive == false) {
            airSuckResetTimer.update(dt);
            airSuckDrawTimer.update(dt);
            // Only chain ends emit particles, once per 100-unit reset period, on the same Update
            // that then clears airSucking; ongoing suction sets it again.
            if (isTheEnd || isTheBegin) {
                if (airSucking &&
                    airSuckResetTimer.isReady()) {

                    UpdateSuckFX();
                    airSuckDrawTimer.reset();
                }

            }
            // Does real work only once after each Launch, because FindEnds clears its flag.
            FindEnds();
        }
        if (airSuckResetTimer.isReady()) {
            airSucking = false;
            airSuckResetTimer.reset();
        }
    }


    /// <summary>
    /// Spawns attract particles at the first forwardMaxSuckIndex points, skipping any point whose x
    /// and y are both zero or less.
    /// </summary>
    public void UpdateSuckFX() {
        for (int i = 0; i < forwardMaxSuckIndex; i++) {
            if (forwardSuctionPos[i].x > 0 || forwardSuctionPos[i].y > 0) {
                LaunchAttractParticles(forwardSuctionPos[i]);
            }
        }
    }


    /// <summary>
    /// Fills the shared static FxInfoPack and launches one attract particle near startPos. The
    /// start scale is random in 0.4 to 1.7 and the alpha random in 0.1 to 0.6, and the particle
    /// shrinks to 0.01.
    /// </summary>
    public void LaunchAttractParticles(Vec2 startPos) {
        FxInfoPack.staticPack.Clear();
        MathHelp.RandVector2(scrapVec1, CalnoLioBase.Rand, 50);
        scrapVec1.add(startPos);
        FxInfoPack.staticPack.startPos.set(scrapVec1);
        FxInfoPack.staticPack.newIdleAnimIndex = FxAttractParticles.ANIMS_BALL_IDLE;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.startScale = (float)CalnoLioBase.Rand.NextDouble() * 1.3f + 0.4f;
        FxInfoPack.staticPack.endScale = 0.01f;
        FxInfoPack.staticPack.speedAdd = 0.2f;
        FxInfoPack.staticPack.speedMin = 0.01f;
        FxInfoPack.staticPack.newAlpha = (float)CalnoLioBase.Rand.NextDouble() * 0.5f + 0.1f;
        FxInfoPack.staticPack.accAdd = 0.0f;
        FxInfoPack.staticPack.accMin = 0.005f;
        FxInfoPack.staticPack.lifetime = (float)CalnoLioBase.Rand.NextDouble() * 300 + 100;
        FxInfoPack.staticPack.newOwner = this;
        FxInfoPack.staticPack.lifetime = 1000;
        FxAttractParticles.Launch();
    }


    /// <summary>
    /// Launches one white looping chunk at drawPos that faces exitAng, uses the tile's current
    /// scale, and lasts 500.
    /// </summary>
    public void AirSuckDraw(Vec2 drawPos) {
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.launchAngle = exitAng;
        FxInfoPack.staticPack.newAlpha = 1.0f;
        FxInfoPack.staticPack.newRed = 1.0f;
        FxInfoPack.staticPack.newGreen = 1.0f;
        FxInfoPack.staticPack.newBlue = 1.0f;
        FxInfoPack.staticPack.startPos.set(drawPos);
        FxInfoPack.staticPack.newIdleAnimIndex = 2;
        FxInfoPack.staticPack.newLoopingAnim = true;
        FxInfoPack.staticPack.startScale = scale.x;
        FxInfoPack.staticPack.endScale = scale.x;
        FxInfoPack.staticPack.newOwner = this;
        FxInfoPack.staticPack.lifetime = 500.0f;
        FxChunksGeneralBig.LaunchGroupSpread(1);
    }


    /// <summary>
    /// Turns the saved ids into references; an id that points to an object of another class type
    /// leaves the link null.
    /// </summary>
    public override void FinalLevelPrep() {
        prevStraw = MidGame.CurrentLevel().FindObjByIdLevel(prevIdLink);
        if (prevStraw != null && (prevStraw.classType != 112 && prevStraw.classType != 113)) {
            prevStraw = null;
        }
        nextStraw = MidGame.CurrentLevel().FindObjByIdLevel(nextIdLink);
        if (nextStraw != null && (nextStraw.classType != 112 && nextStraw.classType != 113)) {
            nextStraw = null;
        }
    }


    /// <summary>
    /// Fills only the ends that are still unknown, because another tile's walk may already have set
    /// them. A tile with no neighbours ends up flagged as neither end.
    /// </summary>
    public virtual void FindEnds() {
        if (findEnds) {
            if (endStraw == null) {
                endStraw = FindTheEnd();
            }
            if(beginStraw == null) { 
                beginStraw = FindTheBegin();
            }
            if (isTheEnd && isTheBegin) {
                isTheEnd = false;
                isTheBegin = false;
            }
            findEnds = false;
        }
    }


    /// <summary>
    /// Only a tile with no nextStraw is an end. It writes itself into endStraw on up to 500 tiles
    /// behind it and picks its exit side from where prevStraw sits. For example, a neighbour at x =
    /// 64 and this tile at x = 0 give RIGHT_SIDE, angle 180, and an exitPos 38 units on the side
    /// away from the neighbour. A lone tile returns null.
    /// </summary>
    public WallStrawBlock FindTheEnd() {
        inBetweenCount = 0;
        if (nextStraw == null) {
            isTheEnd = true;
            tempStraw = (WallStrawBlock)prevStraw;
            while (tempStraw != null && inBetweenCount < strawConnectMax) {
                inBetweenCount++;
                tempStraw.endStraw = this;
                tempStraw = (WallStrawBlock)tempStraw.prevStraw;
            }
            if (prevStraw != null) {
                if (prevStraw.pos.x != pos.x) {
                    if (prevStraw.pos.x > pos.x) {
                        exitSide = RIGHT_SIDE;
                    }
                    if (prevStraw.pos.x < pos.x) {
                        exitSide = LEFT_SIDE;
                    }
                }
                else {
                    // Vertical neighbours are compared only when the x values are equal; equal
                    // positions leave exitSide unchanged.
                    if (prevStraw.pos.y < pos.y) {
                        exitSide = BOTTOM_SIDE;
                    }
                    if (prevStraw.pos.y > pos.y) {
                        exitSide = TOP_SIDE;
                    }
                }
                FindTheExitPos();
                return this;
            }
        }
        return null;
    }

    /// <summary>
    /// Mirror of FindTheEnd for the tile with no prevStraw, which writes itself into beginStraw on
    /// the tiles after it.
    /// </summary>
    public WallStrawBlock FindTheBegin() {
        inBetweenCount = 0;
        if (prevStraw == null) {
            isTheBegin = true;
            tempStraw = (WallStrawBlock)nextStraw;
            while (tempStraw != null && inBetweenCount < strawConnectMax) {
                inBetweenCount++;
                tempStraw.beginStraw = this;
                tempStraw = (WallStrawBlock)tempStraw.nextStraw;
            }
            if (nextStraw != null) {
                if (nextStraw.pos.x != pos.x) {
                    if (nextStraw.pos.x > pos.x) {
                        exitSide = RIGHT_SIDE;
                    }
                    if (nextStraw.pos.x < pos.x) {
                        exitSide = LEFT_SIDE;
                    }
                }
                else {
                    if (nextStraw.pos.y < pos.y) {
                        exitSide = BOTTOM_SIDE;
                    }
                    if (nextStraw.pos.y > pos.y) {
                        exitSide = TOP_SIDE;
                    }
                }
                FindTheExitPos();
                return this;
            }
        }
        return null;
    }


    /// <summary>
    /// Maps the side to an angle: LEFT 0, BOTTOM 90, RIGHT 180, TOP 270, and -1 falls back to 0.
    /// exitPos is then placed exitDist along that angle.
    /// </summary>
    public void FindTheExitPos() {
        float newExitAng = 0;
        if (exitSide == LEFT_SIDE) {
            newExitAng = 0;
        }
        else if (exitSide == BOTTOM_SIDE) {
            newExitAng = 90;
        }
        else if (exitSide == RIGHT_SIDE) {
            newExitAng = 180;
        }
        else if (exitSide == TOP_SIDE) {
            newExitAng = 270;
        }
        scrapVec1.set(exitDist, 0);
        MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(newExitAng));
        exitPos.set(pos);
        exitPos.add(scrapVec1);
        exitAng = newExitAng;
    }


    /// <summary>
    /// Makes the previous tile point back at this one, by reference and by id, then clears the
    /// pending flag.
    /// </summary>
    public void prevStrawLink() {
        if (prevStraw is WallStrawBlock) {
            WallStrawBlock prevWallStraw = (WallStrawBlock)prevStraw;
            prevWallStraw.nextStraw = this;
            prevWallStraw.nextIdLink = idLevel;
        }
        previdUpdated = false;
    }


    /// <summary>
    /// Makes the next tile point back at this one, by reference and by id, then clears the pending
    /// flag.
    /// </summary>
    public void nextStrawLink() {
        if (nextStraw is WallStrawBlock) {
            WallStrawBlock nextWallStraw = (WallStrawBlock)nextStraw;
            nextWallStraw.prevStraw = this;
            nextWallStraw.prevIdLink = idLevel;
        }
        nextidUpdated = false;
    }

    /// <summary>
    /// Draws while holding or while the bulge is still above 2.01. Alpha is 1 - (3.5 - b) / 1.5, so
    /// b = 3.5 gives 1, 2.75 gives 0.5 and 2 gives 0. The angle follows the shape animation, with 0
    /// for shapes not listed, and spike sprites are used for attribute 8, held now or last held.
    /// </summary>
    protected void DrawBulge() {
        if (transitBallAttr != -1 || bulgeScale.x > defaultScale + 0.01f) {
            float bulgeAlpha = 1 - (transitBulgeSize - bulgeScale.x) / (transitBulgeSize - defaultScale);
            float bulgeAng = 0f;
            switch (currentAnimation.AnimIndex()) {
                case 1:
                case ANIMS_SUB_CORNER_UP_RIGHT:
                    bulgeAng = 45;
                    break;
                case 2:
                case ANIMS_SUB_CORNER_UP_LEFT:
                    bulgeAng = 135;
                    break;
                case 3:
                case ANIMS_SUB_CORNER_LO_LEFT:
                    bulgeAng = 45;
                    break;
                case 4:
                case ANIMS_SUB_CORNER_LO_RIGHT:
                    bulgeAng = 315;
                    break;
                case 5:
                case 12:
                case 13:
                case ANIMS_SUB_VERT:
                case ANIMS_SUB_END_UP:
                case ANIMS_SUB_END_DOWN:
                    bulgeAng = 270;
                    break;
            }
            if (transitBallAttr == 8 || (transitBallAttr == -1 && oldTransitBallAttr == 8)) {
                bulgeAnimSpikes.Draw(0, pos, bulgeAng, origin, bulgeScale,
                                     Red(), Green(), Blue(), bulgeAlpha);
            }
            else { 
                bulgeAnim.Draw(0, pos, bulgeAng, origin, bulgeScale,
                                     Red(), Green(), Blue(), bulgeAlpha);
            }
        }
    }

    /// <summary>
    /// The bulge is drawn after the tile so it appears on top.
    /// </summary>
    public override void Draw() {
        DrawSpriteAnimationCamera(0, currentAnimation);
        DrawBulge();
    }

    /// <summary>
    /// Unless this is the object being placed, it zeroes red for tiles with no links and for listed
    /// corner and straight shapes missing a neighbour, and restores red after drawing. It then
    /// refreshes the links, writes back-links for pending edits and updates shapeType.
    /// </summary>
    public override void EditorDraw() {
        float oldRed = color.r;
        if (MidGame.objToPlace.gameplayRefObj != this) {
            if ((prevStraw == null && nextStraw == null)) {
                color.r = 0;
            }
            int currAnimShape = currentAnimation.AnimIndex();
            if (prevStraw == null || nextStraw == null) {
                if (currAnimShape == 1 || currAnimShape == ANIMS_SUB_CORNER_UP_RIGHT ||
                    currAnimShape == 2 || currAnimShape == ANIMS_SUB_CORNER_UP_LEFT ||
                    currAnimShape == 3 || currAnimShape == ANIMS_SUB_CORNER_LO_LEFT ||
                    currAnimShape == 4 || currAnimShape == ANIMS_SUB_CORNER_LO_RIGHT ||
                    currAnimShape == 0 || 
                    currAnimShape == 5 || 
                    currAnimShape == ANIMS_SUB_HORIZ || 
                    currAnimShape == ANIMS_SUB_VERT) {
                    color.r = 0;
                }
            }
        }
        Draw();
        color.r = oldRed;

        // A null link clears the stored id to -1.
        prevStraw = ManageDrawObjLink(prevStraw, prevIdLink, pos);
        if (prevStraw == null) {
            prevIdLink = -1;
        }
        if (previdUpdated && prevIdLink != -1) {
            prevStrawLink();
        }
        nextStraw = ManageDrawObjLink(nextStraw, nextIdLink, pos);
        if (nextStraw == null) {
            nextIdLink = -1;
        }
        if (nextidUpdated && nextIdLink != 0) {
            nextStrawLink();
        }

        shapeType = GetAnimIndex();
    }

    #region EditorSaveLoad

    /// <summary>
    /// Info-box indices used by InfoBoxUpdateExtra and InfoBoxEditValueExtra for the two link
    /// fields.
    /// </summary>
    public const int EDITOR_PREVID_LINK = 8;
    public const int EDITOR_NEXTID_LINK = 9;
    private static string[] editorNames = {"Previous Id Link",     // 8
                                                "Next Id Link"      // 9
                                                };
    /// <summary>
    /// Writes the base data, then the previous and next ids, each preceded by a verbose label;
    /// LoadLevelData must read them back in this order.
    /// </summary>
    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int variableIndex = 0;

        saveStr = base.SaveEditorData(saveStr, verbose);

        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[variableIndex], verbose);
        // int
        saveStr = EditObj.saveValue(saveStr, (int)prevIdLink);
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[variableIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, nextIdLink);

        variableIndex++;

        return saveStr;
    }

    /// <summary>
    /// Reads the base data, then the previous id and the next id, in the order SaveEditorData
    /// writes them.
    /// </summary>
    public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);

        PigGameObj.LoadVerbose(scanner, verbose);
        // int
        prevIdLink = PigGameObj.LoadInt(scanner);
        PigGameObj.LoadVerbose(scanner, verbose);
        nextIdLink = PigGameObj.LoadInt(scanner);
    }
    #endregion

    #region EditorInfoBox
    /// <summary>
    /// Adds the two link buttons at the shared PigGameObj.infoIndex, moving the index on by one
    /// after each.
    /// </summary>
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int variableIndex = 0;
        // int
        infoButtons[PigGameObj.infoIndex] =
            PigGameObj.InternalInfoBoxPopulateObjLink(infoButtons[PigGameObj.infoIndex], pmenu,
                                                    editorNames[variableIndex],
                                                    PigGameObj.infoIndex,
                                                    this);
        variableIndex++;
        PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] =
            PigGameObj.InternalInfoBoxPopulateObjLink(infoButtons[PigGameObj.infoIndex], pmenu,
                                                    editorNames[variableIndex],
                                                    PigGameObj.infoIndex,
                                                    this);
        variableIndex++;
        PigGameObj.infoIndex++;

        return infoButtons;
    }

    /// <summary>
    /// Shows the current ids in the link input boxes.
    /// </summary>
    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons) {
        PigGameObj.UpdateEditorBox((EditorButtonInput)(infoButtons[EDITOR_PREVID_LINK]), prevIdLink);
        PigGameObj.UpdateEditorBox((EditorButtonInput)(infoButtons[EDITOR_NEXTID_LINK]), nextIdLink);
    }

    /// <summary>
    /// Stores the typed id and marks it pending, so the next EditorDraw links the neighbour back.
    /// </summary>
    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj) {
        switch (functionNumber) {
            case EDITOR_PREVID_LINK:
                prevIdLink = inputButton.GetInt();
                previdUpdated = true;
                break;
            case EDITOR_NEXTID_LINK:
                nextIdLink = inputButton.GetInt();
                nextidUpdated = true;
                break;

        }
    }
    #endregion

    /// <summary>
    /// Copies only the id links; the references are resolved later, as for loaded tiles.
    /// </summary>
    public override void Copy(PigGameObj src) {
        base.Copy(src);
        WallStrawBlock srcWall = (WallStrawBlock)src;
        prevIdLink = srcWall.prevIdLink;
        nextIdLink = srcWall.nextIdLink;
    }
}
