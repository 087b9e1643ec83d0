/*
 * Keeps two fixed pools of 100 glowing decoration sprites, one for play and one for the editor,
 * and hands out free entries on request. StaticLoad builds both pools on its first call, and on
 * every call marks every entry deleted. LaunchObj picks the pool that matches editorActive and
 * revives the first deleted entry the current level accepts. A launched light is given a rightward
 * velocity of travelSpeed and keeps a reference to its wall block. TestWallObj probes a short line
 * ahead and turns or reverses the light according to the animation index of the wall object it
 * finds.
 */
using UnityEngine;
using System.Xml.Serialization;

public sealed class DecorationTravelLight : PigGameObj
{
	public float playSpeed = 1;

	/// <summary>
	/// Animation slot indices; ANIMS_MAX sizes the anims and shared-data arrays made in the
	/// constructor.
	/// </summary>
	private const int ANIMS_IDLE=0;
  private const int ANIMS_SCREEN=1;
  private const int ANIMS_MAX=2;

	private const int STATE_MOVE = 0;

  /// <summary>
  /// Static, so shared by every instance: the sheet is loaded once in StaticLoad, and InitAnim
  /// fills in the shared animation data.
  /// </summary>
  private static SpriteSheet spriteSheet = null;
  private static SpriteAnimShared[] spriteAnimShared = null;

  public const int objMax = 100;
  /// <summary>
  /// objList points at whichever pool is in use; StaticLoad and each LaunchObj call reassign it.
  /// </summary>
  private static DecorationTravelLight[] objList = null;
  private static DecorationTravelLight[] objListGame = null;
  private static DecorationTravelLight[] objListEditor = null;

  private PigGameObj currentBlock;

  public static int makeLightChance = 15;

  private int blendMode = 1;

  public DecorationTravelLight()
  {
    anims = new SpriteAnim[ANIMS_MAX];
    // Replaces the static shared array on every construction, so InitAnim in the LoadContent that
    // follows starts from a fresh array.
    spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

    cellWidth = 64;
    cellHeight = 64;

    hitWidthHalf = 20;
    hitHeightHalf = 20;

  }

  /// <summary>
  /// A positive timer is reduced by testTime instead of being zeroed, so each state change shifts
  /// the light's phase by 500: 620 becomes 120, 300 becomes -200, and 0 or less is reset to 0.
  /// </summary>
  public override void SetState(int newState)
  {
    currentState = newState;
    if (currentStateTime > 0)
    {
      currentStateTime -= testTime;
    }
    else
    {
      currentStateTime = 0;
    }
  }


  public static void StaticLoad()
  {
    if (spriteSheet == null)
    {
      spriteSheet = new SpriteSheet("data/levelobjs.png");
    }

    // Pools are built only on the first call; later calls just clear them.
    if (objListGame == null)
    {
      objListGame = new DecorationTravelLight [objMax];

      for(int i=0; i<objListGame.Length;++i)
      {
        objListGame[i] = new DecorationTravelLight ();
        objListGame[i].LoadContent();
      }

      objListEditor = new DecorationTravelLight [objMax];

      for(int i=0; i<objListEditor.Length;++i)
      {
        objListEditor[i] = new DecorationTravelLight ();
        objListEditor[i].LoadContent();
      }
    }

    // Reusing objList here leaves it pointing at the editor pool when StaticLoad returns.
    objList = objListGame;
    for(int i=0; i<objList.Length;++i)
    {
      objList[i].SetDeleted();
    }

    objList = objListEditor;
    for(int i=0; i<objList.Length;++i)
    {
      objList[i].SetDeleted();
    }
  }

  public override void SetDeleted()
  {
    base.SetDeleted ();
    // Drops the block reference so a pooled entry holds no wall object while it is free.
    currentBlock = null;
  }

  public override void LoadContent()
  {
    int gridEnd = 8;

    // Both anims are single-frame cells from the 8-by-8 grid, at (7,7) and (6,7).
    InitAnim(ANIMS_IDLE,true,gridEnd,gridEnd,new Point(7,7),1);
    InitAnim(ANIMS_SCREEN,true,gridEnd,gridEnd,new Point(6,7),1);

    PlayAnim(ANIMS_SCREEN,playSpeed);

    pos.x = 600;
    pos.y = 600;


    scale.set(2);
    realScale.set(scale);
    origin.set(0.5f,0.5f);

    // Channel values are given out of 255 and divided down into the 0–1 range.
    SetColor(74.0f/255.0f,217.0f/255.0f,165.0f/255.0f,1);
  }

  /// <summary>
  /// Returns null when every entry of the chosen pool is live or the level refuses all of them
  /// through GetNewDecorObj.
  /// </summary>
  public static DecorationTravelLight LaunchObj(Vec2 spawnPos, WallBlock newBlock)
  {
    if (editorActive)
    {
      objList = objListEditor;
    }
    else
    {
      objList = objListGame;
    }

    for(int i=0; i<objList.Length;++i)
    {
      // Because && short-circuits, GetNewDecorObj runs only for deleted entries; a negative result
      // skips the entry.
      if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewDecorObj(objList[i]) >= 0)
      {
        objList[i].Launch(spawnPos,newBlock);
        return objList[i];
      }
    }

    return null;
  }

  public void Launch(Vec2 spawnPos, WallBlock newBlock)
  {
    Spawn ();

    // The sprite sits artOffsetHeight (16) below the spawn point, while the collision rectangle
    // stays centred on the spawn point itself.
    pos.set(spawnPos.x,spawnPos.y+artOffsetHeight);
    collRect.FindCollRect(spawnPos.x,spawnPos.y,hitWidthHalf,hitHeightHalf);
    UpdateCollExtents();

    // A random frame is picked and the animation is then stopped, so each light holds a still
    // frame.
    RandomizeAnimFrame();
    StopAnim();

    currentBlock = newBlock;

    // NextDouble lies in [0,1), so the timer starts anywhere in [0,500) and lights launched
    // together are out of phase.
    currentStateTime = (float)(CalnoLioBase.Rand.NextDouble ())*testTime;

    vel.x = travelSpeed;
    vel.y = 0;
  }

	/// <summary>
	/// Hands the anim the slot's current shared data and then stores the anim's sharedData back
	/// into the static array.
	/// </summary>
	private void InitAnim(int newAnimIndex,bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],newAnimIndex,newLooping,spriteSheet,cellWidth,cellHeight,0,rowEnd,columnEnd,startFrame,frames,animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

  Vec2 vel = new Vec2(0);
  float travelSpeed = 0.15f;

  float artOffsetHeight = 16;

  private void TestWallObj()
  {
    // The probe line runs 5 units from pos along the unit velocity; with vel (0.15,0) it ends at
    // pos.x+5.
    lineStartPos.set(pos);
    lineEndPos.set(vel);
    lineEndPos.normalize();
    float rad = 5;
    lineEndPos.set(lineStartPos.x+rad*lineEndPos.x,lineStartPos.y+rad*lineEndPos.y);

    // The anim index of the wall object that is hit picks the turn rule; each rule fires only when
    // moving a given way and already past that object's centre.
    PigGameObj foundObj = MidGame.CurrentLevel().LineHitWallObjs4(lineStartPos,lineEndPos,1,-1,-1,1);

    if (foundObj != null)
    {
      switch (foundObj.currentAnimation.AnimIndex())
      {
      case 0:
        if (vel.y > 0 && pos.y > foundObj.pos.y)
        {
          vel.x = travelSpeed;
          vel.y = 0;
        }
        else if (vel.y < 0 && pos.y < foundObj.pos.y)
        {
          vel.x = travelSpeed;
          vel.y = 0;
        }
        break;
      case 1:
        if (vel.y < 0 && pos.y < foundObj.pos.y)
        {
          vel.x = -travelSpeed;
          vel.y = 0;
        }
        else if (vel.x > 0 && pos.x > foundObj.pos.x)
        {
          vel.x = 0;
          vel.y = travelSpeed;
        }
        break;
      case 2:
        if (vel.y < 0 && pos.y < foundObj.pos.y)
        {
          vel.x = travelSpeed;
          vel.y = 0;
        }
        else if (vel.x < 0 && pos.x < foundObj.pos.x)
        {
          vel.x = 0;
          vel.y = travelSpeed;
        }
        break;
      case 4:
        // Cases 4, 3 and 13 compare against the object's y minus artOffsetHeight, matching the
        // 16-unit offset Launch added to pos.y.
        if (vel.y > 0 && pos.y > foundObj.pos.y-artOffsetHeight)
        {
          vel.x = -travelSpeed;
          vel.y = 0;
        }
        else if (vel.x > 0 && pos.x > foundObj.pos.x)
        {
          vel.x = 0;
          vel.y = -travelSpeed;
        }
        break;
      case 3:
        if (vel.y > 0 && pos.y > foundObj.pos.y-artOffsetHeight)
        {
          vel.x = travelSpeed;
          vel.y = 0;
        }
        else if (vel.x < 0 && pos.x < foundObj.pos.x)
        {
          vel.x = 0;
          vel.y = -travelSpeed;
        }
        break;
      case 11:
        if (vel.x > 0 && pos.x > foundObj.pos.x)
        {
          vel.x = -travelSpeed;
          vel.y = 0;
        }
        break;
      case 9:
        if (vel.x < 0 && pos.x < foundObj.pos.x)
        {
          vel.x = travelSpeed;
          vel.y = 0;
        }
        break;
      case 12:
        if (vel.y < 0 && pos.y < foundObj.pos.y)
        {
          vel.x = 0;
          vel.y = travelSpeed;
        }
        break;
      case 13:
        if (vel.y > 0 && pos.y > foundObj.pos.y-artOffsetHeight)
        {
          vel.x = 0;
          vel.y = -travelSpeed;
        }
        break;
      }

      // The probed object becomes the current block even when no case changed direction.
      currentBlock = foundObj;
    }
    else
    {
      // With nothing ahead, the light turns back along its own path.
      vel.set(-vel.x,-vel.y);
    }

    // Goes through SetState, so the timer also drops by testTime.
    SetState(STATE_MOVE);
  }

  public override void Update(FrameTime frameTime)
  {
    float step = frameTime.GetStep();

    // A step of testTime (500) or more is dropped entirely, so a long stall doesn't advance the
    // timer.
    if (step < testTime)
    {
      currentStateTime += step;
    }
    
    base.Update(frameTime);
  }

  static float testTime = 500;

  Vec2 realScale = new Vec2(0);

  public override void Draw()
  {
    if (OnScreen())
    {
      currentAnim.ClampFrameNum();

      PigGameObj.PrepScrapDrawVecsCamera(pos,scale);
      // drawEverything skips the screen test; otherwise the camera-space position must lie no more
      // than one cell (64) beyond each screen edge.
      if ( drawEverything ||
      ( scrapDrawVecCam.x > -cellWidth &&
      scrapDrawVecCam.x < CalnoLioBase.GameWidth + cellWidth &&
      scrapDrawVecCam.y > -cellHeight &&
      scrapDrawVecCam.y < CalnoLioBase.GameHeight + cellHeight))
      {
        realScale.set(scale);
        // realScale holds the scale from before the random call so that it can be reapplied
        // straight after.
        Scale(0.7f*(float)(CalnoLioBase.Rand.NextDouble ()),0.7f*(float)(CalnoLioBase.Rand.NextDouble ()));
        Scale(realScale);
        DrawSpriteAnimCamera(currentAnim,blendMode);

        // Only blend mode 4 combined with the lots-of-particles option draws two extra copies; the
        // default blendMode is 1.
        if (blendMode == 4)
        {
          if (MidGame.particleOption == MidGame.PARTICLE_OPTION_LOTS)
          {
            for (int i = 0; i < 2; ++i)
            {
              DrawSpriteAnimCamera(currentAnim,blendMode);
            }
          }
        }
      }
    }
  }
}
