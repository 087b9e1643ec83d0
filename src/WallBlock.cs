/*
 * Base class for wall tiles. It keeps a short bump window that opens when a boosting player or a
 * fast ball hits the tile, per-side counts that block hits on covered faces, up to eight decal
 * effects stored as indices into FxDecalsGeneral.fxList with -1 meaning empty, and an optional
 * under-animation drawn below the tile in a darkened color. Update counts the bump window down and
 * advances or frees decals, Draw renders the tile and then its decals, and deletion frees every
 * decal. WallBlockMovable adds a velocity and a class flag that makes BarfedOn do nothing.
 */
using UnityEngine;

public class WallBlock : AnimSpriteObj
{
    public const int bigObjMax = 1800;
    public const int bigBigObjMax = 1800;

    public const int ANIMS_HORIZ = 0;
    public const int ANIMS_CORNER_UP_RIGHT = 1;
    public const int ANIMS_CORNER_UP_LEFT = 2;
    public const int ANIMS_CORNER_LO_LEFT = 3;
    public const int ANIMS_CORNER_LO_RIGHT = 4;
    public const int ANIMS_VERT = 5;
    public const int ANIMS_HORIZ_BLINK = 6;
    public const int ANIMS_EMPTY = 7;
    public const int ANIMS_FULL = 8;
    public const int ANIMS_END_LEFT = 9;
    public const int ANIMS_SINGLE = 10;
    public const int ANIMS_END_RIGHT = 11;
    public const int ANIMS_END_UP = 12;
    public const int ANIMS_END_DOWN = 13;
    /// <summary>
    /// Count of the upper animations, indices 0 to 13; the under animations use 20 to 23, and
    /// ANIMS_MAX is one past the last.
    /// </summary>
    protected const int ANIMS_UP_MAX = 14;
    public const int ANIMS_DOWN_UNDER_MIDDLE = 20;
    public const int ANIMS_DOWN_UNDER_LEFT = 21;
    public const int ANIMS_DOWN_UNDER_RIGHT = 22;
    public const int ANIMS_DOWN_UNDER_SINGLE = 23;
    public const int ANIMS_MAX = 24;
    public const float standardBlockSize = 64f;
    /// <summary>
    /// Indices into coveredSideCount; COVERED_SIDE_NONE (4) is past the end of that array, so it
    /// must not be passed to the covered-side methods.
    /// </summary>
    public const int COVERED_SIDE_UP = 0;
    public const int COVERED_SIDE_DOWN = 1;
    public const int COVERED_SIDE_LEFT = 2;
    public const int COVERED_SIDE_RIGHT = 3;
    public const int COVERED_SIDE_NONE = 4;
    // sprite slots of blocks that draw a second, active layer over the first
    protected const int INACTIVE_SPRITE = 0;
    protected const int ACTIVE_SPRITE = 1;
    /// <summary>
    /// One past the highest occupied decal slot as of the last UpdateDecals; it bounds the
    /// DrawDecals loop.
    /// </summary>
    private int decalCount = 0;
    // How long for the extra big bump
    public int bigBumpCounter = 0;
    /// <summary>
    /// A bump sets bigBumpCounter to this value and each Update subtracts one, so with 2 the
    /// counter stays positive for the next update and reads 0 after the second.
    /// </summary>
    private int bigBumpCoolDown = 2;
    public Vec2 bigBumpPos = new Vec2();
    protected int animUpMax = 14;
    public int[] coveredSideCount = new int[4];
    /// <summary>
    /// Each entry is an index into FxDecalsGeneral.fxList, or -1 when empty; Spawn sets all of them
    /// to -1.
    /// </summary>
    public int[] decals = new int[8];
    protected SpriteAnim currentAnimUnder;
    protected SpriteAnimation currentAnimationUnder;
    private Vec2 originUnder = new Vec2(0.5f, 0.5f);
    /// <summary>
    /// Vertical offset of the under-animation below pos, 64 by default.
    /// </summary>
    protected float cellHeightUnder = 64f;
    /// <summary>
    /// Multiplies the red, green and blue of the under-animation; 1 leaves the tile's color
    /// unchanged.
    /// </summary>
    protected float shadowDarkness = 1f;
    /// <summary>
    /// When true, Update skips the base update and Draw redraws the existing sprite 0 instead of
    /// drawing at the current position.
    /// </summary>
    public bool useStaticRendering;

    public WallBlock() : base()
    {
        wallBlockType = true;
        classFlags = 8;
    }

    public override void Unload()
    {
        base.Unload();
        if (currentAnimationUnder != null)
        {
            currentAnimationUnder.DestorySprites();
        }
    }

    /// <summary>
    /// The bump counter and decals are updated even under static rendering.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        if (!useStaticRendering)
            base.Update(frameTime);

        if (bigBumpCounter > 0)
        {
            bigBumpCounter--;
        }

        UpdateDecals(frameTime);
    }

    /// <summary>
    /// Snapping moves pos, so the collision rectangle and extents are rebuilt from the new position
    /// to keep collision in line with the drawn tile.
    /// </summary>
    public void GridSnapUpdate()
    {
        SnapToGrid();
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }

    /// <summary>
    /// Only a boosting player hitting a block with collision on opens the bump window, and the pig
    /// tail position is recorded as bigBumpPos; the base handler runs in every case and supplies
    /// the result.
    /// </summary>
    public override bool PlayerBumped(Player bumpPlayer)
    {
        if (collOn)
        {
            // Boosting counts as a bigger action
            if (bumpPlayer.IsBoosting())
            {
                bigBumpPos.set(bumpPlayer.pigTail.pos);
                bigBumpCounter = bigBumpCoolDown;
            }
        }

        return base.PlayerBumped(bumpPlayer); ;
    }

    /// <summary>
    /// The hit details are not used. The call goes through the virtual BallBumped, so a subclass
    /// override handles both paths.
    /// </summary>
    public override bool BallBumpedDetail(CollHit collHit, BallObj ballObj)
    {
        return BallBumped(ballObj);
    }

    public override bool BallBumped(BallObj ballObj)
    {
        if (collOn && ballObj.CollOn())
        {
            // Ball is moving fast enough to count as a 'bump'
            float hitSpeed = 0.4f;
            // Example: a velocity of (0.3, 0.3) has length about 0.42, above 0.4, so it counts;
            // (0.2, 0.2), at about 0.28, does not.
            if (ballObj.vel.length() > hitSpeed)
            {
                bigBumpPos.set(ballObj.pos);
                bigBumpCounter = bigBumpCoolDown;
            }
        }
        return base.BallBumped(ballObj);
    }

    public void ClearCoveredSides()
    {
        for (int i = 0; i < coveredSideCount.Length; i++)
        {
            coveredSideCount[i] = 0;
        }
    }

    /// <summary>
    /// A side can be hit only while nothing covers it; the count lets several objects cover the
    /// same side at once.
    /// </summary>
    public override bool CoveredSideCanHit(int hitSide)
    {
        if (coveredSideCount[hitSide] > 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Picks the side facing testPos by the larger axis distance, with ties going to the vertical
    /// sides, and treats positive y as down. For example, an offset of (10, -3) gives
    /// COVERED_SIDE_RIGHT and (5, 5) gives COVERED_SIDE_DOWN.
    /// </summary>
    public override int CoveredSideFind(Vec2 testPos)
    {
        int result = 0;
        
        float xDist = (testPos.x - pos.x);
        float yDist = (testPos.y - pos.y);
        if (Mathf.Abs(xDist) > Mathf.Abs(yDist))
        {
            if (xDist > 0)
            {
                result = COVERED_SIDE_RIGHT;
            }
            else
            {
                result = COVERED_SIDE_LEFT;
            }
        }
        else
        {
            if (yDist > 0)
            {
                result = COVERED_SIDE_DOWN;
            }
            else
            {
                result = COVERED_SIDE_UP;
            }
        }

        return result;
    }
    public override void CoveredSideAdd(int newSide)
    {
        coveredSideCount[newSide]++;
    }
    public override void CoveredSideRemove(int newSide)
    {
        if (coveredSideCount[newSide] < 0)
        {
            int crashTest = 0;
            crashTest++;
        }
        else
        {
            coveredSideCount[newSide]--;
        }
    }

    /// <summary>
    /// Deletes each referenced effect and empties its slot, so the pooled effects are released
    /// along with the block.
    /// </summary>
    private void DeleteDecals()
    {
        for (int i = 0; i < decals.Length; i++)
        {
            if (decals[i] > -1)
            {
                FxDecalsGeneral.fxList[decals[i]].SetDeleted();
                decals[i] = -1;
           }
        }
        decalCount = 0;
    }

    /// <summary>
    /// Decals are freed only when the flag is being set to true; SetDeleted frees them as well, so
    /// both deletion paths clear them.
    /// </summary>
    public override void Deleted(bool value)
    {
        base.Deleted(value);

        // Get rid of any decals when the block deletes
        if (value == true)
        {
            DeleteDecals();
        }
    }

    public override void SetDeleted()
    {
        base.SetDeleted();

        // Get rid of any decals when the block deletes
        DeleteDecals();
    }

    // Used for initiial Load
    public override void Spawn()
    {
        base.Spawn();

        // The array initializer leaves every slot at 0, which is a valid fxList index, so the
        // slots are set to -1 before any decal is added.
        for (int i = 0; i < decals.Length; i++)
        {
            decals[i] = -1;
        }

        decalCount = 0;
    }

    /// <summary>
    /// Adds one or two decal effects where barf hits a wall. Nothing happens when class flag bit
    /// 8192 is set, as WallBlockMovable sets it, when the block is breakable, or when
    /// MidGame.barfOption is at or below BARF_OPTION_LEAST. The shared static FxInfoPack.staticPack
    /// is cleared and filled before the launch, and the optional second launch reuses it with only
    /// renderMode changed.
    /// </summary>
    public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
    {
        if ((classFlags & 8192) > 0) return;
        if (breakable == false)
        {
            if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
            {
                FxInfoPack.staticPack.Clear();

                // A normal with y above 0.9, on a level that draws floor under walls, gets a floor
                // decal at hitPos itself, since slideDist 0 makes the offset zero; hitPos (100,
                // 200) stays (100, 200).
                if (hitNormal.y > 0.90f && MidGame.CurrentLevel().drawFloorUnderWalls == true)
                {
                    FxInfoPack.staticPack.startPos.set(hitNormal);
                    float slideDist = 0f;
                    FxInfoPack.staticPack.startPos.multiply(slideDist);
                    FxInfoPack.staticPack.startPos.add(hitPos);
                    FxInfoPack.staticPack.launchAngle = 0f;
                    FxInfoPack.staticPack.newIdleAnimIndex = 2;
                }
                else
                {
                    // Otherwise the decal starts 16 units against the normal and is turned to the
                    // normal's angle in degrees; normal (1, 0) at hitPos (100, 200) starts at (84,
                    // 200).
                    Vec2 cardVec = MathHelp.VecToCardinal(hitNormal);
                    FxInfoPack.staticPack.startPos.set(hitNormal);
                    float angle = MathHelp.toDegrees(MathHelp.VectorToAng(hitNormal));
                    float tempScalar = -16f;
                    FxInfoPack.staticPack.startPos.multiply(tempScalar);
                    FxInfoPack.staticPack.startPos.add(hitPos);
                    FxInfoPack.staticPack.launchAngle = angle;
                    FxInfoPack.staticPack.newIdleAnimIndex = 1;
                }

                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.randomizeFrame = true;

                // One random grey from 0.5 up to 1.0 is used for all three color channels.
                float tempAlpha = 0.5f + ((float)CalnoLioBase.Rand.NextDouble() * 0.50f);
                FxInfoPack.staticPack.newRed = tempAlpha;
                FxInfoPack.staticPack.newGreen = tempAlpha;
                FxInfoPack.staticPack.newBlue = tempAlpha;

                FxInfoPack.staticPack.startScale = 2f;
                FxInfoPack.staticPack.fxType = 4;
                FxInfoPack.staticPack.endScale = 2f;
                FxInfoPack.staticPack.lifetime = 20000;
                FxInfoPack.staticPack.renderMode = 0;

                FxDecalsGeneral fx = FxDecalsGeneral.LaunchNew();
                // LaunchNew can return null, and then no decal is recorded.
                if (fx != null)
                {
                    AddDecal(fx.index);
                }

                // A second decal, with renderMode 1, is added half the time.
                if (CalnoLioBase.Rand.NextDouble() < 0.5)
                {
                    FxInfoPack.staticPack.renderMode = 1;

                    fx = FxDecalsGeneral.LaunchNew();
                    if (fx != null)
                    {
                        AddDecal(fx.index);
                    }
                }
            }
        }
    }

    public void MakeFlash()
    {
        MakeFlash(3f, pos);
    }

    public void MakeFlash(float flashSize, Vec2 newPos)
    {
        FxInfoPack.staticPack.Clear();

        FxInfoPack.staticPack.startPos.set(newPos);
        FxInfoPack.staticPack.newIdleAnimIndex = 0;
        FxInfoPack.staticPack.newLoopingAnim = false;

        FxInfoPack.staticPack.startScale = flashSize;
        FxInfoPack.staticPack.endScale = flashSize;

        FlashObj.LaunchGroupSpread((1));
    }

    /// <summary>
    /// Stores the index in the first empty slot; if all eight slots are taken, the index is not
    /// recorded. decalCount is not raised here, so a decal in a new highest slot is first drawn
    /// after the next UpdateDecals.
    /// </summary>
    public virtual void AddDecal(int newDecalIndex)
    {
        for (int i = 0; i < decals.Length; i++)
        {
            if (decals[i] < 0)
            {
                decals[i] = newDecalIndex;
                break;
            }
        }
    }

    /// <summary>
    /// Updates each live decal, frees the ones that died or were deleted, and recomputes decalCount
    /// as one past the highest slot still in use; with slots {3, -1, 7, -1, ...} it becomes 3.
    /// </summary>
    public void UpdateDecals(FrameTime frameTime)
    {
        decalCount = 0;
        for (int i = 0; i < decals.Length; i++)
        {
            if (decals[i] > -1)
            {
                FxDecalsGeneral tempFx = FxDecalsGeneral.fxList[decals[i]];

                tempFx.Update(frameTime);

                if (tempFx.IsDead() || tempFx.Deleted())
                {
                    tempFx.SetDeleted();
                    decals[i] = -1;
                }
                else
                {
                    decalCount = i + 1;
                }
            }
        }
    }

    public void DrawDecals()
    {
        for (int i = 0; i < decalCount; i++)
        {
            if (decals[i] > -1)
            {
                FxDecalsGeneral.fxList[decals[i]].Draw();
            }
        }
    }

    public void PlayAnimUnder(int index, float playSpeed)
    {
        currentAnimUnder = anims[index];
        currentAnimUnder.PlayAnim(playSpeed);
    }

    /// <summary>
    /// Creates one sprite for the under-animation, placed cellHeightUnder below pos and darkened by
    /// shadowDarkness; currentAnimationUnder must already be set.
    /// </summary>
    public void SetupAnimUnder()
    {
        currentAnimationUnder.CreateSprites(1);
        scrapDrawVec1.set(pos);
        scrapDrawVec1.y += cellHeightUnder;
        currentAnimationUnder.SetupSprite(0, false, originUnder, 0, scrapDrawVec1, angle, scale, shadowDarkness * Red(), shadowDarkness * Green(), shadowDarkness * Blue(), Alpha());
    }

    /// <summary>
    /// Batched form of the same placement and color; it is skipped when there is no
    /// under-animation.
    /// </summary>
    public void AddQuad()
    {
        if (currentAnimationUnder != null)
        {
            Color tempColor = new Color(shadowDarkness * Red(), shadowDarkness * Green(), shadowDarkness * Blue(), (Alpha()));
            scrapDrawVec1.set(pos);
            scrapDrawVec1.y += cellHeightUnder;
            currentAnimationUnder.AddQuad(BatchQuad.DrawMode.WallUnder, 0, scrapDrawVec1, angle, originUnder, tempColor, scale);
        }
    }

    /// <summary>
    /// Advances the under-animation with the global frame time and redraws its sprite 0, so
    /// SetupAnimUnder must have run first.
    /// </summary>
    protected void DoDrawUnder()
    {
        currentAnimationUnder.Update(MidGame.staticMidGame.frameTime);
        currentAnimationUnder.RedrawSprite(0);
    }

    public override void Draw()
    {
        if (useStaticRendering)
            currentAnimation.RedrawSprite(0);
        else
            currentAnimation.Draw(0, pos, angle, origin, scale, color);

        // Decals are drawn after the tile in both rendering modes.
        DrawDecals();
    }
}

public class WallBlockMovable : WallBlock
{
    protected Vec2 vel = new Vec2();

    public WallBlockMovable() : base()
    {
        classFlags = 72;
        // The 8192 bit makes BarfedOn return at once, so movable blocks get no barf decals.
        classFlags |= 8192;
    }

    public override Vec2 GetVelocity()
    {
        return vel;
    }
}
