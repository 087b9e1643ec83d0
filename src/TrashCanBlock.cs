/*
 * A placeable trash can that counts qualifying balls hitting it, fires a linked trigger object on
 * the tenth one, and plays a shake-and-flash reaction. StaticLoad must run first: it loads the
 * shared sprite set and builds two fixed pools, one for play and one for the editor. LaunchObj
 * then takes a free pool slot, and Launch resets position, rest point, count and collision.
 * BallBumped starts a hit state that Update runs until the flashes are used up. The trigger is
 * stored as an id, written and read by SaveEditorData and LoadLevelData, and resolved to an object
 * in FinalLevelPrep.
 */
using UnityEngine;
using Pig;

public sealed class TrashCanBlock : WallBlock
{
  /// <summary>
  /// Static, so every can shares one animation set, created once by StaticLoad.
  /// </summary>
  private static SpriteAnimationSet spriteAnimSet = null;
  private int flashCount = 0;
  private static int flashMax = 8;
  /// <summary>
  /// Where the next flash effect spawns. SetState copies the current position here, and each flash
  /// moves it up.
  /// </summary>
  private Vec2 flashPos = new Vec2(0, 0);
  private DelayTimer flashTimer = new DelayTimer(30);

  private static float defaultScale = 3.0f;
  protected static int ANIMS_BASE = 0;
  private int playerNum = -1;
  private DelayTimer shakeTimer = new DelayTimer(30);
  private float shakeRange = 5;
  private float shakeAngRange = 10;
  /// <summary>
  /// Rest position. Shaking offsets are applied from here, and returning to idle snaps back to it.
  /// </summary>
  private Vec2 startPos = new Vec2();
  private int itemsTrashed = 0;
  public float playSpeed = 0.5f;

  public TrashCanBlock()
  {
    cellWidth = cellHeight = 48;
    hitWidthHalf = hitHeightHalf = 30;
    editorSinglePlacement = true;

    collFlags = 14;
    classType = 63;
  }

  /// <summary>
  /// Safe to call again. The sprite set and both pools are created only on the first call, but
  /// every call marks all 100 pooled cans deleted. It leaves objList pointing at the editor pool,
  /// so LaunchObj must pick a pool again before searching.
  /// </summary>
  public static void StaticLoad()
  {
    if (spriteAnimSet == null)
    {
      // Both animations below read the same sheet region, at 26 and 14 cells of 32 pixels.
      spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 48, 48);

      int sc = 32;
      int cw = 48;
      int ch = 48;
      spriteAnimSet.InitAnimData(7, true,
        new Point(sc * 26, sc * 14),
        1,
        cw, ch );

      cw = 48;
      ch = 48;
      spriteAnimSet.InitAnimData(ANIMS_BASE, true,
        new Point(sc * 26, sc * 14),
        1,
        cw, ch);
    }

    if (objListGame == null)
    {
      objListGame = new TrashCanBlock[objMax];
      for (int i = 0; i < objListGame.Length; i++)
      {
        objListGame[i] = new TrashCanBlock();
        objListGame[i].LoadContent();
      }

      objListEditor = new TrashCanBlock[objMax];
      for (int i = 0; i < objListEditor.Length; i++)
      {
        objListEditor[i] = new TrashCanBlock();
        objListEditor[i].LoadContent();
      }
    }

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

  public override void FinishBigMove()
  {
    startPos.set(pos);
  }

  /// <summary>
  /// Replaces the hit size set in the constructor with 60, multiplied by whatever scale.x is when
  /// this runs.
  /// </summary>
  public override void LoadContent()
  {
    origin.set(.5f, .5f);

    hitWidthHalf = 60;
    hitHeightHalf = 60;
    hitWidthHalf *= scale.x;
    hitHeightHalf *= scale.x;
  }

  public const int objMax = 50;
  public static TrashCanBlock[] objList;
  private static TrashCanBlock[] objListGame, objListEditor;

  /// <summary>
  /// Uses the first pool slot that is deleted and that the level accepts as a new floor-top object.
  /// It returns null if all 50 are in use or refused.
  /// </summary>
  public static TrashCanBlock LaunchObj(Vec2 spawnPos)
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
      if (objList[i].Deleted() &&
        MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
      {
        objList[i].Launch(spawnPos);
        return objList[i];
      }
    }
    return null;
  }

  /// <summary>
  /// Level loading always uses the game pool. The can's data, including pos, is read first, then
  /// the can is launched at that position.
  /// </summary>
  public static TrashCanBlock LaunchObj(System.IO.StringReader scanner,
    bool verbose)
  {
    objList = objListGame;

    for (int i = 0; i < objList.Length; i++)
    {
      if (objList[i].Deleted() &&
        MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
      {
        objList[i].LoadLevelData(scanner, verbose);
        objList[i].Launch(objList[i].pos);
        return objList[i];
      }
    }
    PigGameObj.CouldntGetNewObj();
    return null;
  }

  public void Launch(Vec2 spawnPos)
  {
    Spawn();
    pos.set(spawnPos);
    // Sets the rest point used by shaking and by the return to idle.
    startPos.set(spawnPos);
    // The trigger count restarts on every launch.
    itemsTrashed = 0;

    scale.set(defaultScale);

    currentAnimation = NewAnimationFull(spriteAnimSet,
      ANIMS_BASE, animTimePerFrame, playSpeed);

    collRect.FindCollRect(spawnPos.x, spawnPos.y,
      hitWidthHalf, hitHeightHalf, angle);
    UpdateCollExtents();
  }

  /// <summary>
  /// BallBumped always returns true, so this always returns false; the call is made for
  /// BallBumped's side effects.
  /// </summary>
  public override bool CollHitThisBall(BallObj ballObj)
  {
    return !BallBumped(ballObj);
  }

  public override bool PlayerBumped(Player bumpPlayer)
  {
    return true;
  }

  private int itemsTrashedTriggerMax = 10;
  /// <summary>
  /// Only counts when not editing and the ball's classType is not one of the five excluded values.
  /// It returns true in every case.
  /// </summary>
  public override bool BallBumped(BallObj bumpBall)
  {
    if (
          bumpBall.TrashCanCallFunction() &&
          !PigGameBase.editorActive &&
          bumpBall.classType != 800 &&
          bumpBall.classType != 827 &&
          bumpBall.classType != 822 &&
          bumpBall.classType != 125 &&
          bumpBall.classType != 840
          )
    {
      itemsTrashed++;
      // The check is for equality, so the trigger fires once per launch, on the tenth qualifying
      // ball, and not again as the count keeps rising.
      if (itemsTrashed == itemsTrashedTriggerMax &&
        triggerGameObj != null)
      {
        triggerGameObj.TriggerActivate();
      }

      // A spitting ball gets the full reaction, including camera shake in Update. Any other ball
      // gets the simple one.
      if (bumpBall.IsSpitting())
      {
        PigGameObj.PlaySound(MidGame.TRASH_THROWAWAY_SOUND);

        playerNum = bumpBall.playerNum;
        SetState(STATE_HIT_UPDATING);
      }
      else
      {
        PigGameObj.PlaySound(MidGame.GHOST_THROW_SOUND);

        playerNum = bumpBall.playerNum;
        SetState(STATE_HIT_UPDATING_SIMPLE);
      }

      if (MidGame.staticMidGame.SinglePlayerNotEditor())
      {
        EventsManager.TriggerStatEvent(EventName.ItemsTrashed, 1f);
      }
    }

    return true;
  }

  public override bool AirSuckBumped(Player bumpPlayer)
  {
    return bumpPlayer.testAirSuck;
  }

  /// <summary>
  /// Reports a bump only while the can is live.
  /// </summary>
  public bool ObjBumped(PigGameObj bumpObj, Vec2 objVel)
  {
    if (!deleted)
    {
      return true;
    }
    else
    {
      return false;
    }
  }

  private const int STATE_IDLE = 0;
  private const int STATE_HIT_UPDATING = 1;
  private const int STATE_HIT_UPDATING_SIMPLE = 2;
  private bool shakeOnPos = false;

  public override void Update(FrameTime frameTime)
  {
    base.Update(frameTime);

    // Scaled step used for the shake and flash timers. currentStateTime advances by the raw step.
    float timeStep = frameTime.GetStep() * lm;

    currentStateTime += frameTime.GetStep();

    if (MidGame.staticMidGame.LevelGameplayRunning())
    {
      switch (currentState)
      {
        case STATE_IDLE:
          // While idle, the can checks TrashBall objects against its opening.
          CapturedBallCheckCollByHole(TrashBall.objList);
          break;

        case STATE_HIT_UPDATING_SIMPLE:
        case STATE_HIT_UPDATING:
          // Every 30 scaled units the can jumps to a random offset of up to 5 from startPos, and
          // its angle flips between +10 and -10.
          shakeTimer.update(timeStep);
          if (shakeTimer.isReady() )
          {
            shakeTimer.reset();

            MathHelp.RandVector2( PigGameObj.scrapVec1,
              CalnoLioBase.Rand, shakeRange);

            pos.set(startPos);
            pos.add(PigGameObj.scrapVec1);
            if (shakeOnPos)
              angle = -shakeAngRange;
            else
              angle = shakeAngRange;
            shakeOnPos = !shakeOnPos;
          }

          flashTimer.update(timeStep);
          if (flashTimer.isReady())
          {
            // Only the full state shakes the camera, and only if the can is on screen or the game
            // is multiplayer.
            if (currentState == STATE_HIT_UPDATING)
            {
              if (OnScreen() || MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER)
                PigGameBase.camera2D.CameraShake(500, 10);
            }

            flashTimer.reset();
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(flashPos);
            FxInfoPack.staticPack.newIdleAnimIndex = 0;
            FxInfoPack.staticPack.newLoopingAnim = false;

            // playerNum stays -1 until a ball hits, so in that case the flash is white.
            if (playerNum == -1)
            {
              FxInfoPack.staticPack.newRed =
                FxInfoPack.staticPack.newGreen =
                FxInfoPack.staticPack.newBlue =
                FxInfoPack.staticPack.newAlpha = 1;
            }
            else
            {
              FxInfoPack.staticPack.newRed = Player.pigColors[playerNum].r;
              FxInfoPack.staticPack.newGreen = Player.pigColors[playerNum].g;
              FxInfoPack.staticPack.newBlue = Player.pigColors[playerNum].b;
              FxInfoPack.staticPack.newAlpha = Player.pigColors[playerNum].a;
            }

            // Flashes shrink over their life, and each one starts smaller than the last. With
            // flashMax 8, the first goes from 3.8 to 1.8 and the eighth from 3.1 to 1.1.
            FxInfoPack.staticPack.startScale = 3 + flashCount * 0.1f;
            FxInfoPack.staticPack.endScale = 1 + flashCount * 0.1f;
            FlashObj.LaunchGroupSpread(1);

            flashPos.y -= 64;
            flashCount--;
          }

          // After eight flashes, about 240 scaled units, the can returns to idle. The 1000-unit
          // state time below is a fallback limit.
          if (flashCount <= 0)
          {
            SetState(STATE_IDLE);
          }

          if (currentStateTime > 1000)
          {
            SetState(STATE_IDLE);
          }
          break;
      }
    }
  }

  private int triggerLink = -1;
  /// <summary>
  /// Turns the saved id into an object. With the default id of -1, the lookup result depends on
  /// FindObjByIdLevel.
  /// </summary>
  public override void FinalLevelPrep()
  {
    triggerGameObj = MidGame.CurrentLevel().FindObjByIdLevel(triggerLink);
  }

  public override void SetState(int newState)
  {
    currentState = newState;
    currentStateTime = 0;

    switch (currentState)
    {
      // Clears the shake by restoring angle and rest position.
      case STATE_IDLE:
        angle = 0;

        pos.set(startPos);
        break;

      case STATE_HIT_UPDATING:
      case STATE_HIT_UPDATING_SIMPLE:
        angle = shakeAngRange;

        flashPos.set(pos);

        // Restarts the flash sequence. This also covers a new hit that arrives while a hit state
        // is already running.
        flashCount = flashMax;
        flashTimer.reset();
        break;
    }
  }

  public override void EditorDraw()
  {
    Draw();

    // The editor link is drawn and refreshed every frame. If it resolves to nothing, the stored id
    // drops back to -1.
    triggerGameObj = PigGameObj.ManageDrawObjLink(triggerGameObj,
      triggerLink, pos);
      if (triggerGameObj == null)
        triggerLink = -1;
  }

  public override void Draw()
  {
    base.Draw();
  }

  private static string[] editorNames = new string[] { "Trigger Id Link"};

  /// <summary>
  /// Writes an optional label and the trigger id after the base data. LoadLevelData must read them
  /// in the same order.
  /// </summary>
  public override string SaveEditorData(string saveStr, bool verbose)
  {
    int index = 0;
    saveStr = base.SaveEditorData(saveStr, verbose);
    saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
    saveStr = EditObj.saveValue(saveStr, triggerLink);

    return saveStr;
  }

  public override void LoadLevelData(System.IO.StringReader scanner,
    bool verbose)
  {
    base.LoadLevelData(scanner, verbose);

    // Files older than version 65 have no trigger field, so triggerLink keeps its current value.
    if (EditorLevelObj.fileVersionNum_ActiveLoad >= 65)
    {
      PigGameObj.LoadVerbose(scanner, verbose);
      triggerLink = PigGameObj.LoadInt(scanner);
    }
  }

  public override EditorButtonBase[] InfoBoxPopulateExtra(
    EditorButtonBase[] infoButtons, MenuBase pmenu)
  {
    int index = 0;
    // Adds the trigger-link editor button at the shared infoIndex slot and advances infoIndex for
    // later entries.
    infoButtons[PigGameObj.infoIndex] =
      PigGameObj.InternalInfoBoxPopulateObjLink(infoButtons[PigGameObj.infoIndex],
      pmenu,
      editorNames[index], PigGameObj.infoIndex, this);
    index++;
    PigGameObj.infoIndex++;
    return infoButtons;
  }

  public override void InfoBoxUpdateExtra(
   EditorButtonBase[] infoButtons)
  {
    // Slot 8 matches EDITOR_TRIGGER_ID_LINK and the case handled in InfoBoxEditValueExtra.
    PigGameObj.UpdateEditorBox(
      (EditorButtonInput)infoButtons[8],
      triggerLink);
  }

  public override void InfoBoxEditValueExtra(int functionNumber,
    EditorButtonInput inputButton,
    PigGameObj gameplayRefObj)
  {
    switch (functionNumber)
    {
      case 8:
        triggerLink = inputButton.GetInt();
        break;
    }
  }

  public override void Copy(PigGameObj src)
  {
    base.Copy(src);
    // The source must be a TrashCanBlock, or the cast throws. Only the id is copied;
    // triggerGameObj is resolved later by FinalLevelPrep or EditorDraw.
    TrashCanBlock srcCast = (TrashCanBlock)src;

    triggerLink = srcCast.triggerLink;
  }
  public const int EDITOR_TRIGGER_ID_LINK = 8;
  PigGameObj triggerGameObj = null;
}
