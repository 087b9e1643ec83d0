/*
 * Builds the robot variant of the pig head by filling one static animation table that every
 * instance of this class shares. The constructor creates the 89-slot table only if it does not
 * exist yet. LoadContent runs the base loading and then registers each of this head's animations
 * into that table by index. It then starts the angry barf animation from one of those slots and
 * sets the hit box and the default head scale.
 */
using UnityEngine;

/// <summary>
/// @brief Metal donkey run head
/// </summary>

public sealed class PigHeadRobot : PigHead
{
    /// <summary>
    /// Constructor
    /// </summary>
    public PigHeadRobot()
    {
        //load the content
        if (spriteAnimSharedHeadRobot == null)
        {
            // Created only on the first construction; later instances reuse the same array, so
            // slots filled by one instance's LoadContent are visible to all of them.
            spriteAnimSharedHeadRobot = new SpriteAnimShared[89];
        }
    }

    /// <summary>
    /// Load content
    /// </summary>
    public override void LoadContent()
    {
        // After the first call the flag stays true for every head; the guard only skips a write
        // when it is already set.
        if (!PigHead.updatedForTablet)
        {
            PigHead.updatedForTablet = true;
        }
        base.LoadContent();
        int width = 32;
        int height = 32;
        // Each call fills the slot named by its first argument with a 32x32 animation, a flag, a
        // sheet position and a count. Slot numbers are not contiguous: 3 and 9–13 are skipped, for
        // example. Every slot must stay below the table's size of 89.
        base.InitAnim(0, true, width, height, new Point(18, 1), 2, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(1, false, width, height, new Point(26, 1), 3, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(2, false, width, height, new Point(18, 1), 2, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(4, false, width, height, new Point(20, 1), 3, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(5, true, width, height, new Point(27, 0), 5, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(6, true, width, height, new Point(27, 1), 2, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(16, true, width, height, new Point(23, 1), 2, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(17, true, width, height, new Point(18, 1), 2, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(18, true, width, height, new Point(19, 1), 1, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(7, false, width, height, new Point(27, 0), 2, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(8, false, width, height, new Point(27, 0), 2, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(14, true, width, height, new Point(17, 1), 1, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(19, true, width, height, new Point(27, 0), 2, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(20, true, width, height, new Point(27, 1), 2, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(23, true, width, height, new Point(23, 1), 1, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(24, true, width, height, new Point(24, 1), 1, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(32, true, width, height, new Point(25, 1), 1, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(33, false, width, height, new Point(24, 0), 3, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(26, true, width, height, new Point(28, 1), 1, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(34, true, width, height, new Point(18, 1), 2, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(35, true, width, height, new Point(18, 1), 2, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(38, true, width, height, new Point(23, 1), 1, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(39, true, width, height, new Point(25, 1), 1, PigHeadRobot.spriteAnimSharedHeadRobot);
        base.InitAnim(41, true, width, height, new Point(29, 0), 2, PigHeadRobot.spriteAnimSharedHeadRobot);
        // Slot 41 is registered on the line above, so this call has to come after all the InitAnim
        // calls.
        this.barfAngryAnim = this.PlayAnimExternal(41, PigPart.playSpeed);
        // The half-extents give a 36x36 hit area around the head, slightly wider than the 32x32
        // frame.
        this.hitWidthHalf = 18f;
        this.hitHeightHalf = 18f;
        // This is a static on PigHead, so loading this head changes the default scale read by
        // every head.
        PigHead.headScaleDefault = Player.minScale;
    }

    /// <summary>
    /// Shared by all robot heads. It stays null until the first instance is constructed.
    /// </summary>
    private static SpriteAnimShared[] spriteAnimSharedHeadRobot = null;
}
