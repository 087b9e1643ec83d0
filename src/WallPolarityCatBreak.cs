/*
 * Runs a pool of breakable cat blocks that flip between a bad (7) and a good (8) state. StaticLoad
 * builds the shared sprite set and two fixed pools, one for gameplay and one for the editor.
 * LaunchObj takes a deleted slot from the pool selected through objList, then Launch and
 * InitObject set that slot up. Damage or a bump leads to Explode, which either frees the slot or,
 * on world-map levels, hides the block until Update respawns it. Each successful Explode raises
 * the shared polaritySwitchNeeded flag, and after a wait Update swaps every live cat in the
 * current level between good and bad.
 */
using System.IO;

    public sealed class WallPolarityCatBreak : WallBreakableBlock
    {
        public float playSpeed = 1f;
        /// <summary>
        /// Shared by every instance; it is built once in StaticLoad and used by Launch, CycleAnim
        /// and the hot overlay.
        /// </summary>
        private static SpriteAnimationSet spriteAnimSet;
        private const int ANIMS_BAD_CAT = 7;
        private const int ANIMS_GOOD_CAT = 8;
        private const int ANIMS_BAD_CAT_HOT = 9;
        private const int ANIMS_GOOD_CAT_HOT = 10;
        /// <summary>
        /// Second animation from the same sprite set, played alongside currentAnimation;
        /// PlayAnimCat keeps it on the hot variant of the current shape (7 gives 9, 8 gives 10).
        /// </summary>
        private SpriteAnimation hotAnim;
        private static Vec2 shadowOfsTEST = new Vec2(0f, 60f);
        public const int objMax = 1800;
        /// <summary>
        /// Shared counter that staggers starting frames across cats launched one after another;
        /// InitObject advances it and wraps it at the animation's frame count.
        /// </summary>
        private static int nextAnimFrame = 0;
        /// <summary>
        /// Points at whichever pool was selected last, game or editor. Update's polarity swap walks
        /// this array, so the swap acts on the pool chosen by the most recent LaunchObj or
        /// StaticLoad.
        /// </summary>
        public static WallPolarityCatBreak[] objList;
        private static WallPolarityCatBreak[] objListGame;
        private static WallPolarityCatBreak[] objListEditor;
        private int shapeType;
        /// <summary>
        /// Set by any successful Explode and cleared by InitObject or by the swap in Update, so
        /// every cat shares one pending switch.
        /// </summary>
        private static bool polaritySwitchNeeded = false;
        /// <summary>
        /// Drawn-frame number at which a cat last advanced the polarity wait; comparing it with
        /// CalnoLioBase.frameDrawnCount lets only one cat per drawn frame advance the wait.
        /// </summary>
        public static int frameDrawnCount = 0;
        /// <summary>
        /// Counts toward the shared polarity swap; it is reset by InitObject, by Explode and after
        /// each swap.
        /// </summary>
        private DelayTimer polarityWaitTest = new DelayTimer(600.0f);
        /// <summary>
        /// Set by DamageHit for delayed damage in single player; Update then runs explodeWaitTimer
        /// and calls Explode when that timer is ready.
        /// </summary>
        private bool needsToExplode;
        private DelayTimer explodeWaitTimer = new DelayTimer(280.0f);
        public const float explodeWaitTimeMax = 280f;
        /// <summary>
        /// Fixed at Launch from the level's goal type; it decides whether Explode hides the block
        /// for a later respawn or deletes it.
        /// </summary>
        private bool canRespawn;
        /// <summary>
        /// True while the block is broken but kept for respawn: collision is off, Draw skips it and
        /// Update runs only the respawn wait.
        /// </summary>
        private bool deadExploded;
        private DelayTimer deadWaitTimer = new DelayTimer(12000.0f);
        /// <summary>
        /// Shape restored on respawn; Explode overwrites it with the shape the block had at the
        /// moment of breaking.
        /// </summary>
        private int originalShapeType;
        public const int EDITOR_SPAWN_TYPE = 8;
        /// <summary>
        /// Reused damage record for hurting the bumping player; it is cleared before each use so no
        /// fields carry over.
        /// </summary>
        private static DamageInfo staticDamage2 = new DamageInfo();
        public WallPolarityCatBreak()
            : base()
        {
            animUpMax = 9;
            cellWidth = 32;
            cellHeight = 32;
            hitWidthHalf = 16f;
            hitHeightHalf = 16f;
            worldType = 4;
            breakable = true;
            cancelsBoostOnTouch = false;
            collFlags = 71;
        }
        public static void StaticLoad()
        {
            // The sprite data is built only once. Animations 7 and 8 are the normal bad and good
            // cats and 9 and 10 their hot variants, each frame 32 wide and 48 tall.
            if (WallPolarityCatBreak.spriteAnimSet == null)
            {
                WallPolarityCatBreak.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
                int frameWidth = 32;
                int frameHeight = 48;
                int cellSize = 32;
                // Source positions are in pixels: 14*32=448 and 10*32=320 for the bad cat, and
                // 15*32=480 and 320 for the good one. The hot variants sit at fixed positions with
                // y 384.
                WallPolarityCatBreak.spriteAnimSet.InitAnimData(7, true, new Point(14 * cellSize, 10 * cellSize), 1, frameWidth, frameHeight);
                WallPolarityCatBreak.spriteAnimSet.InitAnimData(9, true, new Point(960, 384), 1, frameWidth, frameHeight);
                WallPolarityCatBreak.spriteAnimSet.InitAnimData(8, true, new Point(15 * cellSize, 10 * cellSize), 1, frameWidth, frameHeight);
                WallPolarityCatBreak.spriteAnimSet.InitAnimData(10, true, new Point(992, 384), 1, frameWidth, frameHeight);
            }
            // Both pools of objMax (1800) instances are created and loaded once; later calls reuse
            // them.
            if (WallPolarityCatBreak.objListGame == null)
            {
                WallPolarityCatBreak.objListGame = new WallPolarityCatBreak[1800];
                for (int i = 0; i < WallPolarityCatBreak.objListGame.Length; i++)
                {
                    WallPolarityCatBreak.objListGame[i] = new WallPolarityCatBreak();
                    WallPolarityCatBreak.objListGame[i].LoadContent();
                }
                WallPolarityCatBreak.objListEditor = new WallPolarityCatBreak[1800];
                for (int i = 0; i < WallPolarityCatBreak.objListEditor.Length; i++)
                {
                    WallPolarityCatBreak.objListEditor[i] = new WallPolarityCatBreak();
                    WallPolarityCatBreak.objListEditor[i].LoadContent();
                }
            }
            // Every call marks every instance in both pools as deleted, which frees all slots.
            // objList is left on the editor pool until the next LaunchObj selects a pool.
            WallPolarityCatBreak.objList = WallPolarityCatBreak.objListGame;
            for (int i = 0; i < WallPolarityCatBreak.objList.Length; i++)
            {
                WallPolarityCatBreak.objList[i].SetDeleted();
            }
            WallPolarityCatBreak.objList = WallPolarityCatBreak.objListEditor;
            for (int i = 0; i < WallPolarityCatBreak.objList.Length; i++)
            {
                WallPolarityCatBreak.objList[i].SetDeleted();
            }
        }
        public override void LoadContent()
        {
            // Default position and scale for a pooled instance; Launch later moves it to the spawn
            // position.
            this.pos.x = 800f;
            this.pos.y = 800f;
            this.scale.set(2f);
            this.origin.set(0.5f);
            this.hitWidthHalf = 16f;
            this.hitHeightHalf = 16f;
            // The half extents scale with the sprite: 16 * 2 = 32, so the hit box is 64 by 64 and
            // matches a 32-pixel cell drawn at scale 2.
            this.hitWidthHalf *= this.scale.x;
            this.hitHeightHalf *= this.scale.x;
        }
        public override int CycleAnim(int dir)
        {
            // Toggles between the two cat shapes whatever the sign of dir: from 8 it goes to 7,
            // and from any other index it goes to 8. With current 7 and dir +1, animIndex becomes
            // 8. With current 8 and dir -1, the check 7 - (-1) == 8 picks 7.
            int animIndex = this.currentAnimation.AnimIndex();
            int tries = 0;
            bool found = false;
            while (!found)
            {
                animIndex += dir;
                if (animIndex - dir == 8)
                {
                    animIndex = 7;
                }
                else
                {
                    animIndex = 8;
                }
                if (WallPolarityCatBreak.spriteAnimSet.animations[animIndex] != null)
                {
                    found = true;
                    this.PlayAnim(animIndex, this.currentAnimation.GetPlaySpeed());
                }
                tries++;
            }
            // Keeps shapeType in step with the editor's choice, so saving and the polarity logic
            // see the new shape.
            this.shapeType = animIndex;
            return animIndex;
        }
        private void PlayAnimCat(int newIndex, float playS)
        {
            // The main animation runs at the instance's playSpeed field.
            this.PlayAnim(newIndex, this.playSpeed);
            // The hot variant sits two indices after its base shape: 7 gives 9 and 8 gives 10,
            // matching the ANIMS_ constants. The range check keeps the index between 1 and 23.
            int hotIndex = newIndex - 7 + 9;
            if (hotIndex > 0 && hotIndex < 24)
            {
                this.hotAnim.Play(hotIndex, 1f);
            }
        }
        public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
        {
            // Respawning is allowed only on levels whose goal type is the world map; on any other
            // level a broken cat is deleted.
            this.canRespawn = (MidGame.CurrentLevel().GoalType() == LevelObj.GOAL_WORLD_MAP);
            this.Spawn();
            this.originalShapeType = newShapeType;
            // Both animations must exist before InitObject runs, because it reads
            // currentAnimation's frame count and plays hotAnim through PlayAnimCat.
            this.currentAnimation = WallPolarityCatBreak.spriteAnimSet.NewAnimation(newShapeType, this.animTimePerFrame, this.playSpeed);
            this.currentAnimation.CreateSprites(2);
            this.currentAnimation.SetupSprite(0, false, this.origin, 0, spawnPos, this.angle, this.scale, this.color);
            this.currentAnimation.SetupSprite(1, false, this.origin, 0, spawnPos, this.angle, this.scale, this.color);
            this.hotAnim = WallPolarityCatBreak.spriteAnimSet.NewAnimation(newShapeType, this.animTimePerFrame, this.playSpeed);
            this.hotAnim.CreateSprites(1);
            this.hotAnim.SetupSprite(0, false, this.origin, 0, spawnPos, this.angle, this.scale, this.color);
            this.InitObject(spawnPos, newAngle, newShapeType);
        }
        private void InitObject(Vec2 spawnPos, float newAngle, int newShapeType)
        {
            // Shared by Launch and by the respawn in Update; it turns collision back on and clears
            // the broken state.
            this.CollOn(true);
            this.deadExploded = false;
            // Any spawn or respawn cancels a pending polarity switch for all cats and resyncs the
            // shared frame counter.
            WallPolarityCatBreak.polaritySwitchNeeded = false;
            WallPolarityCatBreak.frameDrawnCount = CalnoLioBase.frameDrawnCount;
            this.polarityWaitTest.reset();
            this.shapeType = newShapeType;
            // goodCrash follows the shape: it is true only for the good cat (8), and SwapPolarity
            // keeps it the same way.
            this.goodCrash = (this.shapeType == 8);
            this.pos.set(spawnPos);
            this.angle = newAngle;
            // Staggers starting frames: each launch takes the next counter value, and the counter
            // goes back to 0 once it reaches the frame count.
            this.SetAnimFrame(WallPolarityCatBreak.nextAnimFrame);
            WallPolarityCatBreak.nextAnimFrame++;
            if (WallPolarityCatBreak.nextAnimFrame >= this.currentAnimation.NumFrames())
            {
                WallPolarityCatBreak.nextAnimFrame = 0;
            }
            this.PlayAnimCat(this.shapeType, this.playSpeed);
            this.needsToExplode = false;
            // Restarts the delayed-explosion wait at its full 280, the same value as
            // explodeWaitTimeMax.
            this.explodeWaitTimer.reset(280f);
            // The collision rectangle is rebuilt from the spawn point and the scaled half extents
            // (32 each), so it follows any move or respawn.
            this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
            this.UpdateCollExtents();
        }
        private void SetDeadExploded()
        {
            // The block stays in the pool but out of play: it has no collision, and Draw and
            // Update treat it as broken until InitObject runs again.
            this.deadExploded = true;
            this.CollOn(false);
        }
        public static WallPolarityCatBreak LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
        {
            // Editor and gameplay use separate pools, and this choice also retargets the shared
            // objList used by the polarity swap.
            if (PigGameBase.editorActive)
            {
                WallPolarityCatBreak.objList = WallPolarityCatBreak.objListEditor;
            }
            else
            {
                WallPolarityCatBreak.objList = WallPolarityCatBreak.objListGame;
            }
            for (int i = 0; i < WallPolarityCatBreak.objList.Length; i++)
            {
                // Takes the first deleted slot that the level accepts; if the level refuses a
                // slot, that slot is skipped and the search goes on.
                if (WallPolarityCatBreak.objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(WallPolarityCatBreak.objList[i]) >= 0)
                {
                    WallPolarityCatBreak.objList[i].Launch(spawnPos, newAngle, newShapeType);
                    return WallPolarityCatBreak.objList[i];
                }
            }
            // Every slot is in use or was refused: the failure is reported and null is returned,
            // so callers must handle null.
            PigGameObj.CouldntGetNewObj();
            return null;
        }
        public static WallPolarityCatBreak LaunchObj(StringReader scanner, bool verbose)
        {
            // Level files always fill the game pool, whatever the editor state.
            WallPolarityCatBreak.objList = WallPolarityCatBreak.objListGame;
            for (int i = 0; i < WallPolarityCatBreak.objList.Length; i++)
            {
                if (WallPolarityCatBreak.objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(WallPolarityCatBreak.objList[i]) >= 0)
                {
                    // Level data is read first, so Launch gets the position, angle and shape index
                    // stored in the file.
                    WallPolarityCatBreak.objList[i].LoadLevelData(scanner, verbose);
                    WallPolarityCatBreak.objList[i].Launch(WallPolarityCatBreak.objList[i].pos, WallPolarityCatBreak.objList[i].angle, WallPolarityCatBreak.objList[i].loadAnimIndex);
                    return WallPolarityCatBreak.objList[i];
                }
            }
            PigGameObj.CouldntGetNewObj();
            return null;
        }
        public override bool DamageHit(DamageInfo damageInfo)
        {
            // Only positive damage with an instigator and a type other than 8 counts; anything
            // else is ignored and returns false.
            if (damageInfo.damageType != 8 && damageInfo.damageAmount > 0 && damageInfo.instigator != null)
            {
                // A damager whose classFlags has bit 1 set breaks the cat at once.
                if (damageInfo.damager != null && (damageInfo.damager.classFlags & 1) != 0)
                {
                    return this.Explode(damageInfo);
                }
                // In single player, damage flagged 32 breaks the cat after explodeWaitTimer and
                // returns false, since nothing has broken yet. In multiplayer this kind of damage
                // does nothing.
                if (damageInfo.HasDamage(32))
                {
                    if (!MidGame.MultiplayerActive())
                    {
                        this.needsToExplode = true;
                    }
                }
                else
                {
                    // Any other qualifying damage breaks the cat at once; the result of Explode
                    // tells the caller whether it broke.
                    return this.Explode(damageInfo);
                }
            }
            return false;
        }
        public override bool PlayerBumped(Player bumpPlayer)
        {
            if (!this.deleted && !this.deadExploded)
            {
                // Read before the base call, so the check below uses the player's state at the
                // moment of the bump.
                bool isBoostingAttack = bumpPlayer.IsBoostingAttack();
                base.PlayerBumped(bumpPlayer);
                // If a boosting attack breaks a bad cat (7), the player takes 1 point of type-2
                // damage from this block. A good cat, or a bump that did not delete the block,
                // causes no damage.
                if (isBoostingAttack && this.shapeType == 7 && this.deleted)
                {
                    WallPolarityCatBreak.staticDamage2.Clear();
                    WallPolarityCatBreak.staticDamage2.instigator = this;
                    WallPolarityCatBreak.staticDamage2.attackDir.set(0f, 0f);
                    WallPolarityCatBreak.staticDamage2.attackPos.set(this.pos);
                    WallPolarityCatBreak.staticDamage2.damageAmount = 1;
                    WallPolarityCatBreak.staticDamage2.damageType = 2;
                    bumpPlayer.DamageHit(WallPolarityCatBreak.staticDamage2);
                }
            }
            // Always returns false, whatever the bump did.
            return false;
        }
        protected override bool Explode(DamageInfo damageInfo)
        {
            // damageInfo may be null, as in the delayed explosion from Update; then there is no
            // instigator and fastChunks stays false.
            PigGameObj pigGameObj = null;
            bool fastChunks = false;
            if (damageInfo != null)
            {
                pigGameObj = damageInfo.instigator;
                fastChunks = damageInfo.HasDamage(4);
            }
            // The block breaks only once: a deleted or already broken block returns false with no
            // effects.
            if (!this.deleted && !this.deadExploded)
            {
                if (this.canRespawn)
                {
                    this.SetDeadExploded();
                    // Records the shape at breaking time, so a cat that flipped polarity respawns
                    // in its flipped state.
                    this.originalShapeType = this.shapeType;
                }
                else
                {
                    this.SetDeleted();
                }
                // Chunks appear only above the lowest particle setting: 8 above
                // PARTICLE_OPTION_SOME and 3 otherwise. The bad cat's chunks use animation 27 and
                // the good cat's use 26.
                if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
                {
                    FxInfoPack.staticPack.Clear();
                    FxInfoPack.staticPack.startPos.set(this.pos);
                    FxInfoPack.staticPack.speedAdd = 0.4f;
                    FxInfoPack.staticPack.speedMin = 0.2f;
                    FxInfoPack.staticPack.decelSpeed = 0.0004f;
                    FxInfoPack.staticPack.launchAngleRange = 360f;
                    FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
                    FxInfoPack.staticPack.spinSpeedMin = 0.4f;
                    FxInfoPack.staticPack.decelSpeedSpin = 0.0005f;
                    FxInfoPack.staticPack.speedAddZ = 0.6f;
                    FxInfoPack.staticPack.speedMinZ = 0.6f;
                    FxInfoPack.staticPack.zPercentJump = 0.35f;
                    // Damage flagged 4 that comes with an instigator doubles the extra chunk speed
                    // from 0.4 to 0.8.
                    if (fastChunks && pigGameObj != null)
                    {
                        FxInfoPack.staticPack.speedAdd = 0.8f;
                    }
                    FxInfoPack.staticPack.newIdleAnimIndex = ((this.shapeType != 7) ? 26 : 27);
                    FxInfoPack.staticPack.newLoopingAnim = false;
                    FxInfoPack.staticPack.randomizeFrame = true;
                    FxInfoPack.staticPack.startScale = this.scale.x;
                    FxInfoPack.staticPack.endScale = this.scale.x;
                    FxInfoPack.staticPack.lifetime = 1500f;
                    if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
                    {
                        FxChunksGeneral.LaunchGroupSpread(8);
                    }
                    else
                    {
                        FxChunksGeneral.LaunchGroupSpread(3);
                    }
                }
                // The flash and the glass sound play at every particle setting.
                FxInfoPack.staticPack.Clear();
                FxInfoPack.staticPack.startPos.set(this.pos);
                FxInfoPack.staticPack.newIdleAnimIndex = 0;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.startScale = 4f;
                FxInfoPack.staticPack.endScale = 4f;
                FlashObj.LaunchGroupSpread(1);
                PigGameObj.PlaySoundRand(MidGame.GLASS_BREAK1_SOUND, 4);
                // Only the bad cat leaves an explosion at its position, sized 2.1.
                if (this.shapeType == 7)
                {
                    Explosion.LaunchObj(this, this.pos, 2.1f);
                }
                // Starts the shared wait before all remaining cats swap polarity; Update runs that
                // wait.
                WallPolarityCatBreak.polaritySwitchNeeded = true;
                this.polarityWaitTest.reset();
                return true;
            }
            return false;
        }
        public void SwapPolarity()
        {
            // Broken cats keep their shape. The flash pack is filled before the branch, so each
            // branch only adds its own colour changes.
            if (!this.deadExploded)
            {
                FxInfoPack.staticPack.Clear();
                FxInfoPack.staticPack.startPos.set(this.pos);
                FxInfoPack.staticPack.newIdleAnimIndex = 0;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.startScale = 4f;
                FxInfoPack.staticPack.endScale = 4f;
                // Flips 8 to 7 and any other shape to 8, keeping goodCrash in step the same way
                // InitObject does.
                if (this.shapeType == 8)
                {
                    this.shapeType = 7;
                    this.PlayAnimCat(this.shapeType, this.playSpeed);
                    FxInfoPack.staticPack.newGreen = 0f;
                    FxInfoPack.staticPack.newBlue = 0f;
                    this.goodCrash = false;
                }
                else
                {
                    this.shapeType = 8;
                    this.PlayAnimCat(this.shapeType, this.playSpeed);
                    FxInfoPack.staticPack.newBlue = 0f;
                    this.goodCrash = true;
                }
                FlashObj.LaunchGroupSpread(1);
            }
        }
        private void SparksShower(Vec2 aimVec, Vec2 startPos)
        {
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
            {
                FxInfoPack.staticPack.Clear();
                FxInfoPack.staticPack.startPos.set(startPos);
                FxInfoPack.staticPack.speedAdd = 0.01f;
                FxInfoPack.staticPack.speedMin = 0.01f;
                FxInfoPack.staticPack.launchAngleRange = 360f;
                // Sparks fly along aimVec: its angle is converted to degrees and used as the
                // launch velocity direction, with two chunks per call.
                FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(aimVec));
                FxInfoPack.staticPack.launchAngleIsVel = true;
                FxInfoPack.staticPack.newIdleAnimIndex = 12;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.randomizeFrame = false;
                FxInfoPack.staticPack.startScale = 2f;
                FxInfoPack.staticPack.newAlpha = 0.2f;
                FxInfoPack.staticPack.spinSpeedAdd = 0f;
                FxInfoPack.staticPack.spinSpeedMin = 0f;
                FxInfoPack.staticPack.endScale = this.scale.x;
                FxInfoPack.staticPack.lifetime = 100f;
                FxChunksGeneral.LaunchGroupSpread(2);
            }
        }
        public override void EditorDraw()
        {
            base.EditorDraw();
            // After drawing, shapeType is read from the playing animation, so changes made in the
            // editor through CycleAnim or PlayAnim are saved.
            this.shapeType = this.GetAnimIndex();
        }
        public override void Draw()
        {
            // Broken cats waiting to respawn are not drawn.
            if (!this.deadExploded)
            {
                base.Draw();
            }
        }
        public override void Update(FrameTime frameTime)
        {
            // The base update runs first. The logic below runs only while level gameplay is
            // running, and it uses a step scaled by lm.
            base.Update(frameTime);
            if (MidGame.staticMidGame.LevelGameplayRunning())
            {
                float step = frameTime.GetStep() * this.lm;
                // While the cat is broken, only the respawn wait runs. Every 12000 units of step
                // the cat respawns, but only if no player exists or the nearest one is farther
                // than 128; otherwise it waits another full period. The early return keeps broken
                // cats out of the explosion and polarity logic.
                if (this.deadExploded)
                {
                    this.deadWaitTimer.update(step);
                    if (this.deadWaitTimer.isReady())
                    {
                        this.deadWaitTimer.reset();
                        Player player = MidGame.ClosestCurrentPlayer(this.pos);
                        if (player == null || player.pos.distance(this.pos) > 128f)
                        {
                            // Respawns in place with the shape saved by Explode, then flashes.
                            this.InitObject(this.pos, this.angle, this.originalShapeType);
                            FxInfoPack.staticPack.Clear();
                            FxInfoPack.staticPack.startPos.set(this.pos);
                            FxInfoPack.staticPack.newIdleAnimIndex = 0;
                            FxInfoPack.staticPack.newLoopingAnim = false;
                            FxInfoPack.staticPack.startScale = 4f;
                            FxInfoPack.staticPack.endScale = 4f;
                            FlashObj.LaunchGroupSpread(1);
                        }
                    }
                    return;
                }
                // Delayed explosion from DamageHit: after 280 units of step, Explode runs with no
                // damage info.
                if (this.needsToExplode)
                {
                    this.explodeWaitTimer.update(step);
                    if (this.explodeWaitTimer.isReady())
                    {
                        this.Explode(null);
                    }
                }
                // The shared counter check lets only the first cat updated after a new drawn frame
                // advance its own polarityWaitTest. When that timer is ready, every live, unbroken
                // cat in objList that belongs to the current level swaps polarity. The flag then
                // clears, so each raised flag causes one swap.
                if (WallPolarityCatBreak.polaritySwitchNeeded && WallPolarityCatBreak.frameDrawnCount < CalnoLioBase.frameDrawnCount)
                {
                    WallPolarityCatBreak.frameDrawnCount = CalnoLioBase.frameDrawnCount;
                    this.polarityWaitTest.update(step);
                    if (this.polarityWaitTest.isReady())
                    {
                        this.polarityWaitTest.reset();
                        WallPolarityCatBreak.polaritySwitchNeeded = false;
                        for (int i = 0; i < WallPolarityCatBreak.objList.Length; i++)
                        {
                            if (!WallPolarityCatBreak.objList[i].Deleted() && !WallPolarityCatBreak.objList[i].deadExploded && WallPolarityCatBreak.objList[i].currentLevel == MidGame.CurrentLevel())
                            {
                                WallPolarityCatBreak.objList[i].SwapPolarity();
                            }
                        }
                    }
                }
                // Good cats let the player jump again off them, and bad cats hurt a player who
                // jumps on them. These flags are recomputed every frame because SwapPolarity
                // changes shapeType.
                this.playerCanJumpAgainOnMe = (this.shapeType == 8);
                this.damagesPlayerWhenJumpedOn = (this.shapeType == 7);
            }
        }
        public override bool CanBeBouncer()
        {
            // The cat acts as a bouncer in every game mode except the break-space-block goal.
            return MidGame.GetCurrentGameMode().goalType != LevelObj.GOAL_BREAK_SPACE_BLOCK;
        }
        /// <summary>
        /// Labels for the single extra editor field; their order must match SaveEditorData,
        /// LoadLevelData and InfoBoxPopulateExtra.
        /// </summary>
        private static string[] editorNames = new string[]{ "shapeType" };
        public override string SaveEditorData(string saveStr, bool verbose)
        {
            int nameIndex = 0;
            // Base data goes first, then the label (written only when verbose) and then the shape
            // value; LoadLevelData reads them back in the same order.
            saveStr = base.SaveEditorData(saveStr, verbose);
            saveStr = PigGameObj.SaveVerbose(saveStr, WallPolarityCatBreak.editorNames[nameIndex], verbose);
            saveStr = EditObj.saveValue(saveStr, this.shapeType);
            nameIndex++;
            return saveStr;
        }
        public override void LoadLevelData(StringReader scanner, bool verbose)
        {
            base.LoadLevelData(scanner, verbose);
            // Files older than version 19 have no shape field, so shapeType is left as it was.
            if (EditorLevelObj.fileVersionNum_ActiveLoad >= 19)
            {
                PigGameObj.LoadVerbose(scanner, verbose);
                this.shapeType = PigGameObj.LoadInt(scanner);
            }
        }
        public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
        {
            int nameIndex = 0;
            // Adds one integer field at the shared infoIndex and advances it for the next class
            // that adds fields.
            infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, WallPolarityCatBreak.editorNames[nameIndex], PigGameObj.infoIndex);
            nameIndex++;
            PigGameObj.infoIndex++;
            return infoButtons;
        }
        public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
        {
            // Slot 8 is the shape field. Its label gains Bad Cat for 7 or Good Cat for 8, and only
            // a space for any other value.
            PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], this.shapeType);
            EditorButtonInput inputButton = (EditorButtonInput)infoButtons[8];
            string catName = string.Empty;
            if (this.shapeType == 7)
            {
                catName = "Bad Cat";
            }
            else
            {
                if (this.shapeType == 8)
                {
                    catName = "Good Cat";
                }
            }
            inputButton.AddToButtonName(" " + catName);
        }
        public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
        {
            if (functionNumber != 8)
            {
                return;
            }
            // Entered values are clamped to 7..8, so 12 becomes 8 and 3 becomes 7.
            // updateInfoButton is set so the box shows the clamped value.
            this.shapeType = inputButton.GetInt();
            if (this.shapeType < 7)
            {
                this.shapeType = 7;
                PigGameObj.updateInfoButton = true;
            }
            if (this.shapeType > 8)
            {
                this.shapeType = 8;
                PigGameObj.updateInfoButton = true;
            }
            // The block's animation follows the edited shape at speed 1.
            this.PlayAnim(this.shapeType, 1f);
        }
        public override void Copy(PigGameObj src)
        {
            // Base fields are copied first, then the shape; src must be a WallPolarityCatBreak, or
            // the cast throws.
            base.Copy(src);
            WallPolarityCatBreak wallPolarityCatBreak = (WallPolarityCatBreak)src;
            this.shapeType = wallPolarityCatBreak.shapeType;
        }
    }
