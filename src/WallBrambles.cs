// WallBrambles
public sealed class WallBrambles : WallBreakableBlock
{
    /// <summary>
    /// The class fields below are shared tuning values for every bramble: the idle wait before a
    /// growth attempt (growCheckTime), the length of a grow slide (growTime), the distance a sprout
    /// moves (growSize), and the half-length of the line used to test the target cell
    /// (testBlockWidth).
    /// </summary>
    private static float centerMoveRange = 7f;
    private static float startingTimeOffsetAdd = 1f;
    private static float growCheckTime = 2000f;
    private static float testBlockWidth = 31f;
    private static float growTime = 2000f;
    private static float growSize = 64f;
    /// <summary>
    /// Frame speed for the growing state and for the vine layers while burning. The idle state and
    /// the body animation while burning use playSpeedSlow instead.
    /// </summary>
    public float playSpeed;
    public float playSpeedSlow;
    private static SpriteAnimationSet spriteAnimSet;
    public const int ANIMS_VINES = 0;
    public const int ANIMS_MAX = 2;
    public const int STATE_IDLE = 0;
    public const int STATE_GROWING = 1;
    public const int STATE_BURNING = 2;
    /// <summary>
    /// STATE_INIT has no case in SetState. It is handled once in Update, which picks random
    /// animation frames and then switches to STATE_IDLE.
    /// </summary>
    public const int STATE_INIT = 3;
    private int shapeType;
    private Vec2[] wheatDrawOfs;
    private float slideSpeed;
    private Vec2 startSide;
    private Vec2 diffSide;
    private float diffLenSquared;
    private Vec2 targetGrowPosStart;
    private Vec2 targetGrowPos;
    private Vec2 growVector;
    private float burningTime;
    private float smokeTime;
    private DelayTimer neighborBurnTimer;
    private DelayTimer fireTimer;
    private int testFlags;
    /// <summary>
    /// Holds one slot per grow direction, indexed 0 to 3 by growIndexNew. A slot counts as free
    /// again when it is null or when the plant in it is deleted.
    /// </summary>
    private WallBrambles[] grownPlants;
    private float defaultScale;
    private SpriteAnimation vineAnimBack;
    private SpriteAnimation vineAnim;
    private const int wheatPiecesMax = 1;
    private const int objMax = 1800;
    /// <summary>
    /// Points at either objListGame or objListEditor. LaunchObj re-points it before every search,
    /// and Explode scans whichever pool it points at.
    /// </summary>
    public static WallBrambles[] objList;
    private static WallBrambles[] objListGame;
    private static WallBrambles[] objListEditor;
    private static float startingTimeOffset;
    private float growAngle;
    private int growIndexNew;
    /// <summary>
    /// A shared round-robin counter from 0 to 3. Each Launch takes the next value as that plant's
    /// starting grow direction and flip. BallBumped also reads it to skew its push.
    /// </summary>
    public static int growIndexNext;
    private int growIndexMine;
    /// <summary>
    /// A parent and child link between a bramble and the sprout it is growing. While currentChild
    /// is set, the parent does not try to grow again.
    /// </summary>
    private WallBrambles currentChild;
    private WallBrambles currentParent;

    // FIELDS //
    public WallBrambles()
    {
        playSpeed = 1f / 12f;
        playSpeedSlow = 1f / 24f;
        shapeType = 0;
        // The Vec2 entries are created once here, so Launch can randomise them in place each time
        // the pooled object is reused.
        wheatDrawOfs = new Vec2[1];
        for (int i = 0; i < wheatDrawOfs.Length; i++)
        {
            wheatDrawOfs[i] = new Vec2();
        }
        slideSpeed = 0.3f;
        startSide = new Vec2();
        diffSide = new Vec2();
        diffLenSquared = 1f;
        targetGrowPosStart = new Vec2();
        targetGrowPos = new Vec2();
        // A placeholder. Each growth attempt in Update overwrites growVector with a 64-unit vector
        // rotated to the chosen direction.
        growVector = new Vec2(32f, 0f);
        burningTime = 2000f;
        smokeTime = 1500f;
        // Both timers are measured in the same units as the step added in Update. While the
        // bramble burns, neighbours are probed every 1000 and a flame puff is emitted every 180.
        neighborBurnTimer = new DelayTimer(1000f);
        fireTimer = new DelayTimer(180f);
        testFlags = 37;
        // Four slots, one for each 90-degree grow direction.
        grownPlants = new WallBrambles[4];
        defaultScale = 2.65f;
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 16f;
        hitHeightHalf = 16f;
        worldType = 8;
        breakable = true;
        classType = 126;
        collFlags = 71;
    }

    // STATE //
    public override void SetState(int newState)
    {
        // Every state change restarts currentStateTime at 0. The GROWING lerp and the BURNING
        // timeline both depend on this reset.
        this.currentState = newState;
        this.currentStateTime = 0f;
        switch (this.currentState)
        {
            case STATE_IDLE:
                this.CollOn(true);
                this.PlayAnim(0, this.playSpeedSlow);
                // vineAnim and vineAnimBack are only created in Launch. SetState must therefore
                // not be called on an object that has never been launched.
                this.vineAnim.Play(0, this.playSpeedSlow);
                this.vineAnimBack.Play(0, this.playSpeedSlow);
                this.vineAnim.CurrentFrame(1);
                this.vineAnimBack.CurrentFrame(2);
                // Collision extents are refreshed on entering idle because a finished sprout has
                // just moved. GROWING skips this step because Update refreshes the extents every
                // frame while the sprout slides.
                this.UpdateCollExtents();
                break;
            case STATE_GROWING:
                this.CollOn(true);
                this.PlayAnim(0, this.playSpeed);
                this.vineAnim.Play(0, this.playSpeed);
                this.vineAnimBack.Play(0, this.playSpeed);
                this.vineAnim.CurrentFrame(1);
                this.vineAnimBack.CurrentFrame(2);
                break;
            case STATE_BURNING:
                this.neighborBurnTimer.reset();
                this.fireTimer.reset();
                this.CollOn(true);
                this.PlayAnim(0, this.playSpeedSlow);
                this.vineAnim.Play(0, this.playSpeed);
                this.vineAnimBack.Play(0, this.playSpeed);
                this.vineAnim.CurrentFrame(1);
                this.vineAnimBack.CurrentFrame(2);
                this.UpdateCollExtents();
                break;
        }
    }

    // LOADING //
    public static void StaticLoad()
    {
        // The sprite set and both pools are built only on the first call. Every later call just
        // marks all 1800 slots of each pool as deleted, which clears every bramble.
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 2, 32, 32);
            int gridEnd = 64;
            int sheetColumn = 1;
            int sheetRow = 12;
            // Sets up animation 0 from the sheet at column 1, row 12, using 32x32 cells and a
            // frame count of 3.
            spriteAnimSet.InitAnimData(0, true, gridEnd, gridEnd, 32, 32, new Point(sheetColumn, sheetRow), 3);
            sheetColumn++;
        }
        if (objListGame == null)
        {
            objListGame = new WallBrambles[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new WallBrambles();
                objListGame[i].LoadContent();
            }
            objListEditor = new WallBrambles[objMax];
            for (int j = 0; j < objListEditor.Length; j++)
            {
                objListEditor[j] = new WallBrambles();
                objListEditor[j].LoadContent();
            }
        }
        objList = objListGame;
        int gameSlot = 0;
        while (gameSlot < objList.Length)
        {
            objList[gameSlot].SetDeleted();
            gameSlot++;
        }
        // Ends with objList pointing at the editor pool. This is harmless because each LaunchObj
        // chooses a pool again before it searches.
        objList = objListEditor;
        int editorSlot = 0;
        while (editorSlot < objList.Length)
        {
            objList[editorSlot].SetDeleted();
            editorSlot++;
        }
    }

    public override void LoadContent()
    {
        this.pos.x = 800f;
        this.pos.y = 800f;
        this.scale.set(2f);
        this.origin.set(0.5f);
        this.hitWidthHalf = 16f;
        this.hitHeightHalf = 16f;
        // Both half-extents are scaled by scale.x, so 16 becomes 32 when the scale is 2.
        this.hitWidthHalf *= this.scale.x;
        this.hitHeightHalf *= this.scale.x;
    }

    public void Launch(Vec2 spawnPos, int newShapeType)
    {
        this.Spawn();
        this.pos.set(spawnPos);
        this.angle = 0f;
        this.SetColor(1f, 1f, 1f, 1f);
        // Creates three animations. currentAnimation has two sprites, and vineAnim and
        // vineAnimBack have one each. All of them start at the plant's position, angle, scale and
        // colour.
        this.currentAnimation = spriteAnimSet.NewAnimation(0, this.animTimePerFrame, this.playSpeed);
        this.currentAnimation.CreateSprites(2);
        this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
        this.currentAnimation.SetupSprite(1, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
        this.vineAnim = spriteAnimSet.NewAnimation(0, this.animTimePerFrame, this.playSpeed);
        this.vineAnim.CreateSprites(1);
        this.vineAnim.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
        this.vineAnimBack = spriteAnimSet.NewAnimation(0, this.animTimePerFrame, this.playSpeed);
        this.vineAnimBack.CreateSprites(1);
        this.vineAnimBack.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
        // Puts the plant in STATE_INIT. Its first gameplay Update will then randomise its frames
        // and enter idle.
        this.SetState(STATE_INIT);
        this.scale.set(2f);
        this.growIndexMine = 0;
        float drawOfsRangeX = 20f;
        float drawOfsRangeY = 20f;
        for (int i = 0; i < this.wheatDrawOfs.Length; i++)
        {
            // Each offset is uniform in [-10, 10) on both axes, because NextDouble() * 20 - 10
            // spans that range.
            this.wheatDrawOfs[i].set((float)CalnoLioBase.Rand.NextDouble() * drawOfsRangeX - drawOfsRangeX * 0.5f, (float)CalnoLioBase.Rand.NextDouble() * drawOfsRangeY - 0.5f * drawOfsRangeY);
        }
        this.neighborBurnTimer.reset();
        this.fireTimer.reset();
        // Takes the next round-robin index and advances the shared counter, wrapping after 3.
        // Consecutive launches therefore get 0, 1, 2, 3, 0, and so on.
        this.growIndexNew = WallBrambles.growIndexNext;
        WallBrambles.growIndexNext++;
        if (WallBrambles.growIndexNext >= 4)
        {
            WallBrambles.growIndexNext = 0;
        }
        this.currentParent = null;
        this.currentChild = null;
        for (int j = 0; j < this.grownPlants.Length; j++)
        {
            this.grownPlants[j] = null;
        }
        // flipIndex is growIndexNew minus 1, wrapped so that 0 becomes 3. For example,
        // growIndexNew 0 gives flipIndex 3 and flips both axes, while growIndexNew 1 gives
        // flipIndex 0 and keeps the unflipped default scale.
        int flipIndex = this.growIndexNew - 1;
        if (flipIndex < 0)
        {
            flipIndex = 3;
        }
        this.Scale(this.defaultScale);
        switch (flipIndex)
        {
            case 1:
                this.Scale(this.defaultScale, -this.defaultScale);
                break;
            case 2:
                this.Scale(-this.defaultScale, this.defaultScale);
                break;
            case 3:
                this.Scale(-this.defaultScale, -this.defaultScale);
                break;
        }
        // Builds the two end points of the plant's horizontal width, rotated by its angle.
        // startSide is the left end and diffSide runs from left to right. With hitWidthHalf at 32
        // and angle 0, diffSide is (64, 0) and diffLenSquared is 4096.
        this.startSide.set(-(this.hitWidthHalf), 0f);
        MathHelp.RotateVector(this.startSide, MathHelp.toRadians(this.angle));
        this.startSide.add(this.pos);
        // scrapVec1 is a shared scratch vector. Its value is used straight away and is not kept.
        PigGameObj.scrapVec1.set(this.hitWidthHalf, 0f);
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle));
        PigGameObj.scrapVec1.add(this.pos);
        this.diffSide.set(PigGameObj.scrapVec1);
        this.diffSide.subtract(this.startSide);
        this.diffLenSquared = this.diffSide.length2();
        // The collision rectangle is rebuilt from the final position, angle and half-extents, so
        // the plant is hittable as soon as it spawns.
        this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf, this.angle);
        this.UpdateCollExtents();
        // Each launch takes the shared offset and then raises it by startingTimeOffsetAdd (1). The
        // STATE_INIT step in Update later replaces currentStateTime with a value based on
        // growIndexNew.
        this.currentStateTime = WallBrambles.startingTimeOffset;
        WallBrambles.startingTimeOffset += WallBrambles.startingTimeOffsetAdd;
    }

    public static WallBrambles LaunchObj(Vec2 spawnPos, int newShapeType)
    {
        // New sprouts go into the editor pool while the editor is active and into the game pool
        // otherwise.
        if (PigGameBase.editorActive)
        {
            WallBrambles.objList = WallBrambles.objListEditor;
        }
        else
        {
            WallBrambles.objList = WallBrambles.objListGame;
        }
        for (int i = 0; i < WallBrambles.objList.Length; i++)
        {
            // Takes the first deleted slot that the current level also accepts, meaning
            // GetNewOtherObj returns 0 or more. If every slot is in use or refused,
            // CouldntGetNewObj is called and null is returned.
            if (WallBrambles.objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(WallBrambles.objList[i]) >= 0)
            {
                WallBrambles.objList[i].Launch(spawnPos, newShapeType);
                return WallBrambles.objList[i];
            }
        }
        PigGameObj.CouldntGetNewObj();
        return null;
    }

    public static WallBrambles LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        // Level loading always uses the game pool, whatever the editor state is.
        WallBrambles.objList = WallBrambles.objListGame;
        for (int i = 0; i < WallBrambles.objList.Length; i++)
        {
            if (WallBrambles.objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(WallBrambles.objList[i]) >= 0)
            {
                WallBrambles.objList[i].LoadLevelData(scanner, verbose);
                // Launch is passed the slot's own pos, so whatever position LoadLevelData left in
                // pos is kept. The shape type is always 0 here.
                WallBrambles.objList[i].Launch(WallBrambles.objList[i].pos, 0);
                return WallBrambles.objList[i];
            }
        }
        PigGameObj.CouldntGetNewObj();
        return null;
    }

    // BUMPS //
    public override bool PlayerBumped(Player bumpPlayer)
    {
        bool isHurt;
        // A boosting attack, or any touch while the bramble is burning, breaks it. The player's
        // crash reaction only runs if Explode actually removed the bramble, which it does not do
        // when the bramble was already deleted.
        if (bumpPlayer.IsBoostingAttack() || bumpPlayer.WasBoostingAttack() || this.currentState == STATE_BURNING)
        {
            if (this.Explode(null))
            {
                bumpPlayer.CrashedBlock(true);
            }
        }
        else
        {
            // The hurt flag is read before BumpSpikes. The bramble then explodes only when this
            // particular bump caused the hurt, not when the player was already hurt.
            isHurt = bumpPlayer.IsHurt();
            bumpPlayer.BumpSpikes(this);
            if (!isHurt && bumpPlayer.IsHurt())
            {
                this.Explode(null);
            }
        }
        // Always returns false, whichever branch runs.
        return false;
    }

    public override bool DamageHit(DamageInfo damageInfo)
    {
        // This override replaces the base rule entirely. Damage flag 160 breaks the bramble, flag
        // 8 sets it burning, and any other damage is ignored.
        if (damageInfo.HasDamage(160))
        {
            return this.Explode(damageInfo);
        }
        if (damageInfo.HasDamage(8))
        {
            this.StartBurning();
        }
        return false;
    }

    public override bool BallBumped(BallObj bumpBall)
    {
        // Each class-type check is followed by a cast to the matching concrete type.
        if (bumpBall.classType == 125)
        {
            WheatCutter wheatCutter = (WheatCutter)bumpBall;
            if (wheatCutter != null && wheatCutter.CuttingActive())
            {
                // Uses the shared static DamageInfo. attackDir points from the bramble toward the
                // ball and is only normalised when it is non-zero, so a ball at the exact centre
                // leaves a zero direction.
                DamageInfo.staticDamage.Set(this, this);
                DamageInfo.staticDamage.attackDir.set(bumpBall.pos);
                DamageInfo.staticDamage.attackDir.subtract(this.pos);
                DamageInfo.staticDamage.damageType = 1;
                if (!DamageInfo.staticDamage.attackDir.isZero())
                {
                    DamageInfo.staticDamage.attackDir.normalize();
                }
                // Returns true even if Explode returns false because the bramble was already
                // deleted.
                this.Explode(DamageInfo.staticDamage);
                return true;
            }
        }
        else if (bumpBall.classType == 137)
        {
            MobSpaceGoat mobSpaceGoat = (MobSpaceGoat)bumpBall;
            if (mobSpaceGoat != null)
            {
                DamageInfo.staticDamage.Set(this, this);
                DamageInfo.staticDamage.attackDir.set(bumpBall.pos);
                DamageInfo.staticDamage.attackDir.subtract(this.pos);
                DamageInfo.staticDamage.damageType = 4;
                if (!DamageInfo.staticDamage.attackDir.isZero())
                {
                    DamageInfo.staticDamage.attackDir.normalize();
                }
                this.Explode(DamageInfo.staticDamage);
                return true;
            }
        }
        else if (bumpBall.classType == 826 && bumpBall.IsOnFire())
        {
            this.StartBurning();
        }
        // Pushes the ball away from the bramble. The away direction is rotated by (growIndexNext ×
        // 0.4 − 0.2) × π radians, so counter values 0 to 3 give −0.2π, 0.2π, 0.6π and π. The push
        // is then scaled to length 0.1.
        PigGameObj.scrapVec1.set(bumpBall.pos.x - this.pos.x, bumpBall.pos.y - this.pos.y);
        MathHelp.RotateVector(PigGameObj.scrapVec1, ((float)WallBrambles.growIndexNext * 0.4f - 0.2f) * 3.1415927f);
        PigGameObj.scrapVec1.normalize();
        PigGameObj.scrapVec1.multiply(0.1f);
        bumpBall.AddExternalVelocity(PigGameObj.scrapVec1);
        if (this.currentState == STATE_GROWING)
        {
            // Re-entering GROWING sets currentStateTime back to 0. A sprout that is bumped
            // mid-slide therefore restarts its lerp from targetGrowPosStart.
            this.SetState(STATE_GROWING);
        }
        return false;
    }

    protected override bool Explode(DamageInfo damageInfo)
    {
        // The Deleted guard makes Explode run its effects only once. Later calls return false.
        if (!this.Deleted())
        {
            this.SetDeleted();
            // The parent link is only cleared if it still points at this plant, so the parent can
            // try to grow again.
            if (this.currentParent != null && this.currentParent.currentChild == this)
            {
                this.currentParent.currentChild = null;
            }
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(this.pos);
            FxInfoPack.staticPack.spawnRangeX = 10f;
            FxInfoPack.staticPack.spawnRangeY = 10f;
            FxInfoPack.staticPack.speedAdd = 0.2f;
            FxInfoPack.staticPack.speedMin = 0.3f;
            FxInfoPack.staticPack.launchAngleRange = 360f;
            FxInfoPack.staticPack.decelSpeed = 0.0008f;
            FxInfoPack.staticPack.decelSpeedSpin = 0.0003f;
            FxInfoPack.staticPack.spinSpeedAdd = 0.15f;
            FxInfoPack.staticPack.spinSpeedMin = 0.07f;
            FxInfoPack.staticPack.newIdleAnimIndex = 64;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = true;
            FxInfoPack.staticPack.startScale = this.scale.x;
            FxInfoPack.staticPack.endScale = this.scale.x;
            FxInfoPack.staticPack.lifetime = 1500f;
            // Chunk counts depend on the particle option. Above SOME, 8 chunks are launched. At
            // SOME or below but above LEAST, 3 are launched. At LEAST, none are launched.
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
            {
                if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
                {
                    FxChunksGeneral.LaunchGroupSpread(8);
                }
                else
                {
                    FxChunksGeneral.LaunchGroupSpread(3);
                }
            }
            // The second burst reuses the same pack without clearing it. Only the listed spread,
            // speed and Z fields change, and the other settings carry over from the first burst.
            FxInfoPack.staticPack.spawnRangeX = 15f;
            FxInfoPack.staticPack.spawnRangeY = 15f;
            FxInfoPack.staticPack.speedAdd = 0.1f;
            FxInfoPack.staticPack.speedMin = 0.1f;
            FxInfoPack.staticPack.speedAddZ = 0.4f;
            FxInfoPack.staticPack.speedMinZ = 0.4f;
            FxInfoPack.staticPack.zPercentJump = 0.35f;
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
            {
                FxChunksGeneral.LaunchGroupSpread(6);
            }
            else
            {
                FxChunksGeneral.LaunchGroupSpread(2);
            }
            // The pack is cleared before the flash, so earlier chunk settings do not leak into it.
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(this.pos);
            FxInfoPack.staticPack.newIdleAnimIndex = 0;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.startScale = 4f;
            FxInfoPack.staticPack.endScale = 4f;
            FlashObj.LaunchGroupSpread(1);
            PigGameObj.PlaySoundRand(MidGame.FRUIT_SMASH1_SOUND, 3);
            // Scans whichever pool objList currently points at. The event fires only when no
            // non-deleted bramble is left there and the game is single-player outside the editor.
            bool anyVineLeft = false;
            for (int i = 0; i < WallBrambles.objList.Length; i++)
            {
                if (WallBrambles.objList[i] != null && !WallBrambles.objList[i].Deleted())
                {
                    anyVineLeft = true;
                }
            }
            if (!anyVineLeft && MidGame.staticMidGame.SinglePlayerNotEditor())
            {
                EventsManager.TriggerEvent(EventName.BrokeLastBramble);
            }
            return true;
        }
        return false;
    }

    // BURN STUFF //
    public void StartBurning()
    {
        // Guards against re-entering BURNING. A second ignition would reset the burn timeline and
        // both timers.
        if (this.currentState != STATE_BURNING)
        {
            this.SetState(STATE_BURNING);
        }
    }

    public void BurnNeighbors()
    {
        // Probes four directions at 0, 90, 180 and 270 degrees. Each probe is a segment from
        // hitWidthHalf + 1 to hitWidthHalf + 31 out from the centre. With hitWidthHalf at 32, that
        // is 33 to 63 units away.
        for (int i = 0; i < 4; i++)
        {
            float probeAngle = (float)i * 90f;
            PigGameObj.scrapVec1.set(this.hitWidthHalf + 1f, 0f);
            MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(probeAngle));
            PigGameObj.lineStartPos.set(this.pos);
            PigGameObj.lineStartPos.add(PigGameObj.scrapVec1);
            PigGameObj.scrapVec1.set(this.hitWidthHalf + 31f, 0f);
            MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(probeAngle));
            PigGameObj.lineEndPos.set(this.pos);
            PigGameObj.lineEndPos.add(PigGameObj.scrapVec1);
            // The final argument 126 equals the classType given in this class's constructor. Any
            // object found this way that is not already burning is switched to STATE_BURNING.
            PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, this.testFlags, -1, -1, 126);
            if (pigGameObj != null && pigGameObj.currentState != STATE_BURNING)
            {
                if (MidGame.verboseLog)
                {
                    UnityEngine.Debug.Log(string.Concat(new object[]
                    {
                        "WallBrambles::BurnNeighbors()::LineHitWallObjs:: i = ",
                        i,
                        " : hitBlock.classType = ",
                        pigGameObj.classType,
                        " = ",
                        EditObj.GetGCNames()[pigGameObj.classType],
                        " : hitBlock.pos(x, y) = pos(",
                        pigGameObj.pos.x,
                        ", ",
                        pigGameObj.pos.y,
                        ")"
                    }));
                }
                pigGameObj.SetState(STATE_BURNING);
            }
            // A second query on the same segment uses filter 124 and the WallWheat state
            // constants. Wheat that is already burning or already cut down is skipped.
            pigGameObj = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, this.testFlags, -1, -1, 124);
            if (pigGameObj != null && pigGameObj.currentState != WallWheat.STATE_BURNING && pigGameObj.currentState != WallWheat.STATE_CUT_DOWN)
            {
                if (MidGame.verboseLog)
                {
                    UnityEngine.Debug.Log(string.Concat(new object[]
                    {
                        "WallWheat::BurnNeighbors()::LineHitWallObjs:: i = ",
                        i,
                        " : hitBlock.classType = ",
                        pigGameObj.classType,
                        " = ",
                        EditObj.GetGCNames()[pigGameObj.classType],
                        " : hitBlock.pos(x, y) = pos(",
                        pigGameObj.pos.x,
                        ", ",
                        pigGameObj.pos.y,
                        ")"
                    }));
                }
                pigGameObj.SetState(WallWheat.STATE_BURNING);
            }
        }
    }

    public static void LaunchFlames(Vec2 startPos)
    {
        // Uses the shared static FxInfoPack, so any settings a caller left in it are cleared
        // first.
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(startPos);
        FxInfoPack.staticPack.spawnRangeX = 64f;
        FxInfoPack.staticPack.spawnRangeY = 16f;
        FxInfoPack.staticPack.speedMin = 0.05f;
        FxInfoPack.staticPack.speedAdd = 0.05f;
        FxInfoPack.staticPack.velLaunchAngle = 270f;
        FxInfoPack.staticPack.launchAngleRange = 10f;
        FxInfoPack.staticPack.newIdleAnimIndex = 50;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.spinSpeedAdd = 0.04f;
        FxInfoPack.staticPack.spinSpeedMin = 0.02f;
        FxInfoPack.staticPack.newAlpha = 1f;
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
        {
            // A tint is picked at random only when particles are above LEAST. A single chunk is
            // launched whatever the option is.
            int flameColour = CalnoLioBase.Rand.Next(4);
            if (flameColour == 0)
            {
                FxInfoPack.staticPack.newRed = 1f;
                FxInfoPack.staticPack.newGreen = 0f;
                FxInfoPack.staticPack.newBlue = 0f;
            }
            else if (flameColour == 1)
            {
                FxInfoPack.staticPack.newRed = 1f;
                FxInfoPack.staticPack.newGreen = 0.5f;
                FxInfoPack.staticPack.newBlue = 0f;
            }
            else if (flameColour == 2)
            {
                FxInfoPack.staticPack.newRed = 1f;
                FxInfoPack.staticPack.newGreen = 1f;
                FxInfoPack.staticPack.newBlue = 0f;
            }
            else if (flameColour == 3)
            {
                FxInfoPack.staticPack.newRed = 1f;
                FxInfoPack.staticPack.newGreen = 0.26953125f;
                FxInfoPack.staticPack.newBlue = 0f;
            }
            else if (flameColour == 4)
            {
                FxInfoPack.staticPack.newRed = 0.52734375f;
                FxInfoPack.staticPack.newGreen = 0.8046875f;
                FxInfoPack.staticPack.newBlue = 0.9765625f;
            }
            FxInfoPack.staticPack.startScale = 4f;
            FxInfoPack.staticPack.endScale = 0f;
            FxInfoPack.staticPack.lifetime = 1000f;
        }
        FxChunksGeneral.LaunchGroupSpread(1);
    }

    public override bool AirSuckBumped(Player bumpPlayer)
    {
        // Reports the bumping player's testAirSuck flag.
        return bumpPlayer.testAirSuck;
    }

    // UPDATE //
    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        // The frame step is multiplied by lm. The state timers only advance while level gameplay
        // is running.
        float step = frameTime.GetStep() * this.lm;
        if (PigGameBase.staticGame.LevelGameplayRunning())
        {
            this.currentStateTime += step;
            switch (this.currentState)
            {
                case STATE_INIT:
                    this.RandomizeAnimFrame();
                    this.RandomizeAnimTimer();
                    this.SetState(STATE_IDLE);
                    // Staggers the first growth check by direction. growIndexNew values 0 to 3
                    // start the idle clock at 0, 500, 1000 and 1500. With growCheckTime at 2000, a
                    // plant with index 3 tries to grow after only 500 more.
                    this.currentStateTime = WallBrambles.growTime * (float)this.growIndexNew * 0.25f;
                    break;
                case STATE_IDLE:
                    {
                        // A growth attempt only happens when no sprout of this plant is still
                        // sliding.
                        if (this.currentStateTime > WallBrambles.growCheckTime && this.currentChild == null)
                        {
                            // Each attempt moves on to the next direction, wrapping 3 back to 0,
                            // so the four directions are tried in turn.
                            this.growIndexNew++;
                            if (this.growIndexNew >= 4)
                            {
                                this.growIndexNew = 0;
                            }
                            if (this.grownPlants[this.growIndexNew] == null || this.grownPlants[this.growIndexNew].Deleted())
                            {
                                this.growAngle = (float)this.growIndexNew * 90f;
                                this.growVector.set(WallBrambles.growSize, 0f);
                                MathHelp.RotateVector(this.growVector, MathHelp.toRadians(this.growAngle));
                                PigGameObj.lineStartPos.set(-(WallBrambles.testBlockWidth), 0f);
                                PigGameObj.lineStartPos.add(this.pos);
                                PigGameObj.lineStartPos.add(this.growVector);
                                PigGameObj.lineEndPos.set(WallBrambles.testBlockWidth, 0f);
                                PigGameObj.lineEndPos.add(this.pos);
                                PigGameObj.lineEndPos.add(this.growVector);
                                PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, this.testFlags, -1, -1, -1);
                                if (pigGameObj == null)
                                {
                                    PigGameObj.lineStartPos.set(-(WallBrambles.testBlockWidth), 0f);
                                    PigGameObj.lineStartPos.add(this.pos);
                                    PigGameObj.lineStartPos.add(this.growVector);
                                    PigGameObj.lineEndPos.set(WallBrambles.testBlockWidth, 0f);
                                    PigGameObj.lineEndPos.add(this.pos);
                                    PigGameObj.lineEndPos.add(this.growVector);
                                    pigGameObj = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, this.testFlags, -1, -1, -1);
                                    if (pigGameObj == null)
                                    {
                                        // The sprout spawns at the parent's position and slides to
                                        // the target in STATE_GROWING. If the pool is full,
                                        // LaunchObj returns null and nothing grows.
                                        WallBrambles wallBrambles = WallBrambles.LaunchObj(this.pos, 0);
                                        if (wallBrambles != null)
                                        {
                                            PigGameObj.scrapVec1.set(this.pos);
                                            PigGameObj.scrapVec1.add(this.growVector);
                                            wallBrambles.targetGrowPos.set(PigGameObj.scrapVec1);
                                            wallBrambles.targetGrowPosStart.set(this.pos);
                                            wallBrambles.SetState(STATE_GROWING);
                                            this.currentChild = wallBrambles;
                                            wallBrambles.currentParent = this;
                                            wallBrambles.growIndexMine = this.growIndexNew;
                                            this.grownPlants[this.growIndexNew] = wallBrambles;
                                        }
                                    }
                                }
                            }
                            // The idle clock resets after every check, whether or not a sprout was
                            // made. The next attempt is therefore at least growCheckTime later.
                            this.currentStateTime = 0f;
                        }
                        break;
                    }
                case STATE_GROWING:
                    {
                        // t runs from 0 at the start to 1 at growTime (2000), moving pos linearly
                        // from the parent to the target cell. For example, at 500 t is 0.25, a
                        // quarter of the 64-unit move.
                        float t = this.currentStateTime / WallBrambles.growTime;
                        this.pos.lerp(this.targetGrowPosStart, this.targetGrowPos, t);
                        this.UpdateCollExtents();
                        if (this.currentStateTime >= WallBrambles.growTime)
                        {
                            // Clears the parent link once the slide ends, letting the parent try
                            // its next direction.
                            if (this.currentParent != null && this.currentParent.currentChild == this)
                            {
                                this.currentParent.currentChild = null;
                            }
                            this.pos.set(this.targetGrowPos);
                            // A very short line from pos + (1, 1) to pos checks whether another
                            // wall object already occupies the arrival point. If one does, the
                            // sprout deletes itself, and the parent's slot for that direction
                            // becomes free again because the plant in it is now deleted.
                            PigGameObj.lineStartPos.set(this.pos.x + 1f, this.pos.y + 1f);
                            PigGameObj.lineEndPos.set(this.pos);
                            PigGameObj overlapObj = MidGame.CurrentLevel().LineHitWallObjs2(PigGameObj.lineStartPos, PigGameObj.lineEndPos, this.testFlags, this);
                            if (overlapObj != null && !overlapObj.Deleted())
                            {
                                this.SetDeleted();
                            }
                            else
                            {
                                this.SetState(STATE_IDLE);
                                BallObj[] ballList = MidGame.CurrentLevel().ballList;
                                int ballCount = MidGame.CurrentLevel().ballListCurr;
                                int ballIndex = 0;
                                while (ballIndex < ballCount)
                                {
                                    // Any class-826 ball whose position lies inside the new
                                    // collision rectangle sets the arrived sprout burning.
                                    if (ballList[ballIndex] != null && !ballList[ballIndex].Deleted() && ballList[ballIndex].classType == 826)
                                    {
                                        if (CollHelp.PointRectHit(ballList[ballIndex].pos, this.collRect.extentPts))
                                        {
                                            this.StartBurning();
                                        }
                                    }
                                    ballIndex++;
                                }
                            }
                        }
                        break;
                    }
                case STATE_BURNING:
                    this.neighborBurnTimer.update(step);
                    this.fireTimer.update(step);
                    // The burn timeline runs as follows. From 0 to burningTime (2000) the colour
                    // darkens from 1 to 0. From there to 5 × burningTime (10000) alpha is set to 5
                    // − time/2000, which reaches 0 at 10000. After that the bramble spreads fire
                    // once more, unlinks from its parent and deletes itself.
                    if (this.currentStateTime >= this.burningTime)
                    {
                        if (this.currentStateTime <= 5f * this.burningTime)
                        {
                            this.color.a = 5f - this.currentStateTime / this.burningTime;
                        }
                        else
                        {
                            this.BurnNeighbors();
                            if (this.currentParent != null && this.currentParent.currentChild == this)
                            {
                                this.currentParent.currentChild = null;
                            }
                            this.SetDeleted();
                        }
                    }
                    else
                    {
                        float burnShade = 1f - this.currentStateTime / this.burningTime;
                        this.color.r = burnShade;
                        this.color.g = burnShade;
                        this.color.b = burnShade;
                    }
                    // Spreads fire to neighbours every 1000, independent of the colour and alpha
                    // phases.
                    if (this.neighborBurnTimer.isReady())
                    {
                        this.neighborBurnTimer.reset();
                        this.BurnNeighbors();
                    }
                    if (this.fireTimer.isReady())
                    {
                        this.fireTimer.reset();
                        // Flames are emitted every 180 up to burningTime (2000). Smoke follows up
                        // to burningTime + smokeTime (3500), and after that nothing is emitted.
                        if (this.currentStateTime <= this.burningTime)
                        {
                            WallBrambles.LaunchFlames(this.pos);
                        }
                        else if (this.currentStateTime <= this.burningTime + this.smokeTime)
                        {
                            CigarBall.SpawnSmoke(this.pos, 270f, true);
                        }
                    }
                    break;
            }
        }
    }

    // DRAW //
    public override void Draw()
    {
        // vineAnimBack is advanced here with the frame time and drawn before currentAnimation, so
        // it appears behind the body. It stays null until Launch creates it.
        if (this.vineAnimBack != null)
        {
            this.vineAnimBack.Update(MidGame.staticMidGame.frameTime);
            this.DrawSpriteAnimationCamera(0, this.vineAnimBack);
        }
        this.DrawSpriteAnimationCamera(0, this.currentAnimation);
    }
}

// WallBreakableBlock
public class WallBreakableBlock : WallBlock
{
    protected FxChunksGeneral insideYellowBall;
    public bool canMakePowerups;
    public bool canMakeSpikeys;
    protected const int ANIMS_YELLOW_BALL = 20;
    protected const int ANIMS_BARF_BALL = 21;
    protected const int ANIMS_SPIKE_BALL = 22;
    public bool hasBalls;
    public int ballType;
    public const int EDITOBJ_MATCH_OFFSET = 800;
    public const int EDITOR_YELLOW_BALL = 0;
    public const int EDITOR_BARF_BALL = 1;
    public const int EDITOR_SPIKE_BALL = 2;
    public bool goodCrash;

    // FIELDS //
    public WallBreakableBlock()
    {
        // New blocks start able to produce powerups and spikeys, and their crashes count as good.
        canMakePowerups = true;
        canMakeSpikeys = true;
        goodCrash = true;
    }
    // NEW //
    public void CanMakeThings(bool doPowerups, bool doSpikeys)
    {
        this.canMakePowerups = doPowerups;
        this.canMakeSpikeys = doSpikeys;
    }

    protected void ClearYellowBall()
    {
        if (this.insideYellowBall != null)
        {
            // Deletes the effect object and drops the reference, so a second call does nothing.
            this.insideYellowBall.Deleted(true);
            this.insideYellowBall = null;
        }
    }

    // DELETE //
    public override void SetDeleted()
    {
        // Pooled objects get their flags restored to the defaults before deletion, so a reused
        // slot starts with the same values as a new one.
        this.canMakePowerups = true;
        this.canMakeSpikeys = true;
        base.SetDeleted();
        this.ClearYellowBall();
    }

    protected virtual void UpdateYellowBall(FxChunksGeneral insideBall)
    {
        // Keeps a ball inside the block's box, shrunk by 15 on each side. For example, with pos.x
        // 100 and hitWidthHalf 32 the limits are 83 and 117. Crossing a limit reverses that
        // velocity axis and nudges the ball 0.1 back inside.
        float edgeMargin = 15f;
        float pushBack = 0.1f;
        if (insideBall.pos.x < this.pos.x - this.hitWidthHalf + edgeMargin)
        {
            insideBall.vel.x *= -1f;
            insideBall.pos.x += pushBack;
        }
        if (insideBall.pos.x > this.pos.x + this.hitWidthHalf - edgeMargin)
        {
            insideBall.vel.x *= -1f;
            insideBall.pos.x -= pushBack;
        }
        if (insideBall.pos.y < this.pos.y - this.hitHeightHalf + edgeMargin)
        {
            insideBall.vel.y *= -1f;
            insideBall.pos.y += pushBack;
        }
        if (insideBall.pos.y > this.pos.y + this.hitHeightHalf - edgeMargin)
        {
            insideBall.vel.y *= -1f;
            insideBall.pos.y -= pushBack;
        }
    }

    // BUMPS //
    public override bool DamageHit(DamageInfo damageInfo)
    {
        // Damage breaks the block only when its amount is positive and its type is not 8.
        if (damageInfo.damageAmount > 0 && damageInfo.damageType != 8)
        {
            return this.Explode(damageInfo);
        }
        return false;
    }

    protected virtual bool Explode(DamageInfo damageInfo)
    {
        // The base class breaks nothing. Subclasses must override this for DamageHit or
        // PlayerBumped to have any effect.
        return false;
    }

    public override bool PlayerBumped(Player bumpPlayer)
    {
        // Ghosting players, and players who cannot break things, get no reaction. A player who can
        // break things but is not boosting gets StartBoostCPU instead.
        if (!bumpPlayer.IsGhosting() && bumpPlayer.CanBreakThings())
        {
            if (bumpPlayer.IsBoostingAttack())
            {
                if (this.Explode(null))
                {
                    bumpPlayer.CrashedBlock(this.goodCrash, this);
                    // In GameModeSpaceBlock, the first four blocks broken by a boost are stored in
                    // firstBlocks, in order. breakCount only goes up in that mode, and only while
                    // it is below 4.
                    int breakCount = MidGame.CurrentLevel().gameMode.breakCount;
                    if (MidGame.CurrentLevel().gameMode is GameModeSpaceBlock && breakCount < 4)
                    {
                        GameModeSpaceBlock gameModeSpaceBlock = (GameModeSpaceBlock)MidGame.CurrentLevel().gameMode;
                        gameModeSpaceBlock.firstBlocks[breakCount] = this;
                        MidGame.CurrentLevel().gameMode.breakCount++;
                    }
                }
            }
            else
            {
                bumpPlayer.StartBoostCPU();
            }
        }
        return false;
    }
}
