/*
 * Draws a 2x-scaled speech box sprite with a pointer arrow toward one of two speakers, and carries
 * a PigGameTalkBox that renders the text on top. StaticLoad has to run before LoadContent, because
 * LoadContent cuts the box and both pointer frames from the sheet StaticLoad loads. Launch places
 * and mirrors the box, and SetText fills the text and picks the speaker layout. Each frame, Update
 * advances the animations and moves the text to the box position, and then Draw paints the
 * shadows, the box, the arrow and the text in that order.
 */
using UnityEngine;

public sealed class MovieTalkBox : AnimSpriteObj
{
  public static int ANIMS_BOX = 0;

  public static int ANIMS_TALK_KING = 1;

  public static int ANIMS_TALK_BOW = 2;

  public static int ANIMS_MAX = 3;

  private static SpriteSheet spriteSheet = (SpriteSheet)null;

  /// <summary>
  /// Static array shared by all instances; the constructor replaces it with a fresh array each time
  /// an instance is built.
  /// </summary>
  private static SpriteAnimShared[] spriteAnimShared = (SpriteAnimShared[])null;

  public static int STATES_TALK_KING = 0;

  public static int STATES_TALK_BOW = 1;

  public PigGameTalkBox pigTalkBox;
  private SpriteAnim pointerLeftAnim;
  private SpriteAnim pointerRightAnim;
  private static float bobYOfs = -12f;
  private static float bobTimeMod = 0.0035f;
  public float playSpeed = 1f / 24f;
  /// <summary>
  /// Anchor set by SetPos. SetTalkKing and SetTalkBow always start from it, so switching speaker
  /// never stacks offsets.
  /// </summary>
  private Vec2 origPos = new Vec2();
  private Vec2 drawPos = new Vec2(0.0f);
  private float bobTime = 0.0f;
  private float bobY = 2f;
  private float bobYMod = 2f;
  /// <summary>
  /// Per-speaker box offsets from origPos. With origPos (800, 800), SetTalkKing puts the box at
  /// (630, 670) and SetTalkBow at (960, 710).
  /// </summary>
  private static Vec2 kingOfs = new Vec2(-170f, -130f);
  private static Vec2 bowOfs = new Vec2(160f, -90f);
  /// <summary>
  /// Arrow offsets from pos, multiplied by scale in Draw. At scale (2, 2) the king arrow sits at
  /// (-80, -180) from the box centre, and a negative scale.x mirrors the x part.
  /// </summary>
  private static Vec2 kingArrowOfs = new Vec2(-40f, -90f);
  private static Vec2 bowArrowOfs = new Vec2(40f, -90f);
  private static float defaultScale = 2f;

  public MovieTalkBox()
  {
    this.anims = new SpriteAnim[MovieTalkBox.ANIMS_MAX];
    MovieTalkBox.spriteAnimShared = new SpriteAnimShared[MovieTalkBox.ANIMS_MAX];
    this.cellWidth = 96;
    this.cellHeight = 128;
    this.hitWidthHalf = 150f;
    this.hitHeightHalf = 150f;
    this.worldType = 3;
    this.pigTalkBox = new PigGameTalkBox((MenuBase) null, "TEXT", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(0, 0), 0);
  }

  public static void StaticLoad()
  {
    if (MovieTalkBox.spriteSheet != null)
      return;
    MovieTalkBox.spriteSheet = new SpriteSheet("data/menuart.png");
  }

  public override void SetState(int newState) => base.SetState(newState);

  public void SetTalkKing()
  {
    this.SetState(MovieTalkBox.STATES_TALK_KING);
    this.pos.set(this.origPos);
    this.pos.add(MovieTalkBox.kingOfs);
  }

  public void SetTalkBow()
  {
    this.SetState(MovieTalkBox.STATES_TALK_BOW);
    this.pos.set(this.origPos);
    this.pos.add(MovieTalkBox.bowOfs);
  }

  public override void LoadContent()
  {
    int index;
    int cellSize = 32;
    index = MovieTalkBox.ANIMS_BOX;
    // cellWidth and cellHeight are reused for each anim's frame size, so after this method they
    // hold the last pointer size, 64 by 128.
    this.cellWidth = cellSize * 15;
    this.cellHeight = cellSize * 4;
    // The box frame is 480 by 128 pixels, cut at (0, 1376) on the sheet.
    this.anims[index] = new SpriteAnim(MovieTalkBox.spriteAnimShared[index], index, true, MovieTalkBox.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(0 * cellSize, 43 * cellSize), 1, this.animTimePerFrame);
    index = MovieTalkBox.ANIMS_TALK_KING;
    this.cellWidth = cellSize * 2;
    this.cellHeight = cellSize * 4;
    // The king pointer is 64 by 128 at (288, 1216) and the bow pointer sits at (352, 1216). Both
    // start playing here so that Update can advance them whichever state is active.
    this.anims[index] = new SpriteAnim(MovieTalkBox.spriteAnimShared[index], index, true, MovieTalkBox.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(9 * cellSize, 38 * cellSize), 1, this.animTimePerFrame);
    this.pointerLeftAnim = this.anims[index];
    this.pointerLeftAnim.PlayAnim(this.playSpeed);
    index = MovieTalkBox.ANIMS_TALK_BOW;
    this.cellWidth = cellSize * 2;
    this.cellHeight = cellSize * 4;
    this.anims[index] = new SpriteAnim(MovieTalkBox.spriteAnimShared[index], index, true, MovieTalkBox.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(11 * cellSize, 38 * cellSize), 1, this.animTimePerFrame);
    this.pointerRightAnim = this.anims[index];
    this.pointerRightAnim.PlayAnim(this.playSpeed);
    this.pos.x = 800f;
    this.pos.y = 800f;
    this.scale.set(MovieTalkBox.defaultScale);
    this.origin.set(0.5f);
    this.hitWidthHalf = 150f;
    this.hitHeightHalf = 150f;
    // The hit extents grow with the 2x draw scale to 300 on each side of centre, and Launch passes
    // these to the collision rect.
    this.hitWidthHalf *= this.scale.x;
    this.hitHeightHalf *= this.scale.x;
  }

  public void SetPos(Vec2 newpos) => this.SetPos(newpos.x, newpos.y);

  public void SetPos(float newx, float newy)
  {
    this.pos.set(newx, newy);
    this.origPos.set(newx, newy);
  }

  public void Launch(Vec2 spawnPos, int newTalkingIndex, float aimDir)
  {
    this.Spawn();
    this.SetPos(spawnPos);
    // A random start between 0 and 2000 shifts the phase of the bob sine computed in Update.
    this.bobTime = (float) CalnoLioBase.Rand.NextDouble() * 2000f;
    this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
    this.UpdateCollExtents();
    // A negative aim mirrors the box horizontally through scale.x, which also flips the arrow
    // offsets in Draw.
    if ((double) aimDir < 0.0)
      this.scale.x = -MovieTalkBox.defaultScale;
    else
      this.scale.x = MovieTalkBox.defaultScale;
    this.PlayAnim(MovieTalkBox.ANIMS_BOX, this.playSpeed);
  }

  public void SetText(string newText, int headType)
  {
    this.pigTalkBox.setName(newText, string.Empty, (TalkingHead) null, false, headType);
    // Head type 6 selects the bow layout and 18 the king layout; any other value keeps the current
    // state and position.
    switch (headType)
    {
      case 6:
        this.SetTalkBow();
        break;
      case 18:
        this.SetTalkKing();
        break;
    }
  }

  public override void Update(FrameTime frameTime)
  {
    base.Update(frameTime);
    float step = frameTime.GetStep() * lm;
    this.currentStateTime += step;
    this.pointerLeftAnim.Update(frameTime);
    this.pointerRightAnim.Update(frameTime);
    this.bobTime += step;
    // Takes the sine of 0.0035 times bobTime, so bobY stays in [-1, 1] and repeats every
    // 2π/0.0035, about 1795 time units.
    this.bobY = Mathf.Sin(MovieTalkBox.bobTimeMod * this.bobTime);
    // The text box follows pos each frame and ticks on the menu frame time instead of the frame
    // time passed in.
    this.pigTalkBox.DrawOffset(this.pos.x, this.pos.y);
    this.pigTalkBox.Update(MidGame.staticMidGame.menuFrameTime);
  }

  public override void Draw()
  {
    if (this.currentAnim != null)
      this.currentAnim.Update(MidGame.staticMidGame.frameTime);
    this.currentAnim.ClampFrameNum();
    PigGameObj.scrapDrawVec1.set(this.pos);
    PigGameObj.scrapDrawVec2.set(this.scale);
    this.drawPos.set(PigGameObj.scrapDrawVec1);
    // Each speaker branch draws the box and arrow shadows first, then the colored arrow displaced
    // by shadowOfsHigh. The colored box comes after the branch and the text box comes last.
    if (this.currentState == MovieTalkBox.STATES_TALK_KING)
    {
      PigGameObj.scrapDrawVec1.set(this.pos);
      PigGameObj.scrapDrawVec2.set(MovieTalkBox.kingArrowOfs);
      PigGameObj.scrapDrawVec2.multiply(this.scale);
      PigGameObj.scrapDrawVec1.add(PigGameObj.scrapDrawVec2);
      // scrapDrawVec2 held the scaled arrow offset, so it is reset to scale before it serves as
      // the draw scale.
      PigGameObj.scrapDrawVec2.set(this.scale);
      this.currentAnim.Draw(this.pos, this.angle, this.origin, PigGameObj.scrapDrawVec2, 0.0f, 0.0f, 0.0f, PigGameObj.shadowAlpha, 0);
      this.pointerLeftAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, 0.0f, 0.0f, 0.0f, PigGameObj.shadowAlpha, 0);
      PigGameObj.scrapDrawVec1.subtract(PigGameObj.shadowOfsHigh);
      this.pointerLeftAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color, 0);
    }
    else if (this.currentState == MovieTalkBox.STATES_TALK_BOW)
    {
      PigGameObj.scrapDrawVec1.set(this.pos);
      PigGameObj.scrapDrawVec2.set(MovieTalkBox.bowArrowOfs);
      PigGameObj.scrapDrawVec2.multiply(this.scale);
      PigGameObj.scrapDrawVec1.add(PigGameObj.scrapDrawVec2);
      PigGameObj.scrapDrawVec2.set(this.scale);
      this.currentAnim.Draw(this.pos, this.angle, this.origin, PigGameObj.scrapDrawVec2, 0.0f, 0.0f, 0.0f, PigGameObj.shadowAlpha, 0);
      this.pointerRightAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, 0.0f, 0.0f, 0.0f, PigGameObj.shadowAlpha, 0);
      PigGameObj.scrapDrawVec1.subtract(PigGameObj.shadowOfsHigh);
      this.pointerRightAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color, 0);
    }
    // In any other state only the box is drawn, with no shadow pass.
    PigGameObj.scrapDrawVec1.set(this.pos);
    PigGameObj.scrapDrawVec2.set(this.scale);
    this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color, 0);
    this.pigTalkBox.Draw();
  }

  /// <summary>
  /// Empty because Draw already paints this object's shadows.
  /// </summary>
  public override void DrawShadow()
  {
  }
}
