/*
 * Starts, switches and leaves the partial MidGame class's levels, world maps, menu levels and
 * movie levels, and on exit routes the player back to the right map or menu. Level files are
 * loaded by StartTestLevelFromFile, which settles the file name and extension, sets the
 * inside-place flags and returns a loaded LevelObj or null; callers then run
 * InitObjectsLoadFromString, InitObjectsFinishUp and FinalLevelPrep in that order. Heavy loads for
 * the main game, the first world map and the menu level run on a worker thread that waits out any
 * pending screen capture and then raises a needsFinish flag instead of finishing itself; the
 * matching Finish method clears the loading flags, starts music and invokes any stored callback.
 * Shared fields such as currentMapNew, mapActive, menuLevelActive, mainGameStarted and
 * mapInitObjects decide what each entry point reloads and what it reuses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

public sealed partial class MidGame : PigGameBase
{
    /// <summary>
    /// Switches from map control to level control. When no menu level is active, it records the
    /// world-map camera position (only if the world map was showing) and sets mapActive to OFF. In
    /// every case the map player's collision is turned off and every entry in playerList has
    /// collision turned on.
    /// </summary>
    private void LeaveMap()
    {
        soundManager.stopAllSounds();
        movieActive = false;
        if (!menuLevelActive)
        {
            if (mapActive == MidGame.MAP_STATUS.WORLD)
            {
                this.mapCameraPos.set(PigGameBase.camera2D.pos);
            }
            mapActive = MidGame.MAP_STATUS.OFF;
        }
        this.mapPlayerNew.CollOn(false);
        for (int i = 0; i < this.playerList.Length; i++)
        {
            this.playerList[i].CollOn(true);
        }
    }

    /// <summary>
    /// Gives every entry in playerList the fixed invincibility value 6000f; SetPlayerInvincibility
    /// below does the same with a caller-chosen value.
    /// </summary>
    public void BossIsDead()
    {
        for (int i = 0; i < this.playerList.Length; i++)
        {
            this.playerList[i].SetInvincibility(6000f);
        }
    }

    public void SetPlayerInvincibility(float setTime)
    {
        for (int i = 0; i < this.playerList.Length; i++)
        {
            this.playerList[i].SetInvincibility(setTime);
        }
    }

    /// <summary>
    /// Returns the game to a state where BeginMainGame will rebuild everything. Both current maps
    /// are reset and dropped, and the map player is deleted so that NewMapPlayerIfNeeded makes a
    /// new one. mainGameStarted false and mapInitObjects true make the next RunBeginMainGame
    /// re-init the map objects. triedGameDataLoad false lets TryLoadGameData try the save again.
    /// Progress starts as a new PlayerProgress until data is loaded.
    /// </summary>
    public void FullStartReset()
    {
        this.triedGameDataLoad = false;
        if (currentMapNew != null)
        {
            currentMapNew.Reset();
        }
        if (currentMapMPNew != null)
        {
            currentMapMPNew.Reset();
        }
        if (this.mapPlayerNew != null)
        {
            this.mapPlayerNew.Deleted(true);
            this.mapPlayerNew = null;
        }
        currentMapNew = null;
        currentMapMPNew = null;
        mainGameStarted = false;
        this.mapInitObjects = true;
        movieActive = false;
        fxSparkLists.LoadContent();
        fxMenuLists.LoadContent();
        playerProgress = new PlayerProgress();
    }

    /// <summary>
    /// Saves first, because the map player is then deleted and the spark effect lists are reloaded;
    /// the next map load makes a fresh map player.
    /// </summary>
    public void MapTransferReset()
    {
        this.SaveGameDataIfNeeded();
        if (this.mapPlayerNew != null)
        {
            this.mapPlayerNew.Deleted(true);
            this.mapPlayerNew = null;
        }
        fxSparkLists.LoadContent();
    }

    /// <summary>
    /// Loads an MP world map and keeps the camera where it was. The camera position is copied
    /// before the load and restored afterwards, so the level prep cannot leave the view moved.
    /// menuLevelActive stays false during the load and is set true once the map is stored.
    /// </summary>
    public void LoadMPWorldmap(string mpWorldmapName, int newWorldMPIndex)
    {
        Vec2 cameraPos = new Vec2(PigGameBase.camera2D.pos);
        menuLevelActive = false;
        currentMPWorldLevelName = mpWorldmapName;
        mapActive = MidGame.MAP_STATUS.WORLD_MP;
        if (currentMapMPNew != null)
        {
            currentMapMPNew.Reset();
            currentMapMPNew = null;
        }
        // Clears the MP level nodes before the new map is loaded, so nodes from the previous MP
        // world map are not carried over.
        MenuMPLevelSelect.ResetMPLevelNodes();
        currentMapMPIndex = newWorldMPIndex;
        currentMapMPNew = this.StartTestLevelFromFile(currentMapMPNew, mpWorldmapName, "Gameplay Medley");
        currentMapMPNew.InitObjectsLoadFromString();
        currentMapMPNew.InitObjectsFinishUp();
        currentMapMPNew.FinalLevelPrep();
        // Caches the loaded map in worldMapMPNew under newWorldMPIndex, then reads it back from
        // that slot so currentMapMPNew and the cache entry are the same object.
        worldMapMPNew[currentMapMPIndex] = currentMapMPNew;
        currentMapMPNew = worldMapMPNew[currentMapMPIndex];
        menuLevelActive = true;
        PigGameBase.camera2D.Pos(cameraPos);
    }

    /// <summary>
    /// Entry point for the world-map game. It decides whether a map file must be loaded, and then
    /// either loads on a worker thread or, if the main game is already started, finishes at once
    /// through FinishBeginMainGame. The callback is stored and called only by FinishBeginMainGame.
    /// </summary>
    public void BeginMainGame(bool startDemo, bool confirmMapLoads, MidGame.OnFinishBeginningLoad callback)
    {
        UnityEngine.Debug.Log("BeginMainGame");
        // An editor or other non-GAME launch only replaces the progress object. A normal GAME
        // launch does a FullStartReset, which also drops the loaded maps, so the checks below find
        // currentMapNew null.
        if (launchLevelType != MidGame.LAUNCH_TYPE.GAME)
        {
            playerProgress = new PlayerProgress();
        }
        else
        {
            MidGame.staticMidGame.FullStartReset();
        }
        UnityEngine.Debug.Log(string.Concat("BeginMainGame startDemo ", startDemo));
        menuLevelActive = false;
        movieActive = false;
        // This default name is kept only when EnvironmentAdapter.ouyaRunning is true. Otherwise
        // startLevelName is used, and the demo branch below replaces it with "demoworld1".
        string levelName = "world_one_small";
        bool loadMap = false;
        if (!EnvironmentAdapter.ouyaRunning)
        {
            levelName = startLevelName;
        }
        // Without confirmMapLoads, a map is loaded only when none exists and mainGameStarted is
        // left as it is. With confirmMapLoads, the existing map is also replaced when its file
        // name differs, case-insensitively, from the wanted one. For example, a loaded "World2"
        // and a wanted currentMapName "world2" compare equal, so the map is kept.
        if (!confirmMapLoads)
        {
            if (currentMapNew == null)
            {
                loadMap = true;
            }
        }
        else if (!startDemo)
        {
            isDemoMode = false;
            if (currentMapNew == null || string.Compare(currentMapNew.levelFileName, this.currentMapName, true) != 0)
            {
                mainGameStarted = false;
                loadMap = true;
                this.mapInitObjects = true;
            }
        }
        else
        {
            isDemoMode = true;
            levelName = "demoworld1";
            if (currentMapNew == null || string.Compare(currentMapNew.levelFileName, levelName, true) != 0)
            {
                mainGameStarted = false;
                loadMap = true;
                this.mapInitObjects = true;
            }
        }
        // needsTransition is cleared here and set again only by a fresh object init in
        // RunBeginMainGame, so the world-name banner in FinishBeginMainGame shows only after a
        // real map load.
        this.needsTransition = false;
        this.onFinishBeginMainGame = callback;
        if (!mainGameStarted)
        {
            // asyncLoading stays true until FinishBeginMainGame clears it. PreRunBeginMainGame
            // reads the level file on the calling thread before the worker starts, and the worker
            // gets the same three values, packed the same way, to unpack.
            CalnoLioBase.asyncLoading = true;
            this.SetLoadingSpriteToSplash();
            this.PreRunBeginMainGame(new object[] { loadMap, startDemo, levelName });
            new Thread(new ParameterizedThreadStart(this.RunBeginMainGame)).Start(new object[] { loadMap, startDemo, levelName });
        }
        else
        {
            this.FinishBeginMainGame();
        }
        // For a demo start or an editor world-map launch, the map disguise is reset to type 0.
        // This happens after the load was handed to the worker, so it can run before that load is
        // done.
        if (startDemo || launchLevelType == MidGame.LAUNCH_TYPE.EDITOR_WORLD_MAP)
        {
            this.mapDisguiseType = 0;
            AssignNewDisguise(0, 0, -1);
        }
    }

    // the map load makes the map player when there is none (FullStartReset and MapTransferReset drop it)
    private void NewMapPlayerIfNeeded()
    {
        if (this.mapPlayerNew == null)
        {
            this.mapPlayerNew = new MapPlayerNew();
            this.mapPlayerNew.LoadContent();
            this.mapPlayerNew.Spawn();
            this.mapPlayerNew.SetPlayerNum(0, 0, 0, 0f);
            playerListAll[4] = this.mapPlayerNew;
        }
    }

    /// <summary>
    /// The synchronous half of the main-game load. It stops vibration, makes sure a map player
    /// exists, sets mapActive to WORLD and clears the touch level node. The map file is read only
    /// when both mapInitObjects and loadMap are true: currentMapName for a normal start, levelName
    /// for a demo. The WORLD_LEVEL_LOADED event then reports the loaded file name.
    /// </summary>
    private void PreRunBeginMainGame(object packedArgs)
    {
        this.StopControllerVibration();
        this.NewMapPlayerIfNeeded();
        object[] args = (object[])packedArgs;
        bool loadMap = (bool)args[0];
        bool startDemo = (bool)args[1];
        string levelName = (string)args[2];
        currentTouchLevelNode = null;
        mapActive = MidGame.MAP_STATUS.WORLD;
        if (this.mapInitObjects && loadMap)
        {
            if (!startDemo)
            {
                currentMapNew = this.StartTestLevelFromFile(currentMapNew, this.currentMapName, "CURRENT MAP");
            }
            else
            {
                currentMapNew = this.StartTestLevelFromFile(currentMapNew, levelName, "Gameplay Medley");
            }
            Dictionary<string, object> eventData = new Dictionary<string, object>()
            {
                { "level_name", currentMapNew.levelFileName }
            };
            EventsManager.TriggerGenericEvent(EventName.WORLD_LEVEL_LOADED, eventData);
        }
        soundManager.stopAllSounds();
    }

    /// <summary>
    /// The worker-thread half of the main-game load. It first sleeps in 30 ms steps while a screen
    /// capture is pending (ScreenCaptured clears that flag), then marks the mesh as loading.
    /// </summary>
    private void RunBeginMainGame(object param)
    {
        try
        {
            object[] args = (object[])param;
            bool loadMap = (bool)args[0];
            bool startDemo = (bool)args[1];
            string levelName = (string)args[2];
            while (screenCaptureNeeded)
            {
                Thread.Sleep(30);
            }
            solnoroMesh.isLoading = true;
            // A map that is already initialised only returns the camera target to the recorded
            // start. A map needing init has its objects built in the required three-step order,
            // and its camera target and map-player position are recorded as the start points that
            // later runs return to.
            if (!this.mapInitObjects)
            {
                PigGameBase.camera2D.targetPos.set(this.mapCameraStart);
                this.UpdateZoomPlayer();
            }
            else
            {
                // currentMapName is taken from the loaded map so that later confirmMapLoads
                // comparisons in BeginMainGame match this file. This runs even when loadMap was
                // false and an existing map is being re-initialised.
                this.currentMapName = currentMapNew.levelFileName;
                currentMapNew.InitObjectsLoadFromString();
                currentMapNew.InitObjectsFinishUp();
                currentMapNew.FinalLevelPrep();
                this.mapInitObjects = false;
                this.mapCameraStart.set(PigGameBase.camera2D.targetPos);
                this.mapPlayerStart.set(this.mapPlayerNew.pos);
                this.needsTransition = true;
            }
            this.LeaveMap();
            this.ReturnToMap();
            // Progress is replaced and triedGameDataLoad cleared just before TryLoadGameData, so
            // the save is read into a fresh object exactly once for this start.
            playerProgress = new PlayerProgress();
            this.triedGameDataLoad = false;
            this.ResetPlayers();
            this.setCurrentMenu(null);
            this.ReturnToMap();
            this.TryLoadGameData();
            // Waits in 30 ms steps until the platform is no longer busy, for example finishing the
            // save read, before signalling completion.
            while (PigEatBallGame.Platform != null && PigEatBallGame.Platform.IsBusy)
            {
                Thread.Sleep(30);
            }
            // Completion is signalled by this flag rather than by calling FinishBeginMainGame on
            // the worker thread. If any step throws, the exception goes to SaveCrashData and the
            // flag is not set.
            this.needsFinishBeginMainGame = true;
        }
        catch (Exception exception)
        {
            SaveCrashData(exception);
        }
    }

    /// <summary>
    /// Ends the main-game start on the calling side: it stops the loading state, plays the tube
    /// transfer sound and marks the main game as started. When no save data was loaded, it writes
    /// an initial save. It updates level unlocks, shows the world and area name only after a fresh
    /// init, starts world music if a level exists, and calls the stored callback last, after
    /// asyncLoading is cleared.
    /// </summary>
    private void FinishBeginMainGame()
    {
        solnoroMesh.isLoading = false;
        soundManager.playSound(TUBE_TRANSFER_SOUND1, SoundManager.sfxVolume);
        mainGameStarted = true;
        this.WorldAddedToProgress();
        if (!this.gameDataLoaded)
        {
            this.SaveGameData();
        }
        currentMapNew.MapLevelUnlockUpdate(this.frameTime);
        if (this.needsTransition)
        {
            string worldName = MenuTransitionName.GetWorldName(worldIndexMap, currentMapNew.levelFileName);
            string areaName = MenuTransitionName.GetAreaName(worldIndexMap, currentMapNew.gameMode.areaType);
            MenuTransitionName.LaunchObj(worldName, areaName);
        }
        if (CurrentLevel() != null)
        {
            MusicManager.StartWorldMusic();
        }
        this.needsFinishBeginMainGame = false;
        CalnoLioBase.asyncLoading = false;
        UnityEngine.Debug.Log("Finished BeginMainGame");
        if (this.onFinishBeginMainGame != null)
        {
            this.onFinishBeginMainGame();
        }
    }

    /// <summary>
    /// Reruns the map's unlock update without any other setup; used for the pearl cheat.
    /// </summary>
    public void PearlCheatUnlockLevels()
    {
        currentMapNew.MapLevelUnlockUpdate(this.frameTime);
    }

    /// <summary>
    /// Loads save data at most once per reset of triedGameDataLoad; FullStartReset and
    /// RunBeginMainGame clear that flag to allow another attempt.
    /// </summary>
    private void TryLoadGameData()
    {
        if (!this.triedGameDataLoad)
        {
            this.triedGameDataLoad = true;
            this.LoadGameData();
        }
    }

    /// <summary>
    /// Builds the tie level name from the MP world index. For example, index 3 gives "MPWorld3Tie".
    /// An index below 1, or a name whose file does not exist, falls back to "MPWorld1Tie". The
    /// level is then begun with the tie title and no map node.
    /// </summary>
    public void LoadPearlTieLevel()
    {
        string levelName = string.Concat("MPWorld", MenuMPWorldSelect.worldMPIndex, "Tie");
        if (MenuMPWorldSelect.worldMPIndex < 1 || !LevelFileExistsFull(levelName))
        {
            levelName = "MPWorld1Tie";
        }
        UnityEngine.Debug.Log(string.Concat("MidGame: LoadPearlTieLevel: ", levelName));
        currentMapNew = this.StartTestLevelFromFile(currentMapNew, levelName, "MP_LEVEL_TITLE_TIE");
        this.BeginFirstLevelFile(currentMapNew, "MP_LEVEL_TITLE_TIE", null);
    }

    /// <summary>
    /// Overload that derives the full path from levName.
    /// </summary>
    public LevelObj StartTestLevelFromFile(LevelObj newObj, string levName, string newLevelTitle)
    {
        return this.StartTestLevelFromFile(newObj, levName, newLevelTitle, null);
    }

    /// <summary>
    /// Loads a level file into a new LevelObj and returns it, or returns null if nothing was
    /// loaded; the newObj argument is replaced and never reused. Before loading it resets LevelObj
    /// statics, turns shaders on, clears the dark and creepy overlays, resets the frame time and
    /// sets the inside-place flags from the name.
    /// </summary>
    public LevelObj StartTestLevelFromFile(LevelObj newObj, string levName, string newLevelTitle, string fullLevName)
    {
        LevelObj.ResetStatics();
        this.ToggleShaders(true);
        this.SetFullScreenDark(0f);
        this.SetCreepyOverlayAlpha(0f);
        this.frameTime.FullReset();
        // The basic cake-palace name (case-sensitive match) is swapped for a variant chosen by
        // storyState. Up to 10 gives suffix 1, up to 30 gives 2, up to 50 gives 3, up to 70 gives
        // 4 and up to 90 gives 5. Exactly 100 or 110 gives the final palace. Any other value, such
        // as 95, keeps the boss index suffix worked out first. For example, storyState 25 gives
        // cakePalaceLevelFileName + "2".
        if (string.Compare(levName, cakePalaceLevelFileNameBasic, false) == 0)
        {
            MenuWinScreen.bossSimpleIndex = MenuWinScreen.GetBossWorldSimpleIndex(worldIndexMap) + 1;
            string palaceLevelName = string.Concat(new string[] { cakePalaceLevelFileName, string.Empty, MenuWinScreen.bossSimpleIndex.ToString() });
            if (playerProgress.storyState <= 10)
            {
                palaceLevelName = string.Concat(cakePalaceLevelFileName, "1");
            }
            else if (playerProgress.storyState <= 30)
            {
                palaceLevelName = string.Concat(cakePalaceLevelFileName, "2");
            }
            else if (playerProgress.storyState <= 50)
            {
                palaceLevelName = string.Concat(cakePalaceLevelFileName, "3");
            }
            else if (playerProgress.storyState <= 70)
            {
                palaceLevelName = string.Concat(cakePalaceLevelFileName, "4");
            }
            else if (playerProgress.storyState <= 90)
            {
                palaceLevelName = string.Concat(cakePalaceLevelFileName, "5");
            }
            else if (playerProgress.storyState == 100 || playerProgress.storyState == 110)
            {
                palaceLevelName = cakePalaceLevelFileNameFinal;
            }
            levName = palaceLevelName;
        }
        // Each inside-place flag is set or cleared on every load. Only the tube-station and
        // bilge-yard checks also accept a case-insensitive exact match.
        if (levName.Contains(cakePalaceLevelFileNameBasic))
        {
            insideCakePalace = true;
        }
        else
        {
            insideCakePalace = false;
        }
        if (levName.Contains(tubeStationLevelFileName) || string.Compare(levName, tubeStationLevelFileName, true) == 0)
        {
            insideTubeStation = true;
        }
        else
        {
            insideTubeStation = false;
        }
        if (levName.Contains(bilgeYardLevelFileName) || string.Compare(levName, bilgeYardLevelFileName, true) == 0)
        {
            insideBilgeYard = true;
        }
        else
        {
            insideBilgeYard = false;
        }
        if (levName.Contains(demoLevelFileName))
        {
            insidePlayground = true;
        }
        else
        {
            insidePlayground = false;
        }
        if (verboseLog)
        {
            UnityEngine.Debug.Log(string.Concat("StartTestLevelFromFile ", levName));
        }
        editorLoadActive = true;
        bool loaded = false;
        // Only the part of the title before the first dot is kept. For example, "Pig.lev" becomes
        // "Pig".
        currentLevelTitle = newLevelTitle;
        int dotIndex = currentLevelTitle.IndexOf('.');
        if (dotIndex >= 0)
        {
            currentLevelTitle = currentLevelTitle.Substring(0, dotIndex);
        }
        // If the caller supplies fullLevName, it is used as given, and shortLevName equals it
        // without any folder being added.
        string shortLevName = fullLevName;
        if (string.IsNullOrEmpty(fullLevName))
        {
            fullLevName = levName;
            // In a GAME launch any extension is removed first. A name with no dot, or with a dot
            // only at index 0, then gets the production, verbose or alternate extension depending
            // on the save flags. For example, "world2" with productionSave set becomes "world2."
            // plus prdFileExt; that is kept as shortLevName and joined to levelFolderPath for the
            // full path.
            if (launchLevelType == MidGame.LAUNCH_TYPE.GAME)
            {
                dotIndex = fullLevName.IndexOf('.');
                if (dotIndex >= 0)
                {
                    fullLevName = fullLevName.Substring(0, dotIndex);
                }
            }
            if (fullLevName.IndexOf('.') <= 0)
            {
                if (productionSave)
                {
                    fullLevName = string.Concat(fullLevName, ".", PigGameBase.prdFileExt);
                }
                else if (verboseSave)
                {
                    fullLevName = string.Concat(fullLevName, ".", PigGameBase.levelFileExt);
                }
                else
                {
                    fullLevName = string.Concat(fullLevName, ".", PigGameBase.altFileExt);
                }
            }
            shortLevName = fullLevName;
            fullLevName = Path.Combine(PigGameBase.levelFolderPath, fullLevName);
        }
        if (verboseLog)
        {
            UnityEngine.Debug.Log("StartTestLevelFromFile pre levelFileExists");
        }
        // An empty levName loads nothing, so the method returns null.
        if (levName != string.Empty)
        {
            if (LevelFileExists(fullLevName))
            {
                UnityEngine.Debug.Log(string.Concat("StartTestLevelFromFile, allocate newLevelObj: ", levName));
                newObj = new LevelObj();
                newObj.LoadContent();
                if (verboseLog)
                {
                    UnityEngine.Debug.Log("MidGame::StartTestLevelFromFile after newObj.LoadContent");
                }
                loaded = newObj.LoadLevelFromFile(fullLevName, shortLevName, levName);
                if (verboseLog)
                {
                    UnityEngine.Debug.Log("MidGame::StartTestLevelFromFile after newObj.LoadLevelFromFile");
                }
            }
            else
            {
                // If the file is missing and its extension is levelFileExt, the load tries once
                // more with the same name and prdFileExt.
                string filenameWithoutExtension = EditorButtonLoad.getFileNameWithoutExtension(fullLevName);
                if (EditorButtonLoad.getExtension(fullLevName).Equals(PigGameBase.levelFileExt))
                {
                    fullLevName = string.Concat(EditorButtonLoad.getFileNameWithoutExtension(fullLevName), ".", PigGameBase.prdFileExt);
                    if (LevelFileExists(fullLevName))
                    {
                        UnityEngine.Debug.Log(string.Concat("StartTestLevelFromFile, allocate newLevelObj: ", levName));
                        newObj = new LevelObj();
                        newObj.LoadContent();
                        if (verboseLog)
                        {
                            UnityEngine.Debug.Log("MidGame::StartTestLevelFromFile after newObj.LoadContent");
                        }
                        loaded = newObj.LoadLevelFromFile(fullLevName, shortLevName, levName);
                        if (verboseLog)
                        {
                            UnityEngine.Debug.Log("MidGame::StartTestLevelFromFile after newObj.LoadLevelFromFile");
                        }
                    }
                }
            }
        }
        // editorLoadActive is true only while the load above runs.
        editorLoadActive = false;
        if (!loaded)
        {
            return null;
        }
        return newObj;
    }

    /// <summary>
    /// Ending a movie returns to the map; StartMovieLevel sets mapActive to MOVIE.
    /// </summary>
    public void EndMovieLevel()
    {
        this.ReturnToMap();
    }

    /// <summary>
    /// Drops any current level, loads levName as the current level with its name as the title, sets
    /// mapActive to MOVIE and runs the three init steps on the calling thread. A load exception is
    /// passed to SaveCrashData, and the init steps run afterwards regardless.
    /// </summary>
    public bool StartMovieLevel(string levName)
    {
        if (currentLevel != null)
        {
            currentLevel.Reset();
            currentLevel = null;
        }
        if (currentLevel != null)
        {
            return true;
        }
        bool started = false;
        try
        {
            currentLevel = this.StartTestLevelFromFile(currentLevel, levName, levName);
        }
        catch (Exception exception)
        {
            SaveCrashData(exception);
        }
        mapActive = MidGame.MAP_STATUS.MOVIE;
        currentLevel.InitObjectsLoadFromString();
        currentLevel.InitObjectsFinishUp();
        currentLevel.FinalLevelPrep();
        return started;
    }

    /// <summary>
    /// Records the menu level name. If no menu level exists, it is read here and initialised on a
    /// worker thread with the loading flags raised. If one already exists, nothing is reloaded;
    /// level music is stopped and menu music started.
    /// </summary>
    public bool StartMenuLevel(string levName)
    {
        currentMenuLevelName = levName;
        if (currentLevelMenu == null)
        {
            bool started = false;
            try
            {
                currentLevelMenu = this.StartTestLevelFromFile(currentLevelMenu, levName, levName);
            }
            catch (Exception exception)
            {
                SaveCrashData(exception);
            }
            menuLevelActive = true;
            movieActive = false;
            CalnoLioBase.asyncLoading = true;
            solnoroMesh.isLoading = true;
            new Thread(new ThreadStart(this.DoStartMenuLevel)).Start();
            return started;
        }
        else
        {
            MusicManager.StopLevelMusic();
            MusicManager.StartMenuMusic();
            return true;
        }
    }

    /// <summary>
    /// Worker-thread init of the menu level in the required three-step order. Success is signalled
    /// by needsFinishStartMenuLevel; a failure goes to SaveCrashData and leaves the flag unset.
    /// </summary>
    private void DoStartMenuLevel()
    {
        try
        {
            currentLevelMenu.InitObjectsLoadFromString();
            currentLevelMenu.InitObjectsFinishUp();
            currentLevelMenu.FinalLevelPrep();
            this.needsFinishStartMenuLevel = true;
        }
        catch (Exception exception)
        {
            SaveCrashData(exception);
        }
    }

    /// <summary>
    /// Ends the menu-level load: it clears both loading flags set by StartMenuLevel, starts menu
    /// music and clears the finish flag.
    /// </summary>
    private void FinishStartMenuLevel()
    {
        solnoroMesh.isLoading = false;
        MusicManager.StartMenuMusic();
        CalnoLioBase.asyncLoading = false;
        this.needsFinishStartMenuLevel = false;
    }

    /// <summary>
    /// Resets any current map, sets currentMapName before the load so it names the requested file,
    /// and loads that file as the new map without initialising its objects.
    /// </summary>
    public bool StartTestMapLevelFromFile(string levName)
    {
        bool started = false;
        try
        {
            if (currentMapNew != null)
            {
                currentMapNew.Reset();
            }
            this.currentMapName = levName;
            currentMapNew = this.StartTestLevelFromFile(currentMapNew, levName, levName);
        }
        catch (Exception exception)
        {
            SaveCrashData(exception);
        }
        return started;
    }

    /// <summary>
    /// The station transition is shown only when the start and end world types differ; the name
    /// indexes are passed through.
    /// </summary>
    public void CheckShowStationTransition(int startWorldType, int endWorldType, int startWorldNameIndex, int endWorldNameIndex)
    {
        if (startWorldType != endWorldType)
        {
            this.stationTransitionScreen.StartStationTransition(startWorldType, endWorldType, startWorldNameIndex, endWorldNameIndex);
        }
    }

    /// <summary>
    /// Replaces storySuperHelper with a newly loaded instance and calls Deleted(false) on it.
    /// </summary>
    public void StartStorySuperHelper()
    {
        storySuperHelper = new StorySuperHelper();
        storySuperHelper.LoadContent();
        storySuperHelper.Deleted(false);
    }

    /// <summary>
    /// Uses the captured screen texture as the loading picture. It is scaled so its width fills
    /// GameWidth; for example, a 960-wide capture on a 1920-wide game gets scale 2. It is moved up
    /// by letterboxYHalf. Clearing screenCaptureNeeded releases worker threads waiting in
    /// RunBeginMainGame or RunBeginFirstWorld.
    /// </summary>
    public void ScreenCaptured(Texture2D screenTex)
    {
        GLTexture.SetCollectionTexture(this.screenCapCollection, screenTex);
        this.screenCapSprite.setTexture(this.screenCapCollection);
        this.loadingSprite = this.screenCapSprite;
        this.loadingSprite.Scale((float)((float)CalnoLioBase.GameWidth / (float)screenTex.width));
        this.loadingSprite.pos.set(0f, (float)-letterboxYHalf);
        screenCaptureNeeded = false;
    }

    /// <summary>
    /// Switches the loading picture to the splash sprite, places it at the screen centre, and then
    /// subtracts half of getWidth() from both coordinates.
    /// </summary>
    private void SetLoadingSpriteToSplash()
    {
        this.loadingSprite = this.loadingSplashSprite;
        this.loadingSprite.pos.set((float)(CalnoLioBase.GameWidth / 2), (float)(CalnoLioBase.GameHeight / 2));
        this.loadingSprite.pos.add((float)(-this.loadingSprite.getWidth() / 2f), (float)(-this.loadingSprite.getWidth()) / 2f);
    }

    /// <summary>
    /// Overload with no callback, so the world-map setup finishes on the calling thread.
    /// </summary>
    public void BeginFirstWorldMapFile(LevelObj newLevelObj, MapTouchWorldNode newTrailLevelNode)
    {
        this.BeginFirstWorldMapFile(newLevelObj, newTrailLevelNode, null);
    }

    /// <summary>
    /// Makes currentMapNew the given, already loaded map, after ensuring a map player exists and
    /// hiding both win screens, and reports WORLD_LEVEL_LOADED. With no callback, the run and
    /// finish steps execute at once. With a callback, the run step goes to a worker thread behind
    /// the splash, and the finish step is left to whatever reacts to needsFinishBeginFirstWorld.
    /// </summary>
    public void BeginFirstWorldMapFile(LevelObj newLevelObj, MapTouchWorldNode newTrailLevelNode, MidGame.OnFinishBeginningLoad callback)
    {
        try
        {
            UnityEngine.Debug.Log(string.Concat("BeginFirstWorldMapFile mapActive ", mapActive));
            this.NewMapPlayerIfNeeded();
            this.winScreen.ResetOff();
            this.winScreenMPWrap.ResetOff();
            currentMapNew = newLevelObj;
            Dictionary<string, object> eventData = new Dictionary<string, object>()
            {
                { "level_name", currentMapNew.levelFileName }
            };
            EventsManager.TriggerGenericEvent(EventName.WORLD_LEVEL_LOADED, eventData);
            this.onFinishBeginFirstWorld = callback;
            if (callback == null)
            {
                this.RunBeginFirstWorld();
                this.FinishBeginFirstWorld();
            }
            else
            {
                CalnoLioBase.asyncLoading = true;
                this.SetLoadingSpriteToSplash();
                new Thread(new ThreadStart(this.RunBeginFirstWorld)).Start();
            }
        }
        catch (Exception exception)
        {
            SaveCrashData(exception);
        }
    }

    /// <summary>
    /// Worker-side world-map setup. It waits out a pending screen capture, runs the three init
    /// steps, returns to the map, records the world in progress and saves if needed. Success is
    /// signalled by needsFinishBeginFirstWorld; errors go to SaveCrashData.
    /// </summary>
    private void RunBeginFirstWorld()
    {
        try
        {
            while (screenCaptureNeeded)
            {
                Thread.Sleep(30);
            }
            solnoroMesh.isLoading = true;
            currentMapNew.InitObjectsLoadFromString();
            currentMapNew.InitObjectsFinishUp();
            currentMapNew.FinalLevelPrep();
            this.ReturnToMap();
            this.WorldAddedToProgress();
            this.SaveGameDataIfNeeded();
            this.needsFinishBeginFirstWorld = true;
        }
        catch (Exception exception)
        {
            SaveCrashData(exception);
        }
    }

    /// <summary>
    /// Ends the world-map load: it updates level unlocks, closes any menu, starts world music,
    /// clears the flags and calls the stored callback last.
    /// </summary>
    private void FinishBeginFirstWorld()
    {
        solnoroMesh.isLoading = false;
        currentMapNew.MapLevelUnlockUpdate(this.frameTime);
        this.setCurrentMenu(null);
        MusicManager.StartWorldMusic();
        this.needsFinishBeginFirstWorld = false;
        CalnoLioBase.asyncLoading = false;
        if (this.onFinishBeginFirstWorld != null)
        {
            this.onFinishBeginFirstWorld();
        }
    }

    /// <summary>
    /// Copies the current editor level into workshop.dir/&lt;level name without extension&gt; under
    /// the level folder, creating the folder when needed and overwriting any earlier copy. That
    /// folder's full path is then uploaded with the given texts, and the level is marked
    /// multiplayer when the current level counts more than one active player.
    /// </summary>
    public void PublishCustomLevelToSteamworks(string title, string description, string notes, OnItemUpload callback)
    {
        string levelFileName = this.editorMenuMain.currentLevelName;
        string filenameWithoutExtension = EditorButtonLoad.getFileNameWithoutExtension(levelFileName);
        string workshopDir = string.Concat("workshop.dir", Path.DirectorySeparatorChar, filenameWithoutExtension);
        if (!Directory.Exists(Path.Combine(PigGameBase.levelFolderPath, workshopDir)))
        {
            Directory.CreateDirectory(Path.Combine(PigGameBase.levelFolderPath, workshopDir));
        }
        File.Copy(Path.Combine(PigGameBase.levelFolderPath, levelFileName), Path.Combine(PigGameBase.levelFolderPath, string.Concat(workshopDir, Path.DirectorySeparatorChar, levelFileName)), true);
        PigEatBallGame.CustomLevels.Upload(title, description, notes, Path.Combine(Path.GetFullPath(PigGameBase.levelFolderPath), workshopDir), CurrentLevel().ActivePlayerCountPreLoad() > 1, callback);
    }

    /// <summary>
    /// Starts the given, already loaded level as currentLevel. Any previous level is reset along
    /// with the LevelObj statics. The new level is initialised with the campaign chosen between its
    /// load and finish-up steps. The start screen or, for editor-only levels, the in-game editor is
    /// prepared, and per-level pearl, win and MP progress state is reset.
    /// </summary>
    public void BeginFirstLevelFile(LevelObj newLevelObj, string newLevelTitle, MapTouchLevelNode newTrailLevelNode)
    {
        try
        {
            UnityEngine.Debug.Log(string.Concat("BeginFirstLevelFile ", newLevelTitle, " mapActive ", mapActive));
            // Whether the level came from the world map or the editor is read before LeaveMap,
            // because LeaveMap sets mapActive to OFF once menuLevelActive has been cleared on the
            // next lines.
            bool fromWorldMap = false;
            if (mapActive == MidGame.MAP_STATUS.WORLD || PigGameBase.editorActive)
            {
                fromWorldMap = true;
            }
            this.frameTime.FullReset();
            menuLevelActive = false;
            this.NewMapPlayerIfNeeded();
            this.LeaveMap();
            this.setCurrentMenu(null);
            this.winScreen.ResetOff();
            this.winScreenMPWrap.ResetOff();
            this.currentLevelIndex = 0;
            currentTouchLevelNode = newTrailLevelNode;
            if (currentLevel != null)
            {
                currentLevel.Reset();
                LevelObj.ResetStatics();
            }
            currentLevel = newLevelObj;
            // An empty title keeps the previous currentLevelTitle.
            if (newLevelTitle != string.Empty)
            {
                currentLevelTitle = newLevelTitle;
            }
            currentLevel.InitObjectsLoadFromString();
            // Outside a GAME launch the campaign is picked here, after the objects are loaded so
            // the player count can be read. Multiplayer is chosen only when more than one player
            // is active, multiplayer testing is enabled and this is not an editor world-map
            // launch.
            if (launchLevelType != MidGame.LAUNCH_TYPE.GAME)
            {
                if (currentLevel.ActivePlayerCountPreLoad() > 1 && editorTestMultiPlayers && launchLevelType != MidGame.LAUNCH_TYPE.EDITOR_WORLD_MAP)
                {
                    gameCampaign = MidGame.GAME_CAMPAIGN.MULTIPLAYER;
                }
                else
                {
                    gameCampaign = MidGame.GAME_CAMPAIGN.SINGLE_PLAYER;
                }
            }
            currentLevel.InitObjectsFinishUp();
            bool editorOnly = false;
            if (this.EditorOnlyLevel())
            {
                editorOnly = true;
                this.editMenuInGame.resetMenu();
                this.editMenuInGame.DoStartup();
            }
            else
            {
                this.startScreen.BeginLevel();
            }
            // A positive pending goal time is applied to this level's game mode once and then
            // cleared, so it does not carry over to the next level.
            if (gameModeLevelGoalTime > 0)
            {
                currentLevel.gameMode.setLevelGoalTime(gameModeLevelGoalTime);
                gameModeLevelGoalTime = 0;
            }
            this.ResetPlayers();
            this.FinalLevelPrep();
            if (currentTouchLevelNode != null)
            {
                for (int i = 0; i < currentTouchLevelNode.icons.Length; i++)
                {
                    if (currentTouchLevelNode.icons[i] != null && !currentTouchLevelNode.icons[i].Deleted())
                    {
                        currentTouchLevelNode.icons[i].pearlWon = false;
                    }
                }
            }
            for (int j = 0; j < this.playerList.Length; j++)
            {
                if (this.playerList[j] != null)
                {
                    this.playerList[j].WinCount(0);
                }
            }
            // Starting from the world map or the editor clears the whole MP progress for the
            // current MP world. Otherwise, only a multiplayer start from a map node clears that
            // node's level entry.
            if (!fromWorldMap)
            {
                if (gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER && currentTouchLevelNode != null)
                {
                    playerProgressAllMP[MenuMPWorldSelect.worldMPIndex].ResetLevel(currentTouchLevelNode.lastLevelNodeIndex);
                }
            }
            else
            {
                playerProgressAllMP[MenuMPWorldSelect.worldMPIndex].Reset();
            }
            this.SetFullScreenDark(0f);
            this.SetCreepyOverlayAlpha(0f);
            // Editor-only levels start at once; other levels wait for the start screen that
            // BeginLevel opened above.
            if (editorOnly)
            {
                this.LevelStartsNow();
            }
        }
        catch (Exception exception)
        {
            SaveCrashData(exception);
        }
    }

    private void BeginFirstLevel(int newLevelNodeIndex, MapTouchLevelNode newTrailLevelNode)
    {
        int divisor = 0;
        divisor = 1 / divisor;
    }

    /// <summary>
    /// The fisheye effect follows value directly. The vignette follows value only when
    /// debugvignetteShaderOn is set and is otherwise forced off.
    /// </summary>
    public void ToggleShaders(bool value)
    {
        shadersOn = value;
        if (debugvignetteShaderOn)
        {
            UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration.staticThis.shaderIsOn = value;
        }
        else
        {
            UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration.staticThis.shaderIsOn = false;
        }
        UnityStandardAssets.ImageEffects.Fisheye.staticThis.shaderIsOn = value;
    }

    /// <summary>
    /// Opens the last menu reached inside the featured-levels menu, not the featured-levels menu
    /// itself.
    /// </summary>
    public void SetCustomLevelsMenu()
    {
        this.setCurrentMenu(this.startGameMenu.frontMenu.GetFeaturedLevelsMenu().GetLastMenu());
    }

    public void SetChallengeMenu()
    {
        this.setCurrentMenu(this.startGameMenu.frontMenu.GetChallengeMenu());
    }

    public void SetPlaylistMenu()
    {
        this.setCurrentMenu(this.startGameMenu.frontMenu.GetPlaylistMenu());
    }

    public void SetLastMenu()
    {
        this.setCurrentMenu(this.startGameMenu.frontMenu.GetLastMenu());
    }

    /// <summary>
    /// Resets the screen for the front menu: it clears the overlays, turns shaders on, stops
    /// vibration, shows the yellow background and fades the pink and red ones to zero, then resets
    /// and opens the front menu.
    /// </summary>
    public void SetFrontMenu()
    {
        this.SetFullScreenDark(0f);
        this.SetCreepyOverlayAlpha(0f);
        this.ToggleShaders(true);
        this.StopControllerVibration();
        this.fullscreenAlpha = 0f;
        backAreaYellow.SetTargetAlpha(1f);
        backAreaPink.SetTargetAlpha(0f);
        backAreaRed.SetTargetAlpha(0f);
        this.startGameMenu.frontMenu.resetMenu();
        this.setCurrentMenu(this.startGameMenu.frontMenu);
    }

    /// <summary>
    /// Leaves the running session and chooses where to go by launch type. Custom-level, challenge
    /// and playlist launches return to their menu over the menu level. Editor sessions return to
    /// the front menu. Other sessions return to the map, the MP world map or a menu, and may
    /// restart the editor. The map status is captured first because ReturnToMap and LeaveMap below
    /// change mapActive.
    /// </summary>
    public void ExitCurrentSession()
    {
        UnityEngine.Debug.Log(string.Concat("ExitCurrentSession editorActive ", PigGameBase.editorActive, " mapActive ", mapActive));
        MidGame.MAP_STATUS previousMapStatus = mapActive;
        // the front menu's reset below sets the launch type back to GAME
        MidGame.LAUNCH_TYPE previousLaunchType = launchLevelType;
        SetReadyToExitCurrentSession(false);
        this.SetFullScreenDark(0f);
        this.SetCreepyOverlayAlpha(0f);
        this.ToggleShaders(true);
        this.EndMovieScene();
        this.StopControllerVibration();
        this.fullscreenAlpha = 0f;
        this.ClearAllInsidePlaces();
        editorLoadFullActive = false;
        EditorMenuToolsSimple.eraserButtonActive = false;
        // After a challenge, progress is recorded before the menu is picked. A playlist goes back
        // to the playlist menu, and a custom-levels session or a finished challenge goes to the
        // custom levels menu. An unfinished challenge goes back to the challenge menu. This branch
        // returns early, so the shared cleanup further down does not run.
        if (launchLevelType == MidGame.LAUNCH_TYPE.CUSTOM_LEVELS || launchLevelType == MidGame.LAUNCH_TYPE.CHALLENGE || launchLevelType == MidGame.LAUNCH_TYPE.PLAYLIST)
        {
            PigGameBase.editorActive = false;
            if (!menuLevelActive && CurrentLevel() != null)
            {
                CurrentLevel().Reset();
            }
            for (int j = 0; j < this.editorMenus.Length; j++)
            {
                CalnoLioBase.getInputHandler().removeFocus(this.editorMenus[j]);
            }
            menuLevelActive = true;
            if (menuLevelActive)
            {
                this.StartMenuLevel(currentMenuLevelName);
            }
            if (launchLevelType == MidGame.LAUNCH_TYPE.CHALLENGE)
            {
                this.startGameMenu.frontMenu.GetChallengeMenu().MakeProgress();
            }
            if (launchLevelType == MidGame.LAUNCH_TYPE.PLAYLIST)
            {
                this.SetPlaylistMenu();
            }
            else if (launchLevelType == MidGame.LAUNCH_TYPE.CUSTOM_LEVELS || this.startGameMenu.frontMenu.GetChallengeMenu().IsFinished())
            {
                this.SetCustomLevelsMenu();
            }
            else
            {
                this.SetChallengeMenu();
            }
            return;
        }
        // An editor session resets the running level, keeps the editor camera position, opens the
        // front menu over the menu level and removes input focus from every editor menu. It
        // returns before the shared cleanup.
        if (PigGameBase.editorActive)
        {
            PigGameBase.editorActive = false;
            if (!menuLevelActive && CurrentLevel() != null)
            {
                CurrentLevel().Reset();
            }
            PigGameBase.camera2D.KeepEditorPos();
            this.startGameMenu.frontMenu.resetMenu();
            this.setCurrentMenu(this.startGameMenu.frontMenu);
            for (int i = 0; i < this.editorMenus.Length; i++)
            {
                CalnoLioBase.getInputHandler().removeFocus(this.editorMenus[i]);
            }
            menuLevelActive = true;
            if (menuLevelActive)
            {
                this.StartMenuLevel(currentMenuLevelName);
            }
            return;
        }
        if (!menuLevelActive && CurrentLevel() != null)
        {
            CurrentLevel().Reset();
        }
        // Leaving a level started from a map node (or on the map) returns to the map; a multiplayer
        // game goes back to its MP world map when one was loaded, else to the last menu. Leaving the
        // map itself (no level running: its reset above emptied it) goes to the front menu.
        if (currentLevel != null && (mapActive == MidGame.MAP_STATUS.WORLD || currentTouchLevelNode != null))
        {
            // Sparks are cleared and the map player's head effects are re-initialised when
            // returning to the map. A multiplayer GAME session then reloads its MP world map with
            // the MP menu, or, if no MP world map name was recorded, goes to the last menu over
            // the menu level.
            fxSparkLists.DeleteAll();
            this.ReturnToMap();
            this.mapPlayerNew.pigHead.InitFX();
            if (gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER && launchLevelType == MidGame.LAUNCH_TYPE.GAME)
            {
                if (string.IsNullOrEmpty(currentMPWorldLevelName))
                {
                    this.SetLastMenu();
                    menuLevelActive = true;
                    if (menuLevelActive)
                    {
                        this.StartMenuLevel(currentMenuLevelName);
                    }
                }
                else
                {
                    this.LoadMPWorldmap(currentMPWorldLevelName, currentMapMPIndex);
                    this.setCurrentMenu(this.startGameMenu.frontMenu.GetMPMenu());
                }
            }
        }
        else
        {
            this.LeaveMap();
            this.setCurrentMenu(this.startGameMenu.frontMenu);
            menuLevelActive = true;
            if (menuLevelActive)
            {
                this.StartMenuLevel(currentMenuLevelName);
            }
        }
        // Whichever way the session was left, the level is reset and dropped here, and the start
        // and win screens and the background colours return to their front-menu state.
        if (currentLevel != null)
        {
            currentLevel.Reset();
            currentLevel = null;
        }
        this.startScreen.ResetOff();
        this.winScreen.ResetOff();
        this.winScreenMPWrap.ResetOff();
        backAreaYellow.SetTargetAlpha(1f);
        backAreaPink.SetTargetAlpha(0f);
        backAreaRed.SetTargetAlpha(0f);
        // The launch type saved at entry decides whether to restart the editor. An editor action
        // launch always restarts it. An editor world-map launch restarts it only if the session
        // was not on the world map; otherwise the player stays on the map.
        if (previousLaunchType == MidGame.LAUNCH_TYPE.EDITOR_ACTION)
        {
            launchLevelType = MidGame.LAUNCH_TYPE.GAME;
            this.StartEditor();
        }
        else if (previousLaunchType == MidGame.LAUNCH_TYPE.EDITOR_WORLD_MAP && previousMapStatus != MidGame.MAP_STATUS.WORLD)
        {
            launchLevelType = MidGame.LAUNCH_TYPE.GAME;
            this.StartEditor();
        }
        UnityEngine.Debug.Log(string.Concat(new object[] { "ExitCurrentSession END editorActive ", PigGameBase.editorActive, " mapActive ", mapActive, " currentMenu ", this.currentMenu }));
        // Music follows where the exit ended: world music on the world map with no menu open, menu
        // music on the MP world map with a menu open, and menu music on the world map with a menu
        // open.
        if (mapActive == MidGame.MAP_STATUS.WORLD && this.currentMenu == null)
        {
            MusicManager.StartWorldMusic();
        }
        if (mapActive == MidGame.MAP_STATUS.WORLD_MP && this.currentMenu != null)
        {
            MusicManager.StartMenuMusic();
            return;
        }
        if (mapActive == MidGame.MAP_STATUS.WORLD && this.currentMenu != null)
        {
            MusicManager.StartMenuMusic();
        }
    }

    /// <summary>
    /// Per-frame update while the editor menus are shown. The three backgrounds update first. If
    /// the simple editor menu has an open submenu, only that menu updates; otherwise each non-null
    /// editor menu updates. Menu effects use menuFrameTime instead of frameTime, and any exception
    /// goes to SaveCrashData.
    /// </summary>
    public void EditorMenuUpdate()
    {
        try
        {
            backAreaYellow.Update(this.frameTime);
            backAreaPink.Update(this.frameTime);
            backAreaRed.Update(this.frameTime);
            if (this.editorMenuMainSimple == null || !this.editorMenuMainSimple.MenuActive() || this.editorMenuMainSimple.getCurrentSubMenu() == null)
            {
                for (int i = 0; i < this.editorMenus.Length; i++)
                {
                    if (this.editorMenus[i] != null)
                    {
                        this.editorMenus[i].Update(this.frameTime);
                    }
                }
            }
            else
            {
                this.editorMenuMainSimple.Update(this.frameTime);
            }
            fxMenuLists.Update(this.menuFrameTime);
        }
        catch (Exception exception)
        {
            SaveCrashData(exception);
        }
    }
}
