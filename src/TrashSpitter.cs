/*
 * A flying boat-shaped effect object with rider sprites. It wanders inside a box around its launch
 * point, sheds confetti, and throws TrashBall objects onto open floor cells. StaticLoad must run
 * first: it loads the sprite sheet that LoadContent builds three animations from, and it fills the
 * game and editor pools. Launch anchors the flight box, starts one JunkAnimsObj for each rider
 * slot, and enters the flying state. Each frame, Update moves the riders, swaps their animations
 * on timers, and calls UpdateStates for steering, confetti and trash throws. Draw then lays out
 * the shadow, bobbing body, engines, flames and riders around the body position.
 */
using UnityEngine;
using Pig;

public sealed class TrashSpitter : AnimSpriteObj
{
  public const int objMax = 50;
  private static TrashSpitter[] objList = null;
  private static TrashSpitter[] objListGame, objListEditor;
  /// <summary>
  /// Static, so every spitter shares one timer per rider slot, and each constructor rerolls all of
  /// them between 2000 and 5000.
  /// </summary>
  private static float[] changeAnimTimers;

  private float flySpeed = 0.3f;
  private float maxFlySpeed = 0.3f;
  private Vec2 targetPos = new Vec2(0, 0);
  private DelayTimer confettiTimer = new DelayTimer(150);
  private DelayTimer targetTimer = new DelayTimer(4000);
  private DelayTimer dropTrashTimer = new DelayTimer(3000);
  /// <summary>
  /// Accumulates the scaled step and drives the flame pulsing in Draw.
  /// </summary>
  private float fireTimer = 0;

  private float preShootTimeExtraUse = 800;
  private float animTimeRangeMin = 2000;
  private float animTimeRangeMax = 5000;
  protected const int ANIMS_BOAT = 0;
  protected const int ANIMS_ENGINE = 1;
  protected const int ANIMS_FIRE = 2;
  protected const int ANIMS_MAX = 3;
  SpriteAnim engineAnim;
  SpriteAnim fireAnim;

  private float bobTime = 0;
  private static float newScaleMod = 1.0f;
  private float bobY = 28;
  private float bobYMod = 3;
  private JunkAnimsObj[] pillbugAnimObj;
  private static float bobTimeMod = 0.006f;
  /// <summary>
  /// Body draw offset and throw origin, 64 units above pos.
  /// </summary>
  private static Vec2 bodyOfs = new Vec2(0, -64);
  /// <summary>
  /// Centre of the flight box and of the random targets.
  /// </summary>
  private Vec2 startingPos = new Vec2(0f);
  private Vec2 vel = new Vec2(0);
  private static Vec2 shadowOfs = new Vec2(0, 48);

  public TrashSpitter()
  {
    anims = new SpriteAnim[ANIMS_MAX];
    spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

    cellWidth = 128;
    cellHeight = 128;
    hitWidthHalf = 64;
    hitHeightHalf = 64;
    Scale(defaultScale);
    // One rider object per entry in pillbugAnims, which is eight.
    pillbugAnimObj = new JunkAnimsObj[pillbugAnims.Length];
    layerType = LAYER_TYPE.GROUND_NEAR;

    changeAnimTimers = new float[pillbugAnims.Length];
    for (int i = 0; i < changeAnimTimers.Length; i++)
    {
      changeAnimTimers[i] = (float)(CalnoLioBase.Rand.NextDouble() *
        (animTimeRangeMax - animTimeRangeMin) + animTimeRangeMin);
    }

    worldType = 7;
  }

  public override void SetState(int newState)
  {
    currentState = newState;
    currentStateTime = 0;
    drawOn = true;

    switch (currentState)
    {
      // Entering flight clears the throw bookkeeping and picks a random extra delay in [0, 1200).
      case STATE_FLYING:
        laidEgg = false;
        lastPart = null;

        PlayAnim(ANIMS_BOAT, playSpeed);

        preShootTimeExtraUse =
          (float)CalnoLioBase.Rand.NextDouble() * preShootTimeExtraBase;
        break;
    }
  }

  private static float playSpeed = 1.0f;

  protected const int STATE_FLYING = 0;

  /// <summary>
  /// Riders are released and nulled before base deletion. The null check matters because StaticLoad
  /// deletes fresh pool objects that never launched riders.
  /// </summary>
  public override void SetDeleted()
  {
    for (int i = 0; i < pillbugAnimObj.Length; i++)
    {
      if (pillbugAnimObj[i] != null)
      {
      pillbugAnimObj[i].SetDeleted();
      pillbugAnimObj[i] = null;
      }
    }
    base.SetDeleted();
  }

  private static Vec2 extraVec = new Vec2();
  private static Vec2 extraVec2 = new Vec2();
  private static float scaleFireX = 0.25f;
  private static float scaleFireXTime = 1f;
  private static float scaleFireXTimeOfs = 500;
  private float currSpeed;
  private static int nextAnimFrame = 0;
  private static SpriteSheet spriteSheet = null;
  private static SpriteAnimShared[] spriteAnimShared = null;

  /// <summary>
  /// spriteSheet must already be loaded, which StaticLoad does before building the pools. Each
  /// animation is cut from the sheet with its own cell size.
  /// </summary>
  public override void LoadContent()
  {
    cellWidth = 224;
    cellHeight = 112;

    int index;
    index = ANIMS_BOAT;
    anims[index] = new SpriteAnim(  spriteAnimShared[index],
      index, true,
      spriteSheet, cellWidth, cellHeight, 0,
      new Point(0, 160), 1,
      animTimePerFrame);
    spriteAnimShared[index] = anims[index].sharedData;

    cellWidth = 48;
    cellHeight = 32;
    index = ANIMS_FIRE;
    anims[index] = new SpriteAnim(  spriteAnimShared[index],
      index, true,
      spriteSheet, cellWidth, cellHeight, 0,
      new Point(0, 128), 1,
      animTimePerFrame);
    spriteAnimShared[index] = anims[index].sharedData;

    cellWidth = 32;
    cellHeight = 32;
    index = ANIMS_ENGINE;
    anims[index] = new SpriteAnim(  spriteAnimShared[index],
      index, true,
      spriteSheet, cellWidth, cellHeight, 0,
      new Point(48, 128), 1,
      animTimePerFrame);
    spriteAnimShared[index] = anims[index].sharedData;

    // The engine and flame animations run outside currentAnim, so Update advances them itself.
    engineAnim = PlayAnimExternal(ANIMS_ENGINE, 1);
    fireAnim = PlayAnimExternal(ANIMS_FIRE, 1);

    scale.set(defaultScale);
    // Offsets for engines, flames and riders are multiplied by this: 2.7 × 0.5 = 1.35.
    newScaleMod = defaultScale * 0.5f;

    origin.set(0.5f, 0.5f);
    hitWidthHalf = 64;
    hitHeightHalf = 64;
    // With scale just set to 2.7, each half-size becomes 64 × 2.7 = 172.8.
    hitWidthHalf *= scale.x;
    hitHeightHalf *= scale.x;
  }


  /// <summary>
  /// Uses the first pool slot that is deleted and that the level accepts as an "other" object, or
  /// returns null.
  /// </summary>
  public static TrashSpitter LaunchObj(Vec2 newPos)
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
          MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
      {
        objList[i].Launch(newPos);
        return objList[i];
      }
    }
    return null;
  }

  /// <summary>
  /// Loads the spitter's data, including pos, into a free game-pool slot, then launches it there.
  /// It returns null when no slot is free.
  /// </summary>
  public static TrashSpitter LaunchObj(System.IO.StringReader scanner,
  bool verbose)
  {
    objList = objListGame;

    for (int i = 0; i < objList.Length; i++)
    {
      if (objList[i].Deleted() &&
          MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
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
  pos.set(newPos);
    // Fixes the centre of the flight box for the life of this launch.
    startingPos.set(pos);
    UpdateTarget();

  angle = 0;

  for (int i = 0; i < pillbugAnimObj.Length; i++)
  {
    // Each rider starts on its primary animation at a random frame. Its real position is set in
    // Update and Draw.
    pillbugAnimObj[i] = JunkAnimsObj.LaunchObj(pos);
    pillbugAnimObj[i].PlayAnim(pillbugAnims[i], 1);
    pillbugAnimObj[i].RandomizeAnimFrame();
  }

  SetState(STATE_FLYING);
  scale.set(defaultScale);

  collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
  UpdateCollExtents();

    // The spitter has collision turned off and is not hit by play objects.
    CollOn(false);

  lastPart = null;
  }

  /// <summary>
  /// Picks a random target within ±800 in x and ±400 in y of startingPos.
  /// </summary>
  private void UpdateTarget()
  {
    targetPos = new Vec2( UnityEngine.Random.Range(-flyRangeX, flyRangeX),
    UnityEngine.Random.Range(-flyRangeY, flyRangeY));
    targetPos.add(startingPos);
  }

  private float waitTime = 0;

  private TrashBall lastPart = null;

  private bool laidEgg = false;

  public static void LoadTextures()
  {
  }

  /// <summary>
  /// Loads BirdEgg first. The sheet must exist before the pools are built, because construction
  /// calls LoadContent. Every call deletes all pooled spitters and leaves objList on the editor
  /// pool.
  /// </summary>
  public static void StaticLoad()
  {
    BirdEgg.StaticLoad();

    if (spriteSheet == null)
    {
      spriteSheet = new SpriteSheet("data/birdbig.png");
    }

    if (objListGame == null)
    {
      objListGame = new TrashSpitter[objMax];
      for (int i = 0; i < objListGame.Length; i++)
      {
        objListGame[i] = new TrashSpitter();
        objListGame[i].LoadContent();
      }

      objListEditor = new TrashSpitter[objMax];
      for (int i = 0; i < objListEditor.Length; i++)
      {
        objListEditor[i] = new TrashSpitter();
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

  /// <summary>
  /// Counts live eggs and skips empty slots.
  /// </summary>
  private int CountBirdEggs()
  {
    int total = 0;
    for (int i = 0; i < BirdEgg.objList.Length; i++)
    {
      if (BirdEgg.objList[i] != null &&
        !BirdEgg.objList[i].Deleted() )
        total++;
    }
    return total;
  }

  /// <summary>
  /// Rider positions in unscaled sprite units relative to the bobbing body. Draw mirrors x with
  /// facing and multiplies by newScaleMod.
  /// </summary>
  private static Vec2[] pillbugOfs = new Vec2[]
  {
    new Vec2(-30 , -60 ),
    new Vec2(-100, -10),
    new Vec2(-40, 25),
    new Vec2(100, -35 ),
    new Vec2(50, -25),
    new Vec2(70, -5),
    new Vec2(140, 5),
    new Vec2(180, -35),
  };

  private static int[] pillbugAnims = new int[]
  {
    2,
    5,
    3,
    1,
    5,
    1,
    3,
    5,
  };

  /// <summary>
  /// Alternate animation for each rider slot. Update toggles between this and pillbugAnims.
  /// </summary>
  private static int[] pillbugAnimsAlt = new int[]
  {
    4,
    1,
    3,
    5,
    1,
    5,
    3,
    1,
  };

  private static Vec2[] engineOfs = new Vec2[] {
    new Vec2(-160-46, 40 ),
    new Vec2(-142-48, 6),
  };
  /// <summary>
  /// Added to the matching engine offset, so each flame sits 30 units behind its engine.
  /// </summary>
  private static Vec2[] fireOfs = new Vec2[]
  {
    new Vec2(-30, 0 ),
    new Vec2(-30, 0 ),
  };

  private void UpdateStates(float timestep)
  {
    currentStateTime += timestep;
    bobTime += timestep;
    // Bob value between -1 and 1 with a period of 2π/0.006, about 1047 units. Draw multiplies it
    // by bobYMod for a ±3 vertical sway.
    bobY = UnityEngine.Mathf.Sin(bobTimeMod * bobTime);

    if (PigGameBase.staticGame.LevelGameplayRunning())
    {
      switch (currentState)
      {
        case STATE_FLYING:
          // Faces left by using a negative x scale while moving left. Draw reads that sign to
          // mirror its offsets.
          if (vel.x < 0)
          {
          Scale(-defaultScale, defaultScale);
          }
          else
          {
          Scale(defaultScale, defaultScale);
          }

          PigGameObj.scrapVec1.set(targetPos);
          PigGameObj.scrapVec1.subtract(pos);
          targetTimer.update(timestep);
          // A new target is chosen every 4000 units, or sooner once within 30 units of the current
          // one.
          if (targetTimer.isReady() ||
              PigGameObj.scrapVec1.length() < minTargetDist )
          {
          UpdateTarget();
            targetTimer.reset();
          }

        // Steering adds accMag × timestep toward the target each update.
        PigGameObj.scrapVec1.normalize();
        PigGameObj.scrapVec1.multiply(accMag * timestep);
        vel.add(PigGameObj.scrapVec1);
          currSpeed = vel.length();
          // Speed is capped when above 0.3: it is decelerated, then clamped to maxFlySpeed. With
          // both limits at 0.3, the net speed never exceeds 0.3.
          if (currSpeed > flySpeed)
          {
          currSpeed = MathHelp.Decel( currSpeed, timestep, decelMag);
            if (currSpeed > maxFlySpeed)
            {
              currSpeed = maxFlySpeed;
            }
            vel.normalize();
            vel.multiply(currSpeed);
          }

          pos.x += vel.x * timestep;
          pos.y += vel.y * timestep;

          // Clamps position to the ±800 by ±400 box around startingPos, independent of where the
          // target is.
          if (pos.x > startingPos.x + flyRangeX)
          {
          pos.x = startingPos.x + flyRangeX;
          }
          else if (pos.x < startingPos.x - flyRangeX)
          {
          pos.x = startingPos.x - flyRangeX;
        }

          if (pos.y > startingPos.y + flyRangeY)
          {
          pos.y = startingPos.y + flyRangeY;
        }
          else if (pos.y < startingPos.y - flyRangeY)
          {
          pos.y = startingPos.y - flyRangeY;
        }

          // Every 150 units, three confetti chunks are launched around the spitter, one in each of
          // three colours.
          confettiTimer.update(timestep);
          if (confettiTimer.isReady() )
          {
            confettiTimer.reset();

            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pos);
            FxInfoPack.staticPack.spawnRangeX =
              FxInfoPack.staticPack.spawnRangeY = 60;
            FxInfoPack.staticPack.speedAdd = 0.1f;
            FxInfoPack.staticPack.speedMin = 0.05f;
            FxInfoPack.staticPack.acc.set(0, 0.00003f);
            FxInfoPack.staticPack.decelSpeed = 0.0002f;
            FxInfoPack.staticPack.decelWaitTime =
              FxInfoPack.staticPack.decelActiveTime = 250;
            FxInfoPack.staticPack.launchAngleRange = 360;
            FxInfoPack.staticPack.newIdleAnimIndex = 42;
            FxInfoPack.staticPack.randomizeFrame = true;
            FxInfoPack.staticPack.startScale = scale.x;
            FxInfoPack.staticPack.endScale = scale.x;
            FxInfoPack.staticPack.spinSpeedAdd = 0.03f;
            FxInfoPack.staticPack.spinSpeedMin = 0.01f;
            FxInfoPack.staticPack.lifetime = 4000;

            FxInfoPack.staticPack.newRed = 0.9453125f;
            FxInfoPack.staticPack.newGreen = 0.92578125f;
            FxInfoPack.staticPack.newBlue = 0.2578125f;
            int totalLaunch = 1;
            FxChunksGeneral.LaunchGroupSpread(totalLaunch);

            FxInfoPack.staticPack.newRed = 0.38671875f;
            FxInfoPack.staticPack.newGreen = 0.91796875f;
            FxInfoPack.staticPack.newBlue = 0.92578125f;
            FxChunksGeneral.LaunchGroupSpread(totalLaunch);

            FxInfoPack.staticPack.newRed = 0.7578125f;
            FxInfoPack.staticPack.newGreen = 0.33203125f;
            FxInfoPack.staticPack.newBlue = 0.49609375f;
            FxChunksGeneral.LaunchGroupSpread(totalLaunch);
          }

          // A throw picks a random point within ±128 by ±64 around the body and traces a line to
          // it from the body.
          dropTrashTimer.update(timestep);
          if (dropTrashTimer.isReady() )
          {
            PigGameObj.lineEndPos.set( UnityEngine.Random.Range(-throwRangeX, throwRangeX),
              UnityEngine.Random.Range(-throwRangeY, throwRangeY));
            PigGameObj.lineEndPos.add(pos);
            PigGameObj.lineEndPos.add(bodyOfs);

            PigGameObj.lineStartPos.set(pos);
            PigGameObj.lineStartPos.add(bodyOfs);
          PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1,1,1);
            PigGameObj hitObj = MidGame.CurrentLevel().LineHitWallObjs4(
              PigGameObj.lineStartPos, PigGameObj.lineEndPos,
                1, 0, 0, 0 );
            // On a wall hit, the end moves to the hit point plus the surface normal.
            if (hitObj != null)
            {
              PigGameObj.lineEndPos.set(CollHelp.finalCollHit.pos);
              PigGameObj.lineEndPos.add(CollHelp.finalCollHit.normal);
            }

            // Trash lands only on a non-solid cell, snapped to the block grid. Then it waits 500
            // to 2500 before the next throw. A solid end cell retries after 50 to 150.
            if (MidGame.CurrentLevel().HittingNonSolidCell(PigGameObj.lineEndPos))
            {
              PigGameObj.scrapVec1.set(PigGameObj.lineEndPos);
              MidGame.CurrentLevel().SnapToBlockPos(PigGameObj.scrapVec1);

              lastPart = TrashBall.LaunchObj(PigGameObj.scrapVec1);
              if (lastPart != null)
              {
                // Thrown trash is non-respawning and is set to disappear. It jumps from the
                // spitter's position to the landing cell.
                lastPart.SetRespawn(false);
                lastPart.SetDisappear(true);
                lastPart.LaunchJump(pos);
                lastPart.MakeFlash();
              }

              PigGameObj.PlaySound(MidGame.BUG_THROW_SOUND);
              PigGameObj.PlaySoundRand(MidGame.BUG_PARTY_SOUND1, 6);

              dropTrashTimer.reset( UnityEngine.Random.Range(500, 2500));
            }
            else
            {
              dropTrashTimer.reset( UnityEngine.Random.Range(50, 150));
            }
          }

          break;
      }
    }
  }

  private static float defaultScale = 2.7f;
  private static float shootProb = 0.40f;
  private static float decelMag = 0.001f;
  private static float accMag = 0.0005f;

  private static float throwRangeX = 128f;
  private static float throwRangeY = 64f;
  private static float preShootTime = 400;
  private static float preShootTimeExtraBase = 1200;
  private static float waitTimeAdd = 0;
  private static float waitTimeBase = 2000;
  private static float flyRangeX = 800;
  private static float flyRangeY = 400;
  private static float minTargetDist = 30;
  private static float angleMod = 45f;

  public override void Update(FrameTime frameTime)
  {
    float timeStep = frameTime.GetStep() * lm;

    for (int i = 0; i < pillbugAnimObj.Length; i++)
    {
      if (pillbugAnimObj[i] != null)
      {
      pillbugAnimObj[i].Update(frameTime);
      // Riders follow pos here. Draw moves them to their offsets.
      pillbugAnimObj[i].pos.set(pos);

        changeAnimTimers[i] -= timeStep;
        if (changeAnimTimers[i] <= 0)
        {
          changeAnimTimers[i] = UnityEngine.Random.Range( animTimeRangeMin, animTimeRangeMax);
          // Toggles between primary and alternate. Slots 2 and 6 use the same index for both, so
          // they only get a new random frame.
          if (pillbugAnimObj[i].GetAnimIndex() == pillbugAnims[i])
          {
            pillbugAnimObj[i].PlayAnim( pillbugAnimsAlt[i], 1);
            pillbugAnimObj[i].RandomizeAnimFrame();
          }
          else
          {
            pillbugAnimObj[i].PlayAnim( pillbugAnims[i], 1);
            pillbugAnimObj[i].RandomizeAnimFrame();

          }
        }
      }
    }

    engineAnim.Update(frameTime);
    fireAnim.Update(frameTime);
    fireTimer += timeStep;

    // Runs after the animations advance and before the base update.
    UpdateStates(timeStep);

    base.Update(frameTime);
  }

  public override void Draw()
  {
    currentAnim.ClampFrameNum();

    PigGameObj.scrapDrawVec1.set(pos);
    PigGameObj.scrapDrawVec1.add(shadowOfs);
    // Shadow first, 48 below pos, in black at the shared shadow alpha, so it sits under everything
    // else.
    currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, 0,0,0,
      PigGameObj.shadowAlpha, 0);

    PigGameObj.scrapDrawVec1.set(pos);
    PigGameObj.scrapDrawVec1.add(bodyOfs);
    PigGameObj.scrapDrawVec1.y -= bobY * bobYMod;
    // Saves the bobbed body position as the anchor for engines, flames and riders.
    extraVec.set(PigGameObj.scrapDrawVec1);
    currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale,
      color, 0);

    // Mirrors offsets with facing. For example, engine 0 at (-206, 40) × 1.35 becomes (-278.1, 54)
    // facing right and (278.1, 54) facing left.
    float sx = scale.x > 0 ? 1 : -1;
    for (int i = 0; i < engineOfs.Length; i++)
    {
      PigGameObj.scrapDrawVec1.set(
        engineOfs[i].x * sx, engineOfs[i].y);
      PigGameObj.scrapDrawVec1.multiply(newScaleMod);
      PigGameObj.scrapDrawVec1.add(extraVec);
      engineAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin,
        scale, color, 0);
    }

    float fireTimerMod = 0;
    for (int i = 0; i < fireOfs.Length; i++)
    {
      PigGameObj.scrapDrawVec1.set(
        engineOfs[i].x * sx, engineOfs[i].y);
      PigGameObj.scrapDrawVec1.add(
        fireOfs[i].x * sx, fireOfs[i].y);
      PigGameObj.scrapDrawVec1.multiply(newScaleMod);
      PigGameObj.scrapDrawVec1.add(extraVec);

      extraVec2.set(scale);
      // Flame scale pulses between 0.75 and 1.25. This pass never changes fireTimerMod, so both
      // flames share one phase.
      float mod = 1 + scaleFireX * UnityEngine.Mathf.Sin(scaleFireXTime * (fireTimer + fireTimerMod));
      extraVec2.multiply(mod);
      fireAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin,
        extraVec2, color, 0);
    }

    fireTimerMod = 0;
    for (int i = 0; i < fireOfs.Length; i++)
    {
      PigGameObj.scrapDrawVec1.set(
        engineOfs[i].x * sx, engineOfs[i].y);
      PigGameObj.scrapDrawVec1.add(
        fireOfs[i].x * sx, fireOfs[i].y);
      PigGameObj.scrapDrawVec1.multiply(newScaleMod);
      PigGameObj.scrapDrawVec1.add(extraVec);

      extraVec2.set(scale);
      float mod = 1 + scaleFireX * UnityEngine.Mathf.Sin(scaleFireXTime * (fireTimer + fireTimerMod));
      extraVec2.multiply(mod);
      PigGameObj.scrapDrawVec2.set(extraVec2);
      // Second flame layer at 35% alpha. Its extra slow pulse plus 0.5 multiplies size by 1.25 to
      // 1.75, and each flame is offset by 500 in phase.
      mod = 1 + scaleFireX * UnityEngine.Mathf.Sin(0.1f * scaleFireXTime * (1.5f*fireTimer + fireTimerMod));
      PigGameObj.scrapDrawVec2.multiply(mod + 0.5f);
      fireAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin,
        PigGameObj.scrapDrawVec2, Red(), Green(), Blue(),
        0.35f * Alpha(), 1);
      fireTimerMod += scaleFireXTimeOfs;
    }

    for (int i = 0; i < pillbugAnimObj.Length; i++)
    {
      // Positions each rider at its mirrored, scaled offset from the body and gives it the
      // spitter's scale, including its sign.
      pillbugAnimObj[i].pos.set(
        pillbugOfs[i].x * sx, pillbugOfs[i].y);
      pillbugAnimObj[i].pos.multiply(newScaleMod);
      pillbugAnimObj[i].pos.add(extraVec);
      pillbugAnimObj[i].Scale(scale);
      pillbugAnimObj[i].Draw();
    }

    PigGameBase.debugDraw.DrawPoint(targetPos, 3, 1, 0, 1);
  }

  public override void EditorDraw()
  {
    currentAnim.ClampFrameNum();

    // The editor view draws at unit scale and outlines the flight box half-sizes.
    currentAnim.Draw(pos, angle, origin, Vec2.ONE,
      color, 0);

    PigGameBase.debugDraw.DrawRect(pos, flyRangeX, flyRangeY, 0, 1, 0, 1 );
  }
}
