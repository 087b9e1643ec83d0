/*
 * Boots the game from its main asset bundle and then drives it every frame. Awake publishes the
 * instance; Start runs LoadGame, which loads the bundle and the settings, version info and canvas
 * in it, sets up storage, platform, localization, sound and textures, then calls StartGame.
 * StartGame builds the managers, root transforms and MidGame, loads the clam table and progress
 * lists, and sets isStarted, which gates Update and LateUpdate. The rest is level tooling:
 * resaving metadata, exporting titles and ranking rows as CSV, and rebuilding the clam table,
 * LevelNodeEditor nodes per world and world level, which SaveClams writes as XML and LoadClams
 * parses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System;
using Rewired;
using I2.Loc;
using BrimeVo.Version;

/// <summary>
/// This is the main class that contains pretty much everything and the 
/// interface between the outside world and the game itself.
/// </summary>
public sealed class PigEatBallGame : MonoBehaviour
{
    #region Game Access

    private void Awake()
    {
        // Other components depend on this: SaveIndicator and SplashScreen read
        // staticThis.gameSettings in their own Awake, which fails with a null reference if this
        // has not run yet.
        staticThis = this;

        // Cached once in a static string, so later code reads it from this field rather than
        // through Application.
        persistentDataPath = Application.persistentDataPath;

        // NameToLayer gives -1 for a layer name the project does not define, and that value would
        // be stored as is.
        BatchQuad.LayerUI = LayerMask.NameToLayer("UI");
        BatchQuad.LayerDefault = LayerMask.NameToLayer("Default");
    }


    /// <summary>
    /// The game starts here, after all Awake calls
    /// </summary>
    private void Start()
    {
        // Loading is a coroutine so it spreads across frames; until it ends and StartGame sets
        // isStarted, Update and LateUpdate return early.
        StartCoroutine(LoadGame());
    }

    public static string assetBundlePath => Path.Combine(Application.streamingAssetsPath, "Bundles");

    /// <summary>
    /// Set once by LoadGame; LoadClams with fromResources true reads its clamData asset, so the
    /// bundle must be loaded before that call.
    /// </summary>
    public static AssetBundle mainBundle { get; private set; }

    /// <summary>
    /// Each step waits for the one before: the bundle comes first because settings, version info,
    /// canvas and clam data are read from it, and StartGame runs only after localization, sound and
    /// textures are loaded. If any step throws, the coroutine stops and StartGame is never reached,
    /// leaving the game idle.
    /// </summary>
    private IEnumerator LoadGame()
    {
        string bundlePath = Path.Combine(assetBundlePath, "main");
        // The whole file is read synchronously into memory and only the bundle decoding is
        // asynchronous; a missing file throws here.
        byte[] data = File.ReadAllBytes(bundlePath);
        AssetBundleCreateRequest createRequest = AssetBundle.LoadFromMemoryAsync(data);
        yield return createRequest;

        mainBundle = createRequest.assetBundle;

        GameSettings settingsFromResources = mainBundle.LoadAsset<GameSettings>("GameSettings");
        // Without a GameSettings asset in the bundle, the gameSettings assigned in the inspector
        // stays in use.
        if (settingsFromResources != null)
        {
            gameSettings = settingsFromResources;
        }

        VersionInfo = mainBundle.LoadAsset<VersionInfo>("VersionInfo");
        // Forced off whichever settings object is in use, so the bundled asset cannot turn it on.
        gameSettings.showDailyEditor = false;

        MonoBehaviour.Instantiate(mainBundle.LoadAsset<GameObject>("MainCanvas"));

        Storage = new StorageFactory();
        Platform = Manager.CreateManager<PlatformManager>(this.gameObject);
        // The storage root is a "Pig Eat Ball" folder under the user's Documents folder.
        Storage.init(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Pig Eat Ball") , false);

        LocalizationManager.InitializeAsync();
        // WaitWhile rechecks the condition every frame until localization reports it is
        // initialized.
        yield return new WaitWhile(() => !LocalizationManager.IsInitialized);

        // Each load is waited for in turn, sound before textures.
        yield return GetComponent<SoundManager>().Load();
        yield return GetComponent<GLTexture>().Load();

        StartGame();
    }



    /// <summary>
    /// survives throughout the entire game session. This is the 
    /// static reference to the game object / monobehavior.
    /// </summary>
    public static PigEatBallGame staticThis;

    public GameSettings gameSettings;

    /// <summary> Adapter that is initialized at run-time and has various
    /// convenience functions to get at information contained by the platform
    /// in a way that doesn’t force platform specific code inside the game
    /// itself. </summary>
    public static EnvironmentAdapter CurrentEnvironment;

    /// <summary>
    /// Unity object to have as a “parent” to all objects in the game.
    /// This allows us to clone a parent and fling it away without having
    /// any repercussions on the game.
    /// 
    /// *** NOTE: This is dynamic behavior, not necessarily set up in the
    /// inspector. Don’t add anything to the inspector unless you want it
    /// attached to every game object that does not have a parent ***
    /// </summary>
    public static Transform theParent;

    public static Transform fxParent;

    public static StatsManager Stats;
    public static AchievementsManager Achievements;
    public static LeaderboardManager Leaderboard;
    public static CustomLevelsManager CustomLevels;

    /// <summary>
    /// Created in StartGame; Update only touches it after isStarted is set.
    /// </summary>
    private MidGame midGame;

    /// <summary>
    /// Both flags are passed by value to the MidGame constructor in StartGame, so changing them
    /// later has no effect.
    /// </summary>
    public bool verboseLogStart;
    public bool superVerboseLogStart;

    public static VersionInfo VersionInfo;

    /// <summary> 
    /// [True debug mode] This enable/disables the ability to draw arbitrary
    /// debug lines and quick messages to the screen.
    /// </summary>
    public static bool debugDrawOn = false;

    /// <summary> [True debug mode]
    /// Used for viewing what values are moving when </summary>
    public static float debugFloat = 0;

    /// <summary>
    /// Set near the end of StartGame; until then Update does nothing past the cursor check and
    /// LateUpdate does nothing.
    /// </summary>
    private bool isStarted;

    public static string persistentDataPath;

    /// <summary>
    /// Seconds both debug buttons have been held together; reset whenever either is released or the
    /// FPS graph toggles.
    /// </summary>
    private float holdFpsTime;

    public string showDate = "date";

    #endregion

    #region Save

    /// <summary>
    /// Created in LoadGame before the platform manager, and initialized just after it.
    /// </summary>
    public static StorageFactory Storage = null;

    #endregion

    #region Platform

    /// <summary>
    /// Created in LoadGame; IsAnythingLoading and SaveIndicator read through it, so they need
    /// LoadGame to have reached that point.
    /// </summary>
    public static PlatformManager Platform = null;

    #endregion


    #region MonoBehavior Events

    /// <summary>
    /// Once everything is loaded, the game is set up and starts
    /// </summary>
    private void StartGame()
    {
        gameObject.AddComponent<AnalyticsManager>();
        Stats = gameObject.AddComponent<TestStatsManager>();
        Achievements = new TestAchievementsManager();
        Leaderboard = new LeaderboardManager();
        CustomLevels = new CustomLevelsManager();

        // The static value is assigned before the adapter is constructed, so it is already in
        // place while the constructor runs.
        EnvironmentAdapter.rmpshkrSpecial = gameSettings.rmpshkr;
        CurrentEnvironment = new EnvironmentAdapter();
        // One local variable builds both empty root objects: DoNotExpand becomes theParent and FX
        // becomes fxParent.
        GameObject tempObj = new GameObject("DoNotExpand");
        theParent = tempObj.transform;
        tempObj = new GameObject("FX");
        fxParent = tempObj.transform;

        midGame = new MidGame(verboseLogStart, superVerboseLogStart, gameSettings.paxDemo, gameSettings.gdcDemo, gameSettings.magFestVersus, gameSettings.releaseBuild, gameSettings.releaseDemo, gameSettings.allowDebug, true);

        //the input handler converts inputs to pixel and screen space
        InputUpdater.setInputProcessor(CalnoLioBase.getInputHandler());

        // Content loads after the input processor is set and before the default cameras are
        // created.
        midGame.LoadContent();
        midGame.InitDefaultCameras();

        // Update cannot run until this method returns, so setting the flag before the clam data
        // loads leaves no frame where the data is missing.
        isStarted = true;

        GetComponent<MusicManager>().enabled = true;

        UnityEngine.Cursor.lockState = CursorLockMode.Confined;

        // fromResources true reads clamData from the bundle and ignores any clamData.xml on disk;
        // LoadProgressLevels must follow because it is built from clams.
        LoadClams(ref clams, true);
        LoadProgressLevels();

        if (gameSettings.releaseDemo)
        {
            EventsManager.TriggerGenericEvent(EventName.Initialized, new Dictionary<string, object>
            {
                { "build", "releaseDemo" },
                { "version", showDate }
            });
        }
        else
        {
            EventsManager.TriggerGenericEvent(EventName.Initialized, new Dictionary<string, object>
            {
                { "build", "other" },
                { "version", showDate }
            });
        }
    }

    public static bool needsScreenshot;

    /// <summary>
    /// Once per frame input and world objects update, logic updates go here
    /// </summary>
    private void Update()
    {
        // Placed before the isStarted check, so a click confines the cursor even while loading.
        if (Input.GetMouseButtonDown(0))
        {
            UnityEngine.Cursor.lockState = CursorLockMode.Confined;
        }

        if (!isStarted)
        {
            return;
        }

        // MidGame updates first, then the level search; drawing is skipped on the frame MidGame
        // asks to exit.
        midGame.Update();
        SolnoroLevelSearch.Instance.Update();

        if (MidGame.readyToExitGame)
        {
            Application.Quit();
        }
        else
        {
            midGame.Draw();
        }

        // Holding DebugLeft and DebugRight together on player 0 adds deltaTime; at one second the
        // FPS graph toggles and the timer restarts, so holding for 2.5 seconds toggles it twice,
        // at about 1 and 2 seconds.
        if (MidGame.allowDebug)
        {
            if (ReInput.players.GetPlayer(0).GetButton("DebugLeft") && 
                ReInput.players.GetPlayer(0).GetButton("DebugRight"))
            {
                holdFpsTime += Time.deltaTime;
            }
            else
            {
                holdFpsTime = 0;
            }

            if (holdFpsTime >= 1)
            {
                ShowFPS();
                holdFpsTime = 0;
            }
        }
    }

    /// <summary>
    /// Late update called once per frame for custom level updates
    /// </summary>
    private void LateUpdate()
    {
        if (!isStarted)
        {
            return;
        }

        // LateUpdate runs after every Update in the frame, so custom levels see the state MidGame
        // reached this frame.
        CustomLevels.LateUpdate();
    }

    #endregion

    #region Touch Pause Button

    public void ClickPause()
    {
        if (midGame.CanPause())
        {
            midGame.StartPauseFromInGame();
        }
    }
   
    public void ShowFPS()
    {
        DentedPixelPerformance.FPSGraphC fpsGraph = FindObjectOfType<DentedPixelPerformance.FPSGraphC>();
        fpsGraph.enabled = !fpsGraph.enabled;
    }
    #endregion

    #region App Events

    private void OnApplicationQuit()
    {
    }
    #endregion

    public bool IsAnythingLoading
    {
        get
        {
            // Forwards to Platform, which is only set once LoadGame has created it.
            return Platform.IsAnythingLoading;
        }
    }

    #region Save All Levels

    public void StartSaveAllLevelData()
    {
        StartCoroutine(SaveAllLevelData());
    }

    private IEnumerator SaveAllLevelData()
    {
        // For each .prd file in the level folder, loads it into the editor, points both editor
        // menus at its name and saves its metadata. A file named data in the working directory
        // holds a resume letter in its first character: only files whose lowercased name starts
        // with a character at or after it are processed. With the default 'a', names starting with
        // a digit are skipped, since digits sort before letters.
        List<string> allFiles = new List<string>();

        allFiles.AddRange(Directory.GetFiles(MenuLoadLevel.LevelDir, "*.prd"));

        char first = 'a';
        if (File.Exists("data"))
        {
            first = File.ReadAllText("data")[0];
        }

        for (int i = 0; i < allFiles.Count; i++)
        {
            string path = Path.GetFileName(allFiles[i]);
            string fileName = Path.GetFileNameWithoutExtension(path);

            // Example: with data holding m, kitchen.prd is skipped and sushi.prd is processed.
            if (path.ToLower()[0] >= first)
            {
                if(MidGame.editorLevelObj.LoadEditorLevel(path))
                {
                    MidGame.staticMidGame.editorMenuMainSimple.UpdateSaveName(path);
                    MidGame.staticMidGame.editorMenuMain.SetNewFileNameAll(path);
                    MidGame.editorLevelObj.SaveMetadata(fileName);

                    // Only successful loads yield a frame, so failed loads cost no time.
                    yield return null;
                }
            }
        }

        yield break;
    }

    #endregion

    #region Export Data for Localization and Rankings

    private void SaveLevelsForLoc()
    {
        // Writes one CSV row per node slot whose title and file name are both set, keyed
        // LEVEL_TITLE_ plus the file name without extension; for slot file pond.prd titled Pond
        // the row is LEVEL_TITLE_pond, Text,,Pond,. The file goes to the working directory.
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < clams.Length; i++)
        {
            for (int j = 0; j < clams[i].Length; j++)
            {
                for (int k = 0; k < clams[i][j].Count; k++)
                {
                    if (!string.IsNullOrEmpty(clams[i][j][k].levelTitle1) &&
                        !string.IsNullOrEmpty(clams[i][j][k].levelFileName1))
                    {
                        sb.Append(Path.GetFileNameWithoutExtension("LEVEL_TITLE_" + clams[i][j][k].levelFileName1) + ", Text,," + clams[i][j][k].levelTitle1 + ",\n");
                    }

                    if (!string.IsNullOrEmpty(clams[i][j][k].levelTitle2) &&
                       !string.IsNullOrEmpty(clams[i][j][k].levelFileName2))
                    {
                        sb.Append(Path.GetFileNameWithoutExtension("LEVEL_TITLE_" + clams[i][j][k].levelFileName2) + ",Text,," + clams[i][j][k].levelTitle2 + ",\n");
                    }

                    if (!string.IsNullOrEmpty(clams[i][j][k].levelTitle3) &&
                       !string.IsNullOrEmpty(clams[i][j][k].levelFileName3))
                    {
                        sb.Append(Path.GetFileNameWithoutExtension("LEVEL_TITLE_" + clams[i][j][k].levelFileName3) + ",Text,," + clams[i][j][k].levelTitle3 + ",\n");
                    }

                    if (!string.IsNullOrEmpty(clams[i][j][k].levelTitle4) &&
                       !string.IsNullOrEmpty(clams[i][j][k].levelFileName4))
                    {
                        sb.Append(Path.GetFileNameWithoutExtension("LEVEL_TITLE_" + clams[i][j][k].levelFileName4) + ",Text,," + clams[i][j][k].levelTitle4 + ",\n");
                    }

                    if (!string.IsNullOrEmpty(clams[i][j][k].levelTitle5) &&
                       !string.IsNullOrEmpty(clams[i][j][k].levelFileName5))
                    {
                        sb.Append(Path.GetFileNameWithoutExtension("LEVEL_TITLE_" + clams[i][j][k].levelFileName5) + ",Text,," + clams[i][j][k].levelTitle5 + ",\n");
                    }
                }
            }
        }

        File.WriteAllText("LevelLoc.csv", sb.ToString());
    }

    private void SaveLevelsForRankings()
    {
        // Builds two outputs in one pass: a rankings CSV with a fixed row 0 named default_board
        // followed by one row per filled slot, and rankingIds.txt listing each row number with its
        // level name.
        StringBuilder sb = new StringBuilder();
        StringBuilder ids = new StringBuilder();

        sb.Append("NPWR00000_00, 0, 10000, 0, 1, 10000, 128, 9223372036854770000, 0, default_board\n");

        // Row numbers start at 1 and rise by one per written row, in world, world level, node and
        // slot order; two slots a.prd and b.prd give rows 1 a and 2 b, and ids 1,a,2,b.
        int count = 1;

        for (int i = 0; i < clams.Length; i++)
        {
            for (int j = 0; j < clams[i].Length; j++)
            {
                for (int k = 0; k < clams[i][j].Count; k++)
                {
                    if (!string.IsNullOrEmpty(clams[i][j][k].levelTitle1) &&
                        !string.IsNullOrEmpty(clams[i][j][k].levelFileName1))
                    {
                        sb.Append("NPWR00000_00, " + count + ", 10000, 0, 1, 10000, 128, 9223372036854770000, 0, " + Path.GetFileNameWithoutExtension(clams[i][j][k].levelFileName1) + "\n");
                        ids.Append(count + "," + Path.GetFileNameWithoutExtension(clams[i][j][k].levelFileName1) + ",");
                        count++;
                    }

                    if (!string.IsNullOrEmpty(clams[i][j][k].levelTitle2) &&
                       !string.IsNullOrEmpty(clams[i][j][k].levelFileName2))
                    {
                        sb.Append("NPWR00000_00, " + count + ", 10000, 0, 1, 10000, 128, 9223372036854770000, 0, " + Path.GetFileNameWithoutExtension(clams[i][j][k].levelFileName2) + "\n");
                        ids.Append(count + "," + Path.GetFileNameWithoutExtension(clams[i][j][k].levelFileName2) + ",");
                        count++;
                    }

                    if (!string.IsNullOrEmpty(clams[i][j][k].levelTitle3) &&
                       !string.IsNullOrEmpty(clams[i][j][k].levelFileName3))
                    {
                        sb.Append("NPWR00000_00, " + count + ", 10000, 0, 1, 10000, 128, 9223372036854770000, 0, " + Path.GetFileNameWithoutExtension(clams[i][j][k].levelFileName3) + "\n");
                        ids.Append(count + "," + Path.GetFileNameWithoutExtension(clams[i][j][k].levelFileName3) + ",");
                        count++;
                    }

                    if (!string.IsNullOrEmpty(clams[i][j][k].levelTitle4) &&
                       !string.IsNullOrEmpty(clams[i][j][k].levelFileName4))
                    {
                        sb.Append("NPWR00000_00, " + count + ", 10000, 0, 1, 10000, 128, 9223372036854770000, 0, " + Path.GetFileNameWithoutExtension(clams[i][j][k].levelFileName4) + "\n");
                        ids.Append(count + "," + Path.GetFileNameWithoutExtension(clams[i][j][k].levelFileName4) + ",");
                        count++;
                    }

                    if (!string.IsNullOrEmpty(clams[i][j][k].levelTitle5) &&
                       !string.IsNullOrEmpty(clams[i][j][k].levelFileName5))
                    {
                        sb.Append("NPWR00000_00, " + count + ", 10000, 0, 1, 10000, 128, 9223372036854770000, 0, " + Path.GetFileNameWithoutExtension(clams[i][j][k].levelFileName5) + "\n");
                        ids.Append(count + "," + Path.GetFileNameWithoutExtension(clams[i][j][k].levelFileName5) + ",");
                        count++;
                    }
                }
            }
        }

        // Drops the trailing comma; with no rows the builder is empty and Remove at index -1 would
        // throw, hence the check.
        if (ids.Length > 0)
        {
            ids.Remove(ids.Length - 1, 1);
        }

        File.WriteAllText("PS4Rankings.csv", sb.ToString());
        File.WriteAllText("rankingIds.txt", ids.ToString());
    }

    #endregion

    #region Check for Clams

    private void CheckForClams()
    {
        StartCoroutine(CheckWithWait());
    }

    private IEnumerator CheckWithWait()
    {
        for (int i = 0; i < worldLevels.Length; i++)
        {
            for (int j = 0; j < worldLevels[i].Length; j++)
            {
                string path = worldLevels[i][j];
                if (MidGame.editorLevelObj.LoadEditorLevel(path))
                {
                    MidGame.staticMidGame.editorMenuMainSimple.UpdateSaveName(path);
                    MidGame.staticMidGame.editorMenuMain.SetNewFileNameAll(path);

                    // Rebuilds this entry from the level just loaded, then rewrites the whole
                    // table, so progress is saved after every level rather than only at the end.
                    CheckCurrentForClams(i, j);

                    SaveClams();

                    yield return null;
                }
            }
        }
    }

    #endregion

    #region Clam Leaderboards

    /// <summary>
    /// Command to check for clams quickly rather than waiting for the level to update in the level editor
    /// </summary>
    public void UpdateLevelClams(string levelName)
    {
        // Does not load the level: it rebuilds the entry from whatever the editor currently holds,
        // so that level must already be open. Only the first exact, case-sensitive match in
        // worldLevels is used; an unknown name does nothing.
        for (int i = 0; i < worldLevels.Length; i++)
        {
            for (int j = 0; j < worldLevels[i].Length; j++)
            {
                if (worldLevels[i][j] == levelName)
                {
                    CheckCurrentForClams(i, j);

                    SaveClams();

                    return;
                }
            }
        }
    }

    private void CheckCurrentForClams(int world, int level)
    {
        // World or level indexes beyond the table leave it unchanged.
        if (clams != null && 
            world < clams.Length && clams[world] != null && 
            level < clams[world].Length && clams[world][level] != null)
        {
            clams[world][level].Clear();

            // scrapPassList is a static scratch list on EditObj, cleared first so only this scan's
            // matches are read.
            EditObj.scrapPassList.Clear();
            MidGame.editorLevelObj.objList.RecurseFindMatchClassAll(13);
            for (int i = 0; i < EditObj.scrapPassList.Count; i++)
            {
                LevelNodeEditor node = EditObj.scrapPassList[i].gameplayRefObj as LevelNodeEditor;
                LevelNodeEditor newNode = new LevelNodeEditor();
                // The table keeps its own LevelNodeEditor instances, filled by Copy, rather than
                // the editor's objects.
                newNode.Copy(node);
                int loop = 0;
                // Insertion keeps the list in ascending clamIndex order, placing a new node before
                // existing nodes with an equal index: with indexes 1, 3, 3 a new 3 goes to
                // position 1, and so does a new 2.
                while (loop < clams[world][level].Count && clams[world][level][loop].clamIndex < newNode.clamIndex)
                {
                    loop++;
                }
                clams[world][level].Insert(loop, newNode);
            }
        }
    }

    private void SaveClams()
    {
        if (clams == null)
        {
            return;
        }

        MemoryStream stream = new MemoryStream();

        // Layout: Clams, then World with index, then WorldLevel with the matching worldLevels file
        // name, then Clam with clamIndex, then one Level element per slot with both title and file
        // name set. Empty slots are skipped, so on reload a node whose only filled slot was slot 2
        // comes back with that pair in slot 1.
        XmlWriter writer = XmlWriter.Create(stream);

        writer.WriteStartElement("Clams");

        for (int i = 0; i < clams.Length; i++)
        {
            writer.WriteStartElement("World");

            writer.WriteAttributeString("index", "" + i);

            for (int j = 0; j < clams[i].Length; j++)
            {
                writer.WriteStartElement("WorldLevel");

                // worldLevels is indexed with the table's own shape, which matches because
                // LoadClams builds the table from worldLevels.
                writer.WriteAttributeString("filename", worldLevels[i][j]);

                for (int k = 0; k < clams[i][j].Count; k++)
                {
                    LevelNodeEditor node = clams[i][j][k];

                    writer.WriteStartElement("Clam");

                    writer.WriteAttributeString("index", "" + node.clamIndex);

                    if (!string.IsNullOrEmpty(node.levelTitle1) &&
                        !string.IsNullOrEmpty(node.levelFileName1))
                    {
                        writer.WriteStartElement("Level");

                        writer.WriteAttributeString("title", node.levelTitle1);

                        writer.WriteAttributeString("filename", node.levelFileName1);

                        writer.WriteEndElement();
                    }

                    if (!string.IsNullOrEmpty(node.levelTitle2) &&
                        !string.IsNullOrEmpty(node.levelFileName2))
                    {
                        writer.WriteStartElement("Level");

                        writer.WriteAttributeString("title", node.levelTitle2);

                        writer.WriteAttributeString("filename", node.levelFileName2);

                        writer.WriteEndElement();
                    }

                    if (!string.IsNullOrEmpty(node.levelTitle3) &&
                        !string.IsNullOrEmpty(node.levelFileName3))
                    {
                        writer.WriteStartElement("Level");

                        writer.WriteAttributeString("title", node.levelTitle3);

                        writer.WriteAttributeString("filename", node.levelFileName3);

                        writer.WriteEndElement();
                    }

                    if (!string.IsNullOrEmpty(node.levelTitle4) &&
                        !string.IsNullOrEmpty(node.levelFileName4))
                    {
                        writer.WriteStartElement("Level");

                        writer.WriteAttributeString("title", node.levelTitle4);

                        writer.WriteAttributeString("filename", node.levelFileName4);

                        writer.WriteEndElement();
                    }

                    if (!string.IsNullOrEmpty(node.levelTitle5) &&
                        !string.IsNullOrEmpty(node.levelFileName5))
                    {
                        writer.WriteStartElement("Level");

                        writer.WriteAttributeString("title", node.levelTitle5);

                        writer.WriteAttributeString("filename", node.levelFileName5);

                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        writer.WriteEndElement();

        // Flushing and closing the writer before ToArray puts all buffered XML into the stream.
        writer.Flush();

        writer.Close();

        PigEatBallGame.Storage.Save(-1,"clamData", stream.ToArray(), null, null);
    }

    public static void LoadClams(ref List<LevelNodeEditor>[][] clams, bool fromResources)
    {
        // The table is allocated to the exact shape of worldLevels, five worlds of four levels, so
        // every list exists even when no data follows.
        clams = new List<LevelNodeEditor>[worldLevels.Length][];
        for (int i = 0; i < worldLevels.Length; i++)
        {
            clams[i] = new List<LevelNodeEditor>[worldLevels[i].Length];
            for (int j = 0; j < worldLevels[i].Length; j++)
            {
                clams[i][j] = new List<LevelNodeEditor>();
            }
        }

        // With fromResources false and no clamData.xml in the working directory, the table stays
        // as empty lists.
        if (fromResources || File.Exists("clamData.xml"))
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, the parser does not fetch external resources the document refers
            // to.
            doc.XmlResolver = null;
            if (fromResources)
            {
                doc.LoadXml(mainBundle.LoadAsset<TextAsset>("clamData").text);
            }
            else
            {
                doc.Load("clamData.xml");
            }
            XmlNode mainNode = doc.DocumentElement;
            // Elements are matched by position, not by their index or filename attributes: the
            // i-th World fills world i. A document with more World or WorldLevel elements than
            // worldLevels has entries throws IndexOutOfRangeException.
            for (int i = 0; i < mainNode.ChildNodes.Count; i++)
            {
                XmlNode worldNode = mainNode.ChildNodes[i];
                for (int j = 0; j < worldNode.ChildNodes.Count; j++)
                {
                    XmlNode worldLevelNode = worldNode.ChildNodes[j];
                    for (int k = 0; k < worldLevelNode.ChildNodes.Count; k++)
                    {
                        XmlNode clamNode = worldLevelNode.ChildNodes[k];
                        LevelNodeEditor newNode = new LevelNodeEditor();
                        // int.Parse throws if the index attribute is not a whole number.
                        newNode.clamIndex = int.Parse(clamNode.Attributes["index"].Value);
                        for (int m = 0; m < clamNode.ChildNodes.Count; m++)
                        {
                            XmlNode levelNode = clamNode.ChildNodes[m];

                            // Level children fill slots 1 to 5 in order; a sixth or later child is
                            // ignored.
                            if (m == 0)
                            {
                                newNode.levelTitle1 = levelNode.Attributes["title"].Value;
                                newNode.levelFileName1 = levelNode.Attributes["filename"].Value;
                            }
                            else if (m == 1)
                            {
                                newNode.levelTitle2 = levelNode.Attributes["title"].Value;
                                newNode.levelFileName2 = levelNode.Attributes["filename"].Value;
                            }
                            else if (m == 2)
                            {
                                newNode.levelTitle3 = levelNode.Attributes["title"].Value;
                                newNode.levelFileName3 = levelNode.Attributes["filename"].Value;
                            }
                            else if (m == 3)
                            {
                                newNode.levelTitle4 = levelNode.Attributes["title"].Value;
                                newNode.levelFileName4 = levelNode.Attributes["filename"].Value;
                            }
                            else if (m == 4)
                            {
                                newNode.levelTitle5 = levelNode.Attributes["title"].Value;
                                newNode.levelFileName5 = levelNode.Attributes["filename"].Value;
                            }
                        }
                        clams[i][j].Add(newNode);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Defines the shape of the clam table and the names written into its XML; UpdateLevelClams
    /// matches these names exactly, and LoadProgressLevels uses them as prefixes.
    /// </summary>
    public static string[][] worldLevels = new string[][]
    {
        new string[]    {
                            "tennis_courts_a.prd",
                            "tennis_courts_b.prd",
                            "tennis_courts_c.prd",
                            "tennis_courts_d.prd",
                        },
        new string[]    {
                            "sushi_gardens_a.prd",
                            "sushi_gardens_b.prd",
                            "sushi_gardens_c.prd",
                            "sushi_gardens_d.prd",
                        },
        new string[]    {
                            "sports_barena_a.prd",
                            "sports_barena_b.prd",
                            "sports_barena_c.prd",
                            "sports_barena_d.prd",
                        },
        new string[]    {
                            "kitchen_chaos_alpha.prd",
                            "kitchen_chaos_beta.prd",
                            "kitchen_chaos_gamma.prd",
                            "kitchen_chaos_main_hub.prd",
                        },
        new string[]    {
                            "astro_farm_alpha.prd",
                            "astro_farm_beta.prd",
                            "astro_farm_gamma.prd",
                            "astro_farm_main.prd",
                        }
    };

    /// <summary>
    /// Indexed [world][world level]; each list holds LevelNodeEditor copies, sorted by clamIndex
    /// after CheckCurrentForClams rebuilds it, otherwise in XML order.
    /// </summary>
    private List<LevelNodeEditor>[][] clams;

    private List<string>[] progresslevels;

    public List<string> GetProgressLevels(int world)
    {
        // Maps world numbers 1, 4, 5, 7 and 8 to lists 0 to 4; world 5, for example, returns the
        // list built from the sports_barena levels. Every other number gets the one shared
        // emptyList. The stored lists are returned themselves, so changes by a caller change them
        // here.
        if (world == 1)
        {
            return progresslevels[0];
        }
        else if (world == 4)
        {
            return progresslevels[1];
        }
        else if (world == 5)
        {
            return progresslevels[2];
        }
        else if (world == 7)
        {
            return progresslevels[3];
        }
        else if (world == 8)
        {
            return progresslevels[4];
        }

        return emptyList;
    }

    private List<string> emptyList = new List<string>();

    private void LoadProgressLevels()
    {
        // Must run after LoadClams, since its size comes from clams. Each filled slot file name
        // adds an entry joining the world level file name and the slot file name, both without
        // extension and with no separator: tennis_courts_a.prd with slot serve.prd gives
        // tennis_courts_aserve. Unlike the exports, a title is not required.
        progresslevels = new List<string>[clams.Length];
        for (int i = 0; i < clams.Length; i++)
        {
            progresslevels[i] = new List<string>();
            for (int j = 0; j < clams[i].Length; j++)
            {
                for (int k = 0; k < clams[i][j].Count; k++)
                {
                    string prefix = Path.GetFileNameWithoutExtension(worldLevels[i][j]);

                    if (!string.IsNullOrEmpty(clams[i][j][k].levelFileName1))
                    {
                        progresslevels[i].Add(prefix + Path.GetFileNameWithoutExtension(clams[i][j][k].levelFileName1));
                    }

                    if (!string.IsNullOrEmpty(clams[i][j][k].levelFileName2))
                    {
                        progresslevels[i].Add(prefix + Path.GetFileNameWithoutExtension(clams[i][j][k].levelFileName2));
                    }

                    if (!string.IsNullOrEmpty(clams[i][j][k].levelFileName3))
                    {
                        progresslevels[i].Add(prefix + Path.GetFileNameWithoutExtension(clams[i][j][k].levelFileName3));
                    }

                    if (!string.IsNullOrEmpty(clams[i][j][k].levelFileName4))
                    {
                        progresslevels[i].Add(prefix + Path.GetFileNameWithoutExtension(clams[i][j][k].levelFileName4));
                    }

                    if (!string.IsNullOrEmpty(clams[i][j][k].levelFileName5))
                    {
                        progresslevels[i].Add(prefix + Path.GetFileNameWithoutExtension(clams[i][j][k].levelFileName5));
                    }
                }
            }
        }
    }

    #endregion
}
