/*
 * Runs a pooled level character that is either a girl or a boy dancer. It waits at its spawn spot,
 * and when a playing jukebox is in range it pairs with the nearest free dancer of the other type
 * and walks to a spot beside it. StaticLoad builds two fixed pools, one for gameplay and one for
 * the editor, and LaunchObj takes a deleted entry from one of them. Each frame Update advances a
 * state machine, while SetState sets up the velocity, animation and timers for the state being
 * entered. Nearby players can scare it or make it laugh, damage flagged 120 stuns it, and barf
 * makes it traumatized, then cleaning, then idle again. The static objList is reassigned by
 * StaticLoad and LaunchObj, so GetClosestPartner searches whichever pool was selected last.
 */
using System;
using System.IO;

using UnityEngine;
using UnityEngine.UI;
using Rewired;

public sealed class PillBugDancer : PillBugBase {
  /// <summary>
  /// Shared by every dancer; StaticLoad loads it once, before the pools are built, because
  /// LoadContent cuts every SpriteAnim from it.
  /// </summary>
  private static SpriteSheet spriteSheet = null;
  /// <summary>
  /// Every constructor call replaces this static array with a new array of ANIMS_MAX slots, and
  /// LoadContent hands its entries to each SpriteAnim.
  /// </summary>
  private static SpriteAnimShared[] spriteAnimShared = null;
  /// <summary>
  /// Animation slots 0 to 5 belong to the girl dancer, in the same order as the boy's slots 6 to
  /// 11, so a state picks its animation by dancer type.
  /// </summary>
  private const int GIRL_OFFSET = 0;
  private const int ANIMS_IDLE_GIRL = GIRL_OFFSET+0;
  private const int ANIMS_DANCING_GIRL_MOVING = GIRL_OFFSET+1;
  private const int ANIMS_DANCING_GIRL_SCARED = GIRL_OFFSET+2;
  private const int ANIMS_DANCING_GIRL_LAUGHING = GIRL_OFFSET+3;
  private const int ANIMS_DANCING_GIRL_BARFY = GIRL_OFFSET+4;
  private const int ANIMS_DANCING_GIRL_CLEANING = GIRL_OFFSET+5;
  private const int BOY_OFFSET = 6;
  private const int ANIMS_IDLE_BOY = BOY_OFFSET+0;
  private const int ANIMS_DANCING_BOY_MOVING = BOY_OFFSET+1;
  private const int ANIMS_DANCING_BOY_SCARED = BOY_OFFSET+2;
  private const int ANIMS_DANCING_BOY_LAUGHING = BOY_OFFSET+3;
  private const int ANIMS_DANCING_BOY_BARFY = BOY_OFFSET+4;
  private const int ANIMS_DANCING_BOY_CLEANING = BOY_OFFSET+5;
  
  /// <summary>
  /// The girl and boy share one stunned animation; ANIMS_MAX is one past it and sizes both
  /// animation arrays.
  /// </summary>
  private const int ANIMS_STUNNED = 12;
  private const int ANIMS_MAX = 13;
    
  private static float newShadowOfs = 16;
    
  /// <summary>
  /// Copied from PillBugOnFoot when the class initializes; facing is flipped by passing its
  /// negative as the x scale.
  /// </summary>
  private static float defaultScale = PillBugOnFoot.defaultScale;
  private static float pushMag = 1;
  private static float ballMag = 1;
    
  /// <summary>
  /// Compared with the state clock in Update: UpdateStunned runs for the first stunnedTime-1000,
  /// then the dancer holds still until stunnedTime has passed and returns to idle.
  /// </summary>
  private float stunnedTime = 2000;
  /// <summary>
  /// Measured in blocks, so it is multiplied by blockSizeDouble both for the jukebox range test and
  /// for the circle drawn in the editor.
  /// </summary>
  private float detectRadius = 12;
  private DelayTimer pillbugHitTimer = new DelayTimer(3000);
    
  /// <summary>
  /// Paces the jukebox polling in idle and dancing; in dancing, each expiry also starts a vertical
  /// squish.
  /// </summary>
  private DelayTimer dancingTimer = new DelayTimer(500);
    
  /// <summary>
  /// Spawns one tear effect each time it expires while the dancer is scared; entering the scared
  /// state readies it, so the first tear appears on the next update.
  /// </summary>
  private DelayTimer tearTimer = new DelayTimer(100);
  /// <summary>
  /// Controls how long the scared and laughing states last before the dancer goes back to idle;
  /// both are reset again if the same state is re-entered.
  /// </summary>
  private DelayTimer scaredTimer = new DelayTimer(3000);
    
  private DelayTimer laughTimer = new DelayTimer(3000);
    
  /// <summary>
  /// A state id used only by this class; it shares switch statements with the inherited state
  /// constants, so its value must differ from all of them.
  /// </summary>
  private const int STATE_DANCING = 213;
    
  /// <summary>
  /// Label for the only editor field; index 0 is used both when saving and when building the info
  /// box.
  /// </summary>
  private static String[] editorNames = {
    "Dancer Type"
  };
  
  /// <summary>
  /// Each pool holds this many dancers, so at most 50 can be active in gameplay and 50 in the
  /// editor.
  /// </summary>
  public const int objMax = 50;
  /// <summary>
  /// Points at whichever pool was selected last; LaunchObj and StaticLoad reassign it, and
  /// GetClosestPartner reads it.
  /// </summary>
  private static PillBugDancer[] objList;
  private static PillBugDancer[] objListGame;
  private static PillBugDancer[] objListEditor;
  
  /// <summary>
  /// Velocity applied per unit of time step, computed as a unit direction times flySpeed;
  /// movingTime is the distance divided by flySpeed. For example, a target 100 away at speed 0.2
  /// gives a movingTime of 500.
  /// </summary>
  private Vec2 danceVel = new Vec2();
  /// <summary>
  /// Distances passed to GetVolumeFromCamera when a voice line is played, so the voice fades out
  /// with distance from the camera.
  /// </summary>
  private float soundMaxDist = 1200;
  private float soundFullVolume = 700;
  
  /// <summary>
  /// Launched only outside the editor. Update moves it to this dancer every frame, and SetDeleted
  /// releases it.
  /// </summary>
  private WallCollisionBlockAttach myCollBlock;
  private long talkingSoundId;
  private long loopSoundId;

  public float playSpeed = 1;
  /// <summary>
  /// Set by SetPartner and cleared on launch, on delete and when entering idle; GetClosestPartner
  /// only picks dancers whose partner is null.
  /// </summary>
  public PigGameObj dancePartnerObj = null;
  private Vec2 lastNormalHit = new Vec2();

  /// <summary>
  /// How long the current walk lasts on the state clock; MoveToPosition keeps stepping until
  /// currentStateTime passes it.
  /// </summary>
  private float movingTime = 1;
  /// <summary>
  /// The home spot recorded at Launch; the idle state walks back to it and finally snaps onto it.
  /// </summary>
  private Vec2 originalPos = new Vec2(0);
  private Vec2 pushVel = new Vec2(0);
  private Vec2 jumpVel = new Vec2();
  
  /// <summary>
  /// Matches the literal 8 used below as the info-button index and as the edit function number.
  /// </summary>
  public const int EDITOR_DANCER_TYPE = 8;
  
  /// <summary>
  /// 0 is the girl and 1 is the boy; it is read from level data and wrapped or clamped by the
  /// editor handlers.
  /// </summary>
  private int dancerType;
  
  private const int GIRL_DANCER = 0;
  private const int BOY_DANCER = 1;
  private const int DANCER_MAX = 2;
  
  /// <summary>
  /// Each instance gets its own animation slots, but the static shared array is replaced here too.
  /// </summary>
  public PillBugDancer() {
    anims = new SpriteAnim[ANIMS_MAX];
    spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
    
    cellWidth = 32;
    cellHeight = 32;

    // The half-extents are set to the full 32-pixel cell, so hitWidthSquared becomes 1024.
    hitWidthHalf = cellWidth;
    hitHeightHalf = cellHeight;
    hitWidthSquared = hitWidthHalf*hitWidthHalf;
    classType = 198;
    worldType = 7;
    flySpeed = 0;
  }
  
  /// <summary>
  /// Builds the pools only on the first call, but every call marks all 100 entries deleted. That
  /// stops their sounds, frees any collision blocks and sets them to STATE_DELETED, and objList is
  /// left pointing at the editor pool.
  /// </summary>
  public static void StaticLoad() {
    
    if (spriteSheet == null)
      spriteSheet = new SpriteSheet("data/playeranims.png");

    if (objListGame == null) {
      objListGame = new PillBugDancer[objMax];
      for (int listNum = 0; listNum < objListGame.Length; listNum++) {
        objListGame[listNum] = new PillBugDancer();
        objListGame[listNum].LoadContent();
      }
      
      objListEditor = new PillBugDancer[objMax];
      for (int listNum = 0; listNum < objListEditor.Length; listNum++) {
        objListEditor[listNum] = new PillBugDancer();
        objListEditor[listNum].LoadContent();
      }
    }

    objList = objListGame;
    for (int listNum = 0; listNum < objList.Length; listNum++) {
      objList[listNum].SetDeleted();
    }
    
    objList = objListEditor;
    for (int listNum = 0; listNum < objList.Length; listNum++) {
      objList[listNum].SetDeleted();
    }
  }
  
  /// <summary>
  /// Adds arg0 and wraps out-of-range values to the other end. For example, 1+1=2 becomes girl (0)
  /// and 0-1=-1 becomes boy (1). It is not modular: 0+3 also becomes girl.
  /// </summary>
  public override bool CycleVariables(int arg0) {
    dancerType += arg0;
    if (dancerType < 0) {
      dancerType = BOY_DANCER;
    } else if (dancerType > BOY_DANCER) {
      dancerType = GIRL_DANCER;
    }
    
    // Replays the idle animation so the editor preview shows the newly chosen type.
    if (dancerType == GIRL_DANCER) {
      PlayAnim(ANIMS_IDLE_GIRL, playSpeed);
    } else if (dancerType == BOY_DANCER) {
      PlayAnim(ANIMS_IDLE_BOY, playSpeed);
    }
    return true;
  }
  
  /// <summary>
  /// Slices each animation from a 32-pixel grid using a column and row, a frame count and looping
  /// set to true. For example, girl idle starts at pixel (13*32, 25*32) = (416, 800) with 2 frames.
  /// The barfy and cleaning slots reuse each type's idle cell.
  /// </summary>
  public override void LoadContent() {
    const int animSize = 32;

    cellWidth = animSize;
    cellHeight = animSize;

    // GIRL ANIMS
    int animNum = ANIMS_IDLE_GIRL;
    anims[animNum] = new SpriteAnim(spriteAnimShared[animNum], animNum, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animSize*13, animSize*25), 2, animTimePerFrame);
    
    animNum = ANIMS_DANCING_GIRL_MOVING;
    anims[animNum] = new SpriteAnim(spriteAnimShared[animNum], animNum, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animSize*15, animSize*31), 6, animTimePerFrame);
    
    animNum = ANIMS_DANCING_GIRL_SCARED;
    anims[animNum] = new SpriteAnim(spriteAnimShared[animNum], animNum, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animSize*15, animSize*25), 1, animTimePerFrame);
    
    animNum = ANIMS_DANCING_GIRL_LAUGHING;
    anims[animNum] = new SpriteAnim(spriteAnimShared[animNum], animNum, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animSize*20, animSize*21), 2, animTimePerFrame);
    
    animNum = ANIMS_DANCING_GIRL_BARFY;
    anims[animNum] = new SpriteAnim(spriteAnimShared[animNum], animNum, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animSize*13, animSize*25), 2, animTimePerFrame);
    
    animNum = ANIMS_DANCING_GIRL_CLEANING;
    anims[animNum] = new SpriteAnim(spriteAnimShared[animNum], animNum, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animSize*13, animSize*25), 2, animTimePerFrame);
    
    // BOY ANIMS
    animNum = ANIMS_IDLE_BOY;
    anims[animNum] = new SpriteAnim(spriteAnimShared[animNum], animNum, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animSize*11, animSize*25), 2, animTimePerFrame);
    
    animNum = ANIMS_DANCING_BOY_MOVING;
    anims[animNum] = new SpriteAnim(spriteAnimShared[animNum], animNum, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animSize*15, animSize*30), 6, animTimePerFrame);
    
    animNum = ANIMS_DANCING_BOY_SCARED;
    anims[animNum] = new SpriteAnim(spriteAnimShared[animNum], animNum, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animSize*20, animSize*29), 1, animTimePerFrame);
    
    animNum = ANIMS_DANCING_BOY_LAUGHING;
    anims[animNum] = new SpriteAnim(spriteAnimShared[animNum], animNum, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animSize*12, animSize*28), 2, animTimePerFrame);
    
    animNum = ANIMS_DANCING_BOY_BARFY;
    anims[animNum] = new SpriteAnim(spriteAnimShared[animNum], animNum, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animSize*11, animSize*25), 2, animTimePerFrame);
    
    animNum = ANIMS_DANCING_BOY_CLEANING;
    anims[animNum] = new SpriteAnim(spriteAnimShared[animNum], animNum, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animSize*11, animSize*25), 2, animTimePerFrame);
    
    // STUNNED
    animNum = ANIMS_STUNNED;
    anims[animNum] = new SpriteAnim(spriteAnimShared[animNum], animNum, true, spriteSheet, cellWidth, cellHeight, 0, new Point(animSize*16, animSize*21), 2, animTimePerFrame);

    // The content defaults to girl idle at (600, 600); Launch and the state setup overwrite these
    // values later.
    PlayAnim(ANIMS_IDLE_GIRL, playSpeed);

    pos.x = 600;
    pos.y = 600;
    
    Scale(defaultScale);
    origin.set(0.5f);
  }
  
  // ===========================================================
  // Pool Methods
  // ===========================================================
  public static PillBugDancer LaunchObj(Vec2 newSpawnPos) {
    // Uses the editor pool while the editor is active and the game pool otherwise. It takes the
    // first deleted entry the level accepts, where GetNewPillBugObj returns 0 or more; a refused
    // entry is skipped and the search goes on. It returns null when none is accepted.
    if (PigGameBase.editorActive) {
      objList = objListEditor;
    } else {
      objList = objListGame;
    }
  
    for (int listNum = 0; listNum < objList.Length; listNum++) {
      // a dancer was found that is dead and available
      if (objList[listNum].Deleted()){
        if (MidGame.CurrentLevel().GetNewPillBugObj(objList[listNum]) >= 0) {
          objList[listNum].Launch(newSpawnPos);
          return objList[listNum];
        }
      }
    }
    
    // no dead dancers were found to launch, so launch failed
    return null;
  }
  
  public static PillBugDancer LaunchObj(StringReader scanner, bool verbose) {
    // Always uses the game pool. The level data is read into the entry before Launch, so Launch
    // places the dancer at the loaded pos and with the loaded dancerType.
    objList = objListGame;
  
    for (int listNum = 0; listNum < objList.Length; listNum++) {
      // a dancer was found that is dead and available
      if (objList[listNum].Deleted()){
        if (MidGame.CurrentLevel().GetNewPillBugObj(objList[listNum]) >= 0) {
          objList[listNum].LoadLevelData(scanner, verbose);
          objList[listNum].Launch(objList[listNum].pos);
          return objList[listNum];
        }
      }
    }
    
    // no dead dancers were found to launch, so launch failed
    return null;
  }
  
  public void Launch(Vec2 newPos) {
    // Resets everything that could remain from a previous use of this pooled entry: position, home
    // spot, squish, collision rect, partner and timers.
    specialAttribute = 20;
    
    Spawn(); // begin spawning the new object
    partType = -1;
    
    pos.set(newPos);
    lt.set(pos);
    originalPos.set(pos);
    squishScale.set(defaultScale, defaultScale);
    collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
    UpdateCollExtents();
    stuckInsideSameCount = 0;
    hadPlayerCollision = false;
    
    dancePartnerObj = null;
    
    lastHitPillBug = null;
    
    tearTimer.reset();
    scaredTimer.reset();
    laughTimer.reset();
    
    // Uses the same 200 interval that the cleaning state reloads between bursts of barf bits.
    lq.reset(200);
    
    CollOn(true);
    
    // INTERPOLATION INFO
    vel.set(0);
    kj = 0;
    kk = -0.0005f;
    kl = 0;
    BallObj.jumpSpeedZStart = 0.4f;
    km = false;
    kh.set(pos);
    lastSpawnPos.set(pos);
    oldVel.set(vel);

    // UNIQUE TO PILLBUG
    if (!PigGameBase.editorActive) {
      // In gameplay, attaches a wall collision block owned by this dancer and enters idle. In the
      // editor, only the girl idle animation is played, and EditorDraw later picks the animation
      // by type.
      myCollBlock = WallCollisionBlockAttach.LaunchObj(pos, 0.0f);
      myCollBlock.ownerObj = this;
      SetState(STATE_IDLE);
    }
    else { 
      PlayAnim(ANIMS_IDLE_GIRL, playSpeed);
    }
    angle = 0;
  }
  
  public override void SetState(int newState) {
    // Re-entering the same state only restarts the scared or laugh timer, so repeated scares or
    // laughs extend them; every other repeat is ignored.
    if (currentState == newState)
    {
      switch (currentState) {
        case STATE_SCARED:
          scaredTimer.reset();
          break;
        case STATE_LAUGH:
          laughTimer.reset();
          break;
      }
      return;
    }

    // The switch below reads currentState, so base.SetState must run first; collisions are turned
    // back on for every new state.
    base.SetState(newState);
    CollOn(true); // set collisions on by default

    switch (currentState) {
    case STATE_IDLE:
      // vel is zero in idle state
      vel.setZero();
      flySpeed = 0.17f;

      // Aims the walk home. For example, a home spot 34 away at speed 0.17 gives a movingTime of
      // 200.
      PigGameObj.scrapVec1.set(originalPos);
      PigGameObj.scrapVec1.subtract(pos);
      float dist = PigGameObj.scrapVec1.length();
      
      PigGameObj.scrapVec1.normalize();
      danceVel.set(PigGameObj.scrapVec1);
      danceVel.multiply(flySpeed);
      movingTime = dist / flySpeed;
      
      dancePartnerObj = null;
 
      if (dancerType == GIRL_DANCER) {
        PlayAnim(ANIMS_IDLE_GIRL, playSpeed);
      } else if (dancerType == BOY_DANCER) {
        PlayAnim(ANIMS_IDLE_BOY, playSpeed);
      }
      
      currentAnim.reverseAtEnd = false;
      
      // Starts the state clock at a random value in [0, 250). Since MoveToPosition only steps
      // while the clock is at or below movingTime, this shortens the walk home before it snaps to
      // originalPos.
      currentStateTime = 250*(float)CalnoLioBase.Rand.NextDouble();
      break;
    case STATE_DANCING:
      // GetClosestPartner calls SetPartner on both dancers, and SetPartner calls SetState only
      // when the dancer is not already dancing. Because currentState is already STATE_DANCING
      // here, this does not recurse, and the partner enters dancing without searching again.
      if (dancePartnerObj == null) {
        GetClosestPartner();
      }

      if (dancerType == GIRL_DANCER) {
        PlayAnim(ANIMS_DANCING_GIRL_MOVING, playSpeed);
      } else if (dancerType == BOY_DANCER) {
        PlayAnim(ANIMS_DANCING_BOY_MOVING, playSpeed);
      }
      
      // The dance animation plays back and forth instead of restarting from the first frame.
      currentAnim.reverseAtEnd = true;
      
      break;

    case STATE_STUNNED:
      PillBugBase.FlashEffects(pos);
      
      // stop our sound idle loop
      StopSound(talkingSoundId);


      DustCircleHit();
      
      if (OnScreen()) {
        PigGameObj.PlaySound(MidGame.BUG_BUMPED_SOUND);
      }
      
      PlayAnim(ANIMS_STUNNED, playSpeed);
      angle = 0;
      break;
    
    case STATE_SCARED:
      // Readies the tear timer so the first tear spawns on the next update; the scared timer is
      // reset so the state lasts its full length.
      tearTimer.readyUp();
      scaredTimer.reset();
      vel.setZero();
      
      if (dancerType == GIRL_DANCER) {
        PlayAnim(ANIMS_DANCING_GIRL_SCARED, playSpeed);
      } else if (dancerType == BOY_DANCER) {
        PlayAnim(ANIMS_DANCING_BOY_SCARED, playSpeed);
      }
      
      currentAnim.reverseAtEnd = false;

      break;
    
    case STATE_LAUGH:
      laughTimer.reset();
      vel.setZero();
      
      if (dancerType == GIRL_DANCER) {
        PlayAnim(ANIMS_DANCING_GIRL_LAUGHING, playSpeed);
      } else if (dancerType == BOY_DANCER) {
        PlayAnim(ANIMS_DANCING_BOY_LAUGHING, playSpeed);
      }
      
      currentAnim.reverseAtEnd = false;

      break;
    
    case STATE_TRAUMATIZED:
      // Update moves on to cleaning once the state clock passes this wait; cleaning uses its own
      // shorter wait before calling SetClean.
      cleaningWaitTime = 2000.0f;
      vel.setZero();
      
      MakeDrippingBarfDancer();
      PlaySoundBugVoice(MidGame.BUG_SOBBING1_SOUND, 1, 2.0f);
      
      if (dancerType == GIRL_DANCER) {
        PlayAnim(ANIMS_DANCING_GIRL_SCARED, playSpeed);
      } else if (dancerType == BOY_DANCER) {
        PlayAnim(ANIMS_DANCING_BOY_SCARED, playSpeed);
      }
      
      break;
    
    case STATE_CLEANING:
      cleaningWaitTime = 800.0f;
      vel.setZero();
      
      if (dancerType == GIRL_DANCER) {
        PlayAnim(ANIMS_DANCING_GIRL_CLEANING, playSpeed);
      } else if (dancerType == BOY_DANCER) {
        PlayAnim(ANIMS_DANCING_BOY_CLEANING, playSpeed);
      }
      
      break;
    }
  }
  
  public override void onPause() {
    // Stops the looping sound and zeroes its id, so a later stop does not act on a stale id.
    if (loopSoundId != 0) {
      StopSound(loopSoundId);
      loopSoundId = 0;
    }
  }
  
  /*
  ================
  EatenByPLayer
  
  returns wheter or not we handled the hit event locally
  ================
  */
  public override bool EatenByPig(Player newEaterPlayer) {
    // Returns false, telling the caller this dancer did not handle being eaten.
    return false;
  }
  
  public override bool DamageHit(DamageInfo damageInfo) {
    // Any positive damage is reported as handled; only damage flagged 120 stuns, and the rest is
    // absorbed without effect. Zero or negative damage returns false.
    if (damageInfo.damageAmount > 0) {
      if (damageInfo.HasDamage(120)) {
        SetState(STATE_STUNNED);
      } else if (damageInfo.HasDamage(2)) {
         // ignore damage here
      }
      return true;
    }
    
    return false;
  }
  
  protected override bool testLOS(Vec2 testPos) {
    // Raises the shared maximum line distance to 4194304 (2048 squared) for this test, then sets
    // it to 1024*64 = 65536 (256 squared). It sets that fixed value rather than restoring the
    // earlier one. The line runs from kh to testPos.
    LevelObj.MAXCOLLISIONDISTANCESQUARED = 4194304;
    PigGameObj.lineStartPos.set(kh);
    PigGameObj.lineEndPos.set(testPos);
    
    PigGameObj hitList = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 856, -1, -1);

    LevelObj.MAXCOLLISIONDISTANCESQUARED = 1024*64;
    // Any wall object hit along the line blocks sight; only a clear line returns true.
    if (hitList != null) {
      return false;
    }

    return true;
  }
  
  public override bool PlayerStuckInMe() {
    // While this flag is set, Update turns collisions off and PlayerTestAll returns early, until
    // ignorePlayerTimer is ready.
    ignoringPlayer = true;
    ignorePlayerTimer.reset();
    return true;
  }
  
  public override void PlayerTestAll(Player[] playerList, int playerListCurr) {
    if (ignoringPlayer) {
      return;
    }
    
    // Only the first playerListCurr entries are checked, and null slots are skipped.
    for (int listNum = 0; listNum < playerListCurr; listNum++) {
      Player playerObj = playerList[listNum];
      if (playerObj == null) continue;
      if (playerObj.CollOn() && CanCheckPlayerColl(playerObj) && !playerObj.Deleted()) {
        CollHelp.finalCollHit.Reset();
        PigGameObj.pushVec.set(0);
        normalVec.set(0);
        
        // if you hit a player check for a player stuck-in condition
        bool stuckInPlayer = CollHelp.CircleCircleHit(playerObj.pos, playerObj.hitWidthHalf, pos, hitWidthHalf, true);
        if (stuckInPlayer && CollHelp.resultCollHit.startInside) {
          PlayerStuckInMe();
        }
        
        PigGameObj.scrapVec1.set(pos);
        PigGameObj.scrapVec1.subtract(playerObj.getTargetingPos());
        float distSquared = PigGameObj.scrapVec1.length2();

        // Only an idle dancer can be scared, and only by a player inside the scare distance with a
        // clear line of sight.
        if (distSquared < playerObj.getScareDistAddSquared() && testLOS(playerObj.getTargetingPos()) && currentState == STATE_IDLE)
        {
          ScareMe(playerObj);
        }
        
        // A player inside the laugh distance can cause laughing with line of sight, or with none
        // if the dancer is on a top wall. LaughMe does nothing when the player's dancingPillbugs
        // is true.
        if (distSquared < playerObj.getLaughDistAddSquared()) {
          if (testLOS(playerObj.getTargetingPos()) || onTopWall) {
            LaughMe(playerObj, playerObj.dancingPillbugs);
          }
        }
      }
    }
  }
  
  public override void BallHit(BallObj otherBallObj) {
    base.BallHit(otherBallObj);
  }
  
  public override void WallTestAll(PigGameObj[] wallList, int wallListCurr) {
    
  }
  
  public override bool SetClean() {
    // Returns to idle only if the dancer was barfed on, and reports whether it was.
    bool wasBarfedOn = IsBarfedOn();
    if (wasBarfedOn) {
      SetState(STATE_IDLE);
    }
    return wasBarfedOn;
  }

  public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer) {
    SetState(STATE_TRAUMATIZED);
  }
  
  public override void ScareMe(PigGameObj scarerObj) {
    SetState(STATE_SCARED);
  }
  
  public override void LaughMe(PigGameObj funnyObj, bool isDancing) {
    if (!isDancing) {
      
      base.LaughMe(funnyObj, false);
      
      // Turns the dancer based on which side the funny object is on. The girl and boy use opposite
      // x-scale signs for the same side.
      if (funnyObj.pos.x < pos.x)
      { // Switch this to go to either dancer ^_^;;
        if (dancerType == GIRL_DANCER) {
          Scale(-defaultScale, defaultScale);
        } else if (dancerType == BOY_DANCER) {
          Scale(defaultScale, defaultScale);
        }
      } else {
        if (dancerType == GIRL_DANCER) {
          Scale(defaultScale, defaultScale);
        } else if (dancerType == BOY_DANCER) {
          Scale(-defaultScale, defaultScale);
        }
      }
    }
  }

  public override void HitWallBounce(CollHit collHit) {
    // nothing here
  }
  
  public override bool HitPlayerCheck(Player player) {
    return false;
  }
  
  public override void SetDeleted() {
    // Releases sounds, the partner reference and the collision block before the base delete, then
    // marks the state deleted.
    StopSound(talkingSoundId);
    if (loopSoundId != 0) {
      StopSound(loopSoundId);
      loopSoundId = 0;
    }
    dancePartnerObj = null;
    
    if (myCollBlock != null) {
      myCollBlock.SetDeleted();
      myCollBlock = null;
    }
    
    base.SetDeleted();
    SetState(STATE_DELETED);
  }
  
  private void GetClosestPartner() {
    // Only dancers within a squared distance below 100000000 (10000 units) can be chosen.
    int closestPillbug = -1;
    float closestPillbugDist = 100000000;
    
    float checkPillbugDist = closestPillbugDist;
    
    // Scans objList from index 0 and stops at the first deleted entry. A candidate must have
    // collisions on, be of the other type and have no partner, so the dancer itself is never
    // chosen.
    for (int listNum = 0; listNum < objList.Length && !objList[listNum].Deleted(); listNum++) {
      checkPillbugDist = pos.distanceSquared(objList[listNum].pos);
      if (objList[listNum].CollOn() && closestPillbugDist > checkPillbugDist && objList[listNum].dancerType != dancerType && objList[listNum].dancePartnerObj == null) {
        closestPillbugDist = checkPillbugDist;
        closestPillbug = listNum;
      }
    }
    
    // Pairs both sides, so each dancer then walks to its own target.
    if (closestPillbug >= 0) {
      SetPartner(objList[closestPillbug]);
      objList[closestPillbug].SetPartner(this);
    }
  }
  
  /// <summary>
  /// Sets this dancer's target lt beside the midpoint, snapped to the grid. The dancer on the left
  /// is shifted 48 further left. For example, with dancers at x 100 and x 300, the left one aims at
  /// (100-300)*0.5-48+300 = 152 and the right one at 200, which leaves them 48 apart.
  /// </summary>
  public void SetPartner(PillBugDancer partnerObj) {
    dancePartnerObj = partnerObj;
    
    float centerPosX = 0;
    float centerPosY = 0;
    float centerOffsetX = 48;
  
    // X and Y Value of partner dancer
    if (pos.x >= dancePartnerObj.pos.x) {
      centerPosX = (pos.x-dancePartnerObj.pos.x)*0.5f+dancePartnerObj.pos.x;
      centerPosY = (pos.y-dancePartnerObj.pos.y)*0.5f+dancePartnerObj.pos.y;
    } else {
      centerPosX = (pos.x-dancePartnerObj.pos.x)*0.5f-centerOffsetX+dancePartnerObj.pos.x;
      centerPosY = (pos.y-dancePartnerObj.pos.y)*0.5f+dancePartnerObj.pos.y;
    }
    
    centerPosX = PigGameObj.FloatSnapToGrid(centerPosX);
    centerPosY = PigGameObj.FloatSnapToGrid(centerPosY);
     
    lt.set(centerPosX, centerPosY);
      
    // The girl flips when her partner is to her left, and the boy flips when his partner is to his
    // right.
    if (dancePartnerObj.getTargetingPos().x < pos.x && dancerType == GIRL_DANCER)
      Scale(-defaultScale, defaultScale);
    else if (dancePartnerObj.getTargetingPos().x > pos.x && dancerType == BOY_DANCER)
      Scale(-defaultScale, defaultScale);
      
    vel.setZero();
    // Aims a walk to lt at speed 0.2, so a distance of 50 gives a movingTime of 250.
    flySpeed = 0.2f;
    
    PigGameObj.scrapVec1.set(lt);
    PigGameObj.scrapVec1.subtract(pos);
    float dist = PigGameObj.scrapVec1.length();
    
    PigGameObj.scrapVec1.normalize();
    danceVel.set(PigGameObj.scrapVec1);
    danceVel.multiply(flySpeed);
    movingTime = dist / flySpeed;
     
    if (currentState != STATE_DANCING) {
      SetState(STATE_DANCING);
    }
  }
  
  public void MoveToPosition(bool movingHome, float timestep) {
    // Steps pos by danceVel times the time step while the state clock is at or below movingTime,
    // then snaps onto the target and zeroes both velocities. Going home, the target is
    // originalPos, and lt is reset to it; when dancing, the target is lt. For example, a danceVel
    // of 0.2 with a step of 16 moves 3.2 per frame.
    if (movingHome) {
      if (currentStateTime <= movingTime) {
        pos.x = pos.x+timestep*danceVel.x;
        pos.y = pos.y+timestep*danceVel.y;
      } else {
        vel.setZero();
        danceVel.setZero();
        pos.set(originalPos);
        lt.set(pos);
      }
    } else {
      if (currentStateTime <= movingTime) {
        pos.x = pos.x+timestep*danceVel.x;
        pos.y = pos.y+timestep*danceVel.y;
      } else {
        vel.setZero();
        danceVel.setZero();
        pos.set(lt);
      }
    }
  }
  
  public bool CheckJukebox() {
    float keepDist = 0;
    // Stops at the first deleted jukebox. It returns true as soon as one in STATE_PLAYING is
    // closer than detectRadius*blockSizeDouble.
    for (int listNum = 0; listNum < WallJukeBox.objList.Length && !WallJukeBox.objList[listNum].Deleted(); listNum++) {
      keepDist = pos.distance(WallJukeBox.objList[listNum].pos);
      if (WallJukeBox.objList[listNum].currentState == WallJukeBox.STATE_PLAYING) {
        if (keepDist < detectRadius*PigGameObj.blockSizeDouble) {
          return true;
        }
      }
    }
    
    return false;
  }
  
  // ==========================================================
  // Overrides
  // ==========================================================
  public override void Update(FrameTime frameTime) {
    // The frame step is scaled by lm. The base update runs only outside the editor, and the state
    // clock and ignore timer advance only while level gameplay is running.
    float useTimeStep = frameTime.GetStep()*lm;
    
    if (!PigGameBase.editorActive) {
      base.Update(frameTime);
    }
    
    if (PigGameBase.staticGame.LevelGameplayRunning()) {
      currentStateTime += useTimeStep;
      CollOn(!ignoringPlayer);
      if (ignoringPlayer)
      {
        ignorePlayerTimer.update(useTimeStep);
        if (ignorePlayerTimer.isReady())
        {
          ignoringPlayer = false;
        }
      }
    }
    
    // disallow hitting a new pill-bug for a while after hitting one
    pillbugHitTimer.update(useTimeStep);
    
    dancingTimer.update(useTimeStep);
    
    // In the editor, dancers stay still; only their collision rect is refreshed below.
    if (!PigGameBase.editorActive) {
      switch(currentState) {
        case STATE_IDLE:
          UpdateSquish(frameTime);
          MoveToPosition(true, useTimeStep);
          if (dancingTimer.isReady()) {
            dancingTimer.reset();
            if (CheckJukebox()) {
              SetState(STATE_DANCING);
            }
          }
          break;
        case STATE_DANCING:
          UpdateSquish(frameTime);
          MoveToPosition(false, useTimeStep);
          
          // A horizontal squish starts every frame while dancing, and a vertical one on each
          // dancingTimer tick.
          StartSquishInX(0.5f, 0.5f);
          if (dancingTimer.isReady()) {
            StartSquishInY(0.5f, 0.5f);
            dancingTimer.reset();
            if (!CheckJukebox()) {
              SetState(STATE_IDLE);
            }
          }
          break;
        case STATE_STUNNED:
          // With stunnedTime at 2000, UpdateStunned runs until a clock of 1000. The dancer then
          // waits until the clock passes 2000, to let the animation finish, and returns to idle.
          if (currentStateTime < stunnedTime-1000) { // Time before player hits stunned state
            UpdateStunned(useTimeStep);
          } else if (currentStateTime > stunnedTime) { // call me when we know the animate is done playing
            SetState(STATE_IDLE);
          }
          break;
        case STATE_SCARED:
          tearTimer.update(useTimeStep);
          if (tearTimer.isReady()) {
            tearTimer.reset();
            // Tears spawn 20 to the right of and 12 above the dancer's position.
            PigGameObj.scrapVec1.set(pos.x+20, pos.y-12);
            PillBugOnFoot.ScaredTearsFX(PigGameObj.scrapVec1, false);
          }
          
          scaredTimer.update(useTimeStep);
          if (scaredTimer.isReady()) {
            // Readying the dance timer makes the next idle update check the jukebox right away
            // instead of waiting 500.
            SetState(STATE_IDLE);
            dancingTimer.readyUp();
          }
          break;
        case STATE_LAUGH:
          laughTimer.update(useTimeStep);
          if (laughTimer.isReady()) {
            SetState(STATE_IDLE);
            dancingTimer.readyUp();
          }
          break;
        case STATE_TRAUMATIZED:
          if (currentStateTime > cleaningWaitTime) {
            SetState(STATE_CLEANING);
          }
          break;
        case STATE_CLEANING:
          if (currentStateTime > cleaningWaitTime) {
            // Once the wait has passed, SetClean returns the dancer to idle if it was barfed on;
            // until then, barf bits are thrown every 200.
            SetClean();
          } else {
            lq.update(useTimeStep);
            if (lq.isReady()) {
              lq.reset(200);
              DrawBarfBitsDancer();
            }
          }
          break;
      }

      // MOVE COLLISION BLOCK
      myCollBlock.pos.set(pos);
      myCollBlock.collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
      myCollBlock.UpdateCollExtents();
    }
    
    collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
    UpdateCollExtents();
  }
  // ==========================================================
  // END: Overrides
  // ==========================================================
  
  public void PlaySoundBugVoice(int newIndex, int randomNum, float extraVolume) {
    // Cuts off the previous voice line first, and plays only while on screen. A randomNum above 1
    // picks a random variant. Distance fading is applied only when extraVolume is 1 or less, so
    // the sobbing voice at 2.0 skips it.
    StopSound(talkingSoundId);
    if (OnScreen()) {
      if (randomNum > 1) {
        talkingSoundId = PigGameObj.PlaySoundRand(newIndex, randomNum, extraVolume);
      } else {
        talkingSoundId = PigGameObj.PlaySound(newIndex, extraVolume);
      }
      if (extraVolume <= 1) {
        float volume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
        MidGame.soundManager.setSoundVolume(newIndex, talkingSoundId, soundFullVolumeMod*volume);
      }
    }
  }
  
  protected void MakeDrippingBarfDancer() {
    // BARF OPTION : USE MEDIUM AND CHUNKY BITS
    if(MidGame.barfOption > MidGame.BARF_OPTION_LEAST) {
      FxInfoPack.staticPack.Clear();
      FxInfoPack.staticPack.startPos.set(pos.x, pos.y-20);
      FxInfoPack.staticPack.spawnRangeX = 24;
      FxInfoPack.staticPack.spawnRangeY = 32;
      FxInfoPack.staticPack.acc.set(0, 0.0001f);
      FxInfoPack.staticPack.speedAdd = 0.015f;
      FxInfoPack.staticPack.speedMin = 0.0001f;
      FxInfoPack.staticPack.decelSpeed = 0.000098f;
      FxInfoPack.staticPack.velLaunchAngle = 90;
      FxInfoPack.staticPack.launchAngleIsVel = true;
      FxInfoPack.staticPack.newIdleAnimIndex = 75;
      FxInfoPack.staticPack.playSpeed = 0.1f;
      FxInfoPack.staticPack.newLoopingAnim = false;
      FxInfoPack.staticPack.randomizeFrame = true;
      FxInfoPack.staticPack.startScale = 3;
      FxInfoPack.staticPack.endScale = 3;
      FxInfoPack.staticPack.lifetime = 2500;
      FxInfoPack.staticPack.newOwner = this;
      FxChunksGeneral.LaunchGroupSpread(4);
    }
  }

  public void DrawBarfBitsDancer() {
    // Sprays bits in a full circle from the dancer, launching 10 chunks above the least barf
    // option and 4 otherwise.
    FxInfoPack.staticPack.Clear();
    FxInfoPack.staticPack.startPos.set(pos);
    FxInfoPack.staticPack.speedAdd = 0.2f;
    FxInfoPack.staticPack.speedMin = 0.3f;
    FxInfoPack.staticPack.decelSpeed = 0.001f;
    FxInfoPack.staticPack.decelSpeedSpin = 0.001f;
    FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
    FxInfoPack.staticPack.spinSpeedMin = 0.05f;
    FxInfoPack.staticPack.launchAngleRange = 360;
    FxInfoPack.staticPack.velLaunchAngle = 0;
    FxInfoPack.staticPack.newIdleAnimIndex = 23;
    FxInfoPack.staticPack.playSpeed = 0.1f;
    FxInfoPack.staticPack.newLoopingAnim = true;
    FxInfoPack.staticPack.randomizeFrame = true;
    FxInfoPack.staticPack.startScale = 3;
    FxInfoPack.staticPack.endScale = 0;
    FxInfoPack.staticPack.lifetime = 2000;
    if(MidGame.barfOption > MidGame.BARF_OPTION_LEAST) {
      FxChunksGeneral.LaunchGroupSpread(10);
    } else {
      FxChunksGeneral.LaunchGroupSpread(4);
    }
  }
  
  // ==========================================================
  // Drawing
  // ==========================================================
  public void pillBugDebugger() {
    PigGameObj.scrapDrawVec1.set(300, 300);
    PigGameBase.fontDrawer.color = new Color(1, 1, 1, 1);
    PigGameBase.fontDrawer.Clear();
    
    // Writes three lines of text at x 300 and y 330, 365 and 400. A state or animation not listed
    // prints only its label.
    float debugX = 300;
    float debugY = 330;
    float debugYOfs = 35;
    
    PigGameBase.fontDrawer.Append("Current State:");
    PigGameBase.fontDrawer.Append(" ");
    switch (currentState) {
      case STATE_IDLE:
        PigGameBase.fontDrawer.Append("STATE_IDLE");
        break;
      case STATE_PLAYER_HIT:
        PigGameBase.fontDrawer.Append("STATE_PLAYER_HIT");
        break;
      case STATE_DANCING:
        PigGameBase.fontDrawer.Append("STATE_DANCING");
        break;
      case STATE_STUNNED:
        PigGameBase.fontDrawer.Append("STATE_STUNNED");
        break;
      case STATE_SCARED:
        PigGameBase.fontDrawer.Append("STATE_SCARED");
        break;
      case STATE_LAUGH:
        PigGameBase.fontDrawer.Append("STATE_LAUGH");
        break;
    }
    
    PigGameObj.scrapDrawVec1.set(debugX, debugY); debugY += debugYOfs;
    PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
    
    PigGameBase.fontDrawer.Clear();
    
    PigGameBase.fontDrawer.Append("Current Anim:");
    PigGameBase.fontDrawer.Append(" ");
    switch (GetAnimIndex()) {
      case ANIMS_IDLE_GIRL:
        PigGameBase.fontDrawer.Append("ANIMS_IDLE_GIRL");
        break;
      case ANIMS_IDLE_BOY:
        PigGameBase.fontDrawer.Append("ANIMS_IDLE_BOY");
        break;
      case ANIMS_DANCING_GIRL_MOVING:
        PigGameBase.fontDrawer.Append("ANIMS_DANCING_GIRL");
        break;
      case ANIMS_DANCING_GIRL_SCARED:
        PigGameBase.fontDrawer.Append("ANIMS_DANCING_GIRL_SCARED");
        break;
      case ANIMS_DANCING_GIRL_LAUGHING:
        PigGameBase.fontDrawer.Append("ANIMS_DANCING_GIRL_LAUGHING");
        break;
      case ANIMS_DANCING_BOY_MOVING:
        PigGameBase.fontDrawer.Append("ANIMS_DANCING_BOY");
        break;
      case ANIMS_DANCING_BOY_SCARED:
        PigGameBase.fontDrawer.Append("ANIMS_DANCING_BOY_SCARED");
        break;
      case ANIMS_DANCING_BOY_LAUGHING:
        PigGameBase.fontDrawer.Append("ANIMS_DANCING_BOY_LAUGHING");
        break;
      case ANIMS_STUNNED:
        PigGameBase.fontDrawer.Append("ANIMS_STUNNED");
        break;
    }
    
    PigGameObj.scrapDrawVec1.set(debugX, debugY); debugY += debugYOfs;
    PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
    
    PigGameBase.fontDrawer.Clear();
    
    PigGameBase.fontDrawer.Append("Current Scale:");
    PigGameBase.fontDrawer.Append(" ");
    PigGameBase.fontDrawer.Append(scale.x + ", " + scale.y);
    
    PigGameObj.scrapDrawVec1.set(debugX, debugY); debugY += debugYOfs;
    PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
  }
  
  public override void Draw() {
    // Skips drawing when drawComplete is already set, so the dancer draws at most once until the
    // flag is cleared.
    if (!drawComplete) {
      currentAnim.Draw(pos, angle, origin, scale, color);
      drawComplete = true;
    }
  }
  
  public override void DrawShadow() {
  }
  
  public override void EditorDraw() {
    // Forces the idle animation for the current type and clamps its frame number, since the frame
    // number kept from the previous animation may be out of range for this one.
    int newAnim = ANIMS_IDLE_GIRL;
    switch (dancerType) {
      case GIRL_DANCER:
        newAnim = ANIMS_IDLE_GIRL;
        break;
      case BOY_DANCER:
        newAnim = ANIMS_IDLE_BOY;
        break;
    }

    currentAnim = anims[newAnim];
    currentAnim.ClampFrameNum();
    
    // only want to draw base, not override for trigger
    base.EditorDraw();
    // Shows the jukebox detection range as a circle of detectRadius blocks.
    PigGameBase.debugDraw.DrawCircle(pos, detectRadius*PigGameObj.blockSizeDouble, 1, 0, 1);
  }
  
  public static String GetDancerString(int dancerNum) {
    // Returns an empty string for any value other than the two dancer types.
    switch (dancerNum) {
      case GIRL_DANCER: return "Girl";
      case BOY_DANCER: return "Boy";
    }
    
    return String.Empty;
  }
  
  public override String SaveEditorData(String saveStr, bool verbose) {
    // Writes the base data, then the label and dancerType. LoadLevelData reads them back in the
    // same order, so the two must stay matched.
    int startIndex = 0;
    
    saveStr = base.SaveEditorData(saveStr, verbose);
    
    saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[startIndex], verbose);
    saveStr = EditObj.saveValue(saveStr, dancerType);
    
    startIndex += 1;
    
    return saveStr;
  }
  
  public override void LoadLevelData(StringReader scanner, bool verbose) {
    // Reads the base data, skips the label and then reads dancerType, mirroring the order used by
    // SaveEditorData.
    base.LoadLevelData(scanner, verbose);

    PigGameObj.LoadVerbose(scanner, verbose);
    dancerType = PigGameObj.LoadInt(scanner);
  }
  
  public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu) {
    // Adds one integer button at the shared infoIndex and advances that index for whatever fields
    // are added next.
    int startIndex = 0;
    
    infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[startIndex], PigGameObj.infoIndex);
    startIndex += 1;
    PigGameObj.infoIndex++;
    
    return infoButtons;
  }
  
  private void SetupDetails(EditorButtonBase[] infoButtons, int dancertype) {
    // Button 8 is the dancer type field; the "Girl" or "Boy" name of the current dancerType is
    // appended to its label.
    EditorButtonInput dancerButton = (EditorButtonInput)infoButtons[8];
    
    String dancerStr = GetDancerString(dancerType);
    dancerButton.AddToButtonName(" " + dancerStr);
  }
  
  public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons) {
    SetupDetails(infoButtons, dancerType);

    PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], dancerType);
  }
  
  public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj) {
    switch (functionNumber) {
      case 8:
        // Clamps typed values instead of wrapping them: 5 becomes boy and -3 becomes girl, and
        // updateInfoButton is set so the box shows the corrected value.
        dancerType = inputButton.GetInt();
        if (dancerType >= DANCER_MAX) {
          dancerType = BOY_DANCER;
          PigGameObj.updateInfoButton = true;
        } else if (dancerType < 0) {
          dancerType = GIRL_DANCER;
          PigGameObj.updateInfoButton = true;
        }
        break;
    }
  }
  
  public override void Copy(PigGameObj src) {
    base.Copy(src);
    
    // The cast throws InvalidCastException if src is not a PillBugDancer.
    PillBugDancer srcObj = (PillBugDancer) src;
    dancerType = srcObj.dancerType;
  }
}
