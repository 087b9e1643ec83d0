/*
 * Runs a pooled pillbug that rides on a paddle object. StaticLoad builds two fixed pools of 50,
 * one for the game and one for the editor, and marks every object deleted. LaunchObj takes the
 * first free slot the current level accepts, and Launch resets the per-ride state. In the idle
 * state, each gameplay frame copies the paddle's position plus fixed seat offsets, eases a
 * vertical draw offset against the paddle's movement, and switches to a fall animation after
 * sustained fast movement. When the BumpedEdge offset and the slide offset together pass 80 units
 * either way, a PillBugOnFoot takes the rider's drawn position and the rider deletes itself.
 */
using System.IO;
using UnityEngine;

public sealed class PillBugRidingPaddle : PillBugBase
{
    /// <summary>
    /// Shared by every instance. StaticLoad loads it once, and it must exist before any LoadContent
    /// call builds animations.
    /// </summary>
    private static SpriteSheet spriteSheet = null;
    /// <summary>
    /// Every constructor assigns a new array to this static field. LoadContent passes its per-index
    /// entries into each SpriteAnim.
    /// </summary>
    private static SpriteAnimShared[] spriteAnimShared = null;
    /// <summary>
    /// Animation indices into anims. Update uses the raw values 1 and 2 for the fall animations, so
    /// these numbers must stay in step with those literals.
    /// </summary>
    private const int ANIMS_SITTING = 0;
    private const int ANIMS_FALL_LEFT = 1;
    private const int ANIMS_FALL_RIGHT = 2;
    private const int ANIMS_FALL_LEFT_MID = 3;
    private const int ANIMS_FALL_RIGHT_MID = 4;
    private const int ANIMS_MAX = 5;
    public float playSpeed = 1.0F;
    /// <summary>
    /// Read from PillBugOnFoot when this type initializes, so riders and on-foot bugs use the same
    /// scale.
    /// </summary>
    private static float defaultScale = PillBugOnFoot.defaultScale;
    public const int objMax = 50;
    /// <summary>
    /// Points at whichever pool was used last. Each LaunchObj overload repoints it before
    /// searching.
    /// </summary>
    private static PillBugRidingPaddle[] objList = null;
    private static PillBugRidingPaddle[] objListGame = null;
    private static PillBugRidingPaddle[] objListEditor = null;

    /// <summary>
    /// The paddle the bug sits on. This class only ever clears it, and while it is null the idle
    /// state leaves pos alone and skips the fall-off test.
    /// </summary>
    public PigGameObj myPaddle = null;
    /// <summary>
    /// Paddle position from the previous idle frame. Subtracting it from the current paddle
    /// position gives the per-frame vertical movement.
    /// </summary>
    private Vec2 oldPaddlePos = new Vec2();
    /// <summary>
    /// Draw-only offset added to pos when drawing and when spawning the on-foot bug. Launch zeroes
    /// it, and only its y changes afterwards.
    /// </summary>
    private Vec2 slideDrawOfs = new Vec2();
    /// <summary>
    /// Changed by BumpedEdge in steps of padBumpSize. Together with slideDrawOfs.y it decides the
    /// fall-off in CheckFallOff.
    /// </summary>
    private float padOfsY = 0.0F;
    private static float padBumpSize = 10.0F;
    private float oldMoveDir = 0.0F;
    /// <summary>
    /// Horizontal seat offset from the paddle, rolled once per Launch in the range 16 to 31.
    /// </summary>
    private float padOfsX = 0.0F;
    private static float padOfsXMax = 16.0F;
    /// <summary>
    /// How long the paddle must keep moving more than 0.1 units per frame before a fall animation
    /// replaces sitting.
    /// </summary>
    private float fastTimeMax = 350.0F;
    private float fastTime = 0.0F;

    /// <summary>
    /// Sets a 32 by 32 cell and hit box. hitWidthSquared comes from the half width: 16 * 16 = 256.
    /// </summary>
    public PillBugRidingPaddle()
    {
        classType = PigGameObj.CLASS_PILLBUG_RIDING_PADDLE;
        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 32.0F / 2.0F;
        hitHeightHalf = 32.0F / 2.0F;
        drawOffsetY = 32.0F;
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
        flySpeed = 0.4F;
    }
    /// <summary>
    /// Creates both pools only on the first call, but every call marks all 100 objects deleted,
    /// clearing riders left from earlier play. Afterwards objList points at the editor pool.
    /// </summary>
    public static void StaticLoad()
    {
      if (spriteSheet == null)
      {
        spriteSheet = new SpriteSheet("data/playeranims.png");
      }
      if (objListGame == null)
      {
        objListGame = new PillBugRidingPaddle[PillBugRidingPaddle.objMax];
        for (int i = 0; i < objListGame.Length; i++)
        {
          objListGame[i] = new PillBugRidingPaddle();
          objListGame[i].LoadContent();
        }
        objListEditor = new PillBugRidingPaddle[PillBugRidingPaddle.objMax];
        for (int j = 0; j < objListEditor.Length; j++)
        {
          objListEditor[j] = new PillBugRidingPaddle();
          objListEditor[j].LoadContent();
        }
      }
      objList = objListGame;
      for (int k = 0; k < objList.Length; k++) {
        objList[k].SetDeleted();
      }
      objList = objListEditor;
      for (int m = 0; m < objList.Length; m++) {
        objList[m].SetDeleted();
      }
    }

    /// <summary>
    /// Builds five animations from 32-pixel cells of the shared sheet. Sitting loops over 2 frames
    /// starting at pixel (896, 896), and each fall pose is a single frame. Looping is off for
    /// indices 1 and 3.
    /// </summary>
    public override void LoadContent()
    {
        int i = 32;
        cellWidth = i;
        cellHeight = i;
        int j = 0;
        anims[j] = new SpriteAnim(spriteAnimShared[j], j, true, spriteSheet, cellWidth, cellHeight, 0, new Point(28 * i, 28 * i), 2, animTimePerFrame);
        j = 1;
        anims[j] = new SpriteAnim(spriteAnimShared[j], j, false, spriteSheet, cellWidth, cellHeight, 0, new Point(30 * i, 28 * i), 1, animTimePerFrame);
        j = 2;
        anims[j] = new SpriteAnim(spriteAnimShared[j], j, true, spriteSheet, cellWidth, cellHeight, 0, new Point(31 * i, 28 * i), 1, animTimePerFrame);
        j = 3;
        anims[j] = new SpriteAnim(spriteAnimShared[j], j, false, spriteSheet, cellWidth, cellHeight, 0, new Point(31 * i, 29 * i), 1, animTimePerFrame);
        j = 4;
        anims[j] = new SpriteAnim(spriteAnimShared[j], j, true, spriteSheet, cellWidth, cellHeight, 0, new Point(30 * i, 29 * i), 1, animTimePerFrame);
        PlayAnim(ANIMS_SITTING, playSpeed);
        pos.x = 600.0F;
        pos.y = 600.0F;
        Scale(defaultScale);
        origin.@set(0.5F);
    }

    /// <summary>
    /// Picks the editor or game pool by editorActive. Returns the first deleted object that the
    /// current level registers with a non-negative result, or null when no slot qualifies.
    /// </summary>
    public static PillBugRidingPaddle LaunchObj(Vec2 newSpawnPos)
    {
      if (PigGameBase.editorActive) {
        objList = objListEditor;
      } else {
        objList = objListGame;
      }
      for (int i = 0; i < objList.Length; i++) {
        if ((objList[i].Deleted()) && (MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)) {
          objList[i].Launch(newSpawnPos);
          return objList[i];
        }
      }
      return null;
    }

    /// <summary>
    /// Level-file variant that always uses the game pool. It reads the saved data into the object
    /// first, then launches it at the position that data set.
    /// </summary>
    public static PillBugRidingPaddle LaunchObj(StringReader scanner, bool verbose)
    {
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
          if ((objList[i].Deleted()) && (MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0))
            {
                objList[i].LoadLevelData(scanner, verbose);
                objList[i].Launch(objList[i].pos);
                return objList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Resets all ride state so a recycled pool object starts clean. Outside the editor it enters
    /// STATE_INIT, which the next gameplay Update turns into idle; in the editor it only shows the
    /// sitting animation.
    /// </summary>
    public void Launch(Vec2 newPos)
    {
        specialAttribute = PigGameObj.SA_PILLBUG_RIDING_PADDLE;
        Spawn();
        partType = -1;
        pos.@set(newPos);
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        stuckInsideSameCount = 0;
        hadPlayerCollision = false;
        myPaddle = null;
        lastHitPillBug = null;
        oldMoveDir = 0.0F;
        oldPaddlePos.@set(pos);
        slideDrawOfs.@set(0.0F);
        padOfsY = 0.0F;
        // Rand.Next excludes its upper bound, so this gives 16 plus 0 to 15. For example, a roll
        // of 7 seats the bug 23 units to the right of the paddle.
        padOfsX = padOfsXMax + ((float) CalnoLioBase.Rand.Next(0, (int) padOfsXMax));
        Scale(defaultScale);
        CollOn(true);
        vel.@set(0.0F);
        kh.@set(pos);
        lastSpawnPos.@set(pos);
        oldVel.@set(vel);
        if (!PigGameBase.editorActive)
        {
          SetState(STATE_INIT);
        }
        else
        {
          PlayAnim(ANIMS_SITTING, playSpeed);
        }
        angle = 0.0F;
    }

    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
      anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
      spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// Riders can never be eaten; DamageHit below likewise ignores damage by returning false.
    /// </summary>
    public override bool EatenByPig(Player newEaterPlayer)
    {
        return false;
    }

    public override bool DamageHit(DamageInfo damageInfo)
    {
        return false;
    }

    public override void SetDeleted()
    {
        base.SetDeleted();
        SetState(STATE_DELETED);
        myPaddle = null;
    }

    /// <summary>
    /// Entry work runs only on a real state change. Entering idle mirrors the sprite if the closest
    /// player is to the left, starts sitting, and seeds currentStateTime with a random value below
    /// 500.
    /// </summary>
    public override void SetState(int newState)
    {
        if (currentState != newState)
        {
            base.SetState(newState);
            switch (currentState)
            {
              case STATE_IDLE:
                {
                  if (MidGame.ClosestCurrentPlayer(pos).pos.x < pos.x) {
                    scale.x = (-scale.x);
                  }
                  PlayAnim(ANIMS_SITTING, playSpeed);
                  currentStateTime = (500.0F * ((float) CalnoLioBase.Rand.NextDouble()));
                  break;
                }
            }
        }
    }

    public override void PostDraw()
    {
        base.PostDraw();
        Draw();
    }

    /// <summary>
    /// Each bump moves the seat offset 10 units, with the flag choosing the sign. Bumps add up with
    /// no limit here, and CheckFallOff turns a large total into a fall.
    /// </summary>
    public void BumpedEdge(bool upSide)
    {
        if (upSide)
        {
          padOfsY += padBumpSize;
        }
        else
        {
          padOfsY = (padOfsY - padBumpSize);
        }
    }

    /// <summary>
    /// For example, after 7 upward bumps padOfsY is 70; with slideDrawOfs.y eased to 32 the sum is
    /// 102, past 80, so the bug falls off. A sum of exactly 80 does not trigger it.
    /// </summary>
    private bool CheckFallOff()
    {
        float fallOffDist = 80.0F;
        if ((padOfsY + slideDrawOfs.y > fallOffDist) || (padOfsY + slideDrawOfs.y < -fallOffDist)) {
          return true;
        }
        return false;
    }

    /// <summary>
    /// The base update is skipped in the editor. The collision rectangle is refreshed at the end of
    /// every frame, whether or not gameplay runs, except on the frame the bug falls off.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        float stepAdjSpeed = frameTime.GetStep() * lm;
        if (!PigGameBase.editorActive) {
          base.Update(frameTime);
        }
        if (PigGameBase.staticGame.LevelGameplayRunning())
        {
          currentStateTime = (currentStateTime + stepAdjSpeed);
            switch (currentState)
            {
              case STATE_INIT:
                  SetState(STATE_IDLE);
                  break;
              case STATE_IDLE:
                {
                  if (myPaddle != null)
                    {
                        int moveDir = currentAnim.AnimIndex();
                        float fastMoveDir = 0.1F;
                        // Positive when the paddle's y grew since last frame. Movement within ±0.1
                        // counts as still and clears fastTime.
                        float y = myPaddle.pos.y - oldPaddlePos.y;
                      // Reset every frame, so sitting returns as soon as fast movement stops, and
                      // stays until fastTime reaches fastTimeMax.
                      int newIndex = ANIMS_SITTING;
                      float slideAmt = 0.05F;
                        if (y > fastMoveDir)
                        {
                          // Keeps accumulating even if the paddle reverses between the two fast
                          // branches; only a still frame clears it.
                          fastTime = (fastTime + stepAdjSpeed);
                          if (fastTime >= fastTimeMax) {
                            newIndex = 1;
                          }
                          // A Lerp factor of 0.05 covers 5% of the remaining distance per frame.
                          // From 0 toward -20 that gives -1, then -1.95.
                          slideDrawOfs.y = Mathf.Lerp(slideDrawOfs.y, -20.0F, slideAmt);
                        }
                        else if (y < -fastMoveDir)
                        {
                          fastTime = (fastTime + stepAdjSpeed);
                          if (fastTime >= fastTimeMax) {
                            newIndex = 2;
                          }
                          slideDrawOfs.y = Mathf.Lerp(slideDrawOfs.y, 32.0F, slideAmt);
                        }
                        else
                        {
                          fastTime = 0.0F;
                          slideDrawOfs.y = Mathf.Lerp(slideDrawOfs.y, 0.0F, slideAmt);
                        }
                        // Restarts the animation only on a change, so a playing animation is not
                        // reset every frame.
                        if (currentAnim.AnimIndex() != newIndex) {
                          PlayAnim(newIndex, playSpeed);
                        }
                        // Stored before pos is rebuilt, so next frame's delta compares paddle to
                        // paddle rather than to the offset seat position.
                        oldPaddlePos.@set(myPaddle.pos);
                        pos.@set(myPaddle.pos);
                        pos.x = (pos.x + padOfsX);
                        pos.y = (pos.y + padOfsY);
                        oldMoveDir = y;
                    }
                  break;
                }
            }
          if ((myPaddle != null) && CheckFallOff())
            {
                // pos already includes padOfsX and padOfsY from the state code, so only the
                // slide offset is added: the on-foot bug starts where the rider was drawn.
                scrapVec1.@set(pos);
                scrapVec1.add(slideDrawOfs);
                // Returns null when the on-foot pool has no usable slot. The rider then stays, and
                // the same check runs again next frame.
                PillBugOnFoot launchObj = PillBugOnFoot.LaunchObj(scrapVec1);
                if (launchObj != null)
                {
                    launchObj.SetLedgeTeeter();
                    // The return skips the collision update for the now-deleted rider.
                    SetDeleted();
                    return;
                }
            }
        }
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }

    /// <summary>
    /// drawComplete makes repeated calls, such as the one from PostDraw, draw nothing until the
    /// flag is cleared.
    /// </summary>
    public override void Draw()
    {
        if (!drawComplete)
        {
          scrapDrawVec1.@set(pos);
          scrapDrawVec1.add(slideDrawOfs);
          currentAnim.Draw(scrapDrawVec1, angle, origin, scale, color);
          drawComplete = true;
        }
    }
}
