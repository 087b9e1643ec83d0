/*
 * Pooled level object that shoots coins in the direction of its angle, and coinCount limits how
 * many it may have out. StaticLoad builds two fixed pools of 25, one for gameplay and one for the
 * editor. The LaunchObj overloads hand out the first deleted slot that the current level accepts,
 * and Launch resets that slot to idle. Each Update advances a three-state cycle (idle wait,
 * pre-shoot pause, shoot) and, on a timer, deletes coins lying close to the spawner. coinCount
 * goes down when a coin is spat and up through CoinDeleted, and it is saved, loaded, edited and
 * copied as the object's one extra editor value.
 */
using UnityEngine;
using System;

public sealed class CoinSpawner : AnimSpriteObj
{
  //anims
  protected const int ANIMS_BASE = 0;
  protected const int ANIMS_SPIT = 1;
  protected const int ANIMS_MAX = 2;

  public const int objMax = 25;
  public static CoinSpawner[] objList;
  public static CoinSpawner[] objListGame;
  public static CoinSpawner[] objListEditor;

  static SpriteSheet spriteSheet = null;
  static SpriteAnimShared[] spriteAnimShared = null;

  static float playSpeed = 1f;

  static int nextAnimFrame = 0;

  protected const int STATE_IDLE = 0;
  protected const int STATE_PRE_SHOOT = 1; //pause before spitting the coin
  protected const int STATE_SHOOT = 2; //spit

  /// <summary>
  /// Throttles CheckForCoins, so the nearby-coin scan runs only once each time this 20-unit delay
  /// elapses. The delay is measured in the same timestep units that Update passes down.
  /// </summary>
  DelayTimer spawnTimer = new DelayTimer(20f); //check for nearby coins

  /// <summary>
  /// Sets the pause before spitting, and also how long the shoot state lasts before returning to
  /// idle: 0.8 of a second.
  /// </summary>
  static float preShootTime = DelayTimer.DELAY_ONE_SECOND * 0.8f;

  static float waitTimeAdd = 0;
  static float waitTimeBase = DelayTimer.DELAY_ONE_SECOND * 5;
  SpriteAnim jetAnim;
  float waitTime = 0;

  /// <summary>
  /// Holds the coins this spawner may still put out. It is decremented per spit and incremented by
  /// CoinDeleted, and it is clamped to 0..COIN_MAX only when edited through the info box.
  /// </summary>
  public int coinCount = 10;

  //how many coins should this spawner hold at any given moment

  public const int COIN_MAX = 30;

  /// <summary>
  /// The cell and hit sizes set here are provisional. LoadContent, which StaticLoad calls right
  /// after construction, replaces them with 48×48 cells and hit half-sizes of 48.
  /// </summary>
  public CoinSpawner()
  {
    anims = new SpriteAnim[ANIMS_MAX];
    spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

    cellWidth = 32;
    cellHeight = 48;
    hitWidthHalf = 16;
    hitHeightHalf = 24;

    needsEditorAngleArrow = true;
    editorCanRotate = true;
    classType = EditObj.COIN_SPAWNER_CLASS;
    worldType = 7;
  }

  float spitAngle;

  public void SpitOutCoin()
  {
    // The unit vector (1,0) rotated by the spawner angle in degrees gives the launch direction.
    // The spawn point sits 1.3 hit half-widths out along it: after LoadContent that is 48 × 1.3 =
    // 62.4 units from pos, beyond the 48-unit half-width of its hit box.
    PigGameObj.scrapVec2.set(1, 0);
    MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(angle));
    PigGameObj.scrapVec1.set(PigGameObj.scrapVec2);
    PigGameObj.scrapVec1.multiply((float)hitWidthHalf * 1.3f);
    PigGameObj.scrapVec1.add(pos);

    CoinBall tempCoin = (CoinBall)CoinBall.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, 0, PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, false, BallObj.ATTR_COIN, this);

    // LaunchObj returns null when the coin pool has no free slot, and the spawner is recorded as
    // owner only when a coin was made.
    if (tempCoin != null)
    {
      tempCoin.AddToMovingList();
      tempCoin.ownerObj = this;
    }

    CoinSpawned();
  }

  public override void SetState(int newState)
  {
    currentState = newState;
    currentStateTime = 0;

    switch (currentState)
    {
      case STATE_IDLE:
        // The idle wait is 0.4 × (5 s + random × waitTimeAdd). With waitTimeAdd at 0 the random
        // term adds nothing, so every wait is 2 seconds in DelayTimer units.
        waitTime = 0.4f * ((float)waitTimeBase + (float)CalnoLioBase.Rand.NextDouble() * waitTimeAdd);
        PlayAnim(ANIMS_BASE, playSpeed);
        break;
      case STATE_PRE_SHOOT:
        break;
      case STATE_SHOOT:
        // The sound plays only while the spawner is on screen, but the coin is spat either way.
        if (OnScreen())
        {
          PlaySoundInRange(MidGame.CASH_REGISTER_SOUND, 1200f, 2f);
        }
        SpitOutCoin();
        PlayAnim(ANIMS_SPIT, playSpeed);
        break;
      default:
        break;
    }
  }

  public override void LoadContent()
  {
    // Both single-frame animations come from the sheet row at y 720. The base frame is at x 544,
    // and the spit frame is one 48-pixel cell to the right, at x 592.
    int startX = 544;
    int startY = 720;

    cellWidth = 48;
    cellHeight = 48;

    int tFrames = 1;
    int step = 0;

    anims[step] = new SpriteAnim(spriteAnimShared[step],step, true, spriteSheet, cellWidth, cellHeight, 0, new Point(startX, startY), tFrames, animTimePerFrame);
    startX += tFrames * cellWidth;

    tFrames = 1;
    step++;

    anims[step] = new SpriteAnim(spriteAnimShared[step],step, true, spriteSheet, cellWidth, cellHeight, 0, new Point(startX, startY), tFrames, animTimePerFrame);

    scale.set(2f);

    origin.set(0.5f);
    hitWidthHalf = 24;
    hitHeightHalf = 24;

    // The hit half-sizes are scaled by scale.x to match the drawn size: 24 × 2 = 48.
    hitWidthHalf *= scale.x;
    hitHeightHalf *= scale.x;
  }

  private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
  {
    // Builds an animation from a row/column range, then stores its shared data back into the
    // static spriteAnimShared slot for that index.
    anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
    spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
  }

  public static CoinSpawner LaunchObj(Vec2 newPos)
  {
    // Picks the editor or gameplay pool from PigGameBase.editorActive. It reuses the first deleted
    // spawner that the current level also accepts (GetNewOtherObj not negative) and returns null
    // once all 25 are in use. The static objList is left pointing at the chosen pool.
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
      if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
      {
        objList[i].Launch(newPos);
        return objList[i];
      }
    }
    return null;
  }

  public static CoinSpawner LaunchObj(System.IO.StringReader scanner, bool verbose)
  {
    // Level loading always draws from the gameplay pool. LoadLevelData fills the object from the
    // reader, then Launch runs with the pos it read.
    objList = objListGame;

    for (int i = 0; i < objList.Length; i++)
    {
      if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
      {
        objList[i].LoadLevelData(scanner, verbose);
        objList[i].Launch(objList[i].pos);
        return objList[i];
      }
    }
    return null;
  }

  public void Launch(Vec2 newPos)
  {
    Spawn();

    pos.set(newPos.x, newPos.y);

    SetState(STATE_IDLE);
    spawnTimer.reset();

    int attempLimit = 10;

    // Brings the angle into 0..360 degrees: 725 becomes 365 and then 5, and -30 becomes 330. The
    // first loop stops after 10 subtractions.
    while (angle > 360 && attempLimit > 0)
    {
      angle -= 360;
      attempLimit--;
    }

    attempLimit = 10;

    while (angle < 0)
    {
      angle += 360;
      attempLimit--;
    }

    spitAngle = angle;

    // PlayAnim followed by StopAnim leaves the base animation selected but not advancing.
    PlayAnim(ANIMS_BASE, playSpeed);
    StopAnim();
    collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
    UpdateCollExtents();
    CollOn(false);
  }

  public static void LoadTextures()
  {
  }

  public static void StaticLoad()
  {
    // The sheet and both pools are created only on the first call. Every call marks all spawners
    // in both pools deleted, which frees every slot for LaunchObj, and leaves objList on the
    // editor pool.
    if (spriteSheet == null)
    {
      spriteSheet = new SpriteSheet("data/levelobjs.png");
    }

    if (objListGame == null)
    {
      objListGame = new CoinSpawner[objMax];

      for (int i = 0; i < objListGame.Length; i++)
      {
        objListGame[i] = new CoinSpawner();
        objListGame[i].LoadContent();
      }

      objListEditor = new CoinSpawner[objMax];

      for (int i = 0; i < objListEditor.Length; i++)
      {
        objListEditor[i] = new CoinSpawner();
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

  public void CheckForCoins(float timestep)
  {
    // Returning here during the shoot state also keeps spawnTimer from advancing.
    if (currentState == STATE_SHOOT)
    {
      return;
    }

    spawnTimer.update(timestep);

    if (!spawnTimer.isReady())
    {
      return;
    }

    spawnTimer.reset();

    // Once the timer fires, any live coin in this spawner's level whose centre is within 48 units
    // of pos is deleted.
    float minDist = 48f;

    for (int i = 0; i < CoinBall.objList.Length; i++)
    {
      CoinBall curCoin = CoinBall.objList[i];

      if (curCoin != null && !curCoin.Deleted() && curCoin.currentLevel == currentLevel)
      {
        if (curCoin.pos.distance(pos) < minDist)
        {
          curCoin.SetDeleted();
        }
      }
    }
  }

  public void CoinDeleted()
  {
    coinCount++;
  }

  //called when the coin spawner spawns a new coin
  public void CoinSpawned()
  {
    coinCount--;
  }

  //called every time a coin spawning block is hit
  public bool ReadyForNewCoin()
  {
    // Starts the pre-shoot pause only from idle with coins left. Otherwise it returns false and
    // leaves the state unchanged.
    if (currentState == STATE_IDLE)
    {
      if (coinCount > 0) //if there are allowed to be more coins, shoot one out
      {
        SetState(STATE_PRE_SHOOT);
        return true;
      }
    }
    return false;
  }

  private void UpdateStates(float timeStep)
  {
    // Idle lasts waitTime, then ReadyForNewCoin moves to pre-shoot if coinCount > 0; with no
    // coins, the idle timer restarts from 0. Pre-shoot lasts preShootTime and then enters shoot,
    // whose SetState spits the coin. Shoot holds for another preShootTime and returns to idle,
    // which picks a new waitTime.
    currentStateTime += timeStep;

    switch (currentState)
    {
      case STATE_IDLE:
        if (currentStateTime > waitTime)
        {
          currentStateTime = 0;
          ReadyForNewCoin();
        }
        break;
      case STATE_PRE_SHOOT:
        if (currentStateTime > preShootTime)
        {
          SetState(STATE_SHOOT);
        }
        break;
      case STATE_SHOOT:
        if (currentStateTime > preShootTime)
        {
          SetState(STATE_IDLE);
        }
        break;
    }
  }

  public override void Update(FrameTime frameTime)
  {
    // lm scales the frame step before it drives the states and the coin scan. Both pause while
    // level gameplay is not running, but base.Update always runs.
    float ts = frameTime.GetStep() * lm;

    if (PigGameBase.staticGame.LevelGameplayRunning())
    {
      UpdateStates(ts);
      CheckForCoins(ts);
    }

    base.Update(frameTime);
  }

  public override void Draw()
  {
    // Draws the shadow first, offset by shadowOfsExtraHigh, so the sprite lands on top of it.
    PigGameObj.scrapDrawVec3.set(shadowOfsExtraHigh);
    DrawSpriteAnimCameraShadow(currentAnim, ANIMS_BASE, PigGameObj.scrapDrawVec3);
    
    DrawSpriteAnimCamera(currentAnim, ANIMS_BASE);
  }

  public override void EditorDraw()
  {
    Draw();

    if (needsEditorAngleArrow)
    {
      MidGame.DrawForwardArrow(pos, angle, Alpha());
    }
  }

  /// <summary>
  /// Index of the coin-count button in the info box, used both to read the button back and to
  /// choose the edit case.
  /// </summary>
  public const int EDITOR_COIN_COUNT = 8;
  static string[] editorNames = new String[] { "Coin Count" };

  public override string SaveEditorData(string saveStr, bool verbose)
  {
    int i = 0;

    // Writes the base fields first, then the optional label and coinCount. LoadLevelData reads
    // them back in exactly this order, so the two methods must change together.
    saveStr = base.SaveEditorData(saveStr, verbose);

    saveStr = SaveVerbose(saveStr, editorNames[i], verbose);
    saveStr = EditObj.saveValue(saveStr, coinCount);
    i++;

    return saveStr;
  }

  public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
  {
    base.LoadLevelData(scanner, verbose);

    LoadVerbose(scanner, verbose);
    coinCount = (int)LoadInt(scanner);
  }

  public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
  {
    int i = 0;

    infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[i], infoIndex);
    i++;

    infoIndex++;

    return infoButtons;
  }

  public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
  {
    UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_COIN_COUNT],coinCount);
  }

  public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
  {
    switch (functionNumber)
    {
      default:
        break;
      case EDITOR_COIN_COUNT:
        // Input outside 0..COIN_MAX is clamped: 45 becomes 30, and -3 becomes 0.
        coinCount = inputButton.GetInt();

        if (coinCount > COIN_MAX)
        {
          coinCount = COIN_MAX;
        }
        else if (coinCount < 0)
        {
          coinCount = 0;
        }
        break;
    }
  }

  public override void Copy(PigGameObj src)
  {
    // Only coinCount is copied beyond what base.Copy handles. src must be a CoinSpawner, or the
    // cast throws.
    base.Copy(src);
    var tempObj = (CoinSpawner)src;
    this.coinCount = tempObj.coinCount;
  }
}
