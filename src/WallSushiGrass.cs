/*
 * A rotatable sushi-grass block that bobs along its own axis while idle and flings players and
 * balls that touch it two grid cells in the cardinal direction closest to its angle. StaticLoad
 * must run first, because Launch builds the animation from the shared static sprite set. LaunchObj
 * creates the object, sizes it in LoadContent, registers it with the level and calls Launch, which
 * records the rest position and the bob axis. A bump calls SetState(STATE_BOUNCED), and Update
 * then walks bounced, bounce-return and idle, with each timed phase lasting bounceAnimTime while
 * the collision rectangle follows pos.
 */
using System.IO;
using UnityEngine;

public sealed class WallSushiGrass : WallBlock
{
  private static SpriteAnimationSet spriteAnimSet;
  /// <summary>
  /// Slot indices into spriteAnimSet; ANIMS_MAX is the slot count given to the SpriteAnimationSet
  /// constructor.
  /// </summary>
  protected static int ANIMS_BOUNCE = 1;
  protected static int ANIMS_IDLE = 0;
  protected static int ANIMS_MAX = 2;
  private static float centerMoveRange = 7f;
  /// <summary>
  /// Length of both the bounced phase and the bounce-return phase, in the same units as FrameTime
  /// step times lm. Each phase ends once currentStateTime exceeds it, so a full bounce lasts a
  /// little over 1000 units.
  /// </summary>
  private static float bounceAnimTime = 500f;
  private static int nextAnimFrame;
  public float playSpeed = 0.05f;
  private float slideSpeed = 0.35f;
  private Vec2 startSide = new Vec2();
  private Vec2 diffSide = new Vec2();
  private Vec2 bobDir = new Vec2();
  private Vec2 bobAdd = new Vec2();
  private float diffLenSquared = 1f;
  private float allTime;
  private Vec2 startPos = new Vec2();
  private float bounceReturnTime;
  private float bounceReturnTimeMax = 1300f;
  private float wiggleSpeed = 0.06f;
  private float wiggleScale = 0.3f;
  /// <summary>
  /// Uniform scale restored on entering idle; the bounce wiggles add to the second argument of
  /// Scale on top of this.
  /// </summary>
  private float startScaleMag = 2f;
  private const int STATE_IDLE = 0;
  private const int STATE_BOUNCED = 1;
  private const int STATE_BOUNCE_RETURN = 2;

  public WallSushiGrass()
  {
    this.cellWidth = 32;
    this.cellHeight = 32;
    this.hitWidthHalf = 16f;
    this.hitHeightHalf = 16f;
    this.worldType = 4;
    this.classFlags |= 8192;
    this.collFlags = 16398;
    this.animUpMax = 1;
    this.editorSinglePlacement = true;
    this.editorCanRotate = true;
    this.wallBlockType = false;
  }

  /// <summary>
  /// currentStateTime is zeroed on every call, even when re-entering the same state, so that
  /// state's timer restarts. The old state is kept so the bounce sound plays only on a transition
  /// into STATE_BOUNCED.
  /// </summary>
  public override void SetState(int newState)
  {
    int currentState = this.currentState;
    this.currentState = newState;
    this.currentStateTime = 0.0f;
    switch (this.currentState)
    {
      case WallSushiGrass.STATE_IDLE:
        // Zeroing bobAdd and snapping back to startPos makes the idle bob restart from zero
        // offset, because sin(0) is 0. The uniform scale undoes any leftover wiggle.
        this.bobAdd.set(0.0f);
        this.pos.set(this.startPos);
        this.PlayAnim(WallSushiGrass.ANIMS_IDLE, this.playSpeed);
        this.Scale(this.startScaleMag);
        break;
      case WallSushiGrass.STATE_BOUNCED:
        // The bounce pins the block to its rest position, dropping any idle bob offset.
        this.pos.set(this.startPos);
        this.bounceReturnTime = 0.0f;
        if (currentState != WallSushiGrass.STATE_BOUNCED)
        {
          // Volume depends on the current player's distance from the block. In multiplayer it is
          // replaced by 1, and nothing plays while the block is off screen.
          float volume = this.GetVolumeFromPos(MidGame.CurrentPlayer().pos, 600f, 200f);
          if (MidGame.MultiplayerActive())
            volume = 1f;
          if (this.OnScreen())
            PigGameObj.PlaySound(MidGame.SUSHI_GRASS_BOUNCE_SOUND, volume);
        }
        this.PlayAnim(WallSushiGrass.ANIMS_BOUNCE, this.playSpeed);
        break;
      // Only the animation changes here; Update keeps fading out the scale wiggle during this
      // phase.
      case WallSushiGrass.STATE_BOUNCE_RETURN:
        this.PlayAnim(WallSushiGrass.ANIMS_IDLE, this.playSpeed);
        break;
    }
  }

  /// <summary>
  /// The null check makes repeat calls do nothing. The bounce animation's Point works out to (112,
  /// 64), from 3·32+16 and 2·32, and its two sizes are 48 (32 × 1.5, truncated by the int cast) and
  /// 32.
  /// </summary>
  public static void StaticLoad()
  {
    if (WallSushiGrass.spriteAnimSet != null)
      return;
    WallSushiGrass.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", WallSushiGrass.ANIMS_MAX, 32, 32);
    int cellSize = 32;
    int animFrameHeight = cellSize;
    WallSushiGrass.spriteAnimSet.InitAnimData(WallSushiGrass.ANIMS_IDLE, true, 16, 16, cellSize, animFrameHeight, new Point(5, 2), 2);
    int animFrameWidth = (int) ((double) cellSize * 1.5);
    int bounceFrameHeight = cellSize;
    WallSushiGrass.spriteAnimSet.InitAnimData(WallSushiGrass.ANIMS_BOUNCE, true, new Point(3 * cellSize + cellSize / 2, 2 * cellSize), 1, animFrameWidth, bounceFrameHeight);
  }

  /// <summary>
  /// With scale 2 both hit half-sizes become 32. hitHeightHalf keeps this value through Launch.
  /// </summary>
  public override void LoadContent()
  {
    this.pos.x = 800f;
    this.pos.y = 800f;
    this.scale.set(2f);
    this.origin.set(0.55f, 0.5f);
    this.hitWidthHalf = 16f;
    this.hitHeightHalf = 16f;
    this.hitWidthHalf *= this.scale.x;
    this.hitHeightHalf *= this.scale.x;
  }

  /// <summary>
  /// The order matters. hitWidthHalf is first forced to 16, so the two side points lie 16 either
  /// side of pos along the rotated x axis. That makes diffSide 32 long (diffLenSquared 1024) and
  /// bobDir its unit vector. Only after SetState(STATE_IDLE) has applied startScaleMag is the
  /// half-width rescaled to 16·scale.x, which gives 32.
  /// </summary>
  public void Launch(Vec2 spawnPos, float newAngle)
  {
    this.Spawn();
    this.pos.set(spawnPos);
    this.startPos.set(spawnPos);
    this.angle = newAngle;
    this.currentAnimation = this.NewAnimationAndShadow(WallSushiGrass.spriteAnimSet, WallSushiGrass.ANIMS_IDLE, this.animTimePerFrame, this.playSpeed);
    this.hitWidthHalf = 16f;
    this.startSide.set(-this.hitWidthHalf, 0.0f);
    MathHelp.RotateVector(this.startSide, MathHelp.toRadians(this.angle));
    this.startSide.add(this.pos);
    // scrapVec1 is a shared static scratch vector, so its value is copied into diffSide straight
    // away, before any other helper can overwrite it.
    PigGameObj.scrapVec1.set(this.hitWidthHalf, 0.0f);
    MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle));
    PigGameObj.scrapVec1.add(this.pos);
    this.diffSide.set((Vec2) PigGameObj.scrapVec1);
    this.diffSide.subtract(this.startSide);
    this.diffLenSquared = this.diffSide.length2();
    this.bobDir.set(0.0f);
    // Only a non-zero difference is normalized; otherwise bobDir stays zero and the block does not
    // bob.
    if (!this.diffSide.isZero())
    {
      this.bobDir.set((Vec2) this.diffSide);
      this.bobDir.normalize();
    }
    this.SetState(WallSushiGrass.STATE_IDLE);
    this.hitWidthHalf = 16f * this.scale.x;
    this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf, this.angle);
    this.UpdateCollExtents();
  }

  /// <summary>
  /// Returns null without calling Launch when the level gives back a negative slot index, so
  /// callers must check the result.
  /// </summary>
  public static WallSushiGrass LaunchObj(Vec2 spawnPos, float newAngle)
  {
    WallSushiGrass wallSushiGrass = new WallSushiGrass();
    wallSushiGrass.LoadContent();
    if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj((PigGameObj) wallSushiGrass) < 0)
      return (WallSushiGrass) null;
    wallSushiGrass.Launch(spawnPos, newAngle);
    return wallSushiGrass;
  }

  /// <summary>
  /// Launch receives pos and angle as they stand after LoadLevelData has read the scanner.
  /// </summary>
  public static WallSushiGrass LaunchObj(StringReader scanner, bool verbose)
  {
    WallSushiGrass wallSushiGrass = new WallSushiGrass();
    wallSushiGrass.LoadContent();
    if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj((PigGameObj) wallSushiGrass) < 0)
      return (WallSushiGrass) null;
    wallSushiGrass.LoadLevelData(scanner, verbose);
    wallSushiGrass.Launch(wallSushiGrass.pos, wallSushiGrass.angle);
    return wallSushiGrass;
  }

  /// <summary>
  /// Reacts only when the centres are closer than 1.8 times the player's half-width; the long
  /// literal is float 1.8 widened to double. For example, a half-width of 20 needs a distance under
  /// 36. The method returns true in both branches.
  /// </summary>
  public override bool PlayerBumped(Player bumpPlayer)
  {
    float playerDistance = Vec2.distance(bumpPlayer.pos, this.pos);
    if ((double) playerDistance < (double) bumpPlayer.hitWidthHalf * 1.79999995231628)
    {
      MathHelp.AngToVector(MathHelp.toRadians(this.angle), PigGameObj.scrapVec1);
      // The component with the larger magnitude picks the axis, and its sign picks the direction.
      // Equal magnitudes, as at 45°, fall through to the y branch.
      if ((double) Mathf.Abs(PigGameObj.scrapVec1.x) > (double) Mathf.Abs(PigGameObj.scrapVec1.y))
      {
        if ((double) PigGameObj.scrapVec1.x > 0.0)
          PigGameObj.scrapVec1.set(1f, 0.0f);
        else
          PigGameObj.scrapVec1.set(-1f, 0.0f);
      }
      else if ((double) PigGameObj.scrapVec1.y > 0.0)
        PigGameObj.scrapVec1.set(0.0f, 1f);
      else
        PigGameObj.scrapVec1.set(0.0f, -1f);
      int launchCells = 2;
      // The launch vector becomes 2·gridSize long, for example 64 if gridSize is 32. It is passed,
      // with the block's position, to the bumped object's StartJumpSushiGrass.
      PigGameObj.scrapVec1.multiply((float) (launchCells * this.gridSize));
      bumpPlayer.StartJumpSushiGrass(PigGameObj.scrapVec1, this.pos);
      // Without this guard, continued contact would keep resetting the bounce timer through
      // SetState.
      if (this.currentState != WallSushiGrass.STATE_BOUNCED)
        this.SetState(WallSushiGrass.STATE_BOUNCED);
      return true;
    }
    return true;
  }

  /// <summary>
  /// ObjBumped always returns true, so any non-null ball gets the same cardinal launch as a player,
  /// with no distance test. A null ball returns !collOn.
  /// </summary>
  public override bool BallBumped(BallObj bumpBall)
  {
    if (bumpBall != null && this.ObjBumped((PigGameObj) bumpBall, bumpBall.vel))
    {
      MathHelp.AngToVector(MathHelp.toRadians(this.angle), PigGameObj.scrapVec1);
      if ((double) Mathf.Abs(PigGameObj.scrapVec1.x) > (double) Mathf.Abs(PigGameObj.scrapVec1.y))
      {
        if ((double) PigGameObj.scrapVec1.x > 0.0)
          PigGameObj.scrapVec1.set(1f, 0.0f);
        else
          PigGameObj.scrapVec1.set(-1f, 0.0f);
      }
      else if ((double) PigGameObj.scrapVec1.y > 0.0)
        PigGameObj.scrapVec1.set(0.0f, 1f);
      else
        PigGameObj.scrapVec1.set(0.0f, -1f);
      int launchCells = 2;
      PigGameObj.scrapVec1.multiply((float) (launchCells * this.gridSize));
      bumpBall.StartJumpSushiGrass(PigGameObj.scrapVec1, this.pos);
      if (this.currentState != WallSushiGrass.STATE_BOUNCED)
        this.SetState(WallSushiGrass.STATE_BOUNCED);
      return true;
    }
    return !this.collOn;
  }

  public override bool AirSuckBumped(Player bumpPlayer) => bumpPlayer.testAirSuck;

  public bool ObjBumped(PigGameObj bumpObj, Vec2 objVel) => true;

  /// <summary>
  /// base.Update runs even while level gameplay is not running; the state timers advance only while
  /// it runs, by a step scaled by lm.
  /// </summary>
  public override void Update(FrameTime frameTime)
  {
    base.Update(frameTime);
    if (!MidGame.staticMidGame.LevelGameplayRunning())
      return;
    float step = frameTime.GetStep() * this.lm;
    this.currentStateTime += step;
    switch (this.currentState)
    {
      case WallSushiGrass.STATE_IDLE:
        // The idle bob moves ±4 units along bobDir. sin(0.01t) repeats about every 628 units (2π /
        // 0.01).
        float bobOffset = 4f * Mathf.Sin(0.01f * this.currentStateTime);
        this.bobAdd.set(this.bobDir.x * bobOffset, this.bobDir.y * bobOffset);
        this.pos.set(this.startPos.x + this.bobAdd.x, this.startPos.y + this.bobAdd.y);
        break;
      case WallSushiGrass.STATE_BOUNCED:
        this.bounceReturnTime += step;
        // The wiggle is 0.3·sin(0.018t), since 0.3 × 0.06 = 0.018. Over 500 units the phase
        // reaches 9 rad, about 1.4 cycles, so Scale's second argument swings between 1.7 and 2.3.
        float wiggle = this.wiggleScale * Mathf.Sin(0.3f * this.wiggleSpeed * this.currentStateTime);
        this.Scale(this.startScaleMag, this.startScaleMag + wiggle);
        if ((double) this.currentStateTime > (double) WallSushiGrass.bounceAnimTime)
        {
          this.SetState(WallSushiGrass.STATE_BOUNCE_RETURN);
          break;
        }
        break;
      case WallSushiGrass.STATE_BOUNCE_RETURN:
        this.bounceReturnTime += step;
        // fade falls from 1 to 0 across this phase and scales both the amplitude and the
        // frequency. For example, at t = 250 fade is 0.5 and the added scale is 0.15·sin(7.5).
        float fade = (WallSushiGrass.bounceAnimTime - this.currentStateTime) / WallSushiGrass.bounceAnimTime;
        float fadedWiggle = fade * this.wiggleScale * Mathf.Sin(fade * this.wiggleSpeed * this.currentStateTime);
        this.Scale(this.startScaleMag, this.startScaleMag + fadedWiggle);
        if ((double) this.currentStateTime > (double) WallSushiGrass.bounceAnimTime)
        {
          this.SetState(WallSushiGrass.STATE_IDLE);
          break;
        }
        break;
    }
  }

  /// <summary>
  /// Rotating the zero vector leaves it at zero, so the rectangle is centred on the current pos. It
  /// therefore follows the idle bob and uses the current half-sizes and angle.
  /// </summary>
  public override void UpdateCollExtents()
  {
    PigGameObj.scrapVec1.set(0.0f, 0.0f);
    MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle));
    PigGameObj.scrapVec1.add(this.pos);
    CollHelp.GetRectPoints(PigGameObj.scrapVec1, this.hitWidthHalf, this.hitHeightHalf, MathHelp.toRadians(this.angle), this.collRect.extentPts);
    this.collRect.CalcExtentsPoints();
  }

  public override void Draw() => base.Draw();

  /// <summary>
  /// The shadow is drawn with the shared high shadow offset.
  /// </summary>
  public override void DrawShadow() => this.DrawSpriteAnimationCameraShadow(1, this.currentAnimation, PigGameObj.shadowOfsHigh);
}
