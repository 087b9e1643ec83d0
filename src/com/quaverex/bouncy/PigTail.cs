/*
 * A tail part with its own two-slot animation array and shared table, so indices 0 and 1 mean idle
 * and damage here rather than PigPart's entries. A wall bump plays the one-shot damage animation,
 * and Update returns to idle when it ends.
 */
using Color = UnityEngine.Color;
using Rectangle = UnityEngine.Rect;

    public class PigTail : PigPart
    {
        protected const int ANIMS_TAIL_IDLE = 0;
        protected const int ANIMS_TAIL_DAMAGE = 1;
        protected const int ANIMS_TAIL_MAX = 2;
        // shared data is held seperate for each class
        static SpriteAnimShared[] spriteAnimSharedTail = null;

        public PigTail() : base()
        {
            // The PigPart constructor has already run; this replaces its 89-slot array with two
            // slots.
            anims = new SpriteAnim[ANIMS_TAIL_MAX];
            if(spriteAnimSharedTail == null)
            {
                spriteAnimSharedTail = new SpriteAnimShared[ANIMS_TAIL_MAX];
            }
            cellWidth = 32;
            cellHeight = 32;
            Spawn();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            int cellHeightHalf = 16;
            int cellWidthHalf = 16;
            InitAnim(ANIMS_TAIL_IDLE, true, cellWidthHalf, cellHeightHalf, new Point(6, 0), 2, spriteAnimSharedTail);
            InitAnim(ANIMS_TAIL_DAMAGE, false, cellWidthHalf, cellHeightHalf, new Point(8, 0), 3, spriteAnimSharedTail);
            this.hitWidthHalf = 16.0f;
            this.hitHeightHalf = 16.0f;
            this.idleAnimIndex = ANIMS_TAIL_IDLE;
        }

        public void WallBumped()
        {
            if (currentAnim.AnimIndex() == ANIMS_TAIL_IDLE)
            {
                // The damage animation only starts from idle, so repeated bumps during it don't
                // restart it.
                PlayAnim(ANIMS_TAIL_DAMAGE, playSpeed * 0.7f);
            }
        }

        public bool NotHurting()
        {
            return currentAnim.AnimIndex() != ANIMS_TAIL_DAMAGE;
        }

        public override void Update(FrameTime frameTime)
        {
            base.Update(frameTime);
            // Uses the static playSpeed, not the owner's.
            if (currentAnim.AnimIndex() != ANIMS_TAIL_IDLE && currentAnim.AnimDone())
            {
                PlayAnim(ANIMS_TAIL_IDLE, playSpeed);
            }
        }

    }
