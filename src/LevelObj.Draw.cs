/*
 * Draws one level each frame as a fixed back-to-front stack of passes: background, far-back
 * objects, floor layers, walls interleaved row by row with players and pill bugs, then decor,
 * ceilings, jumping objects, the ghosting overlay and optional collision outlines. While
 * staticDrawn is false, Draw first updates objects and runs the floor and far-back lists through
 * the farBack, floorUnder and floor BatchQuad modes, then calls CommitStatic after the wall rows
 * and sets staticDrawn. Later frames skip those list passes and replay the staticSprites meshes
 * with FakeStaticDraw. BatchQuad.currLevel, BatchQuad.mode, BatchQuad.IsFx and drawListType are
 * static state set just before each pass, so the order of these assignments is part of the result.
 * PostDraw then runs the post-draw step for the chosen players and the pill bugs.
 */
using UnityEngine;

public partial class LevelObj : PigGameObj
{
    public static int levelBlockWidthDefault = 30;

    public static int levelBlockHeightDefault = 17;

    public static int levelBlockWidthMax = 150;

    public static int levelBlockHeightMax = 100;

    /// <summary>
    /// Set before each object pass so other draw code can read it: 0 for floor passes, 1 before
    /// player shadows, 2 for pill bug shadows, barf blobs and balls, 3 for decor, 4 for otherList
    /// and 5 for ceilings.
    /// </summary>
    public static int drawListType = 0;

    private static bool controllersConfigured = false;

    public static bool debugDrawCollLines = false;

    private static Player[] loadPlayerList = new Player[4];

    /// <summary>
    /// 65536 is 256 squared, so values compared against it must be squared distances.
    /// </summary>
    public static float MAXCOLLISIONDISTANCESQUARED = 65536f;

    public static bool useMaxDistanceCheck = true;

    public static int ballSpitterTestAmountMax = 50;

    private static PigGameObj closeObj1 = null;

    public static PigGameObj closeObj2 = null;

    private static int boostTrailListCurr = 0;

    private static float fullscreenAlphaClear = 0f;

    private static float fullscreenAlphaDark = 0.7f;

    private static float fullscreenScaleX = 200f;

    private static float ghostTimeSpeedMod = 0.05f;

    public override void Draw()
    {
        // Stays set for the whole frame and is cleared as the last step, so batch code called from
        // any pass below sees this level.
        BatchQuad.currLevel = this;
        // Recomputed every frame. On the map only the current player counts; otherwise any player
        // in playerList that is active in this level, not deleted and ghosting sets it. When true,
        // the per-row and jumping player draws are skipped and the ghost overlay pass draws
        // players instead.
        ghostingOn = false;
        if (MidGame.MapActive())
        {
            Player player = MidGame.CurrentPlayer();
            if (player != null && player.activeInLevel && !player.Deleted() && player.currentLevel == this && player.IsGhosting())
            {
                ghostingOn = true;
            }
        }
        else
        {
            for (int i = 0; i < MidGame.staticMidGame.playerList.Length; i++)
            {
                Player player = MidGame.staticMidGame.playerList[i];
                if (player != null && player.activeInLevel && !player.Deleted() && player.currentLevel == this && player.IsGhosting())
                {
                    ghostingOn = true;
                    break;
                }
            }
        }
        // Outside running gameplay, multiplayer is treated as off, so sparks and balls use the
        // single-player layer order further down.
        bool multiplayerActive = MultiplayerActive();
        if (multiplayerActive && !MidGame.staticMidGame.CheckLevelGameplayRunning())
        {
            multiplayerActive = false;
        }
        // Value 0 draws the level background, spark background and the static meshes; value 2
        // draws a fullscreen white sprite in screen space; any other value draws neither here.
        if (MidGame.drawBackgroundArt == 0)
        {
            currentBack.Draw();
            MidGame.fxSparkLists.DrawBackground();
        }
        else if (MidGame.drawBackgroundArt == 2)
        {
            BatchQuad.isScreen = true;
            MidGame.staticMidGame.fullscreenWhiteSprite.Draw();
            BatchQuad.isScreen = false;
        }
        // The deadzone is set to 0 only while the touch pads draw, so they use the full viewport,
        // then restored for the world passes.
        MidGame.staticMidGame.UseViewportDeadzone(MidGame.deadZoneBorder);
        MidGame.staticMidGame.UseViewportDeadzone(0);
        MidGame.hudObj.DrawTouchPads();
        MidGame.staticMidGame.UseViewportDeadzone(MidGame.deadZoneBorder);
        // Build frame: object updates run here with the frame time and drawEverything is true
        // until the floor passes finish. staticDrawn becomes true only after the wall rows, so the
        // next frame takes the cached branch.
        if (!staticDrawn)
        {
            UpdateObjectsStatic(MidGame.staticMidGame.frameTime);
            UpdateObjects(MidGame.staticMidGame.frameTime);
            drawEverything = true;
            BatchQuad.mode = BatchQuad.DrawMode.farBack;
            PigGameObj.DrawAll(farBackList, farBackListCurr);
            if (MidGame.drawBackgroundArt == 0)
            {
                if (staticSprites[0] != null)
                {
                    BatchQuad.FakeStaticDraw(staticSprites[0]);
                }
                if (staticSprites[1] != null)
                {
                    BatchQuad.FakeStaticDraw(staticSprites[1]);
                }
                if (staticSprites[2] != null)
                {
                    BatchQuad.FakeStaticDraw(staticSprites[2]);
                }
            }
            drawListType = 0;
            // Slot 4 gets a fresh mesh each build frame, set up with a 1x1 rectangle of the level
            // object texture; it is passed to DrawFirstAll for the floor list in both branches
            // below and then drawn with FakeStaticDraw.
            staticSprites[4] = new solnoroMesh();
            staticSprites[4].Setup(GLTexture.GetSpriteCollection("data/levelobjs.png"), false, 0, new Rectangle(0, 0, 1, 1), 0, new Vec2(), Vec2.ZERO, UnityEngine.Quaternion.identity, UnityEngine.Vector3.one);
            // True draws floors, boost trails and floor decals before DrawWallUnder and slot 6, so
            // wall undersides cover the floor. False draws the wall undersides and slot 6 first,
            // so the floor covers them.
            if (drawFloorUnderWalls)
            {
                BatchQuad.mode = BatchQuad.DrawMode.floorUnder;
                PigGameObj.DrawUnderAll(floorList, floorListCurr);
                if (MidGame.drawBackgroundArt == 0)
                {
                    if (staticSprites[3] != null)
                    {
                        BatchQuad.FakeStaticDraw(staticSprites[3]);
                    }
                    BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
                    PigGameObj.DrawUnderAll(floorDynamicList, floorDynamicListCurr);
                }
                BatchQuad.mode = BatchQuad.DrawMode.floor;
                PigGameObj.DrawFirstAll(floorList, floorListCurr, staticSprites[4]);
                if (MidGame.drawBackgroundArt == 0)
                {
                    if (staticSprites[4] != null)
                    {
                        BatchQuad.FakeStaticDraw(staticSprites[4]);
                    }
                    BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
                    PigGameObj.DrawAll(floorDynamicList, floorDynamicListCurr);
                }
                BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
                // IsFx is true only around boost trails and floor decals.
                BatchQuad.IsFx = true;
                PigGameObj.DrawAll(BoostTrail.objList, boostTrailListCurr);
                MidGame.fxSparkLists.DrawFloorDecal();
                BatchQuad.IsFx = false;
                DrawWallUnder();
                if (MidGame.drawBackgroundArt == 0 && staticSprites[6] != null)
                {
                    BatchQuad.FakeStaticDraw(staticSprites[6]);
                }
            }
            else
            {
                DrawWallUnder();
                if (MidGame.drawBackgroundArt == 0 && staticSprites[6] != null)
                {
                    BatchQuad.FakeStaticDraw(staticSprites[6]);
                }
                BatchQuad.mode = BatchQuad.DrawMode.floorUnder;
                PigGameObj.DrawUnderAll(floorList, floorListCurr);
                if (MidGame.drawBackgroundArt == 0)
                {
                    if (staticSprites[3] != null)
                    {
                        BatchQuad.FakeStaticDraw(staticSprites[3]);
                    }
                    BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
                    PigGameObj.DrawUnderAll(floorDynamicList, floorDynamicListCurr);
                }
                BatchQuad.mode = BatchQuad.DrawMode.floor;
                PigGameObj.DrawFirstAll(floorList, floorListCurr, staticSprites[4]);
                if (MidGame.drawBackgroundArt == 0)
                {
                    if (staticSprites[4] != null)
                    {
                        BatchQuad.FakeStaticDraw(staticSprites[4]);
                    }
                    BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
                    PigGameObj.DrawAll(floorDynamicList, floorDynamicListCurr);
                }
                BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
                BatchQuad.IsFx = true;
                PigGameObj.DrawAll(BoostTrail.objList, boostTrailListCurr);
                MidGame.fxSparkLists.DrawFloorDecal();
                BatchQuad.IsFx = false;
            }
            BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
            // drawEverything is cleared here, so the countdown and the floor-top gameplay list
            // draw outside the build state.
            drawEverything = false;
            DrawCountdown();
            PigGameObj.DrawShadowsAll(floorTopGameplayList, floorTopGameplayListCurr);
            PigGameObj.DrawAll(floorTopGameplayList, floorTopGameplayListCurr);
        }
        else
        {
            // Cached path: the same layer order is replayed from the committed meshes, with slot 5
            // drawn after floor decals. When background art is off, only boost trails, floor
            // decals, wall undersides and, in the walls-first order, slot 5 are drawn.
            if (MidGame.drawBackgroundArt == 0)
            {
                if (staticSprites[0] != null)
                {
                    BatchQuad.FakeStaticDraw(staticSprites[0]);
                }
                if (staticSprites[1] != null)
                {
                    BatchQuad.FakeStaticDraw(staticSprites[1]);
                }
                if (staticSprites[2] != null)
                {
                    BatchQuad.FakeStaticDraw(staticSprites[2]);
                }
            }
            drawListType = 0;
            if (MidGame.drawBackgroundArt == 0)
            {
                if (drawFloorUnderWalls)
                {
                    if (staticSprites[3] != null)
                    {
                        BatchQuad.FakeStaticDraw(staticSprites[3]);
                    }
                    BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
                    PigGameObj.DrawUnderAll(floorDynamicList, floorDynamicListCurr);
                    if (staticSprites[4] != null)
                    {
                        BatchQuad.FakeStaticDraw(staticSprites[4]);
                    }
                    BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
                    PigGameObj.DrawAll(floorDynamicList, floorDynamicListCurr);
                    PigGameObj.DrawAll(BoostTrail.objList, boostTrailListCurr);
                    MidGame.fxSparkLists.DrawFloorDecal();
                    if (staticSprites[5] != null)
                    {
                        BatchQuad.FakeStaticDraw(staticSprites[5]);
                    }
                    if (staticSprites[6] != null)
                    {
                        BatchQuad.FakeStaticDraw(staticSprites[6]);
                    }
                    DrawWallUnder();
                }
                else
                {
                    if (staticSprites[6] != null)
                    {
                        BatchQuad.FakeStaticDraw(staticSprites[6]);
                    }
                    DrawWallUnder();
                    if (staticSprites[3] != null)
                    {
                        BatchQuad.FakeStaticDraw(staticSprites[3]);
                    }
                    BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
                    PigGameObj.DrawUnderAll(floorDynamicList, floorDynamicListCurr);
                    if (staticSprites[4] != null)
                    {
                        BatchQuad.FakeStaticDraw(staticSprites[4]);
                    }
                    BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
                    PigGameObj.DrawAll(floorDynamicList, floorDynamicListCurr);
                    PigGameObj.DrawAll(BoostTrail.objList, boostTrailListCurr);
                    MidGame.fxSparkLists.DrawFloorDecal();
                    if (staticSprites[5] != null)
                    {
                        BatchQuad.FakeStaticDraw(staticSprites[5]);
                    }
                }
            }
            else if (drawFloorUnderWalls)
            {
                PigGameObj.DrawAll(BoostTrail.objList, boostTrailListCurr);
                MidGame.fxSparkLists.DrawFloorDecal();
                DrawWallUnder();
            }
            else
            {
                DrawWallUnder();
                PigGameObj.DrawAll(BoostTrail.objList, boostTrailListCurr);
                MidGame.fxSparkLists.DrawFloorDecal();
                if (staticSprites[5] != null)
                {
                    BatchQuad.FakeStaticDraw(staticSprites[5]);
                }
            }
            DrawCountdown();
            PigGameObj.DrawShadowsAll(floorTopGameplayList, floorTopGameplayListCurr);
            PigGameObj.DrawAll(floorTopGameplayList, floorTopGameplayListCurr);
        }
        // Parallax for slots 1 and 2: the camera position is scaled by 0.3 or 0.6 for the
        // preparing call, then restored from scrapVec1 before the inverse call, so the camera is
        // unchanged afterwards. Example: a camera at (1000, 500) prepares slot 1 as if at (300,
        // 150) and slot 2 as if at (600, 300). The y offset is negated when passed to Change.
        if (MidGame.drawBackgroundArt == 0)
        {
            if (staticSprites[1] != null)
            {
                solnoroMesh solnoroMesh = staticSprites[1];
                scrapVec1.set(camera2D.pos);
                camera2D.pos.multiply(0.3f);
                PigGameObj.PrepScrapDrawVecsCameraPos(Vec2.ZERO);
                camera2D.pos.set(scrapVec1);
                PigGameObj.PrepScrapDrawVecsCameraPosInverseNoRes(scrapDrawVecCam);
                solnoroMesh.Change(new Vec2(scrapDrawVecCam.x, -scrapDrawVecCam.y), UnityEngine.Quaternion.identity, UnityEngine.Vector3.one);
            }
            if (staticSprites[2] != null)
            {
                solnoroMesh solnoroMesh2 = staticSprites[2];
                scrapVec1.set(camera2D.pos);
                camera2D.pos.multiply(0.6f);
                PigGameObj.PrepScrapDrawVecsCameraPos(Vec2.ZERO);
                camera2D.pos.set(scrapVec1);
                PigGameObj.PrepScrapDrawVecsCameraPosInverseNoRes(scrapDrawVecCam);
                solnoroMesh2.Change(new Vec2(scrapDrawVecCam.x, -scrapDrawVecCam.y), UnityEngine.Quaternion.identity, UnityEngine.Vector3.one);
            }
        }
        // Ball, pill bug and player shadows are all drawn before any ball body, so shadows stay
        // under every object.
        PigGameObj.DrawShadowsAll(ballList, ballListCurr);
        drawListType = 2;
        PigGameObj.DrawShadowsAll(pillBugList, pillBugListCurr);
        drawListType = 1;
        DrawPlayerShadows();
        // The two branches are exclusive. Both draw over-wall decals, barf blobs and balls under
        // the walls, but only multiplayer also draws the spark list here; the single-player spark
        // draw comes later, after decor and otherList.
        if (multiplayerActive)
        {
            MidGame.fxSparkLists.DrawOverWallDecal();
            MidGame.fxSparkLists.Draw();
            drawListType = 2;
            PigGameObj.DrawAll(BarfBlob.objList, ballListBarfCurr);
            PigGameObj.DrawAll(ballList, ballListCurr);
        }
        if (!multiplayerActive)
        {
            MidGame.fxSparkLists.DrawOverWallDecal();
            drawListType = 2;
            PigGameObj.DrawAll(BarfBlob.objList, ballListBarfCurr);
            PigGameObj.DrawAll(ballList, ballListCurr);
        }
        WallBlock[] wallRow = null;
        WallBlock wallBlock = null;
        // Row painter's pass. rowBottomY is the bottom y of the current wall row and grows by gridSize
        // each row. Players and pill bugs whose pos.y plus drawOffsetY is above rowBottomY are drawn
        // before that row's walls, so walls further down cover them. drawComplete keeps an object
        // from being drawn again in a later row.
        float rowBottomY = blockYStart;
        // After this loop, rowBottomY is one row past the last wall row, so the jumping pass below uses a
        // cutoff beyond every row.
        for (int i = 0; i < wallSortedMatrix.Length; i++)
        {
            wallRow = wallSortedMatrix[i];
            // Players are given the current row cutoff and isJumping false, so they interleave
            // with the rows. While ghosting these draws are skipped and the overlay pass draws
            // players on top instead.
            if (!ghostingOn)
            {
                if (MidGame.MapActive())
                {
                    Player mapPlayer = MidGame.CurrentPlayer();
                    DrawPlayer(mapPlayer, rowBottomY, isJumping: false);
                }
                else
                {
                    for (int j = 0; j < MidGame.staticMidGame.playerList.Length; j++)
                    {
                        Player rowPlayer = MidGame.staticMidGame.playerList[j];
                        if (rowPlayer != null)
                        {
                            DrawPlayer(rowPlayer, rowBottomY, isJumping: false);
                        }
                    }
                }
            }
            for (int k = 0; k < pillBugListCurr; k++)
            {
                PigGameObj pigGameObj = pillBugList[k];
                // A pill bug draws before this row when it has not drawn yet this frame, is not
                // deleted, has its pos.y plus drawOffsetY above the cutoff, and is visible or has
                // drawAlways. Example: with blockYStart 0 and gridSize 32, a bug at y 40 with
                // offset 0 fails the cutoffs of 0 and 32 and draws before the third row, whose
                // cutoff is 64.
                if (pigGameObj != null && !pigGameObj.drawComplete && !pigGameObj.Deleted() && pigGameObj.pos.y + (float)pigGameObj.drawOffsetY < rowBottomY && (pigGameObj.drawAlways || DrawUtil.IsVisible(pigGameObj.pos.x, pigGameObj.pos.y, pigGameObj.cellWidth, pigGameObj.cellHeight)))
                {
                    pigGameObj.Draw();
                }
            }
            if (wallRow != null)
            {
                for (int l = 0; l < wallRow.Length; l++)
                {
                    wallBlock = wallRow[l];
                    // Each wall draws only when it is not deleted, has drawOn set and is inside
                    // the visible area.
                    if (wallBlock != null && !wallBlock.Deleted() && wallBlock.drawOn && DrawUtil.IsVisible(wallBlock.pos.x, wallBlock.pos.y, wallBlock.cellWidth, wallBlock.cellHeight))
                    {
                        wallBlock.Draw();
                    }
                }
            }
            rowBottomY += (float)gridSize;
        }
        // Commits the meshes filled during the build passes; because staticDrawn is set here,
        // CommitStatic runs once each time staticDrawn is reset.
        if (!staticDrawn)
        {
            staticDrawn = true;
            CommitStatic();
        }
        // Layers above the walls: decor, otherList, the single-player spark draw, then ceiling
        // shadows before ceiling bodies.
        drawListType = 3;
        PigGameObj.DrawAll(decorList, decorListCurr);
        drawListType = 4;
        PigGameObj.DrawAll(otherList, otherListCurr);
        if (!multiplayerActive)
        {
            MidGame.fxSparkLists.Draw();
        }
        drawListType = 5;
        PigGameObj.DrawShadowsAll(ceilingList, ceilingListCurr);
        PigGameObj.DrawAll(ceilingList, ceilingListCurr);
        MidGame.fxSparkLists.DrawJumping();
        // The jumping pass draws above ceilings. Pill bugs run DrawJumpingCheck, players are drawn
        // with isJumping true and a cutoff past every row, moving balls that need a jumping draw
        // get shadow and body, and barf blobs get only their body. The whole pass is skipped while
        // ghosting.
        if (!ghostingOn)
        {
            for (int m = 0; m < pillBugListCurr; m++)
            {
                PigGameObj pigGameObj = pillBugList[m];
                if (pigGameObj != null)
                {
                    pigGameObj.DrawJumpingCheck();
                }
            }
            if (MidGame.MapActive())
            {
                Player jumpingMapPlayer = MidGame.CurrentPlayer();
                DrawPlayer(jumpingMapPlayer, rowBottomY, isJumping: true);
            }
            else
            {
                for (int n = 0; n < MidGame.staticMidGame.playerList.Length; n++)
                {
                    Player jumpingPlayer = MidGame.staticMidGame.playerList[n];
                    if (jumpingPlayer != null)
                    {
                        DrawPlayer(jumpingPlayer, rowBottomY, isJumping: true);
                    }
                }
            }
            for (int movingIndex = 0; movingIndex < ballListMovingCurr; movingIndex++)
            {
                BallObj ballObj = ballListMoving[movingIndex];
                if (ballObj != null && !ballObj.Deleted() && ballObj.drawOn && ballObj.NeedsJumpingDraw())
                {
                    ballObj.DrawShadow();
                    ballObj.Draw();
                }
            }
            for (int barfIndex = 0; barfIndex < BarfBlob.objList.Length; barfIndex++)
            {
                BallObj ballObj = BarfBlob.objList[barfIndex];
                if (ballObj != null && !ballObj.Deleted() && ballObj.drawOn && ballObj.NeedsJumpingDraw())
                {
                    ballObj.Draw();
                }
            }
        }
        MidGame.staticMidGame.DrawCreepyOverlay();
        if (ghostingOn)
        {
            Player ghostPlayer;
            if (MidGame.MapActive())
            {
                ghostPlayer = MidGame.CurrentPlayer();
            }
            else
            {
                ghostPlayer = MidGame.staticMidGame.playerList[0];
            }
            // The overlay is centred on the map's current player or, off the map, on playerList
            // entry 0.
            DrawGhostOverlay(ghostPlayer.pos);
            for (int ghostBlockIndex = 0; ghostBlockIndex < WallGhostBlock.objList.Length; ghostBlockIndex++)
            {
                WallGhostBlock wallGhostBlock = WallGhostBlock.objList[ghostBlockIndex];
                // A ghost wall block draws only if its collision is on, it belongs to this level,
                // it is not deleted and it is visible.
                if (wallGhostBlock.CollOn() && wallGhostBlock.currentLevel == this && !wallGhostBlock.Deleted() && DrawUtil.IsVisible(wallGhostBlock.pos.x, wallGhostBlock.pos.y, wallGhostBlock.cellWidth, wallGhostBlock.cellHeight))
                {
                    wallGhostBlock.Draw();
                }
            }
            if (MidGame.MapActive())
            {
                // drawComplete is cleared so the player, already marked earlier in the frame,
                // draws again above the overlay.
                ghostPlayer.drawComplete = false;
                ghostPlayer.Draw();
            }
            else
            {
                for (int playerIndex = 0; playerIndex < MidGame.staticMidGame.playerList.Length; playerIndex++)
                {
                    ghostPlayer = MidGame.staticMidGame.playerList[playerIndex];
                    if (ghostPlayer != null && ghostPlayer.activeInLevel && !ghostPlayer.Deleted())
                    {
                        ghostPlayer.drawComplete = false;
                        ghostPlayer.Draw();
                    }
                }
            }
            // Ghost pill bugs of this level draw last, above the overlay and the redrawn players.
            for (int ghostBugIndex = 0; ghostBugIndex < PillBugGhost.objList.Length; ghostBugIndex++)
            {
                PillBugGhost pillBugGhost = PillBugGhost.objList[ghostBugIndex];
                if (pillBugGhost != null && !pillBugGhost.Deleted() && pillBugGhost.currentLevel == this)
                {
                    pillBugGhost.DrawGhostWorld();
                }
            }
        }
        // The transition name draws above the level only on the map.
        if (MenuTransitionName.staticThis != null && !MenuTransitionName.staticThis.Deleted() && MidGame.MapActive())
        {
            MenuTransitionName.staticThis.ForceDraw();
        }
        DrawPlayerEasyViewSymbols();
        PigGameObj.DrawMenuSpecialAll(menuSpecialDrawList, menuSpecialDrawListCurr);
        // Resetting the count means the list starts empty for the next frame.
        menuSpecialDrawListCurr = 0;
        DrawAllCollision();
        BatchQuad.currLevel = null;
    }

    /// <summary>
    /// Calls CommitQuads on every non-null staticSprites slot and skips null ones. Draw calls it
    /// once, at the end of a build frame.
    /// </summary>
    public void CommitStatic()
    {
        for (int i = 0; i < staticSprites.Length; i++)
        {
            if (staticSprites[i] != null)
            {
                staticSprites[i].CommitQuads();
            }
        }
    }

    /// <summary>
    /// Does nothing unless debugDrawCollLines is set. It marks debug drawing active and outlines
    /// each active environment collider that is on screen in white. A collider with an angle other
    /// than exactly 0 is drawn from its extent points; an angle of 0 is drawn as an axis-aligned
    /// box from min and max.
    /// </summary>
    private void DrawAllCollision()
    {
        if (debugDrawCollLines)
        {
            MidGame.staticMidGame.debugDrawActive = true;
            for (int i = 0; i < envCollActiveListCurr; i++)
            {
                if (envCollActiveList[i].OnScreen())
                {
                    if (envCollActiveList[i].angle != 0f)
                    {
                        PigGameBase.debugDraw.DrawRect(envCollActiveList[i].collRect.extentPts, 1f, 1f, 1f);
                    }
                    else
                    {
                        PigGameBase.debugDraw.DrawRect(envCollActiveList[i].collRect.min, envCollActiveList[i].collRect.max, 1f, 1f, 1f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Chooses players the same way as Draw: only the current player on the map, otherwise every
    /// player in playerList. Here a player needs only to be non-null and activeInLevel, with no
    /// deleted or level check. The pill bug list gets its post-draw step after the players.
    /// </summary>
    public override void PostDraw()
    {
        if (MidGame.MapActive())
        {
            Player player = MidGame.CurrentPlayer();
            if (player != null && player.activeInLevel)
            {
                player.PostDraw();
            }
        }
        else
        {
            for (int i = 0; i < MidGame.staticMidGame.playerList.Length; i++)
            {
                Player player = MidGame.staticMidGame.playerList[i];
                if (player != null && player.activeInLevel)
                {
                    player.PostDraw();
                }
            }
        }
        PigGameObj.PostDrawAll(pillBugList, pillBugListCurr);
    }
}
