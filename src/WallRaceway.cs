/*
 * Places raceway wall tiles that draw a main cell plus an under-graphic, like the other static
 * wall blocks. StaticLoad fills the shared sprite set once with tile animations from rows 0, 1 and
 * 9 and four taller under-graphics. Each LaunchObj call creates and loads a new instance and asks
 * the current level to accept it. Launch then sets the tile animation, a staggered starting frame,
 * the matching under-graphic and the collision rectangle.
 */
using System.IO;

    public sealed class WallRaceway : WallBlock
    {
        public float playSpeed = 0.5f;
        private static SpriteAnimationSet spriteAnimSet = null;
        private static int nextAnimFrame = 0;
        private int shapeType;
        private float cellHeightUnderMetal = 96f;
        public WallRaceway()
            : base()
        {
            this.useStaticRendering = true;
            this.cellWidth = 32;
            this.cellHeight = 32;
            // The under-graphic area is 96 tall, three 32-pixel cells.
            this.cellHeightUnder = 96f;
            this.hitWidthHalf = 16f;
            this.hitHeightHalf = 16f;
            this.worldType = 9;
            this.collFlags = 7;
        }
        public static void StaticLoad()
        {
            if (WallRaceway.spriteAnimSet == null)
            {
                WallRaceway.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
                int cellOffX = 32;
                int cellOffY = 32;
                // Indices 0 and 6 are set up with a count of 4, starting at column 0 of rows 0 and
                // 1, and the rest with a count of 1. Indices 7, 8 and 14 to 19 are not defined.
                WallRaceway.spriteAnimSet.InitAnimData(0, false, cellOffX, cellOffY, new Point(0, 0), 4);
                WallRaceway.spriteAnimSet.InitAnimData(1, true, cellOffX, cellOffY, new Point(4, 0), 1);
                WallRaceway.spriteAnimSet.InitAnimData(2, true, cellOffX, cellOffY, new Point(5, 0), 1);
                WallRaceway.spriteAnimSet.InitAnimData(3, true, cellOffX, cellOffY, new Point(6, 0), 1);
                WallRaceway.spriteAnimSet.InitAnimData(4, true, cellOffX, cellOffY, new Point(7, 0), 1);
                WallRaceway.spriteAnimSet.InitAnimData(5, true, cellOffX, cellOffY, new Point(8, 0), 1);
                WallRaceway.spriteAnimSet.InitAnimData(6, true, cellOffX, cellOffY, new Point(0, 1), 4);
                WallRaceway.spriteAnimSet.InitAnimData(9, true, cellOffX, cellOffY, new Point(0, 9), 1);
                WallRaceway.spriteAnimSet.InitAnimData(10, true, cellOffX, cellOffY, new Point(1, 9), 1);
                WallRaceway.spriteAnimSet.InitAnimData(11, true, cellOffX, cellOffY, new Point(2, 9), 1);
                WallRaceway.spriteAnimSet.InitAnimData(12, true, cellOffX, cellOffY, new Point(3, 9), 1);
                WallRaceway.spriteAnimSet.InitAnimData(13, true, cellOffX, cellOffY, new Point(4, 9), 1);
                // Under-graphics 20 to 23 use 32 by 64 cells, read from row 9 at columns 6 to 9.
                int cellOffX2 = 32;
                int cellOffY2 = 64;
                WallRaceway.spriteAnimSet.InitAnimData(20, true, cellOffX, cellOffY, cellOffX2, cellOffY2, new Point(6, 9), 1);
                WallRaceway.spriteAnimSet.InitAnimData(21, true, cellOffX, cellOffY, cellOffX2, cellOffY2, new Point(7, 9), 1);
                WallRaceway.spriteAnimSet.InitAnimData(22, true, cellOffX, cellOffY, cellOffX2, cellOffY2, new Point(8, 9), 1);
                WallRaceway.spriteAnimSet.InitAnimData(23, true, cellOffX, cellOffY, cellOffX2, cellOffY2, new Point(9, 9), 1);
            }
        }
        public override void LoadContent()
        {
            this.pos.x = 800f;
            this.pos.y = 800f;
            this.scale.set(2f);
            this.origin.set(0.5f);
            this.hitHeightHalf = 16f;
            this.hitWidthHalf = 16f;
            // 16 * 2 = 32 each way, covering the 64-pixel drawn cell.
            this.hitWidthHalf *= this.scale.x;
            this.hitHeightHalf *= this.scale.x;
        }
        public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
        {
            this.Spawn();
            this.shapeType = newShapeType;
            this.currentAnimation = WallRaceway.spriteAnimSet.NewAnimation(this.shapeType, this.animTimePerFrame, this.playSpeed);
            this.pos.set(spawnPos);
            this.angle = newAngle;
            // The modulo keeps the frame valid when a tile with more frames left the shared
            // counter higher. For example, a counter of 3 on a one-frame tile gives frame 0, and
            // the counter then resets to 0.
            this.SetAnimFrame(WallRaceway.nextAnimFrame % this.currentAnimation.NumFrames());
            WallRaceway.nextAnimFrame++;
            if (WallRaceway.nextAnimFrame >= this.currentAnimation.NumFrames())
            {
                WallRaceway.nextAnimFrame = 0;
            }
            this.currentAnimation.CreateSprites(2);
            this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
            // Shape 0 and every unlisted shape use under-graphic 20; 2, 3 and 9 use 21; 1, 4 and
            // 11 use 22; 5, 10 and 13 use 23.
            switch (this.shapeType)
            {
                case 0:
                    this.currentAnimationUnder = WallRaceway.spriteAnimSet.NewAnimation(20, this.animTimePerFrame, this.playSpeed);
                    break;
                case 2:
                case 3:
                case 9:
                    this.currentAnimationUnder = WallRaceway.spriteAnimSet.NewAnimation(21, this.animTimePerFrame, this.playSpeed);
                    break;
                case 1:
                case 4:
                case 11:
                    this.currentAnimationUnder = WallRaceway.spriteAnimSet.NewAnimation(22, this.animTimePerFrame, this.playSpeed);
                    break;
                case 5:
                case 10:
                case 13:
                    this.currentAnimationUnder = WallRaceway.spriteAnimSet.NewAnimation(23, this.animTimePerFrame, this.playSpeed);
                    break;
                default:
                    this.currentAnimationUnder = WallRaceway.spriteAnimSet.NewAnimation(20, this.animTimePerFrame, this.playSpeed);
                    break;
            }
            // Prepares the under-graphic chosen above; collision is built last, from the spawn
            // point.
            this.SetupAnimUnder();
            this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
            this.UpdateCollExtents();
        }
        public static WallRaceway LaunchObj(StringReader scanner, bool verbose)
        {
            // Each call allocates a new instance; if the level refuses it, null is returned.
            WallRaceway wallRaceway = new WallRaceway();
            wallRaceway.LoadContent();
            if (MidGame.CurrentLevel().GetNewWallObj(wallRaceway) >= 0)
            {
                // Level data is read first, so Launch gets the stored position, angle and shape.
                wallRaceway.LoadLevelData(scanner, verbose);
                wallRaceway.Launch(wallRaceway.pos, wallRaceway.angle, wallRaceway.loadAnimIndex);
                return wallRaceway;
            }
            return null;
        }
        public static WallRaceway LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
        {
            WallRaceway wallRaceway = new WallRaceway();
            wallRaceway.LoadContent();
            if (MidGame.CurrentLevel().GetNewWallObj(wallRaceway) >= 0)
            {
                wallRaceway.Launch(spawnPos, newAngle, newShapeType);
                return wallRaceway;
            }
            return null;
        }
        public override void DrawUnder()
        {
            // Draws the under-graphic through the base class.
            base.DoDrawUnder();
        }
    }
