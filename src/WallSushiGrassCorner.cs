/*
 * A corner variant of the sushi-grass block that works like the straight one but on diagonals: its
 * idle bob runs along an axis turned 45° from its angle, and a bump launches players and balls
 * diagonally, two grid cells along each axis. The order of calls and the timed bounced,
 * bounce-return and idle cycle driven by SetState and Update are unchanged. StaticLoad must fill
 * the shared sprite set before any Launch, and LaunchObj returns null when the level has no slot.
 */
using System.IO;
using UnityEngine;

public sealed class WallSushiGrassCorner : WallBlock
{
  private static SpriteAnimationSet spriteAnimSet;
  protected static int ANIMS_BOUNCE = 1;
  protected static int ANIMS_IDLE = 0;
  protected static int ANIMS_MAX = 2;
  /// <summary>
  /// Together these set the idle bob offset to 3·sin(...) − 2, which swings from −5 to +1 units
  /// along bobDir, so the block rests slightly off centre instead of being symmetric about
  /// startPos.
  /// </summary>
  private static float centerMoveRange = 3f;
  private static float centerMoveOffset = 2f;
  private static float bounceAnimTime = 500f;
  private static int nextAnimFrame;
  public float playSpeed = 0.1f;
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
  private float wiggleScale = 0.35f;
  /// <summary>
  /// A larger base scale than the straight block, so LoadContent gives both hit half-sizes 16 × 2.3
  /// = 36.8.
  /// </summary>
  private float startScaleMag = 2.3f;
  /// <summary>
  /// Added to angle both to turn the bob axis and to shift the thresholds that choose the launch
  /// diagonal.
  /// </summary>
  private static float angleDiag = 45f;
  private const int STATE_IDLE = 0;
  private const int STATE_BOUNCED = 1;
  private const int STATE_BOUNCE_RETURN = 2;

  public WallSushiGrassCorner()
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
  /// Zeroing currentStateTime on every call restarts the current phase's timer. The previous state
  /// is compared so the bounce sound plays only on entering STATE_BOUNCED.
  /// </summary>
  public override void SetState(int newState)
  {
    int currentState = this.currentState;
    this.currentState = newState;
    this.currentStateTime = 0.0f;
    switch (this.currentState)
    {
      case WallSushiGrassCorner.STATE_IDLE:
        this.bobAdd.set(0.0f);
        this.pos.set(this.startPos);
        this.PlayAnim(WallSushiGrassCorner.ANIMS_IDLE, this.playSpeed);
        this.Scale(this.startScaleMag);
        break;
      case WallSushiGrassCorner.STATE_BOUNCED:
        this.pos.set(this.startPos);
        this.bounceReturnTime = 0.0f;
        if (currentState != WallSushiGrassCorner.STATE_BOUNCED)
        {
          // Distance-based volume is replaced by full volume in multiplayer, and no sound plays
          // while the block is off screen.
          float volume = this.GetVolumeFromPos(MidGame.CurrentPlayer().pos, 600f, 200f);
          if (MidGame.MultiplayerActive())
            volume = 1f;
          if (this.OnScreen())
            PigGameObj.PlaySound(MidGame.SUSHI_GRASS_BOUNCE_SOUND, volume);
        }
        this.PlayAnim(WallSushiGrassCorner.ANIMS_BOUNCE, this.playSpeed);
        break;
      case WallSushiGrassCorner.STATE_BOUNCE_RETURN:
        this.PlayAnim(WallSushiGrassCorner.ANIMS_IDLE, this.playSpeed);
        break;
    }
  }

  /// <summary>
  /// The first call builds the set and later calls return early. The bounce Point (480, 768) equals
  /// 15·32 by 24·32, and both animations use 32-pixel sizes.
  /// </summary>
  public static void StaticLoad()
  {
    if (WallSushiGrassCorner.spriteAnimSet != null)
      return;
    WallSushiGrassCorner.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", WallSushiGrassCorner.ANIMS_MAX, 32, 32);
    int cellSize = 32;
    int animFrameHeight = cellSize;
    WallSushiGrassCorner.spriteAnimSet.InitAnimData(WallSushiGrassCorner.ANIMS_IDLE, true, cellSize, animFrameHeight, new Point(15, 24), 1);
    WallSushiGrassCorner.spriteAnimSet.InitAnimData(WallSushiGrassCorner.ANIMS_BOUNCE, true, new Point(480, 768), 1, cellSize, cellSize);
  }

  public override void LoadContent()
  {
    this.pos.x = 800f;
    this.pos.y = 800f;
    this.scale.set(this.startScaleMag);
    this.origin.set(0.55f, 0.5f);
    this.hitWidthHalf = 16f;
    this.hitHeightHalf = 16f;
    this.hitWidthHalf *= this.scale.x;
    this.hitHeightHalf *= this.scale.x;
  }

  /// <summary>
  /// The side points are computed with hitWidthHalf at 16 and rotated by angle + 45°. For angle 0,
  /// diffSide is 32 long along the 45° direction and bobDir is its unit vector. After the idle
  /// state applies the 2.3 scale, the half-width becomes 36.8, while the collision rectangle itself
  /// uses the unshifted angle.
  /// </summary>
  public void Launch(Vec2 spawnPos, float newAngle)
  {
    this.Spawn();
    this.pos.set(spawnPos);
    this.startPos.set(spawnPos);
    this.angle = newAngle;
    this.currentAnimation = this.NewAnimationAndShadow(WallSushiGrassCorner.spriteAnimSet, WallSushiGrassCorner.ANIMS_IDLE, this.animTimePerFrame, this.playSpeed);
    this.hitWidthHalf = 16f;
    this.startSide.set(-this.hitWidthHalf, 0.0f);
    MathHelp.RotateVector(this.startSide, MathHelp.toRadians(this.angle + WallSushiGrassCorner.angleDiag));
    this.startSide.add(this.pos);
    PigGameObj.scrapVec1.set(this.hitWidthHalf, 0.0f);
    MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle + WallSushiGrassCorner.angleDiag));
    PigGameObj.scrapVec1.add(this.pos);
    this.diffSide.set((Vec2) PigGameObj.scrapVec1);
    this.diffSide.subtract(this.startSide);
    this.diffLenSquared = this.diffSide.length2();
    this.bobDir.set(0.0f);
    // A zero difference leaves bobDir at zero, which would stop the bob.
    if (!this.diffSide.isZero())
    {
      this.bobDir.set((Vec2) this.diffSide);
      this.bobDir.normalize();
    }
    this.SetState(WallSushiGrassCorner.STATE_IDLE);
    this.hitWidthHalf = 16f * this.scale.x;
    this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf, this.angle);
    this.UpdateCollExtents();
  }

  public static WallSushiGrassCorner LaunchObj(Vec2 spawnPos, float newAngle)
  {
    WallSushiGrassCorner sushiGrassCorner = new WallSushiGrassCorner();
    sushiGrassCorner.LoadContent();
    if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj((PigGameObj) sushiGrassCorner) < 0)
      return (WallSushiGrassCorner) null;
    sushiGrassCorner.Launch(spawnPos, newAngle);
    return sushiGrassCorner;
  }

  /// <summary>
  /// The level data must leave pos and angle set, because they are fed straight back into Launch.
  /// </summary>
  public static WallSushiGrassCorner LaunchObj(StringReader scanner, bool verbose)
  {
    WallSushiGrassCorner sushiGrassCorner = new WallSushiGrassCorner();
    sushiGrassCorner.LoadContent();
    if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj((PigGameObj) sushiGrassCorner) < 0)
      return (WallSushiGrassCorner) null;
    sushiGrassCorner.LoadLevelData(scanner, verbose);
    sushiGrassCorner.Launch(sushiGrassCorner.pos, sushiGrassCorner.angle);
    return sushiGrassCorner;
  }

  public override bool PlayerBumped(Player bumpPlayer)
  {
    float playerDistance = Vec2.distance(bumpPlayer.pos, this.pos);
    // The same proximity rule as the straight block: the centre distance must be under 1.8 times
    // the player's half-width, and the method returns true either way.
    if ((double) playerDistance < (double) bumpPlayer.hitWidthHalf * 1.79999995231628)
    {
      // The shifted angle selects a quadrant. Up to 45° (angle ≤ 0) gives (1,1), up to 135° gives
      // (−1,1), up to 225° gives (−1,−1), and anything above gives (1,−1). For example, angle 90
      // shifts to 135 and gives (−1,1). Any negative angle lands in the first case.
      float shiftedAngle = this.angle + WallSushiGrassCorner.angleDiag;
      if ((double) shiftedAngle <= (double) WallSushiGrassCorner.angleDiag)
        PigGameObj.scrapVec1.set(1f, 1f);
      else if ((double) shiftedAngle <= (double) WallSushiGrassCorner.angleDiag + 90.0)
        PigGameObj.scrapVec1.set(-1f, 1f);
      else if ((double) shiftedAngle <= (double) WallSushiGrassCorner.angleDiag + 180.0)
        PigGameObj.scrapVec1.set(-1f, -1f);
      else
        PigGameObj.scrapVec1.set(1f, -1f);
      int launchCells = 2;
      // Each component becomes 2·gridSize, so the diagonal jump is about 2.83 grid cells long.
      PigGameObj.scrapVec1.multiply((float) (launchCells * this.gridSize));
      bumpPlayer.StartJumpSushiGrass(PigGameObj.scrapVec1, this.pos);
      // Skipping SetState while already bounced keeps the bounce timer from restarting on every
      // frame of contact.
      if (this.currentState != WallSushiGrassCorner.STATE_BOUNCED)
        this.SetState(WallSushiGrassCorner.STATE_BOUNCED);
      return true;
    }
    return true;
  }

  public override bool BallBumped(BallObj bumpBall)
  {
    // ObjBumped always returns true, so any non-null ball is launched on the same diagonal; a null
    // ball returns !collOn.
    if (bumpBall != null && this.ObjBumped((PigGameObj) bumpBall, bumpBall.vel))
    {
      float shiftedAngle = this.angle + WallSushiGrassCorner.angleDiag;
      if ((double) shiftedAngle <= (double) WallSushiGrassCorner.angleDiag)
        PigGameObj.scrapVec1.set(1f, 1f);
      else if ((double) shiftedAngle <= (double) WallSushiGrassCorner.angleDiag + 90.0)
        PigGameObj.scrapVec1.set(-1f, 1f);
      else if ((double) shiftedAngle <= (double) WallSushiGrassCorner.angleDiag + 180.0)
        PigGameObj.scrapVec1.set(-1f, -1f);
      else
        PigGameObj.scrapVec1.set(1f, -1f);
      int launchCells = 2;
      PigGameObj.scrapVec1.multiply((float) (launchCells * this.gridSize));
      bumpBall.StartJumpSushiGrass(PigGameObj.scrapVec1, this.pos);
      if (this.currentState != WallSushiGrassCorner.STATE_BOUNCED)
        this.SetState(WallSushiGrassCorner.STATE_BOUNCED);
      return true;
    }
    return !this.collOn;
  }

  public override bool AirSuckBumped(Player bumpPlayer) => bumpPlayer.testAirSuck;

  public bool ObjBumped(PigGameObj bumpObj, Vec2 objVel) => true;

  public override void Update(FrameTime frameTime)
  {
    base.Update(frameTime);
    if (!MidGame.staticMidGame.LevelGameplayRunning())
      return;
    float step = frameTime.GetStep() * this.lm;
    this.currentStateTime += step;
    switch (this.currentState)
    {
      case WallSushiGrassCorner.STATE_IDLE:
        // For example, at t = 0 the offset is −2 and at its peak it is +1, so bobAdd is never zero
        // except at the two crossings of sin = 2/3.
        float bobOffset = WallSushiGrassCorner.centerMoveRange * Mathf.Sin(0.01f * this.currentStateTime) - WallSushiGrassCorner.centerMoveOffset;
        this.bobAdd.set(this.bobDir.x * bobOffset, this.bobDir.y * bobOffset);
        this.pos.set(this.startPos.x + this.bobAdd.x, this.startPos.y + this.bobAdd.y);
        break;
      case WallSushiGrassCorner.STATE_BOUNCED:
        this.bounceReturnTime += step;
        // The wiggle is 0.35·sin(0.018t), so Scale's second argument swings between 1.95 and 2.65
        // around the 2.3 base.
        float wiggle = this.wiggleScale * Mathf.Sin(0.3f * this.wiggleSpeed * this.currentStateTime);
        this.Scale(this.startScaleMag, this.startScaleMag + wiggle);
        if ((double) this.currentStateTime > (double) WallSushiGrassCorner.bounceAnimTime)
        {
          this.SetState(WallSushiGrassCorner.STATE_BOUNCE_RETURN);
          break;
        }
        break;
      case WallSushiGrassCorner.STATE_BOUNCE_RETURN:
        this.bounceReturnTime += step;
        // fade runs from 1 down to 0 over the phase. For example, at t = 250 the added scale is
        // 0.5 × 0.35 × sin(7.5), and the idle state then restores the uniform scale.
        float fade = (WallSushiGrassCorner.bounceAnimTime - this.currentStateTime) / WallSushiGrassCorner.bounceAnimTime;
        float fadedWiggle = fade * this.wiggleScale * Mathf.Sin(fade * this.wiggleSpeed * this.currentStateTime);
        this.Scale(this.startScaleMag, this.startScaleMag + fadedWiggle);
        if ((double) this.currentStateTime > (double) WallSushiGrassCorner.bounceAnimTime)
        {
          this.SetState(WallSushiGrassCorner.STATE_IDLE);
          break;
        }
        break;
    }
  }

  public override void UpdateCollExtents()
  {
    // Rotating a zero vector keeps it at zero, so the rectangle is centred on pos as it bobs, with
    // the 36.8 half-sizes.
    PigGameObj.scrapVec1.set(0.0f, 0.0f);
    MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle));
    PigGameObj.scrapVec1.add(this.pos);
    CollHelp.GetRectPoints(PigGameObj.scrapVec1, this.hitWidthHalf, this.hitHeightHalf, MathHelp.toRadians(this.angle), this.collRect.extentPts);
    this.collRect.CalcExtentsPoints();
  }

  public override void Draw() => base.Draw();

  public override void DrawShadow() => this.DrawSpriteAnimationCameraShadow(1, this.currentAnimation, PigGameObj.shadowOfsHigh);
}
