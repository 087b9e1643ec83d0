/*
 * Plays one music track at a time through a single AudioSource, with all state held in static
 * fields. LoadContent loads every clip from the sound asset bundle on the first instance and
 * creates the AudioSource child on every call. Most Start methods only stop playback and queue a
 * clip and type in nextMusic and nextMusicType. FixedUpdate applies that queue once per tick
 * unless gameplay is paused or the editor is active, while the credits, Dean theme and last-music
 * calls switch clips at once. lastMusic remembers a clip for StartLastMusic, and FixedUpdate
 * chains action tracks through FindActionMusic whenever one stops.
 */
using UnityEngine;

public sealed class MusicManager : MonoBehaviour
{
  protected const int STATE_IDLE = 0;
  public static MusicManager thisStatic;
  private float levelMusicTimer;
  private static float levelMusicDelay = 3000f;
  private static string[] menuMusicRes = new string[2]
  {
    "sound/SOLNORO_Track1_b",
    "sound/SOLNORO_Credits_SLOW"
  };
  private static string pearlMusicRes = "sound/SOLNORO_Track_Alpha_Brutal_Chipsound_B";
  private static string[] actionMusicResWorld1 = new string[6]
  {
    "sound/SOLNORO_Track_6_4",
    "sound/SOLNORO_Track_8_r3",
    "sound/SOLNORO_Track17",
    "sound/SOLNORO_track9",
    "sound/SOLNORO_Track3",
    "sound/SOLNORO_track14_SLOW"
  };
  private static string[] actionMusicResWorld2 = new string[5]
  {
    "sound/SOLNORO_track5",
    "sound/SOLNORO_SushiGardenActionTrack2",
    "sound/SOLNORO_Track_8_r3_FAST",
    "sound/SOLNORO_track14",
    "sound/SOLNORO_Track17_SLOW"
  };
  private static string[] actionMusicResWorld3 = new string[5]
  {
    "sound/SOLNORO_SportsBarActionTrack2",
    "sound/SOLNORO_Track15",
    "sound/SOLNORO_Track3_SLOW",
    "sound/SOLNORO_Track_6_4",
    "sound/SOLNORO_KitchenActionTrack3_slow"
  };
  private static string[] actionMusicResWorld4 = new string[5]
  {
    "sound/SOLNORO_KitchenActionTrack1",
    "sound/SOLNORO_track9",
    "sound/SOLNORO_Credits",
    "sound/SOLNORO_KitchenActionTrack3_slow",
    "sound/SOLNORO_track5_SLOW"
  };
  private static string[] actionMusicResWorld5 = new string[5]
  {
    "sound/SOLNORO_Track16",
    "sound/SOLNORO_AstroFarmActionTrack3",
    "sound/SOLNORO_Track_6_4",
    "sound/SOLNORO_Track17",
    "sound/SOLNORO_Track15_FAST"
  };
  private static string[] actionMusicResWorld6 = new string[10]
  {
    "sound/SOLNORO_Track_8_r3",
    "sound/SOLNORO_Track3",
    "sound/SOLNORO_track7",
    "sound/SOLNORO_track5",
    "sound/SOLNORO_track9",
    "sound/SOLNORO_track10",
    "sound/SOLNORO_track6",
    "sound/SOLNORO_track12",
    "sound/SOLNORO_track15",
    "sound/SOLNORO_track17"
  };
  private static string[] actionMusicRes = new string[7]
  {
    "sound/SOLNORO_Track_8_r3",
    "sound/SOLNORO_Track3",
    "sound/SOLNORO_track5",
    "sound/SOLNORO_track9",
    "sound/SOLNORO_track12",
    "sound/SOLNORO_track15",
    "sound/SOLNORO_track17"
  };
  private static string[] bossMusicRes = new string[4]
  {
    "sound/SOLNORO_BossTheme",
    "sound/SOLNORO_track14",
    "sound/SOLNORO_DeanofMean",
    "sound/SOLNORO_KingCake"
  };
  /// <summary>
  /// StartWorldMusic indexes this table by the current level's worldIndexLevel, and LoadContent
  /// loads entries only up to worldMusic.Length, which is worldMusicMax.
  /// </summary>
  private static string[] worldMusicRes = new string[14]
  {
    "sound/SOLNORO_MainTheme",
    "sound/SOLNORO_Track_10_world1",
    "sound/SOLNORO_MainTheme",
    "sound/SOLNORO_KingCake",
    "sound/SOLNORO_SushiGarden_WorldTheme",
    "sound/SOLNORO_MainTheme",
    "sound/SOLNORO_MainTheme",
    "sound/SOLNORO_Kitchen_World_Theme",
    "sound/SOLNORO_AstroFarmWorldTheme",
    "sound/SOLNORO_MainTheme",
    "sound/SOLNORO_DeanofMean",
    "sound/SOLNORO_DeanofMean",
    "sound/SOLNORO_MainTheme",
    "sound/SOLNORO_MainTheme"
  };
  /// <summary>
  /// Clip to return to through StartLastMusic. FixedUpdate, StopLevelMusic and the credits and Dean
  /// calls overwrite it, and StartLastMusic clears it after use.
  /// </summary>
  private static AudioClip lastMusic = (AudioClip) null;
  private static bool lastMusicLoop = false;
  private static AudioSource playingMusic;
  private static AudioClip musicMenu;
  private static AudioClip musicMenuCredits;
  private static AudioClip musicBoss;
  private static AudioClip musicMidBoss;
  private static AudioClip musicDeanTheme;
  private static AudioClip musicKingTheme;
  private static AudioClip musicPearl;
  public const int worldMusicMax = 13;
  private static AudioClip[] actionMusicGeneral;
  /// <summary>
  /// Action list that FindActionMusic chooses from the map's world index; it starts as the world 1
  /// list.
  /// </summary>
  private static AudioClip[] actionMusicActive;
  private static AudioClip[] actionMusicW1;
  private static AudioClip[] actionMusicW2;
  private static AudioClip[] actionMusicW3;
  private static AudioClip[] actionMusicW4;
  private static AudioClip[] actionMusicW5;
  /// <summary>
  /// Queued clip that FixedUpdate starts on its next unpaused tick; null means nothing is queued.
  /// </summary>
  private static AudioClip nextMusic = (AudioClip) null;
  private static AudioClip[] worldMusic = new AudioClip[worldMusicMax];
  /// <summary>
  /// Type of the clip FixedUpdate last started. StartActionMusic compares against it so that it
  /// does not stop an action track already running.
  /// </summary>
  private static MusicManager.MUSIC_TYPE musicType = MusicManager.MUSIC_TYPE.MENU;
  private static MusicManager.MUSIC_TYPE nextMusicType = MusicManager.MUSIC_TYPE.MENU;
  /// <summary>
  /// Rotation position in actionMusicActive, holding the index of the next track to queue.
  /// </summary>
  private static int levelMusicIndex = 0;
  private static int worldMusicIndex = -1;
  private static bool needsVolumeReset = false;

  /// <summary>
  /// Only raises a flag. The next FixedUpdate, even while paused, stops the music and queues world
  /// or action music again.
  /// </summary>
  public static void DoVolumeReset() => MusicManager.needsVolumeReset = true;

  /// <summary>
  /// Has no effect before LoadContent has created the AudioSource.
  /// </summary>
  public static void SetVolume()
  {
    if (!((Object) MusicManager.playingMusic != (Object) null))
      return;
    MusicManager.playingMusic.volume = MidGame.musicVolume;
  }

  public void LoadContent()
  {
    // Clips load only for the first instance; later instances skip ahead to creating their own
    // AudioSource, which replaces the static one.
    if ((Object) MusicManager.thisStatic == (Object) null)
    {
      MusicManager.thisStatic = this;
      // GetFileName strips the folder, so each asset is looked up in the bundle by its bare name.
      // A missing clip is logged and left null, and loading carries on.
      MusicManager.musicMenu = MidGame.soundManager.assetBundle.LoadAsset(System.IO.Path.GetFileName(MusicManager.menuMusicRes[0])) as AudioClip;
      if ((Object) MusicManager.musicMenu == (Object) null)
        Debug.LogError((object) ("musicMenu not found: " + MusicManager.menuMusicRes[0]));
      MusicManager.musicMenuCredits = MidGame.soundManager.assetBundle.LoadAsset(System.IO.Path.GetFileName(MusicManager.menuMusicRes[1])) as AudioClip;
      if ((Object) MusicManager.musicMenuCredits == (Object) null)
        Debug.LogError((object) ("musicMenu not found: " + MusicManager.menuMusicRes[1]));
      MusicManager.musicBoss = MidGame.soundManager.assetBundle.LoadAsset(System.IO.Path.GetFileName(MusicManager.bossMusicRes[0])) as AudioClip;
      if ((Object) MusicManager.musicBoss == (Object) null)
        Debug.LogError((object) ("musicBoss not found: " + MusicManager.bossMusicRes[0]));
      MusicManager.musicMidBoss = MidGame.soundManager.assetBundle.LoadAsset(System.IO.Path.GetFileName(MusicManager.bossMusicRes[1])) as AudioClip;
      if ((Object) MusicManager.musicMidBoss == (Object) null)
        Debug.LogError((object) ("musicMidBoss not found: " + MusicManager.bossMusicRes[1]));
      MusicManager.musicDeanTheme = MidGame.soundManager.assetBundle.LoadAsset(System.IO.Path.GetFileName(MusicManager.bossMusicRes[2])) as AudioClip;
      if ((Object) MusicManager.musicDeanTheme == (Object) null)
        Debug.LogError((object) ("musicDeanTheme not found: " + MusicManager.bossMusicRes[2]));
      MusicManager.musicKingTheme = MidGame.soundManager.assetBundle.LoadAsset(System.IO.Path.GetFileName(MusicManager.bossMusicRes[3])) as AudioClip;
      if ((Object) MusicManager.musicKingTheme == (Object) null)
        Debug.LogError((object) ("musicKingTheme not found: " + MusicManager.bossMusicRes[3]));
      MusicManager.musicPearl = MidGame.soundManager.assetBundle.LoadAsset(System.IO.Path.GetFileName(MusicManager.pearlMusicRes)) as AudioClip;
      if ((Object) MusicManager.musicPearl == (Object) null)
        Debug.LogError((object) ("musicPearl not found: " + MusicManager.pearlMusicRes));
      for (int index = 0; index < MusicManager.worldMusic.Length; ++index)
      {
        MusicManager.worldMusic[index] = MidGame.soundManager.assetBundle.LoadAsset(System.IO.Path.GetFileName(MusicManager.worldMusicRes[index])) as AudioClip;
        if ((Object) MusicManager.worldMusic[index] == (Object) null)
          Debug.LogError((object) ("worldMusic not found: " + MusicManager.worldMusicRes[index]));
      }
      MusicManager.actionMusicGeneral = new AudioClip[MusicManager.actionMusicRes.Length];
      for (int index = 0; index < MusicManager.actionMusicGeneral.Length; ++index)
      {
        MusicManager.actionMusicGeneral[index] = MidGame.soundManager.assetBundle.LoadAsset(System.IO.Path.GetFileName(MusicManager.actionMusicRes[index])) as AudioClip;
        if ((Object) MusicManager.actionMusicGeneral[index] == (Object) null)
          Debug.LogError((object) ("actionMusicGeneral not found: " + MusicManager.actionMusicRes[index]));
      }
      MusicManager.actionMusicW1 = new AudioClip[MusicManager.actionMusicResWorld1.Length];
      for (int index = 0; index < MusicManager.actionMusicW1.Length; ++index)
      {
        MusicManager.actionMusicW1[index] = MidGame.soundManager.assetBundle.LoadAsset(System.IO.Path.GetFileName(MusicManager.actionMusicResWorld1[index])) as AudioClip;
        if ((Object) MusicManager.actionMusicW1[index] == (Object) null)
          Debug.LogError((object) ("actionMusicResWorld1 not found: " + MusicManager.actionMusicResWorld1[index]));
      }
      MusicManager.actionMusicW2 = new AudioClip[MusicManager.actionMusicResWorld2.Length];
      for (int index = 0; index < MusicManager.actionMusicW2.Length; ++index)
      {
        MusicManager.actionMusicW2[index] = MidGame.soundManager.assetBundle.LoadAsset(System.IO.Path.GetFileName(MusicManager.actionMusicResWorld2[index])) as AudioClip;
        if ((Object) MusicManager.actionMusicW2[index] == (Object) null)
          Debug.LogError((object) ("actionMusicResWorld2 not found: " + MusicManager.actionMusicResWorld2[index]));
      }
      MusicManager.actionMusicW3 = new AudioClip[MusicManager.actionMusicResWorld3.Length];
      for (int index = 0; index < MusicManager.actionMusicW3.Length; ++index)
      {
        MusicManager.actionMusicW3[index] = MidGame.soundManager.assetBundle.LoadAsset(System.IO.Path.GetFileName(MusicManager.actionMusicResWorld3[index])) as AudioClip;
        if ((Object) MusicManager.actionMusicW3[index] == (Object) null)
          Debug.LogError((object) ("actionMusicResWorld3 not found: " + MusicManager.actionMusicResWorld3[index]));
      }
      MusicManager.actionMusicW4 = new AudioClip[MusicManager.actionMusicResWorld4.Length];
      for (int index = 0; index < MusicManager.actionMusicW4.Length; ++index)
      {
        MusicManager.actionMusicW4[index] = MidGame.soundManager.assetBundle.LoadAsset(System.IO.Path.GetFileName(MusicManager.actionMusicResWorld4[index])) as AudioClip;
        if ((Object) MusicManager.actionMusicW4[index] == (Object) null)
          Debug.LogError((object) ("actionMusicResWorld4 not found: " + MusicManager.actionMusicResWorld4[index]));
      }
      MusicManager.actionMusicW5 = new AudioClip[MusicManager.actionMusicResWorld5.Length];
      for (int index = 0; index < MusicManager.actionMusicW5.Length; ++index)
      {
        MusicManager.actionMusicW5[index] = MidGame.soundManager.assetBundle.LoadAsset(System.IO.Path.GetFileName(MusicManager.actionMusicResWorld5[index])) as AudioClip;
        if ((Object) MusicManager.actionMusicW5[index] == (Object) null)
          Debug.LogError((object) ("actionMusicResWorld5 not found: " + MusicManager.actionMusicResWorld5[index]));
      }
      MusicManager.actionMusicActive = MusicManager.actionMusicW1;
      this.levelMusicTimer = MusicManager.levelMusicDelay;
    }
    GameObject gameObject = new GameObject("Music");
    // playOnAwake is off so the source sounds only when a method calls Play.
    MusicManager.playingMusic = gameObject.AddComponent<AudioSource>();
    gameObject.transform.parent = this.transform;
    MusicManager.playingMusic.playOnAwake = false;
  }

  public static void StartMenuMusic()
  {
    // Playback stops first, so even when the menu clip is already assigned, FixedUpdate sees it
    // not playing and starts it again with looping on.
    if (MusicManager.playingMusic.isPlaying)
      MusicManager.playingMusic.Stop();
    MusicManager.nextMusic = MusicManager.musicMenu;
    MusicManager.nextMusicType = MusicManager.MUSIC_TYPE.MENU;
    if (!((Object) MusicManager.playingMusic != (Object) null) || !((Object) MusicManager.nextMusic != (Object) MusicManager.playingMusic.clip))
      return;
    MusicManager.playingMusic.Stop();
  }

  public static void StartLastMusic()
  {
    // Acts only when a remembered clip exists, the source exists and the clip differs from the
    // current one. It then switches at once, bypassing the queue, and clears lastMusic so a second
    // call does nothing.
    if (!((Object) MusicManager.lastMusic != (Object) null) || !((Object) MusicManager.playingMusic != (Object) null) || !((Object) MusicManager.lastMusic != (Object) MusicManager.playingMusic.clip))
      return;
    if (MusicManager.playingMusic.isPlaying)
      MusicManager.playingMusic.Stop();
    MusicManager.playingMusic.clip = MusicManager.lastMusic;
    MusicManager.lastMusic = (AudioClip) null;
    MusicManager.playingMusic.loop = MusicManager.lastMusicLoop ? true : false;
    MusicManager.playingMusic.volume = MidGame.musicVolume;
    // At zero volume the clip is assigned but not played.
    if ((double) MidGame.musicVolume == 0.0)
      return;
    MusicManager.playingMusic.Play();
  }

  public static void StartMenuMusicCredits()
  {
    if (MusicManager.playingMusic.isPlaying)
    {
      // The clip being left is remembered, unless it is the credits clip itself, so StartLastMusic
      // can later return to it with its loop setting.
      if ((Object) MusicManager.musicMenuCredits != (Object) MusicManager.playingMusic.clip)
      {
        MusicManager.lastMusic = MusicManager.playingMusic.clip;
        MusicManager.lastMusicLoop = MusicManager.playingMusic.loop;
      }
      MusicManager.playingMusic.Stop();
    }
    // When credits are already the assigned clip, the method ends here after the stop above.
    if (!((Object) MusicManager.musicMenuCredits != (Object) MusicManager.playingMusic.clip))
      return;
    MusicManager.playingMusic.clip = MusicManager.musicMenuCredits;
    MusicManager.playingMusic.loop = true;
    MusicManager.playingMusic.volume = MidGame.musicVolume;
    if ((double) MidGame.musicVolume == 0.0)
      return;
    MusicManager.playingMusic.Play();
  }

  public static void StartDeanThemeMusic()
  {
    // Follows the same pattern as StartMenuMusicCredits: it remembers the previous clip and then
    // starts the looping Dean theme at once.
    if (MusicManager.playingMusic.isPlaying)
    {
      if ((Object) MusicManager.musicDeanTheme != (Object) MusicManager.playingMusic.clip)
      {
        MusicManager.lastMusic = MusicManager.playingMusic.clip;
        MusicManager.lastMusicLoop = MusicManager.playingMusic.loop;
      }
      MusicManager.playingMusic.Stop();
    }
    if (!((Object) MusicManager.musicDeanTheme != (Object) MusicManager.playingMusic.clip))
      return;
    MusicManager.playingMusic.clip = MusicManager.musicDeanTheme;
    MusicManager.playingMusic.loop = true;
    MusicManager.playingMusic.volume = MidGame.musicVolume;
    if ((double) MidGame.musicVolume == 0.0)
      return;
    MusicManager.playingMusic.Play();
  }

  public static void StartBossMusic()
  {
    if (MusicManager.playingMusic.isPlaying)
      MusicManager.playingMusic.Stop();
    // Boss music loops once FixedUpdate starts it.
    MusicManager.nextMusic = MusicManager.musicBoss;
    MusicManager.nextMusicType = MusicManager.MUSIC_TYPE.BOSS;
    if (!((Object) MusicManager.playingMusic != (Object) null) || !((Object) MusicManager.nextMusic != (Object) MusicManager.playingMusic.clip))
      return;
    MusicManager.playingMusic.Stop();
  }

  public static void StartPearlMusic()
  {
    if (MusicManager.playingMusic.isPlaying)
      MusicManager.playingMusic.Stop();
    MusicManager.nextMusic = MusicManager.musicPearl;
    // Pearl music is queued the same way but plays only once, because FixedUpdate loops only the
    // menu, world and boss types.
    MusicManager.nextMusicType = MusicManager.MUSIC_TYPE.PEARL;
    if (!((Object) MusicManager.playingMusic != (Object) null) || !((Object) MusicManager.nextMusic != (Object) MusicManager.playingMusic.clip))
      return;
    MusicManager.playingMusic.Stop();
  }

  public static void StartWorldMusic()
  {
    // worldIndexLevel indexes worldMusic with no range check, so it must lie between 0 and 12.
    MusicManager.worldMusicIndex = MidGame.CurrentLevel().worldIndexLevel;
    MusicManager.nextMusicType = MusicManager.MUSIC_TYPE.WORLD;
    MusicManager.nextMusic = MusicManager.worldMusic[MusicManager.worldMusicIndex];
    // If the same world clip is already assigned it is not stopped. FixedUpdate then drops the
    // queued copy while the clip plays, so the theme carries on without a restart.
    if (!((Object) MusicManager.playingMusic != (Object) null) || !((Object) MusicManager.nextMusic != (Object) MusicManager.playingMusic.clip))
      return;
    MusicManager.playingMusic.Stop();
    MusicManager.playingMusic.volume = MidGame.musicVolume;
  }

  public static void FindActionMusic()
  {
    // Map world indexes 1, 4, 5, 7 and 8 choose the five per-world lists; any other index uses the
    // general list.
    switch (MidGame.worldIndexMap)
    {
      case 1:
        MusicManager.actionMusicActive = MusicManager.actionMusicW1;
        break;
      case 4:
        MusicManager.actionMusicActive = MusicManager.actionMusicW2;
        break;
      case 5:
        MusicManager.actionMusicActive = MusicManager.actionMusicW3;
        break;
      case 7:
        MusicManager.actionMusicActive = MusicManager.actionMusicW4;
        break;
      case 8:
        MusicManager.actionMusicActive = MusicManager.actionMusicW5;
        break;
      default:
        MusicManager.actionMusicActive = MusicManager.actionMusicGeneral;
        break;
    }
    MusicManager.nextMusicType = MusicManager.MUSIC_TYPE.ACTION;
    // The reset keeps the index valid after the active list changes to a shorter one. With the
    // 7-track general list and index 6, track 6 is queued and the index wraps to 0.
    if (MusicManager.levelMusicIndex < 0 || MusicManager.levelMusicIndex >= MusicManager.actionMusicActive.Length)
      MusicManager.levelMusicIndex = 0;
    MusicManager.nextMusic = MusicManager.actionMusicActive[MusicManager.levelMusicIndex];
    ++MusicManager.levelMusicIndex;
    if (MusicManager.levelMusicIndex >= MusicManager.actionMusicActive.Length)
      MusicManager.levelMusicIndex = 0;
    // Outside single player, in the editor, or with no touched level node, the plain rotation
    // above stands.
    if (!MidGame.singlePlayer || PigGameBase.editorActive || MidGame.currentTouchLevelNode == null || MusicManager.actionMusicActive == null || MusicManager.actionMusicActive.Length <= 0)
      return;
    // In single player the node's clamNum fixes the start track. For example, clamNum 12 on a
    // 5-track list queues track 2 and leaves the index at 3, so later chained tracks continue from
    // there.
    MusicManager.levelMusicIndex = MidGame.currentTouchLevelNode.clamNum % MusicManager.actionMusicActive.Length;
    MusicManager.nextMusic = MusicManager.actionMusicActive[MusicManager.levelMusicIndex];
    ++MusicManager.levelMusicIndex;
    if (MusicManager.levelMusicIndex < MusicManager.actionMusicActive.Length)
      return;
    MusicManager.levelMusicIndex = 0;
  }

  public static void StartActionMusic()
  {
    // Nothing is queued here. FixedUpdate's chaining branch calls FindActionMusic once playback
    // has stopped.
    MusicManager.nextMusic = (AudioClip) null;
    MusicManager.nextMusicType = MusicManager.MUSIC_TYPE.ACTION;
    // If action music is already the current type, the running track is left to finish and the
    // next one is picked when it ends.
    if (MusicManager.musicType == MusicManager.nextMusicType || !((Object) MusicManager.playingMusic != (Object) null))
      return;
    MusicManager.playingMusic.Stop();
    MusicManager.playingMusic.volume = MidGame.musicVolume;
  }

  private void FixedUpdate()
  {
    // This runs before the pause check, so a volume reset also applies while paused.
    if (MusicManager.needsVolumeReset)
    {
      MusicManager.StopLevelMusic();
      if (MidGame.MapActive())
        MusicManager.StartWorldMusic();
      else
        MusicManager.StartActionMusic();
      MusicManager.needsVolumeReset = false;
    }
    // While paused or in the editor nothing is switched, and queued clips wait.
    if (MidGame.staticMidGame.GameplayPaused() || PigGameBase.editorActive)
      return;
    if ((Object) MusicManager.nextMusic != (Object) null)
    {
      if ((Object) MusicManager.playingMusic != (Object) null)
      {
        // A queued clip that is already playing is dropped instead of being restarted.
        if ((Object) MusicManager.nextMusic == (Object) MusicManager.playingMusic.clip && MusicManager.playingMusic.isPlaying)
          MusicManager.nextMusic = (AudioClip) null;
      }
      if ((Object) MusicManager.nextMusic != (Object) null)
      {
        MusicManager.musicType = MusicManager.nextMusicType;
        if ((Object) MusicManager.playingMusic != (Object) null)
          MusicManager.playingMusic.Stop();
        MusicManager.playingMusic.clip = MusicManager.nextMusic;
        MusicManager.nextMusic = (AudioClip) null;
        bool loops = false;
        // Menu, world and boss clips loop. Action and pearl clips play once, so the chaining
        // branch below can move on.
        if (MusicManager.musicType == MusicManager.MUSIC_TYPE.MENU || MusicManager.musicType == MusicManager.MUSIC_TYPE.WORLD || MusicManager.musicType == MusicManager.MUSIC_TYPE.BOSS)
          loops = true;
        MusicManager.playingMusic.loop = loops;
        MusicManager.playingMusic.volume = MidGame.musicVolume;
        // The new clip becomes lastMusic, so StartLastMusic after a credits or Dean call returns
        // to it.
        MusicManager.lastMusic = MusicManager.playingMusic.clip;
        MusicManager.lastMusicLoop = MusicManager.playingMusic.loop;
        // At zero volume the clip stays assigned but silent.
        if ((double) MidGame.musicVolume == 0.0)
          return;
        MusicManager.playingMusic.Play();
      }
    }
    else if (!((Object) MusicManager.playingMusic != (Object) null) || !MusicManager.playingMusic.isPlaying)
    {
      // With nothing queued and nothing playing, an ACTION type means the last action track ended
      // or was stopped, so the next one is queued for the following tick.
      if (MusicManager.nextMusicType == MusicManager.MUSIC_TYPE.ACTION)
      {
        MusicManager.musicType = MusicManager.nextMusicType;
        MusicManager.FindActionMusic();
      }
    }
  }

  public static void StopLevelMusic()
  {
    if ((Object) MusicManager.playingMusic != (Object) null)
    {
      // Remembers the stopped clip for StartLastMusic.
      MusicManager.lastMusic = MusicManager.playingMusic.clip;
      MusicManager.lastMusicLoop = MusicManager.playingMusic.loop;
      MusicManager.playingMusic.Stop();
      MusicManager.playingMusic.volume = MidGame.musicVolume;
    }
    // NONE types keep FixedUpdate from chaining action tracks. A clip already in nextMusic is not
    // cleared and still starts on the next tick.
    MusicManager.musicType = MusicManager.MUSIC_TYPE.NONE;
    MusicManager.nextMusicType = MusicManager.MUSIC_TYPE.NONE;
  }

  public static void StopLevelMusicInstantly()
  {
    // Unlike StopLevelMusic, this keeps the types and lastMusic, so with the ACTION type the next
    // action track is queued on the following tick.
    if (!((Object) MusicManager.playingMusic != (Object) null))
      return;
    MusicManager.playingMusic.Stop();
  }

  public static void PlayMusicSimple()
  {
    // Plays whatever clip is assigned, without the zero-volume check the other methods make.
    if (!((Object) MusicManager.playingMusic != (Object) null))
      return;
    MusicManager.playingMusic.Play();
  }

  public void onPause()
  {
    if (!((Object) MusicManager.playingMusic != (Object) null))
      return;
    // Pause keeps the track position.
    MusicManager.playingMusic.Pause();
  }

  public void onUnPause()
  {
    // Resumes only when the source is not already playing.
    if (!((Object) MusicManager.playingMusic != (Object) null) || MusicManager.playingMusic.isPlaying)
      return;
    MusicManager.playingMusic.Play();
  }

  public static void onDestroy()
  {
    if (!((Object) MusicManager.playingMusic != (Object) null))
      return;
    // Drops the static reference only; the AudioSource and its GameObject are not destroyed here.
    // The null-guarded methods then do nothing until LoadContent runs again.
    MusicManager.playingMusic = (AudioSource) null;
  }

  /// <summary>
  /// Only StopLevelMusic sets NONE, and FixedUpdate decides looping from these values.
  /// </summary>
  private enum MUSIC_TYPE
  {
    NONE,
    MENU,
    WORLD,
    ACTION,
    BOSS,
    PEARL,
  }
}
