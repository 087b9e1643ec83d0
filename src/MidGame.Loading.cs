/*
 * Loads the game's content in stages across repeated LoadContent calls, then offers helpers for
 * players, camera zoom, the active level, popups and level file paths. Each call runs only the
 * branch for the current loadState. States 1 and 3 load the asset bundle, textures, fonts, loading
 * sprites, sounds and music directly. States 2, 5 and 6 start a worker thread, and state 4 starts
 * a coroutine. Each of these sets nextLoadState when it finishes, and LoadContent moves on when it
 * sees the change. The states run in the order 0, 1, 3, 2, 4, 5, 6, 7, 8, and the work ends in
 * state 10 with contentLoaded set.
 */
using System;
using System.Collections;
using System.Threading;
using UnityEngine;

public sealed partial class MidGame : PigGameBase {
    /// <summary>
    /// Builds a loading-screen sprite from a texture name and a sprite name. It loads the content,
    /// doubles the size, centres the origin and places it at the middle of the screen, so callers
    /// only need to override what differs.
    /// </summary>
    private SpriteObj LoadingSpriteInit(string textureName, string spriteName) {
        SpriteObj spriteObj = new SpriteObj(textureName, spriteName);
        spriteObj.LoadContent();
        spriteObj.Scale(2f);
        spriteObj.origin = new Vec2(0.5f, 0.5f);
        spriteObj.pos.set(0.5f * GameWidth, 0.5f * GameHeight);
        return spriteObj;
    }

    /// <summary>
    /// Each call runs at most one branch, so the loading work is spread over many calls. Once
    /// contentLoaded is true, later calls do nothing. Any exception from the synchronous branches
    /// is caught and passed to SaveCrashData rather than escaping the caller.
    /// </summary>
    public override void LoadContent() {
        try {
            // Turns on verbose logging whenever that environment flag is set; ResetPlayers and
            // LevelFileExistsFull check verboseLog.
            if (EnvironmentAdapter.ouyaRunning) {
                verboseLog = true;
            }
            // Every branch below is skipped after state 8 sets contentLoaded.
            if (!contentLoaded) {
                if (loadState == 0) {
                    // State 0 does no loading; it only advances to 1, so the first load work
                    // starts on the next call.
                    SetLoadState(1);
                } else if (loadState == 1) {
                    // Reads the whole "levels" file into memory and builds the asset bundle from
                    // those bytes; a missing file throws here and lands in the catch below.
                    string levelsFile = System.IO.Path.Combine(PigEatBallGame.assetBundlePath, "levels");
                    byte[] bytes = System.IO.File.ReadAllBytes(levelsFile);
                    levelsBundle = AssetBundle.LoadFromMemory(bytes);

                    // The sprite sheet is needed before the button default texture and the loading
                    // sprites further down.
                    PigGameBase.mainSpriteImage = GLTexture.GetSpriteCollection("data/sprites.png");
                    if (PigGameBase.mainSpriteImage != null) {
                        Debug.Log("Textures seemed to load");
                    }

                    PigGameButton.defaultBackTexture = PigGameBase.mainSpriteImage;

                    // DrawData is parsed after the sprite collection exists and before any sprites
                    // are built from it.
                    ResourceData.parseFile("DrawData");

                    PigGameBase.spriteFont = GLTexture.GetFont("data/buzzsawMetrics.xml");
                    PigGameBase.titleFont = GLTexture.GetFont("data/titlefont.xml");
                    talkFont = GLTexture.GetFont("data/ChantillyMetrics1.xml");

                    // One FontDrawer is shared as fontDrawer and as font slot 1; slot 3 gets a
                    // separate drawer on the talk font.
                    PigGameBase.fontDrawer = new FontDrawer(PigGameBase.spriteFont);
                    addFont(1, PigGameBase.fontDrawer);
                    addFont(3, new FontDrawer(talkFont));
                    fontDrawerTalk = new FontDrawer(talkFont);
                    // The work-in-progress and debug-mode labels are laid out once here at 0.6
                    // scale. Clear runs before AppendLocal, so each drawer holds only its own
                    // string.
                    fontDrawerWIP = new FontDrawer(talkFont);
                    fontDrawerWIP.Scale(0.6f);
                    fontDrawerWIP.SetColor(1, 0.5f, 0.6f, 0.8f);
                    fontDrawerWIP.Clear();
                    fontDrawerWIP.AppendLocal(workInProgressStr);
                    fontDrawerDebug = new FontDrawer(talkFont);
                    fontDrawerDebug.Scale(0.6f);
                    fontDrawerDebug.Clear();
                    fontDrawerDebug.AppendLocal(debugModeStr);

                    // do this early so we show it
                    PigGameBase.mainSpriteImage = GLTexture.GetSpriteCollection("data/sprites.png");
                    // The ball sprite is built from the already-loaded sprite collection rather
                    // than through LoadingSpriteInit, so it sets its own origin, scale and centre
                    // position.
                    loadingBallSprite = new SpriteObj(PigGameBase.mainSpriteImage, "PEBball");
                    loadingBallSprite.origin = new Vec2(0.5f, 0.5f);
                    loadingBallSprite.scale = new Vec2(2f, 2f);
                    loadingBallSprite.pos.set(0.5f * GameWidth, 0.5f * GameHeight);

                    // LoadingSpriteInit already sets these three values; the lines after it set
                    // the same origin, scale and centre again.
                    moveDotSprite = LoadingSpriteInit("data/menuart.png", "moveDot");
                    moveDotSprite.origin = new Vec2(0.5f, 0.5f);
                    moveDotSprite.scale = new Vec2(2f, 2f);
                    moveDotSprite.pos.set(0.5f * GameWidth, 0.5f * GameHeight);

                    mapBowSprite = LoadingSpriteInit("data/levelmap.png", "mapBubbleBow");
                    mapBowSprite.origin = new Vec2(0.5f, 0.5f);
                    mapBowSprite.scale = new Vec2(2f, 2f);
                    mapBowSprite.pos.set(0.5f * GameWidth, 0.5f * GameHeight);

                    // Clears each module screen position to zero so the loading screen starts from
                    // a known layout.
                    for (int i = 0; i < moduleScreenPos.Length; i++) {
                        moduleScreenPos[i] = new Vec2(0f);
                    }

                    mainHubSprite = LoadingSpriteInit("data/menuart.png", "mainHubLoading");
                    sideModuleSprite = LoadingSpriteInit("data/menuart.png", "sideModuleLoading");
                    // Moves this sprite's origin off centre horizontally (0.65 instead of 0.5),
                    // while the hub sprite keeps the centred origin from LoadingSpriteInit.
                    sideModuleSprite.origin = new Vec2(0.65f, 0.5f);

                    // j walks the name-sprite slots in order: slot 0 stays null, and slots 1, 2
                    // and 3 get the alpha, beta and gamma name sprites.
                    int j = 0;
                    // can't show image for hunt, because it's rendered at the end of the HUD bar.  Maybe fix
                    sideModuleNameSprite[j] = null;
                    j++;
                    sideModuleNameSprite[j] = LoadingSpriteInit("data/menuart.png", "alphaNameLoading");
                    j++;
                    sideModuleNameSprite[j] = LoadingSpriteInit("data/menuart.png", "betaNameLoading");
                    j++;
                    sideModuleNameSprite[j] = LoadingSpriteInit("data/menuart.png", "gammaNameLoading");
                    j++;

                    // State 1 jumps to 3, not 2, so sounds and music load before the first worker
                    // thread starts.
                    SetLoadState(3);
                } else if (loadState == 3) {
                    // Sound is enabled before any addSound call in this state.
                    soundManager.soundEnabled = true;

                    soundManager.addSound(MENU_MOVE_SOUND, "sound/menuMove");
                    soundManager.addSound(MENU_MOVE_DOWN_SOUND, "sound/menuMoveDown");
                    soundManager.addSound(MENU_FORWARD_SOUND, "sound/menuForward");
                    soundManager.addSound(MENU_BACK_SOUND, "sound/menuBack");

                    soundManager.addSound(CROWD_SOUND, "sound/crowdcheer");
                    soundManager.addSound(GRAVITYWELL_START_SOUND, "sound/gravitywellstart");
                    soundManager.addSound(GRAVITYWELL_STOP_SOUND, "sound/gravitywellend");
                    soundManager.addSound(TRUMPET_SOUND, "sound/levelstarttrumpets");
                    soundManager.addSound(ICON_WOOSH_SOUND, "sound/levelstarticonfly");
                    soundManager.addSound(STAR_FLY_SOUND, "sound/starfly");
                    soundManager.addSound(STAR_GRAB1_SOUND, "sound/stargrab");
                    soundManager.addSound(STAR_GRAB2_SOUND, "sound/stargrab2");
                    soundManager.addSound(STAR_GRAB3_SOUND, "sound/stargrab3");
                    soundManager.addSound(EAT_BALL_SOUND, "sound/eatball");
                    soundManager.addSound(EAT_BALL2_SOUND, "sound/eatball2");
                    soundManager.addSound(SPIT_BALL_SOUND, "sound/spitball");
                    soundManager.addSound(SPIT_BALL_SOUND4, "sound/spitball4");
                    soundManager.addSound(SPIT_BALL_SOUND5, "sound/spitball5");
                    soundManager.addSound(PIG_BOUNCE_SOUND, "sound/pigbounce");
                    soundManager.addSound(PIG_BOOST_SOUND, "sound/pigboost");
                    soundManager.addSound(PIG_BOOST_SOUND2, "sound/pigboost2");
                    soundManager.addSound(PIG_BOOST_SOUND3, "sound/pigboost3");
                    soundManager.addSound(PIG_TAIL_HIT_SOUND, "sound/pigtailhit");
                    soundManager.addSound(LASER_HIT1_SOUND, "sound/laserhurt");
                    soundManager.addSound(LASER_HIT2_SOUND, "sound/laserhurt2");
                    soundManager.addSound(GLASS_BREAK1_SOUND, "sound/glassbreak1");
                    soundManager.addSound(GLASS_BREAK2_SOUND, "sound/glassbreak2");
                    soundManager.addSound(GLASS_BREAK3_SOUND, "sound/glassbreak3"); 
                    soundManager.addSound(GLASS_BREAK4_SOUND, "sound/glassbreak4");
                    soundManager.addSound(ASTEROID_HIT1_SOUND, "sound/asteroidhit1");
                    soundManager.addSound(ASTEROID_HIT2_SOUND, "sound/asteroidhit2");
                    soundManager.addSound(ASTEROID_FALL1_SOUND, "sound/asteroidfall1");
                    soundManager.addSound(ASTEROID_FALL2_SOUND, "sound/asteroidfall2");
                    soundManager.addSound(GOPHER_DIG_OUT_SOUND, "sound/gopherDigOut");
                    soundManager.addSound(GOPHER_DIG_DOWN_SOUND, "sound/gopherDigDown");
                    soundManager.addSound(GOPHER_LAUGH_SOUND1, "sound/gopher_laugh1");
                    soundManager.addSound(GOPHER_LAUGH_SOUND2, "sound/gopher_laugh2");
                    soundManager.addSound(GOPHER_LAUGH_SOUND3, "sound/gopher_laugh3"); 
                    soundManager.addSound(GOPHER_LAUGH_SOUND4, "sound/gopher_laugh4");
                    soundManager.addSound(GOPHER_LAUGH_SOUND5, "sound/gopher_laugh5");
                    soundManager.addSound(BULL_SNORT_SOUND1, "sound/bullSnort");
                    soundManager.addSound(BULL_SNORT_SOUND2, "sound/bullSnort2");
                    soundManager.addSound(BULL_STOMP_SOUND1, "sound/bullStomp1");
                    soundManager.addSound(BULL_STOMP_SOUND2, "sound/bullStomp2");
                    soundManager.addSound(BULL_DIZZY_SOUND, "sound/bullDizzy1");
                    soundManager.addSound(FENCE_BREAK_SOUND1, "sound/fenceBreak1");
                    soundManager.addSound(FENCE_BREAK_SOUND2, "sound/fenceBreak2");
                    soundManager.addSound(SCRUB_BRUSH_SOUND1, "sound/scrubBrush1");
                    soundManager.addSound(SCRUB_BRUSH_SOUND2, "sound/scrubBrush2");
                    soundManager.addSound(BALLOON_POP_SOUND1, "sound/balloonPop");
                    soundManager.addSound(BALLOON_POP_SOUND2, "sound/balloonPop2");
                    soundManager.addSound(BALLOON_POP_SOUND3, "sound/balloonPop3");
                    soundManager.addSound(GHOST_SWIPE_SOUND, "sound/ghostBallSwipe");
                    soundManager.addSound(GHOST_THROW_SOUND, "sound/ghostBallThrow");
                    soundManager.addSound(GHOST_START_SOUND, "sound/ghostWorldStart");
                    soundManager.addSound(GHOST_END_SOUND, "sound/ghostWorldEnd");
                    soundManager.addSound(BUG_PARTY_SOUND1, "sound/bugParty1");
                    soundManager.addSound(BUG_PARTY_SOUND2, "sound/bugParty2");
                    soundManager.addSound(BUG_PARTY_SOUND3, "sound/bugParty3");
                    soundManager.addSound(BUG_PARTY_SOUND4, "sound/bugParty4");
                    soundManager.addSound(BUG_PARTY_SOUND5, "sound/bugParty5");
                    soundManager.addSound(BUG_PARTY_SOUND6, "sound/bugParty6");
                    soundManager.addSound(LEVEL_WARP_OUT_SOUND, "sound/levelWarpOut");
                    soundManager.addSound(LEVEL_WARP_IN_SOUND, "sound/levelWarpIn");
                    soundManager.addSound(PIG_BACKUP_SOUND1, "sound/pigBackup1");
                    soundManager.addSound(PIG_BACKUP_SOUND2, "sound/pigBackup2");
                    soundManager.addSound(PIG_BACKUP_SOUND3, "sound/pigBackup3");
                    soundManager.addSound(PIG_UNCORK_SOUND1, "sound/pigUncork1");
                    soundManager.addSound(PIG_UNCORK_SOUND2, "sound/pigUncork2");
                    soundManager.addSound(PIG_UNCORK_SOUND3, "sound/pigUncork3");
                    soundManager.addSound(PIG_BOW_GAG_READY_SOUND0, "sound/pigBowGagReady0");
                    soundManager.addSound(BEER_HIT_SOUND1, "sound/beerHit");
                    soundManager.addSound(TALK_BIP_SOUND1, "sound/talkBip1");
                    soundManager.addSound(TALK_BIP_SOUND2, "sound/talkBip2");
                    soundManager.addSound(TALK_BIP_SOUND3, "sound/talkBip3");
                    soundManager.addSound(TALK_BIP_SOUND4, "sound/talkBip4");

                    // All sound registrations above run synchronously in a single call, before the
                    // music manager loads.
                    Debug.Log("MidGame LoadContent sounds done");

                    musicManager.LoadContent();

                    Debug.Log("MidGame LoadContent music done");

                    // State 3 hands off to state 2, the first threaded stage.
                    SetLoadState(2);
                } else if (loadState == 2) {
                    // isLoadingStarted makes sure only one worker is started for this state, even
                    // though LoadContent runs many times while it works.
                    if (!isLoadingStarted) {
                        asyncLoading = true;
                        solnoroMesh.isLoading = true;
                        // DoLoadTextures runs on this new thread; its only signal back to this
                        // loop is setting nextLoadState.
                        Thread t = new Thread(DoLoadTextures);
                        t.Start();
                        isLoadingStarted = true;
                    }
                    // This polls every call until DoLoadTextures sets nextLoadState to 4.
                    // asyncLoading and solnoroMesh.isLoading are cleared here, on the calling thread,
                    // not inside the worker.
                    if (nextLoadState != 2) {
                        solnoroMesh.isLoading = false;
                        asyncLoading = false;
                        SetLoadState(nextLoadState);
                    }
                } else if (loadState == 4) {
                    // Unlike states 2, 5 and 6, this state runs on the Unity main thread as a
                    // coroutine, so asyncLoading and solnoroMesh.isLoading are left untouched.
                    // DoLoadPreMenus sets nextLoadState to 5 at its end.
                    if (!isLoadingStarted) {
                        // The coroutine runs on the host game object, so menu construction and
                        // PreLoadContent calls run on the Unity main thread between frames.
                        PigEatBallGame.staticThis.StartCoroutine(DoLoadPreMenus());
                        isLoadingStarted = true;
                    }
                    // Moves on once DoLoadPreMenus has set nextLoadState to 5 at its end.
                    if (nextLoadState != 4) {
                        SetLoadState(nextLoadState);
                    }
                } else if (loadState == 5) {
                    // Same pattern as state 2: one worker is started, the flags are raised, and
                    // this call keeps polling for nextLoadState to change from 5.
                    if (!isLoadingStarted) {
                        asyncLoading = true;
                        solnoroMesh.isLoading = true;
                        // DoLoadLevelObjects loads the HUD, win screens, map nodes, mouse cursors
                        // and players, then sets nextLoadState to 6.
                        Thread t = new Thread(DoLoadLevelObjects);
                        t.Start();
                        isLoadingStarted = true;
                    }
                    if (nextLoadState != 5) {
                        solnoroMesh.isLoading = false;
                        asyncLoading = false;
                        SetLoadState(nextLoadState);
                    }
                } else if (loadState == 6) {
                    // Third threaded stage; DoLoadMenus needs startGameMenu, pauseMenu and
                    // pauseMenuInGame, which DoLoadPreMenus creates in state 4.
                    if (!isLoadingStarted) {
                        asyncLoading = true;
                        solnoroMesh.isLoading = true;
                        Thread t = new Thread(DoLoadMenus);
                        t.Start();
                        isLoadingStarted = true;
                    }
                    // DoLoadMenus sets nextLoadState to 7, so this branch hands off to state 7.
                    if (nextLoadState != 6) {
                        solnoroMesh.isLoading = false;
                        asyncLoading = false;
                        SetLoadState(nextLoadState);
                    }
                } else if (loadState == 7) {
                    // State 7 does no work and passes straight to 8.
                    SetLoadState(8);
                } else if (loadState == 8) {
                    if (!isLoadingStarted) {
                        // The start menu level is started only once, on the first call in this
                        // state.
                        startGameMenu.StartMenuLevel();
                        isLoadingStarted = true;
                    }

                    // Finishing waits for two things: asyncLoading must be false and no splash
                    // screen may be showing. Until both hold, each call stays in state 8.
                    if (!asyncLoading) {
                        if (SplashScreen.Instance == null || !SplashScreen.Instance.isShowing) {
                            // Shows the start menu, sets contentLoaded (which stops all further
                            // LoadContent branches), turns off the touch pad and d-pad overlays,
                            // and moves to state 10.
                            setCurrentMenu(startGameMenu);
                            contentLoaded = true;
                            drawTouchPads = false;
                            dpadTouchControls = false;
                            SetLoadState(10);
                        }
                    }
                }
            }
        } catch (Exception e) {
            SaveCrashData(e);
        }
    }

    /// <summary>
    /// Runs on a worker thread started in state 2. It loads the spark and menu effect lists, then
    /// the base class content, and then sets nextLoadState to 4. If any step throws, the crash is
    /// saved and nextLoadState is not changed, so LoadContent keeps polling state 2.
    /// </summary>
    private void DoLoadTextures() {
        try {
            fxSparkLists.LoadContent();
            fxMenuLists.LoadContent();

            // This calls PigGameBase's LoadContent, not this class's override, so the state
            // machine is not re-entered.
            base.LoadContent();

            nextLoadState = 4;
        } catch (Exception e) {
            SaveCrashData(e);
        }

    }

    /// <summary>
    /// Runs on the worker thread started in state 5 and sets nextLoadState to 6 only after every
    /// step succeeds. If a step throws, SaveCrashData records it and the state stays at 5.
    /// </summary>
    private void DoLoadLevelObjects() {
        try {
            hudObj.LoadContent();

            winScreen.LoadContent(); //do this before levels so the name of the winscreen level is there
            winScreenNew.LoadContent();
            stationTransitionScreen.LoadContent();
            startScreen.LoadContent();
            winScreenMPWrap.LoadContent();
            // The map level and world node classes load their shared data through static calls,
            // before any cursor or player setup.
            MapTouchLevelNode.StaticLoad();
            MapTouchWorldNode.StaticLoad();

            Debug.Log("MidGame LoadContent level objects done");

            //mouse cursor
            int mPW = 32;
            // mPW is 32, so the regular cursor passes 224 and 192 as its position arguments and 32
            // for both size arguments. The hand-hold and hand-drop cursors use a width argument of
            // 48 instead.
            mouseCursorRegular = MouseCursor.MouseCursorSetup("data/playeranims.png", 7 * mPW, 6 * mPW, mPW, mPW, 2, 1);
            mouseCursorHandHold = MouseCursor.MouseCursorSetup("data/sprites.png", 432, 480, 48, mPW, 2, 1);
            mouseCursorHandHold.spinsNoAnim = false;
            mouseCursorHandHold.SetOrigin(new Vec2(0.5f, 1.4f));
            mouseCursorHandDrop = MouseCursor.MouseCursorSetup("data/sprites.png", 384, 480, 48, mPW, 2, 1);
            mouseCursorHandDrop.spinsNoAnim = false;
            mouseCursorHandDrop.SetOrigin(new Vec2(0.5f, 1.2f));
            // The two pointing-hand cursors share the same sheet position but differ in their last
            // argument (2 versus 1). The point-up cursor also disables animation looping.
            mouseCursorHandPoint = MouseCursor.MouseCursorSetup("data/sprites.png", 320, 480, mPW, mPW, 2, 2);
            mouseCursorHandPoint.spinsNoAnim = false;
            mouseCursorHandPoint.SetOrigin(new Vec2(0.1f, 0.9f));
            mouseCursorHandPointUp = MouseCursor.MouseCursorSetup("data/sprites.png", 320, 480, mPW, mPW, 2, 1);
            mouseCursorHandPointUp.spinsNoAnim = false;
            mouseCursorHandPointUp.loopsAnim = false;
            mouseCursorHandPointUp.SetOrigin(new Vec2(0f, 1.1f));

            // The dropper, eraser and both paint bucket cursors are drawn three times larger, and
            // each has its own origin so the hotspot sits where that tool acts.
            mouseCursorDropper = MouseCursor.MouseCursorSetup("data/sprites.png", 384, 224, mPW, mPW, 2, 4);
            mouseCursorDropper.spinsNoAnim = false;
            mouseCursorDropper.SetOrigin(new Vec2(0.1f, 0.9f));
            mouseCursorDropper.loopsAnim = false;
            mouseCursorDropper.Scale(3f);

            mouseCursorEraser = MouseCursor.MouseCursorSetup("data/sprites.png", 384, 352, mPW, mPW, 2, 4);
            mouseCursorEraser.spinsNoAnim = false;
            mouseCursorEraser.SetOrigin(new Vec2(0.2f, 0.7f));
            mouseCursorEraser.Scale(3f);

            mouseCursorPaintBucket = MouseCursor.MouseCursorSetup("data/sprites.png", 128, 0, mPW, mPW, 2, 1);
            mouseCursorPaintBucket.spinsNoAnim = false;
            mouseCursorPaintBucket.SetOrigin(new Vec2(0.2f, 0.8f));
            mouseCursorPaintBucket.Scale(3f);
            mouseCursorPaintBucketPour = MouseCursor.MouseCursorSetup("data/sprites.png", 128, 32, mPW, mPW, 2, 2);
            mouseCursorPaintBucketPour.spinsNoAnim = false;
            mouseCursorPaintBucketPour.SetOrigin(new Vec2(0.5f, 1.2f));
            mouseCursorPaintBucketPour.Scale(3f);

            // The regular cursor is the active one after loading.
            mouseCursor = mouseCursorRegular;

            // The dotted line is set up after the cursors and before the players load.
            InitDottedLine();

            // Each player's content is loaded before ResetPlayers spawns them and assigns player
            // numbers.
            for (int i = 0; i < playerList.Length; i++) {
                playerList[i].LoadContent();
            }

            ResetPlayers();

            // Missing fonts are only logged; loading still continues to state 6.
            if (spriteFont == null) {
                Debug.Log("spriteFont didn't load");
            }
            if (titleFont == null) {
                Debug.Log("titleFont didn't load");
            }

            Debug.Log("MidGame LoadContent player done");

            nextLoadState = 6;
        } catch (Exception e) {
            SaveCrashData(e);
        }
    }



    /// <summary>
    /// Runs as a coroutine on the main thread from state 4, yielding on each PreLoadContent so the
    /// work spreads over frames. Start, pause and in-game pause menus only get PreLoadContent here;
    /// their LoadContent runs later in DoLoadMenus. The popup, how-to-play, attract and demo menus
    /// are loaded fully here. Unlike the thread workers, this method has no try/catch.
    /// </summary>
    private IEnumerator DoLoadPreMenus() {
        // Runs before state 5, where DoLoadLevelObjects calls winScreenNew.LoadContent, so its
        // preload always comes first.
        yield return winScreenNew.PreLoadContent();

        startGameMenu = new MenuStartGame();
        yield return startGameMenu.PreLoadContent();

        pauseMenu = new MenuPause();
        yield return pauseMenu.PreLoadContent();

        pauseMenuInGame = new MenuPauseInGame();
        yield return pauseMenuInGame.PreLoadContent();

        commonPopup = new MenuPopup();
        yield return commonPopup.PreLoadContent();
        commonPopup.LoadContent();

        howToPlay = new MenuHowToPlay();
        yield return howToPlay.PreLoadContent();
        howToPlay.LoadContent();

        editorMenuMainSimple = new EditorMenuMainSimple();
        yield return editorMenuMainSimple.PreLoadContent();

        // The attract and demo-video menus are created only when their flags are set; otherwise
        // those fields are left unassigned by this method.
        if (enableAttractMode) {
            attractMenu = new MenuAttractVideo();
            yield return attractMenu.PreLoadContent();
            attractMenu.LoadContent();
        }

        if (gdcDemo || releaseDemo) {
            demoVideoMenu = new MenuDemoVideo();
            yield return demoVideoMenu.PreLoadContent();
            demoVideoMenu.LoadContent();
        }


        // Setting 5 lets LoadContent leave state 4 on its next call.
        nextLoadState = 5;
    }

    /// <summary>
    /// Runs on the worker thread from state 6. It finishes the menus that DoLoadPreMenus created,
    /// builds three hidden background panels, loads the HUD and editor data, and then sets
    /// nextLoadState to 7.
    /// </summary>
    private void DoLoadMenus() {
        try {
            // Depends on startGameMenu having been constructed by DoLoadPreMenus in state 4.
            startGameMenu.LoadContent();

            //preload back areas
            backAreaYellow = new PigGameExpandBack(null, string.Empty, new FontDrawer(talkFont), new GenericButtonActioner(0, 0), 0);
            // Each background panel starts with zero size and zero alpha, so it is invisible until
            // something sets new targets.
            backAreaYellow.SetPadding(50f, 50f);
            backAreaYellow.SetTargetPos(GameWidth * 0.5f, GameWidth * 0.5f);
            backAreaYellow.SetTargetSize(0f, 0f);
            backAreaYellow.SetTargetAlpha(0f);
            backAreaYellow.SetAlpha(0f);

            backAreaPink = new PigGameExpandBack(null, string.Empty, new FontDrawer(talkFont), new GenericButtonActioner(0, 0), 0);
            backAreaPink.SetPadding(50f, 50f);
            backAreaPink.SetBoxType(PigGameExpandBack.BOX_TYPE.PINK);
            // The pink and red panels are offset and targeted at half the game width right and
            // half the game width above the origin. The yellow panel only gets a target position
            // of half the game width on both axes.
            backAreaPink.DrawOffset(GameWidth * 0.5f, -GameWidth * 0.5f);
            backAreaPink.setSize(0f, 0f);
            backAreaPink.SetTargetPos(GameWidth * 0.5f, -GameWidth * 0.5f);
            backAreaPink.SetTargetSize(0f, 0f);
            backAreaPink.SetTargetAlpha(0f);
            backAreaPink.SetAlpha(0f);


            backAreaRed = new PigGameExpandBack(null, string.Empty, new FontDrawer(talkFont), new GenericButtonActioner(0, 0), 0);
            backAreaRed.SetPadding(50f, 50f);
            backAreaRed.SetBoxType(PigGameExpandBack.BOX_TYPE.RED);
            backAreaRed.DrawOffset(GameWidth * 0.5f, -GameWidth * 0.5f);
            backAreaRed.setSize(0f, 0f);
            backAreaRed.SetTargetPos(GameWidth * 0.5f, -GameWidth * 0.5f);
            backAreaRed.SetTargetSize(0f, 0f);
            backAreaRed.SetTargetAlpha(0f);
            backAreaRed.SetAlpha(0f);

            pauseMenu.LoadContent();
            pauseMenuInGame.LoadContent();
            editMenuInGame = new MenuEditInGame();
            editMenuInGame.LoadContent();

            getNewDisguiseMenu = new MenuGetNewDisguise();
            getNewDisguiseMenu.LoadContent();

            mapHudObj.LoadContent();
            //editor requires a fair amount of data read in (all levels!) and processed, do it last
            PigGameBase.editorActive = true;
            EditorLoadContent();
            PigGameBase.editorActive = false;

            // State 7 hands straight to state 8, which finishes the load.
            nextLoadState = 7;
        } catch (Exception e) {
            SaveCrashData(e);
        }
    }

    public bool NewFxSpark(FxObj newFx) {
         // Forwards to the spark effect list and returns its result unchanged.
         return fxSparkLists.NewFxSpark(newFx);
    }

    /// <summary>
    /// Spawns each player and then assigns its port, pig and controller numbers. A
    /// pigControllerRemap entry of -1 or less means "no remap", so player i uses controller i. For
    /// example, pigControllerRemap[1] = -1 gives player 1 controller 1, while pigControllerRemap[1]
    /// = 0 gives player 1 controller 0.
    /// </summary>
    private void ResetPlayers() {
        if (verboseLog) {
            Debug.Log("ResetPlayers --------");
        }
        for (int i = 0; i < playerList.Length; i++) {
            playerList[i].Spawn();
            //depending on multiplayer more or less players are active, so do this last

            int controllerRemapIndex = pigControllerRemap[i]; //be able to remap controllers in training mode
            if (controllerRemapIndex <= -1) {
                controllerRemapIndex = i;
            }
            playerList[i].SetPlayerNum(i, i, controllerRemapIndex, 0f); // pass in port ID and pig ID
        }
    }

    /// <summary>
    /// Starts from activePlayerCount and subtracts one for each non-null player that is
    /// CPU-controlled and active in the level. It returns true only when that count reaches zero or
    /// below and the campaign is multiplayer. For example, 2 active players that are both CPU give
    /// 0 and return true; 3 active players with 2 CPU give 1 and return false.
    /// </summary>
    public bool AllPlayersCPU() {
        int nonCPUCount = activePlayerCount;
        for (int i = 0; i < playerList.Length; i++) {
            if (playerList[i] != null && playerList[i].cpuControlled && playerList[i].activeInLevel) {
                nonCPUCount--;

            }
        }
        return nonCPUCount <= 0 && MultiplayerActive();
    }


    //-----------------------------------------------------------------------------
    private void FinalLevelPrep() {
        // The current level, as chosen by CurrentLevel, is prepared before each player.
        CurrentLevel().FinalLevelPrep();
        for (int i = 0; i < playerList.Length; i++) {
            playerList[i].FinalLevelPrep();
        }
    }

    /// <summary>
    /// Runs only the players' second preparation step; the level itself is not touched here.
    /// </summary>
    public void FinalLevelPrepReally () {
        for (int i = 0; i < playerList.Length; i++) {
            playerList[i].FinalLevelPrepReally();
        }
    }

    //-----------------------------------------------------------------------------

    public void UpdateZoomPlayer() {
        // Applies the stored zoom index to the camera. On the world maps (WORLD or WORLD_MP) it
        // uses camZoomTypeMap on currentMapNew; otherwise it uses camZoomTypeCurrent on
        // currentLevel. It does nothing in the editor, in a menu level, or when the chosen object
        // is null. Each index is used directly into cameraZooms, so that array needs an entry for
        // every value ChangeZoomType can produce (0 to 2).
        if (editorActive || menuLevelActive) { 
            return;
        }
        if (mapActive == MAP_STATUS.WORLD_MP || mapActive == MAP_STATUS.WORLD) { // which zoom setting is active
            if (currentMapNew != null) {
                currentMapNew.cameraZoom = currentMapNew.cameraZooms[camZoomTypeMap];
                PigGameBase.camera2D.ZoomTarget(currentMapNew.cameraZoom);
            }
        } else { //in a stage
            if (currentLevel != null) {
                currentLevel.cameraZoom = currentLevel.cameraZooms[camZoomTypeCurrent];
                PigGameBase.camera2D.ZoomTarget(currentLevel.cameraZoom);
            }
        }
    }
    /// <summary>
    /// Cycles the zoom index 0 to 1 to 2 and back to 0, playing the zoom-out sound for the first
    /// two steps and the zoom-in sound when wrapping back. Any other value falls through the switch
    /// and is returned unchanged, with no sound.
    /// </summary>
    private int ChangeZoomType(int camZoomType) {
        switch (camZoomType) {
            case 0: {
                camZoomType = 1;
                //play out sound
                PigGameObj.PlaySound(CAMERA_ZOOM_OUT1_SOUND);
                break;
            }
            case 1: {
                camZoomType = 2;
                //play out sound
                PigGameObj.PlaySound(CAMERA_ZOOM_OUT2_SOUND);

                break;
            }
            case 2: {
                camZoomType = 0;
                //play in sound
                PigGameObj.PlaySound(CAMERA_ZOOM_IN_SOUND);
                break;
            }
        }
        return camZoomType;
    }


    public void ChangeZoomPlayer() {
        // Zoom can be changed only in the main campaign and outside the editor and menu levels.
        // Map and stage keep separate indices, so changing one leaves the other as it was.
        if (gameCampaign != GAME_CAMPAIGN.MAIN) {
            return;
        }
        if (editorActive || menuLevelActive) {
            return;
        }
        if (mapActive == MAP_STATUS.WORLD_MP || mapActive == MAP_STATUS.WORLD) { // which zoom setting is active
            camZoomTypeMap = ChangeZoomType(camZoomTypeMap);
        } else {
            camZoomTypeCurrent = ChangeZoomType(camZoomTypeCurrent);
        }
        UpdateZoomPlayer();
    }

    public void ResetCamZoomCurrent() {
        // Both zoom indices go back to 0 before the camera is updated, so the map and the stage
        // both start at the first zoom setting.
        camZoomTypeCurrent = 0;
        camZoomTypeMap = 0;
        UpdateZoomPlayer();
    }
    //-----------------------------------------------------------------------------

    public static LevelObj CurrentMapNew() {
        return currentMapNew;
    }

    public bool EditorLevelOnly () {
        // True only when the editor is active and has a level object loaded.
        if (editorActive) {
            if (editorLevelObj != null) return true;
            else return false;
        }
        return false;
    }

    public static LevelObj CurrentLevel() {
        // The checks run in priority order: editor level, then menu level, then the world map,
        // then the multiplayer world map, and otherwise the current stage. For example, with the
        // editor active it returns editorLevelObj even if a world map is also set.
        if (editorActive) {
            return editorLevelObj;
        }
        if (menuLevelActive) {
            return currentLevelMenu;
        }
        if (mapActive == MAP_STATUS.WORLD) {
            return currentMapNew;
        }
        if (mapActive == MAP_STATUS.WORLD_MP) {
            return currentMapMPNew;
        }
        return currentLevel;
    }


    //-----------------------------------------------------------------------------

    public void ShowPopup(string message, string buttonName, Action buttonAction, params object[] args) {
        // Both public overloads store the message and button actions on the shared popup before
        // showing it, so the popup is always set up before it is displayed.
        commonPopup.SetPopupMessage(message, buttonName, buttonAction, args);
        ShowPopup();
    }

    public void ShowPopup(string message, string yesName, Action yesAction, string noName, Action noAction, params object[] args) {
        commonPopup.SetPopupMessage(message, yesName, yesAction, noName, noAction, args);
        ShowPopup();
    }

    /// <summary>
    /// If the popup is already the deepest active menu, it is reset so the new message shows in
    /// place. Otherwise the popup is attached under the deepest active menu, or becomes the current
    /// menu when there is none. Either way, its parent is set first.
    /// </summary>
    private void ShowPopup() {
        MenuBase activeMenu = ActiveMenu(); // find current sub menu
        if (activeMenu == commonPopup) { // already on this menu
            commonPopup.resetMenu();// redisplay it with new message
        } else {// new menu for popup
            commonPopup.setParentMenu(activeMenu);
            if (activeMenu == null) { // top menu
                setCurrentMenu(commonPopup);
            } else {
                activeMenu.setTempSubMenu(commonPopup);
            }
        }
    }

    /// <summary>
    /// Follows the sub-menu chain down from baseMenu and returns true if menu appears anywhere on
    /// it, including baseMenu itself. baseMenu must not be null, since its sub menu is read right
    /// away.
    /// </summary>
    private bool IsSubMenu(MenuBase menu, MenuBase baseMenu) {
        if (menu == baseMenu) {
            return true;
        }

        if (baseMenu.getCurrentSubMenu() != null) {
            return IsSubMenu(menu, baseMenu.getCurrentSubMenu());
        }
        return false;
    }

    /// <summary>
    /// Returns null when no menu is current; otherwise returns the deepest sub menu under
    /// currentMenu.
    /// </summary>
    private MenuBase ActiveMenu() {
        if (currentMenu == null) {
            return null;
        }
        return ActiveMenu(currentMenu);
    }

    private MenuBase ActiveMenu(MenuBase menu) {
        // Recurses until a menu has no current sub menu; that last menu is the active one.
        if (menu.getCurrentSubMenu() != null) return ActiveMenu(menu.getCurrentSubMenu());
        return menu;
    }

    //-----------------------------------------------------------------------------

    public static bool AssignNewDisguise(int newDisguise, int playerNum, int objLevelId) {
        // temp setting for multiplayer
        bool changedDisguise = false;
        // Applies the disguise to the map player and to playerList[playerNum]. The |= still calls
        // the second SetDisguiseType when the first returned true, so both players are updated.
        // The result is true if either player changed. playerNum must be a valid index into
        // playerList.
        if (staticMidGame.mapPlayerNew != null) {
            changedDisguise = staticMidGame.mapPlayerNew.SetDisguiseType(newDisguise, objLevelId);
        }
        if (staticMidGame.playerList[playerNum] != null) {
            changedDisguise |= staticMidGame.playerList[playerNum].SetDisguiseType(newDisguise, objLevelId);
        }
        return changedDisguise;
    }

    //-----------------------------------------------------------------------------

    public static bool AnyPlayerHurt() {
        // In single-player co-op, both players 0 and 1 are always checked, and the result is true
        // if either is hurt. Otherwise only CurrentPlayer is checked.
        if (singlePlayerCoopActive) {
            bool anyHurt = staticMidGame.playerList[0].TailHurtAngry();
            anyHurt |= staticMidGame.playerList[1].TailHurtAngry();
            return anyHurt;
        } else {
            return CurrentPlayer().TailHurtAngry();
        }
    }

    //-----------------------------------------------------------------------------

    public static Player ClosestCurrentPlayer(Vec2 checkPos) {
        // On the world map this returns mapPlayerNew without a null check. In multiplayer, or when
        // CPU players are active in single player, the level picks the player closest to checkPos.
        // Otherwise it returns player 0.
        if (mapActive == MAP_STATUS.WORLD) {
            return staticMidGame.mapPlayerNew;
        }
        if (CurrentLevel().MultiplayerActive()) {
            return CurrentLevel().GetPlayerClosest(checkPos);
        } else if (CurrentLevel().singlePlayerCPUsActive) {
            return CurrentLevel().GetPlayerClosest(checkPos);
        } else {
            return staticMidGame.playerList[0];
        }
    }

    public static Player CurrentPlayer() {
        // The map player is used only on the world map and only when it exists; every other case
        // falls back to player 0.
        if (mapActive == MAP_STATUS.WORLD && staticMidGame.mapPlayerNew != null) {
            return staticMidGame.mapPlayerNew;
        }
        return staticMidGame.playerList[0];
    }

    //-----------------------------------------------------------------------------


    public static void SetAllPlayersInsideClam(MapClam currentClam) {
        // Only mapPlayerNew is updated here; the players in playerList are not touched.
        if (staticMidGame.mapPlayerNew != null) {
            staticMidGame.mapPlayerNew.SetInsideClam(currentClam);
        }
    }


    public static void SetAllPlayersToMovieMode() {
        if (staticMidGame.mapPlayerNew != null) {
            staticMidGame.mapPlayerNew.StartCameraWait();
        }
    }

    public static void EndAllPlayersToMovieMode() {
        if (staticMidGame.mapPlayerNew != null) {
            staticMidGame.mapPlayerNew.EndCameraWait();
        }
    }

    //-----------------------------------------------------------------------------


    public static int AdventurePlayersBallCount() {
        // In single-player co-op, this returns the sum of players 0 and 1, each counting balls
        // plus checkpoints. Otherwise it returns only CurrentPlayer's count.
        if (singlePlayerCoopActive) {
            int totalBallCount = staticMidGame.playerList[0].BallCountPlusCheckpoints();
            totalBallCount += staticMidGame.playerList[1].BallCountPlusCheckpoints();
            return totalBallCount;
        } else {
            return CurrentPlayer().BallCountPlusCheckpoints();
        }
    }

    public static bool MultiplayerActive() {
        return gameCampaign == GAME_CAMPAIGN.MULTIPLAYER;
    }

    public static bool NonBotsLevel() {
        // True only for the main campaign with exactly one active player.
        return gameCampaign == GAME_CAMPAIGN.MAIN && staticMidGame.activePlayerCount == 1;
    }

    //-----------------------------------------------------------------------------

    public void LevelStartsNow() {
        // Ends the intro before progress is recorded and vibration stops; the music choice comes
        // last, depending on the current game mode's goal type.
        currentLevel.setInIntro(false);
        LevelNodeAddedToProgress();
        StopControllerVibration();
        // The boss music choice compares goalType with LevelObj.GOAL_DEFEAT_BOSS.
        if (GetCurrentGameMode().goalType == LevelObj.GOAL_DEFEAT_BOSS) {
            MusicManager.StartBossMusic();
        } else {
            MusicManager.StartActionMusic();
        }
    }

    public void FirstFrameDrawn() {
    }
    
    public static bool LevelFileExistsFull(string fullLevName) {
        // An empty name returns false at once.
        if (fullLevName.Length == 0) {
            return false;
        }

        if (verboseLog) {
            Debug.Log(" LevelFileExistsFull " + fullLevName);
        }

        // With launchLevelType 0, everything from the first '.' is cut off, so "forest.lvl"
        // becomes "forest" and then gets the chosen extension.
        int extIndex = 0;
        if (launchLevelType == 0) {
            extIndex = fullLevName.IndexOf('.');
            if (extIndex >= 0) {
                fullLevName = fullLevName.Substring(0, extIndex);
            }
        }
        // An extension is added when the name has no '.' or starts with one. For example, ".x" has
        // IndexOf 0, so it becomes ".x." plus the extension. The extension is prdFileExt when
        // productionSave is set, altFileExt when verboseSave is not set, and levelFileExt
        // otherwise.
        if (fullLevName.IndexOf('.') <= 0) {
            if (productionSave) {
                fullLevName = fullLevName + "." + prdFileExt;
            } else if (!verboseSave) {
                fullLevName = fullLevName + "." + altFileExt;
            } else {
                fullLevName = fullLevName + "." + levelFileExt;
            }
        }
        
        // The name is joined to levelFolderPath only after any extension is added, so the
        // existence check uses the full path.
        fullLevName = System.IO.Path.Combine(levelFolderPath, fullLevName);

        return LevelFileExists(fullLevName);
    }
}
