/*
 * A 64-pixel syrup wall block with zero friction and zero bounce that attaches a SyrupRope to
 * players or balls touching it, unless one of its sides is covered. Scrubbing by a player or a
 * scrubbing sponge ball covers a side, which switches the block to animation 7 and default
 * material values; when every side count is back to zero, the syrup material and idle animation
 * return. Shape type 8 also launches one hidden FxChunksGeneral, which Update keeps bouncing
 * inside the block's bounds. SpawnSomeBalls is a separate static helper that fires tennis balls
 * evenly around a point.
 */
using System.IO;

public sealed class WallSyrupBlock : WallBlock
{
  private static SpriteAnimationSet spriteAnimSet;
  private static int nextAnimFrame;
  public float playSpeed = 0.04166667f;
  /// <summary>
  /// Set from Launch's argument; only the value 8 changes behaviour, by adding the hidden inner
  /// chunk.
  /// </summary>
  private int shapeType;
  private FxChunksGeneral insideYellowBall;
  /// <summary>
  /// Starting values for the syrup surface; CoveredSideRemove calls this method again to undo the
  /// defaults applied while covered.
  /// </summary>
  private static int ballsLaunchedMax = 4;

  public WallSyrupBlock()
  {
    this.cellWidth = 64;
    this.cellHeight = 64;
    this.hitWidthHalf = 16f;
    this.hitHeightHalf = 16f;
    this.SetMaterialAttributes();
    this.shadowDarkness = 0.25f;
    this.collFlags = 519;
  }

  public override void SetMaterialAttributes()
  {
    this.breakable = false;
    this.frictionMod = 0.0f;
    this.bounceFactor = 0.0f;
    this.frictionBallMod = 0.0f;
    this.bounceBallFactor = 0.0f;
  }

  public static void StaticLoad()
  {
    if (WallSyrupBlock.spriteAnimSet != null)
      return;
    // The set has 24 animation slots; this class fills slot 10 (idle) and slot 7 (covered).
    WallSyrupBlock.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 64, 64);
    int frameSize = 64;
    int animFrameHeight = frameSize;
    WallSyrupBlock.spriteAnimSet.InitAnimData(10, true, 8, 8, frameSize, animFrameHeight, new Point(0, 5), 2);
    // This assignment also changes frameSize to 32, so the covered animation (index 7) uses 32 px
    // frames, while the idle animation (index 10) above uses 64 px frames.
    int coveredFrameHeight = frameSize = 32;
    WallSyrupBlock.spriteAnimSet.InitAnimData(7, true, frameSize, coveredFrameHeight, new Point(32, 288), 1);
  }

  public override void LoadContent()
  {
    this.pos.x = 800f;
    this.pos.y = 800f;
    this.scale.set(2f);
    this.origin.set(0.5f);
    this.hitWidthHalf = 16f;
    this.hitHeightHalf = 16f;
    this.hitWidthHalf *= this.scale.x;
    this.hitHeightHalf *= this.scale.x;
  }

  /// <summary>
  /// The collision rectangle is built without the angle, so it stays axis-aligned, with 32
  /// half-sizes at scale 2. The inner chunk is created only when shape type is 8 and none exists
  /// yet, so a repeated Launch does not add a second one.
  /// </summary>
  public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
  {
    this.Spawn();
    this.shapeType = newShapeType;
    this.ClearCoveredSides();
    this.currentAnimation = WallSyrupBlock.spriteAnimSet.NewAnimation(10, this.animTimePerFrame, this.playSpeed);
    this.RandomizeAnimFrame();
    this.pos.set(spawnPos);
    this.angle = newAngle;
    this.currentAnimation.CreateSprites(1);
    this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
    this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
    this.UpdateCollExtents();
    if (this.shapeType != 8 || this.insideYellowBall != null)
      return;
    // staticPack is shared, so it is cleared before use to keep settings from other launches out.
    // A lifetime of −1 and drawOn false give the chunk that UpdateYellowBall steers.
    FxInfoPack.staticPack.Clear();
    FxInfoPack.staticPack.startPos.set(this.pos);
    FxInfoPack.staticPack.speedAdd = 0.03f;
    FxInfoPack.staticPack.speedMin = 0.02f;
    FxInfoPack.staticPack.launchAngleRange = 360f;
    FxInfoPack.staticPack.newIdleAnimIndex = 1;
    FxInfoPack.staticPack.newLoopingAnim = false;
    FxInfoPack.staticPack.randomizeFrame = true;
    FxInfoPack.staticPack.startScale = this.scale.x;
    FxInfoPack.staticPack.endScale = this.scale.x;
    FxInfoPack.staticPack.spinSpeedAdd = 0.1f;
    FxInfoPack.staticPack.spinSpeedMin = 0.02f;
    FxInfoPack.staticPack.lifetime = -1f;
    this.insideYellowBall = FxChunksGeneral.LaunchGroupSpread(1);
    if (this.insideYellowBall == null)
      return;
    this.insideYellowBall.drawOn = false;
  }

  public static WallSyrupBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
  {
    WallSyrupBlock wallSyrupBlock = new WallSyrupBlock();
    wallSyrupBlock.LoadContent();
    if (MidGame.CurrentLevel().GetNewWallObj(wallSyrupBlock) < 0)
      return (WallSyrupBlock) null;
    wallSyrupBlock.Launch(spawnPos, newAngle, newShapeType);
    return wallSyrupBlock;
  }

  /// <summary>
  /// The shape type comes from loadAnimIndex as read by LoadLevelData.
  /// </summary>
  public static WallSyrupBlock LaunchObj(StringReader scanner, bool verbose)
  {
    WallSyrupBlock wallSyrupBlock = new WallSyrupBlock();
    wallSyrupBlock.LoadContent();
    if (MidGame.CurrentLevel().GetNewWallObj(wallSyrupBlock) < 0)
      return (WallSyrupBlock) null;
    wallSyrupBlock.LoadLevelData(scanner, verbose);
    wallSyrupBlock.Launch(wallSyrupBlock.pos, wallSyrupBlock.angle, wallSyrupBlock.loadAnimIndex);
    return wallSyrupBlock;
  }

  /// <summary>
  /// hitSide is ignored. Any side with a positive count blocks hits on every side, so the result is
  /// true only when nothing is covered.
  /// </summary>
  public override bool CoveredSideCanHit(int hitSide)
  {
    int coveredCount = 0;
    for (int index = 0; index < this.coveredSideCount.Length; ++index)
    {
      if (this.coveredSideCount[index] > 0)
        ++coveredCount;
    }
    return coveredCount <= 0;
  }

  public override void CoveredSideAdd(int newSide)
  {
    // The flash effect fires only while the block is not already showing animation 7, so only the
    // first covering flashes.
    if (this.currentAnimation.AnimIndex() != 7)
    {
      FxInfoPack.staticPack.Clear();
      FxInfoPack.staticPack.startPos.set(this.pos);
      FxInfoPack.staticPack.newIdleAnimIndex = 0;
      FxInfoPack.staticPack.newLoopingAnim = false;
      FxInfoPack.staticPack.startScale = 3f;
      FxInfoPack.staticPack.endScale = 3f;
      FlashObj.LaunchGroupSpread(1);
    }
    ++this.coveredSideCount[newSide];
    this.PlayAnim(7, this.playSpeed);
    this.SetMaterialAttributesDefaults();
  }

  /// <summary>
  /// Returns early when the side's count is already negative. Otherwise it decrements the count,
  /// and once no side remains positive it restores the syrup material and idle animation on a
  /// random frame, then calls StopAnim.
  /// </summary>
  public override void CoveredSideRemove(int newSide)
  {
    if (this.coveredSideCount[newSide] < 0)
      return;
    --this.coveredSideCount[newSide];
    int coveredCount = 0;
    for (int index = 0; index < this.coveredSideCount.Length; ++index)
    {
      if (this.coveredSideCount[index] > 0)
        ++coveredCount;
    }
    if (coveredCount > 0)
      return;
    this.SetMaterialAttributes();
    this.PlayAnim(10, this.playSpeed);
    this.RandomizeAnimFrame();
    this.StopAnim();
  }

  private void UpdateYellowBall(FxChunksGeneral insideBall)
  {
    // The bounds sit 15 units inside the hit rectangle. With 32 half-sizes, the chunk is kept
    // within ±17 of pos on each axis, axis-aligned whatever the angle. Crossing a bound reverses
    // that velocity component and pushes the chunk 0.1 back inside.
    float edgeMargin = 15f;
    float nudge = 0.1f;
    if ((double) insideBall.pos.x < (double) this.pos.x - (double) this.hitWidthHalf + (double) edgeMargin)
    {
      insideBall.vel.x *= -1f;
      insideBall.pos.x += nudge;
    }
    if ((double) insideBall.pos.x > (double) this.pos.x + (double) this.hitWidthHalf - (double) edgeMargin)
    {
      insideBall.vel.x *= -1f;
      insideBall.pos.x -= nudge;
    }
    if ((double) insideBall.pos.y < (double) this.pos.y - (double) this.hitHeightHalf + (double) edgeMargin)
    {
      insideBall.vel.y *= -1f;
      insideBall.pos.y += nudge;
    }
    if ((double) insideBall.pos.y <= (double) this.pos.y + (double) this.hitHeightHalf - (double) edgeMargin)
      return;
    insideBall.vel.y *= -1f;
    insideBall.pos.y -= nudge;
  }

  /// <summary>
  /// Balls are spaced 2π/explodeNum apart from a random starting angle, so 4 balls are 90° apart.
  /// Each one starts 1 unit from spawnPos and gets a unit direction as its velocity. An explodeNum
  /// of zero or less launches nothing.
  /// </summary>
  public static void SpawnSomeBalls(Vec2 spawnPos, PigGameObj spitterObj, int ballAttr, int explodeNum)
  {
    float launchAngle = 6.28318548f * (float) CalnoLioBase.Rand.NextDouble();
    float angleStep = 6.28318548f / (float) explodeNum;
    float numMag = 1f;
    for (int index = 0; index < explodeNum; ++index)
    {
      PigGameObj.scrapVec1.set(1f, 0.0f);
      MathHelp.RotateVector(PigGameObj.scrapVec1, launchAngle);
      PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
      PigGameObj.scrapVec2.multiply(numMag);
      TennisBall.LaunchObj(spawnPos.x + PigGameObj.scrapVec2.x, spawnPos.y + PigGameObj.scrapVec2.y, 0.0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, ballAttr, spitterObj);
      launchAngle += angleStep;
    }
  }

  public override bool PlayerBumped(Player bumpPlayer)
  {
    // The same side index is used for both covering and the hit test, so the outcome depends on
    // what CoveredSideFind returns for the block's own centre.
    int index = this.CoveredSideFind(this.pos);
    if (bumpPlayer.IsScrubbing())
    {
      // The scrub sound plays only on the first covering, and only while on screen.
      if (this.currentAnimation.AnimIndex() != 7 && this.OnScreen())
        PigGameObj.PlaySoundRand(MidGame.SCRUB_BRUSH_SOUND1, 2);
      this.CoveredSideAdd(index);
    }
    else if (this.CoveredSideCanHit(index))
    {
      // The rope is anchored at the point stored in the shared CollHelp.resultCollHit, so it
      // relies on that field still holding this contact.
      SyrupRope.LaunchObj(CollHelp.resultCollHit.pos, (WallBlock) this, (PigGameObj) this, bumpPlayer, SyrupRope.ANIMS_IDLE_SYRUP);
    }
    return base.PlayerBumped(bumpPlayer);
  }

  public override bool BallBumpedDetail(CollHit collHit, BallObj bumpBall)
  {
    int index = this.CoveredSideFind(this.pos);
    // Class type 828 is handled as a ScrubSpongeBall. A sponge that is not scrubbing neither
    // covers the block nor gets a rope, and class type 808 is also excluded from ropes.
    if (bumpBall.classType == 828)
    {
      ScrubSpongeBall scrubSpongeBall = (ScrubSpongeBall) bumpBall;
      if (scrubSpongeBall.IsScrubbing())
      {
        if (this.currentAnimation.AnimIndex() != 7 && this.OnScreen())
          PigGameObj.PlaySoundRand(MidGame.SCRUB_BRUSH_SOUND1, 2);
        ScrubSpongeBall.MakeScrubBubbles(this.pos);
        this.CoveredSideAdd(index);
      }
    }
    else if (this.CoveredSideCanHit(index) && bumpBall.classType != 808)
    {
      SyrupRope.LaunchObj(collHit.pos, (WallBlock) this, (PigGameObj) this, (PigGameObj) bumpBall, SyrupRope.ANIMS_IDLE_SYRUP);
    }
    return base.BallBumpedDetail(collHit, bumpBall);
  }

  /// <summary>
  /// The inner chunk is steered only when shape type 8 produced one.
  /// </summary>
  public override void Update(FrameTime frameTime)
  {
    base.Update(frameTime);
    if (this.insideYellowBall == null)
      return;
    this.UpdateYellowBall(this.insideYellowBall);
  }
}
