/*
 * Robot variant of the tail: its LoadContent first builds the plain tail animations and then
 * replaces both slots with robot frames. A separate shared table keeps those frames from
 * overwriting the shared data of plain tails.
 */
using Color = UnityEngine.Color;
using Rectangle = UnityEngine.Rect;

    public sealed class PigTailRobot : PigTail
    {
        // members
        static SpriteAnimShared[] spriteAnimSharedTailRobot = null;

        public PigTailRobot() : base()
        {
            if(spriteAnimSharedTailRobot == null)
            {
                spriteAnimSharedTailRobot = new SpriteAnimShared[ANIMS_TAIL_MAX];
            }
        }

        public override void LoadContent()
        {
            base.LoadContent();
            int cellHeightHalf = 32;
            int cellWidthHalf = 32;
            InitAnim(ANIMS_TAIL_IDLE, true, cellWidthHalf, cellHeightHalf, new Point(21, 2), 2, spriteAnimSharedTailRobot);
            InitAnim(ANIMS_TAIL_DAMAGE, false, cellWidthHalf, cellHeightHalf, new Point(23, 2), 2, spriteAnimSharedTailRobot);
        }
    }
