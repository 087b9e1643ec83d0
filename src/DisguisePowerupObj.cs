/*
 * Runs a pool of 100 disguise pickups that behave as balls: each shows one of 38 single-frame
 * disguise pictures over a spinning shine. LaunchObj revives the first deleted entry the level
 * accepts, and Launch makes it still, flying or spat; a spat pickup moves at spitSpeed and turns
 * idle after 800 time units. Update moves it and saves kh and oldVel as the last good position and
 * velocity, which HitWallBounce falls back on. A normal pickup deletes itself when eaten, when
 * scored in a target or when found already acquired. A showcase pickup never moves and stays dark
 * and non-colliding until its disguise is acquired.
 */
using UnityEngine;
using System.Xml.Serialization;

public sealed class DisguisePowerupObj : BallObj
{
  public const int ANIMS_MAX = 39;
  /// <summary>
  /// Index just past the disguise anims 0–37; it holds the shine anim.
  /// </summary>
  private int ANIMS_SHINE = 38;

  public const int STATE_IDLE=0;
  public const int STATE_SPIT=1;
	
  public const int STATE_DELETED=10;
  static float lastSpitterTime = 100;
  /// <summary>
  /// Time a spat pickup stays in STATE_SPIT before Update returns it to idle.
  /// </summary>
  static float spitFlyFastTime = 800;

  private SpriteAnim shineAnim;

  private static SpriteSheet spriteSheet = null;
  private static SpriteAnimShared[] spriteAnimShared = null;
  
  public float playSpeed = 1;
  Vec2 shineScale = new Vec2(1);
  /// <summary>
  /// Scale of the disguise copies in the outer draw ring; Draw stretches y further.
  /// </summary>
  Vec2 shineDisguiseScale = new Vec2(2,2.5f);
  DelayTimer sparkleTimer = new DelayTimer(50);

  private float spitSpeed = 0.6f;
  private float decelMag = 0.0003f;

  private float shineAngle;
  public int disguiseType;
  public bool alreadyAcquired;
  public bool showcaseOnly;

  /// <summary>
  /// Static, so the tablet adjustment in the constructor applies to every instance.
  /// </summary>
  static float ballScale = 2;

  public const int objMax = 100;
  public static DisguisePowerupObj[] objList;

  public DisguisePowerupObj()
  {
    anims = new SpriteAnim[ANIMS_MAX];
    spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

    cellWidth = 32;
    cellHeight = 32;

    hitWidthHalf = 20;
    hitHeightHalf = 20;

    if (MidGame.IsTablet())
    {
      ballScale = ballScaleOrig + Player.tabletExtraScale;
    }

    // Here 20 squared, which is 400.
    hitWidthSquared = hitWidthHalf*hitWidthHalf;

    classType = 814;

    suckableBall = true;
  }

  public override bool isCaptureable()
  {
    return false;
  }

  public override float GetMyBallScale()
  {
      return ballScale;
  }

  public override void SetState(int newState)
  {
    base.SetState(newState);

    switch (currentState)
    {
      case STATE_IDLE:
      break;

      case STATE_SPIT:
      break;
    }
  }

  public static void StaticLoad()
  {
    if (spriteSheet == null)
    {
      spriteSheet = new SpriteSheet("data/playeranims.png");
    }

    // Built only on the first call; each later call just deletes every entry.
    if (objList == null)
    {
      objList = new DisguisePowerupObj [objMax];

      for(int i=0; i<objList.Length;++i)
      {
        objList[i] = new DisguisePowerupObj ();
        objList[i].LoadContent();
      }
    }

    for(int i=0; i<objList.Length;++i)
    {
      objList[i].SetDeleted();
    }
  }
  
  /// <summary>
  /// The shine turns 0.1 degrees per time unit, since Draw passes the angle through toRadians.
  /// </summary>
  static float spinSpeed = 0.1f;
  static float pulseScale = 0.1f;

  public override void LoadContent()
  {
    int ballSizeX = 32;
    int ballSizeY = 32;
    int ballStartX = 0;
    int ballStartY = 19;

    // Disguises 0–11 are cells 0–11 of row 19, 12–22 are cells 0–10 of row 23, and 23–32 are cells
    // 0–9 of row 25.
    for (int i = 0; i <= 11; ++i)
    {
      InitAnim(i,true,ballSizeX,ballSizeY,new Point(ballStartX,ballStartY),1);
      ballStartX++;
    }

    ballStartX = 0;
    ballStartY = 23;

    for (int i = 12; i <= 22; ++i)
    {
      InitAnim(i,true,ballSizeX,ballSizeY,new Point(ballStartX,ballStartY),1);
      ballStartX++;
    }

    ballStartX = 0;
    ballStartY = 25;

    for (int i = 23; i <= 32; ++i)
    {
      InitAnim(i,true,ballSizeX,ballSizeY,new Point(ballStartX,ballStartY),1);
      ballStartX++;
    }

        // Disguises 33–36 take every other cell of row 26 (4, 6, 8, 10), and 37 is cell 1 of row
        // 20.
        ballStartX = 4;
    ballStartY = 26;

    for (int i = 33; i<37; ++i)
    {
      InitAnim(i,true,ballSizeX,ballSizeY,new Point(ballStartX,ballStartY),1);
      ballStartX++;
      ballStartX++;
    }
    
    ballStartX = 1;
    ballStartY = 20;

    for (int i = 37; i<38; ++i)
    {
      InitAnim(i,true,ballSizeX,ballSizeY,new Point(ballStartX,ballStartY),1);
      ballStartX++;
      ballStartX++;
    }

    // The shine is six by two ball cells (192 by 64), so cellWidth and cellHeight are enlarged
    // only for this constructor call and restored to 32 at the end; the ball anims must be built
    // first because InitAnim reads cellWidth.
    int animIndex = ANIMS_SHINE;
    int cellUnit = ballSizeX;
    cellWidth = cellUnit*6;
    cellHeight = cellUnit*2;
    // This overload takes a start point in cellUnit multiples: (0, 30×32), which is (0, 960).
    anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,true,spriteSheet,cellWidth,cellHeight,0,new Point(0*cellUnit,30*cellUnit),1,animTimePerFrame);
    shineAnim = anims[animIndex];
    shineAnim.PlayAnim(playSpeed);

    PlayAnim(0,playSpeed);

    pos.x = 600;
    pos.y = 600;

    scale.set(GetMyBallScale());
    shineScale.set(1);

    origin.set(0.5f,0.5f);

    cellWidth = ballSizeX;
    cellHeight = ballSizeY;
  }

  static int nextAnimFrame = 0;

  public static DisguisePowerupObj LaunchObj(
  float spawnPosX,
  float spawnPosY,
  float newDirX,
  float newDirY,
  bool spit,
  int newDisguiseType,
  bool newShowcaseOnly,
  PigGameObj newSpitterObj)
  {
    // Returns null when all 100 entries are live or the level refuses them through GetNewBallObj.
    for (int i=0; i<objList.Length; ++i)
    {
      if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0)
      {
        objList[i].Launch(spawnPosX,spawnPosY,newDirX,newDirY,spit,newDisguiseType,newShowcaseOnly,newSpitterObj);
        return objList[i];
      }
    }

    return null;
  }

  public void Launch(
  float spawnPosX,
  float spawnPosY,
  float newDirX,
  float newDirY,
  bool spit,
  int newDisguiseType,
  bool newShowcaseOnly,
  PigGameObj newSpitterObj)
  {
    specialAttribute = 25;
    disguiseType = newDisguiseType;
    showcaseOnly = newShowcaseOnly;

    // disguiseType doubles as the anim index, so it must lie in the range 0–37.
    PlayAnim(disguiseType,playSpeed);

    // Read here and again on each idle update, so acquiring the disguise later changes a pickup
    // that is already live.
    alreadyAcquired = MidGame.playerProgress.DisguiseAcquiredCheck(disguiseType);

    pos.set(spawnPosX,spawnPosY);
    SetSafeSpawnPos(pos);

    Spawn();
    
    partType = -1;

    angle = 0;
    collRect.FindCollRect(spawnPosX,spawnPosY,hitWidthHalf,hitHeightHalf);
    UpdateCollExtents();
    stuckInsideSameCount = 0;
    hadPlayerCollision = false;

    CollOn(true);

    // A zero direction can't be normalised, so it produces a still, idle pickup.
    if (newDirX == 0 && newDirY == 0)
    {
      vel.set(0);
      SetState(STATE_IDLE);
    }
    else
    {

      vel.x = newDirX;
      vel.y = newDirY;
      vel.normalize();

      if (spit)
      {
        // Spat pickups start at 0.6 and are slowed back to flySpeed once idle; all others start at
        // flySpeed.
        vel.multiply(spitSpeed);
        SetState(STATE_SPIT);
      }
      else
      {
        vel.multiply(flySpeed);
        SetState(STATE_IDLE);
      }
    }

    // Seeds the restore point HitWallBounce uses, so a wall hit on the very first frame has a
    // position and velocity to fall back on.
    kh.set(pos);
    lastSpawnPos.set(pos);
    oldVel.set(vel);

    // Frames are dealt round-robin across launches; with the single-frame anims from LoadContent,
    // the counter goes to 1 and wraps back to 0 after each launch.
    SetAnimFrame(nextAnimFrame);
    nextAnimFrame++;
    if (nextAnimFrame >= currentAnim.NumFrames())
    {
      nextAnimFrame = 0;
    }

    lastSpitterObj = newSpitterObj;
    originalSpitterObj = newSpitterObj;

    // Only non-showcase pickups test walls at launch and set bit 4 of collFlags; showcase pickups
    // clear that bit.
    if (! showcaseOnly)
    {
      TestWalls();
      collFlags |= 4;
    }
    else
    {
      collFlags &= ~4;
    }
  }

	private void InitAnim(int newAnimIndex,bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],newAnimIndex,newLooping,spriteSheet,cellWidth,cellHeight,0,rowEnd,columnEnd,startFrame,frames,animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

  public override void SetDeleted()
  {
    base.SetDeleted();
    // Runs after base.SetDeleted so that STATE_DELETED is the state left in place.
    SetState(STATE_DELETED);
  }

  public override bool ObjBumped(PigGameObj bumpedObj)
  {
    // Showcase pickups always return true; others return true for objects in the ignore list and
    // otherwise the inverse of collOn.
    if (! showcaseOnly)
    {
      if (InIgnoreList(bumpedObj))
      {
        return true;
      }
      return ! collOn;
    }
    else
    {
      return true;
    }
  }

  public override bool HitPlayerCheck(Player player)
  {
      return true;
  }

  public override void BallGoesInTarget(PigGameObj targetObj,
                          bool finalPoint)
  {
    if (! showcaseOnly)
    {
      SetDeleted();
    }
  }

  public override bool EatenByPig(Player newEaterPlayer)
  {
    // Set even for showcase pickups, which are not deleted.
    alreadyAcquired = true;

    if (! showcaseOnly)
    {
      SetDeleted();
    }

    return true;
  }

  public override void HitWallBounce(CollHit collHit)
  {
    // Showcase pickups ignore walls entirely and don't even set hadWallCollision.
    if (! showcaseOnly)
    {
    // Only the first wall hit in a frame bounces; any later hit in the same frame just returns to
    // kh.
    if (! hadWallCollision)
    {
      if ( collHit.startInside )
      {
        // One bounce from inside is allowed per stuck spell; Update resets stuckInsideSameCount
        // after a frame with no wall hit.
        if (stuckInsideSameCount == 0 && ! hadPlayerCollision)
        {
          ++stuckInsideSameCount;
          pos.set(kh);

          // These forces don't matter for one frame.  We'll blend
          //   changes in direction elsewhere
          MathHelp.ReflectVector(vel,
          collHit.normal,
          vel,
          collHit.bounceBallFactor,
          collHit.frictionBall);
        }
        else
        {
          // From this or another ball, we're stuck.
          // Move us back and copy vel.
          // Once we ever return to normal status, resume trying 
          //   to bounce (at least for stuckInsideSameCount factor)
          pos.set(kh);
          vel.set(oldVel);
        }

      }
      else
      {
        // Here, we are touching a wall but not within it.
        //
        // The line LastPos to Pos intersected a wall.  Use the
        //   endpoint of the line (pos) and push us out
        //   along with what we hit at the point
        //   of collision.

        pushVec.set(collHit.pos);
        // The push vector is the hit point minus lineEndPos, added to pos.
        pushVec.subtract(lineEndPos);
        pos.add(pushVec);

        MathHelp.ReflectVector(vel,
          collHit.normal,
          vel,
          collHit.bounceBallFactor,
          collHit.frictionBall);

      }
    }
    else
    {
      // Move back and resume velocity.  Likely that a player dragging
      //   against us will move us, but even stationary we can skip the
      //   test for cycles
      pos.set(kh);
    }

    hadWallCollision = true;
    }
  }

         
  public override void Update(FrameTime frameTime)
  {
    float step = frameTime.GetStep()*lm;

    // While gameplay isn't running, neither the timer nor the position advances, but the shine
    // still spins and the rest of Update still runs.
    if (MidGame.staticMidGame.LevelGameplayRunning())
    {
      currentStateTime += step;

      if (! showcaseOnly)
      {
        if (! hadWallCollision)
        {
          // We had no wall collision.  Since we've bounced up against
          //   things long enough, confess our defeat
          // "Feels better to concede defeat sometimes"
          stuckInsideSameCount = 0;
        }
        else
        {
          // Clearing this here means a wall hit in the next frame is treated as the first one
          // again.
          hadWallCollision = false;
        }

        // I think this should almost always be false.  According to code the only
        //   time this is true is when we bounce.  Thus we should always not need
        //   special add rules in update and be safe to move
        hadPlayerCollision = false;

        // kh and oldVel are refreshed only while not stuck, so they keep the last position known
        // to be free.
        if (stuckInsideSameCount == 0)
        {
          // We can only save previous position if we've had a chance
          //   to bounce.  Otherwise we have no idea if we're good
          //   to return to.
          kh.set(pos);
          oldVel.set(vel);
        }

        // Showcase pickups skip this step and never move.
        pos.add(step*vel.x,step*vel.y);
      }
    }

    shineAngle += step*spinSpeed;
   
    // Ball and shine pulse in opposite directions: sin(t×0.01) repeats about every 628 time units,
    // so the ball ranges over ballScale±0.1 and the shine over 0.9–1.1.
    Scale(GetMyBallScale() + pulseScale*Mathf.Sin(currentStateTime*0.01f));
    shineScale.set(1 - pulseScale*Mathf.Sin(currentStateTime*0.01f));

    currSpeed = vel.length();

    switch (currentState)
    {
      case STATE_IDLE:

      alreadyAcquired = MidGame.playerProgress.DisguiseAcquiredCheck(disguiseType);

      if (showcaseOnly)
      {
        if (alreadyAcquired)
        {
          CollOn(true);
        }
        else
        {
          CollOn(false);
        }
      }
      else
      {
        // Returns right after deletion, so base.Update doesn't run for a removed pickup.
        if (alreadyAcquired)
        {
          SetDeleted();
          return;
        }
      }
    
      // Slows down only above flySpeed, so an idle pickup settles at flySpeed rather than
      // stopping.
      if (currSpeed > flySpeed)
      {
        currSpeed = MathHelp.Decel(currSpeed,step,decelMag);
        vel.normalize();
        vel.multiply(currSpeed);
      }

      WatchBounds();
      break;

      case STATE_SPIT:
      if (currentStateTime > spitFlyFastTime)
      {
        SetState(STATE_IDLE);
      }

      WatchBounds();
      break;
    }

    // The clamp to suckInSpeedMax applies in every state, spit included.
    if (currSpeed > suckInSpeedMax)
    {
      currSpeed = suckInSpeedMax;
      vel.normalize();
      vel.multiply(currSpeed);
    }

    // The rectangle is rebuilt after moving, so collision uses this frame's position.
    collRect.FindCollRect(pos.x,pos.y,hitWidthHalf,hitHeightHalf);
    UpdateCollExtents();

    base.Update(frameTime);
  }


  static Vec2 shineOrigin = new Vec2(0.5f,0.5f);

  public override void Draw()
  {
    // Two rings of six copies, 60 degrees apart, are drawn only for non-showcase pickups that
    // aren't jumping.
    if (showcaseOnly == false && currentState != STATE_JUMPING)
    {
      float rad = 40;
      float ang = shineAngle;

      int spinMax = 6;
      float spinAdd = 360/spinMax;
      for (int i = 0; i < spinMax; ++i)
      {
        scrapDrawVec1.set(rad,0);
        MathHelp.RotateVector(scrapDrawVec1,MathHelp.toRadians(ang));
        // Alpha follows |sin| of the angle, 0.3 at 0° and 0.7 at 90°; the y stretch follows |cos|
        // and adds up to 0.7.
        float alp = (Mathf.Abs(scrapDrawVec1.y/rad)*0.4f) + 0.3f;
        float ballScale = this.shineScale.x*0.2f;
        scrapDrawVec2.set(ballScale);
        scrapDrawVec2.y += Mathf.Abs(scrapDrawVec1.x/rad)*0.7f;
        scrapDrawVec1.add(pos);
        shineAnim.Draw(scrapDrawVec1,ang,shineOrigin,scrapDrawVec2,1,1,1,alp,1);
        ang += spinAdd;
      }

      ang = shineAngle;
      // The outer ring radius follows the pulsing shine scale, from 90 to 110; its copies are the
      // disguise picture turned 90°, with alpha 0.3–0.9 and a y scale of 2.5 plus up to 2.
      rad = this.shineScale.x*100;
      for (int i = 0; i < spinMax; ++i)
      {
        scrapDrawVec1.set(rad,0);
        MathHelp.RotateVector(scrapDrawVec1,MathHelp.toRadians(ang));
        float alp = (Mathf.Abs(scrapDrawVec1.y/rad)*0.6f) + 0.3f;

        scrapDrawVec2.set(this.shineDisguiseScale);
        scrapDrawVec2.y += Mathf.Abs(scrapDrawVec1.x/rad)*2f;
        scrapDrawVec1.add(pos);
        currentAnim.Draw(scrapDrawVec1,ang+90,shineOrigin,scrapDrawVec2,1,1,1,alp,1);
        ang += spinAdd;
      }
    }

    currentAnim.ClampFrameNum();

    // A showcase pickup that isn't acquired yet is drawn as a black silhouette at 0.8 alpha.
    if (showcaseOnly && ! alreadyAcquired)
    {
      SetColor(0,0,0,0.8f);
      currentAnim.Draw(pos,angle,origin,scale,color,0);
    }
    else if (currentState == STATE_JUMPING)
    {
      // Jumping draws a half-transparent black copy at pos, then the pickup using scrapDrawVec1
      // and scrapDrawVec2 as PrepScrapDrawVecsCamera fills them.
      currentAnim.Draw(pos,angle,origin,scale,0,0,0,0.5f);

      PigGameObj.PrepScrapDrawVecsCamera(pos,kl,scale,kl);

      currentAnim.Draw(scrapDrawVec1,angle,origin,scrapDrawVec2,color,0);
    }
    else
    {
      // Otherwise the pickup is drawn in full white twice, with the last argument 0 and then 1.
      SetColor(1,1,1,1);
      currentAnim.Draw(pos,angle,origin,scale,color,0);
      currentAnim.Draw(pos,angle,origin,scale,color,1);
    }
  }
}
