/*
 * Gives the robot wing its own shared animation array, created once. After the base LoadContent,
 * it refills all four animation slots from different sprite cells, with idle and hover sharing one
 * setup and boost and boost idle sharing another.
 */
using UnityEngine;
using Rewired;

public sealed class PigWingRobot : PigWing
{
	private static SpriteAnimShared[] spriteAnimSharedWingRobot = null;

	public PigWingRobot()
	{
		if (PigWingRobot.spriteAnimSharedWingRobot == null)
		{
			PigWingRobot.spriteAnimSharedWingRobot = new SpriteAnimShared[PigWing.ANIMS_WING_MAX];
		}
	}

	public override void LoadContent()
	{
		base.LoadContent();
		int rowEnd = 32;
		int columnEnd = 32;
		this.InitAnim(PigWing.ANIMS_WING_IDLE, true, rowEnd, columnEnd, new Point(16, 2), 2, PigWingRobot.spriteAnimSharedWingRobot);
		this.InitAnim(PigWing.ANIMS_WING_BOOST, false, rowEnd, columnEnd, new Point(18, 2), 3, PigWingRobot.spriteAnimSharedWingRobot);
		this.InitAnim(PigWing.ANIMS_WING_HOVER, true, rowEnd, columnEnd, new Point(16, 2), 2, PigWingRobot.spriteAnimSharedWingRobot);
		this.InitAnim(PigWing.ANIMS_WING_BOOST_IDLE, false, rowEnd, columnEnd, new Point(18, 2), 3, PigWingRobot.spriteAnimSharedWingRobot);
		// Boost idle resumes from frame 2 instead of the base class's frame 4.
		this.boostIdleEndFrame = 2;
	}
}
