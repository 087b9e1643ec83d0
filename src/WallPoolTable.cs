/*
 * Places non-breakable pool-table wall tiles that draw a main cell plus a graphic below it.
 * StaticLoad fills the shared sprite set once. Each LaunchObj call creates and loads a new
 * instance and asks the current level to accept it. Launch then picks the tile animation and a
 * matching under-graphic before building the collision rectangle. Shapes come from level data or
 * from the editor through CycleAnim.
 */
using System.IO;

    public sealed class WallPoolTable : WallBlock
    {
        /// <summary>
        /// 0.04166667 is 1/24.
        /// </summary>
        public float playSpeed = 0.04166667f;
        private static SpriteAnimationSet spriteAnimSet = null;
        private static int nextAnimFrame = 0;
        private int shapeType;
        public WallPoolTable()
            : base()
        {
            // animEditorCycleMax takes the animUpMax value left by the base constructor.
            this.useStaticRendering = true;
            this.animEditorCycleMax = this.animUpMax;
            this.cellWidth = 32;
            this.cellHeight = 32;
            // The graphic under the tile is 64 tall, twice the 32-pixel cell.
            this.cellHeightUnder = 64f;
            this.hitWidthHalf = 16f;
            this.hitHeightHalf = 16f;
            this.worldType = 5;
            this.collFlags = 7;
        }
        public static void StaticLoad()
        {
            if (WallPoolTable.spriteAnimSet == null)
            {
                WallPoolTable.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
                // Animation indices in the order their cells sit on the sheet. Indices 3 and 4 are
                // swapped, so index 4 uses the fourth cell and index 3 the fifth. Indices 20 to 23
                // are the under-graphics.
                int[] cells = new int[]
                {
                    0,
                    1,
                    2,
                    4,
                    3,
                    5,
                    9,
                    10,
                    11,
                    12,
                    13,
                    20,
                    21,
                    22,
                    23
                };
                int cellOffX = 32;
                int cellOffY = 32;
                int px = 16;
                int py = 11;
                // Cells run along row 11 from column 16: cells[i] goes to column 16 + i. So index
                // 0 is at (16, 11), index 3 at (20, 11) and index 23 at (30, 11).
                for (int i = 0; i < cells.Length; i++)
                {
                    WallPoolTable.spriteAnimSet.InitAnimData(cells[i], true, cellOffX, cellOffY, new Point(px, py), 1);
                    px++;
                }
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
            // 16 * 2 = 32 each way, so the hit box covers the 64-pixel drawn cell.
            this.hitWidthHalf *= this.scale.x;
            this.hitHeightHalf *= this.scale.x;
        }
        public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
        {
            this.Spawn();
            this.shapeType = newShapeType;
            this.currentAnimation = WallPoolTable.spriteAnimSet.NewAnimation(this.shapeType, this.animTimePerFrame, this.playSpeed);
            this.pos.set(spawnPos);
            this.angle = newAngle;
            // Staggers starting frames across tiles; the shared counter wraps to 0 at the
            // animation's frame count.
            this.SetAnimFrame(WallPoolTable.nextAnimFrame);
            WallPoolTable.nextAnimFrame++;
            if (WallPoolTable.nextAnimFrame >= this.currentAnimation.NumFrames())
            {
                WallPoolTable.nextAnimFrame = 0;
            }
            this.currentAnimation.CreateSprites(1);
            this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
            // Under-graphic by shape: 2, 3 and 9 use 21; 1, 4 and 11 use 22; 5, 10 and 13 use 23;
            // every other shape, such as 0 or 12, uses 20.
            switch (this.shapeType)
            {
                case 2:
                case 3:
                case 9:
                    this.currentAnimationUnder = WallPoolTable.spriteAnimSet.NewAnimation(21, this.animTimePerFrame, this.playSpeed);
                    break;
                case 1:
                case 4:
                case 11:
                    this.currentAnimationUnder = WallPoolTable.spriteAnimSet.NewAnimation(22, this.animTimePerFrame, this.playSpeed);
                    break;
                case 5:
                case 10:
                case 13:
                    this.currentAnimationUnder = WallPoolTable.spriteAnimSet.NewAnimation(23, this.animTimePerFrame, this.playSpeed);
                    break;
                default:
                    this.currentAnimationUnder = WallPoolTable.spriteAnimSet.NewAnimation(20, this.animTimePerFrame, this.playSpeed);
                    break;
            }
            // The under-animation must be chosen before SetupAnimUnder prepares it.
            this.SetupAnimUnder();
            this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
            this.UpdateCollExtents();
        }
        public static WallPoolTable LaunchObj(StringReader scanner, bool verbose)
        {
            // There is no pool: each call allocates a new instance, and if the level refuses it,
            // the instance is dropped and null is returned.
            WallPoolTable wallPoolTable = new WallPoolTable();
            wallPoolTable.LoadContent();
            if (MidGame.CurrentLevel().GetNewWallObj(wallPoolTable) >= 0)
            {
                // Level data is read before Launch, so the stored position, angle and shape are
                // used.
                wallPoolTable.LoadLevelData(scanner, verbose);
                wallPoolTable.Launch(wallPoolTable.pos, wallPoolTable.angle, wallPoolTable.loadAnimIndex);
                return wallPoolTable;
            }
            return null;
        }
        public static WallPoolTable LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
        {
            WallPoolTable wallPoolTable = new WallPoolTable();
            wallPoolTable.LoadContent();
            if (MidGame.CurrentLevel().GetNewWallObj(wallPoolTable) >= 0)
            {
                wallPoolTable.Launch(spawnPos, newAngle, newShapeType);
                return wallPoolTable;
            }
            return null;
        }
        /// <summary>
        /// Editor cycling wraps within 0..13, skipping empty slots. tries stops it after 14 tries.
        /// Indices 20 and up are never reached, so under-graphics can't be picked as tiles.
        /// </summary>
        public override int CycleAnim(int dir)
        {
            int animIndex = this.currentAnimation.AnimIndex();
            int tries = 0;
            bool found = false;
            while (!found && tries < 14)
            {
                animIndex += dir;
                if (animIndex >= 14)
                {
                    animIndex = 0;
                }
                else
                {
                    if (animIndex < 0)
                    {
                        animIndex = 13;
                    }
                }
                if (WallPoolTable.spriteAnimSet.animations[animIndex] != null)
                {
                    found = true;
                    this.PlayAnim(animIndex, this.currentAnimation.GetPlaySpeed());
                }
                tries++;
            }
            // If nothing is found within the tries, the last index tried is returned and the
            // playing animation is left unchanged.
            return animIndex;
        }
        public override void DrawUnder()
        {
            // Draws the under-graphic through the base class.
            base.DoDrawUnder();
        }
    }
