/*
 * Gathers play statistics and stores them as XML through the game's storage. Update adds frame
 * steps and counts a tick of play, plus one for the first player's control method, for each 1000
 * step units. While a level runs, it also forwards frames to the current world record and the
 * current single-level record. LevelStartsNow and LevelEndsNow bracket each level and open a new
 * single-level record per start. SaveGameData writes every total and record into one document, and
 * OnGameDataLoaded reads them back only when the stored version matches.
 */
using System;
using System.Xml;
using System.IO;
using UnityEngine;

public sealed class ReportGameplay
{
    static float saveVersion = 0.1F;
    private String saveGameFileName = "SOLNORO_GameplayReport";
    /// <summary>
    /// One record per world index and up to 400 single-level records; levelsSingleCount is the
    /// index of the latest one and is -1 before any level starts.
    /// </summary>
    private ReportWorld[] worlds = new ReportWorld[25];
    private ReportLevelSingle[] levelsSingle = new ReportLevelSingle[400];
    private int levelsSingleCount = -1;
    
    /// <summary>
    /// Carries frame steps between ticks; each tick removes 1000 and keeps the remainder.
    /// </summary>
    private float workSeconds;
    // general play data
    public float currentPlaySessionMS;
    private bool currentLevelRunning;
    public float keyboardRelativeUseTimeMS;
    public float keyboardAbsoluteUseTimeMS;
    public float mouseDragUseTimeMS;
    public float mousePushUseTimeMS;
    
    
    // single save data
    public float secondsPlayed;
    public int totalPearls;
    public int totalYellowBalls;
    public int totalLevelsPlayed;
    public int numberOfPlaySessions;
    public float avgSecondsPerPlaySession;

    public ReportGameplay() {
      for (int i = 0; i < worlds.Length; i++) {
        worlds[i] = new ReportWorld();
      }
      levelsSingleCount = -1;
    }

    public void Update(FrameTime frameTime) {
      bool tickUp = false;
      float frameSeconds = frameTime.GetStep();
      workSeconds += frameSeconds;
      // With steps of 16.7, the 60th frame brings the total to 1002, so one tick is counted and 2
      // carries over. The control counters also grow by one per tick, not by the step.
      if (workSeconds > 1000) {
        workSeconds -= 1000;
        secondsPlayed += 1;
        tickUp = true;
        // Control type 0 counts toward the mouse counters and 1 toward the keyboard ones; any
        // other value counts toward neither.
        if (MidGame.controlTypePlayer[0] == 0){
          if (MidGame.staticMidGame.dpadTouchControls){
            mouseDragUseTimeMS += 1;
          }else {
            mousePushUseTimeMS += 1;
          }
        }else if (MidGame.controlTypePlayer[0] == 1) {
          if (MidGame.staticMidGame.relativeKeyControls){
            keyboardRelativeUseTimeMS += 1;
          }else {
            keyboardAbsoluteUseTimeMS += 1;
          }
        }
      }
      // currentLevelRunning stays false until LevelStartsNow, which keeps levelsSingleCount from
      // being -1 when used as an index here.
      if (MidGame.staticMidGame.LevelGameplayRunning() && currentLevelRunning) {


        currentPlaySessionMS += frameSeconds;
        worlds[MidGame.worldIndexMap].Update(frameTime, tickUp);
        if (levelsSingleCount < levelsSingle.Length) {
          levelsSingle[levelsSingleCount].Update(frameTime, tickUp);
        }
      }
    }

    /// <summary>
    /// A repeat call while a level runs is ignored. Each start takes the next slot; past 400 starts
    /// the count still rises, but no record is created or updated.
    /// </summary>
    public void LevelStartsNow() {
      if (!currentLevelRunning) {
        currentPlaySessionMS = 0;
        currentLevelRunning = true;
        worlds[MidGame.worldIndexMap].LevelStartsNow();

        levelsSingleCount++;
        if (levelsSingleCount < levelsSingle.Length) {
          levelsSingle[levelsSingleCount] = new ReportLevelSingle();
          levelsSingle[levelsSingleCount].LevelStartsNow();
        }
      }
    }

    /// <summary>
    /// Only counts and reports a level that was started; the overload with no arguments stops the
    /// level without counting it or telling the records.
    /// </summary>
    public void LevelEndsNow(int[] playerWinIndex) {
      if (currentLevelRunning) {
        totalLevelsPlayed++;
        currentLevelRunning = false;
        worlds[MidGame.worldIndexMap].LevelEndsNow(playerWinIndex);
        if (levelsSingleCount < levelsSingle.Length) {
          levelsSingle[levelsSingleCount].LevelEndsNow(playerWinIndex);
        }
      }
    }

    public void LevelEndsNow() {
      currentLevelRunning = false;
    }
    
    public void DeleteReportData() {
      String fileName = MidGame.UpdateSavePath(saveGameFileName);
      PigEatBallGame.Storage.Delete(-1, fileName, null);
    }

    /// <summary>
    /// Nothing is saved in demo mode. Pearl and yellow ball totals are copied from player progress
    /// just before writing.
    /// </summary>
    public void SaveGameData() {
      if (MidGame.isDemoMode) {
        return;
      }

      Debug.Log("reportGameplay SaveGameData internal\n");
      

      totalPearls = MidGame.playerProgress.pearlCountTotal;
      totalYellowBalls = MidGame.playerProgress.yellowBallCount;

      String fileName = MidGame.UpdateSavePath(saveGameFileName);
      // The document is built in memory and handed to storage as one byte array after the writer
      // is flushed and closed.
      MemoryStream fileStream = new MemoryStream();
      XmlWriter writer = XmlWriter.Create(fileStream);

      writer.WriteStartElement("gamereport");
      writer.WriteAttributeString("saveVersion", saveVersion.ToString());

      writer.WriteStartElement("gameplay");
      
      writer.WriteAttributeString("secondsPlayed", secondsPlayed.ToString());
      writer.WriteAttributeString("totalPearls", totalPearls.ToString());
      writer.WriteAttributeString("totalYellowBalls", totalYellowBalls.ToString());
      writer.WriteAttributeString("numberOfPlaySessions", numberOfPlaySessions.ToString());
      writer.WriteAttributeString("totalLevelsPlayed", totalLevelsPlayed.ToString());
      writer.WriteAttributeString("avgSecondsPerPlaySession", avgSecondsPerPlaySession.ToString());
      writer.WriteAttributeString("keyboardRelativeUseTimeMS", keyboardRelativeUseTimeMS.ToString());
      writer.WriteAttributeString("keyboardAbsoluteUseTimeMS", keyboardAbsoluteUseTimeMS.ToString());
      writer.WriteAttributeString("mouseDragUseTimeMS", mouseDragUseTimeMS.ToString());
      writer.WriteAttributeString("mousePushUseTimeMS", mousePushUseTimeMS.ToString());
      
      float width = Screen.width;
      float height = Screen.height;
      writer.WriteAttributeString("graphicsWidth", width.ToString());
      writer.WriteAttributeString("graphicsHeight", height.ToString());
      float ratio = width/height;
      writer.WriteAttributeString("actualAspectRatio", ratio.ToString());
      writer.WriteAttributeString("preferredWidth", MidGame.preferredGameWidth.ToString());
      writer.WriteAttributeString("preferredHeight", MidGame.preferredGameHeight.ToString());
      ratio = MidGame.preferredGameWidth/(float)MidGame.preferredGameHeight;
      writer.WriteAttributeString("preferredAspectRatio", ratio.ToString());


      // All 25 worlds are written, each under an element named by its index, such as worlds3.
      for (int i = 0; i < worlds.Length; i++) {
        writer.WriteStartElement("worlds" + i);
        worlds[i].SaveGameData(writer);
        writer.WriteEndElement();
      }

      writer.WriteStartElement("allLevelSingle");
      writer.WriteAttributeString("levelsSingleCount", levelsSingleCount.ToString());
      // Records fill slots from 0 without gaps, so the first null slot ends the list.
      for (int i = 0; i < levelsSingle.Length; i++) {
        if (levelsSingle[i] == null) {
          break;
        }

        writer.WriteStartElement("levelSingle" + i);
        levelsSingle[i].SaveGameData(writer, i, 0);
        writer.WriteEndElement();
      }
      writer.WriteEndElement(); // levels
      writer.WriteEndElement(); // gameplay
      writer.WriteEndElement(); // top
      writer.Flush();
      writer.Close();

      PigEatBallGame.Storage.Save(-1, fileName, fileStream.ToArray(), null, null);
      Debug.Log("reportGameplay SaveGameData file written and closed\n");
    }

    public void LoadGameData() {
      if (MidGame.isDemoMode) {
        return;
      }
      Debug.Log("reportGameplay LoadGameData internal\n");
      String fileName = MidGame.UpdateSavePath(saveGameFileName);
      PigEatBallGame.Storage.Load(-1, fileName, new OnSaveLoadFinish(OnGameDataLoaded));
    }

    /// <summary>
    /// Null or empty data leaves every field unchanged, and a document with another saveVersion is
    /// ignored entirely.
    /// </summary>
    private void OnGameDataLoaded(byte[] bytes, object param) {
      if (bytes == null || bytes.Length == 0) {
        return;
      }

      XmlDocument xml = new XmlDocument();
      // With no resolver, external references in the file are not fetched.
      xml.XmlResolver = null;
      xml.Load(new MemoryStream(bytes));
      XmlNode root = xml.DocumentElement;
      float version = float.Parse(root.Attributes["saveVersion"].Value);
      if (version == saveVersion) {
        XmlElement gameplay = root["gameplay"];
        secondsPlayed = float.Parse(gameplay.Attributes["secondsPlayed"].Value);
        avgSecondsPerPlaySession = float.Parse(gameplay.Attributes["avgSecondsPerPlaySession"].Value);
        totalPearls = int.Parse(gameplay.Attributes["totalPearls"].Value);
        totalYellowBalls = int.Parse(gameplay.Attributes["totalYellowBalls"].Value);
        numberOfPlaySessions = int.Parse(gameplay.Attributes["numberOfPlaySessions"].Value);
        totalLevelsPlayed = int.Parse(gameplay.Attributes["totalLevelsPlayed"].Value);

        keyboardRelativeUseTimeMS = float.Parse(gameplay.Attributes["keyboardRelativeUseTimeMS"].Value);
        keyboardAbsoluteUseTimeMS = float.Parse(gameplay.Attributes["keyboardAbsoluteUseTimeMS"].Value);
        mouseDragUseTimeMS = float.Parse(gameplay.Attributes["mouseDragUseTimeMS"].Value);
        mousePushUseTimeMS = float.Parse(gameplay.Attributes["mousePushUseTimeMS"].Value);

        
        for (int i = 0; i < worlds.Length; i++) {
          XmlNode worldsNode = gameplay["worlds" + i];
          worlds[i].LoadGameData(worldsNode);
        }
        XmlNode levelsNode = gameplay["allLevelSingle"];
        levelsSingleCount = int.Parse(levelsNode.Attributes["levelsSingleCount"].Value);
        // levelsSingleCount is the last used index, so a value of 2 loads levelSingle0 to
        // levelSingle2; reading stops at 400 slots even if the count is larger.
        if (levelsSingleCount > -1) {
          for (int i = 0; i < levelsSingleCount + 1 && i < levelsSingle.Length; i++) {
            XmlNode levelNode = levelsNode["levelSingle" + i];
            levelsSingle[i] = new ReportLevelSingle();
            levelsSingle[i].LoadGameData(levelNode);
          }
        }
      }
    }
}
