using UnityEngine;
using Rewired;

/// <summary>
/// Wing variant that overrides all four animations with its own shared sprite data.
/// </summary>
public sealed class PigWingRobot : PigWing
{
	private static SpriteAnimShared[] spriteAnimSharedWingRobot = null;

	public PigWingRobot()
	{
		if (PigWingRobot.spriteAnimSharedWingRobot == null)
		{
			PigWingRobot.spriteAnimSharedWingRobot = new SpriteAnimShared[4];
		}
	}

	public override void LoadContent()
	{
		base.LoadContent();
		int num = 32;
		int num2 = 32;
		// Idle and hover share frames, as do boost and boost-idle.
		this.InitAnim(0, true, num, num2, new Point(16, 2), 2, PigWingRobot.spriteAnimSharedWingRobot);
		this.InitAnim(1, false, num, num2, new Point(18, 2), 3, PigWingRobot.spriteAnimSharedWingRobot);
		this.InitAnim(2, true, num, num2, new Point(16, 2), 2, PigWingRobot.spriteAnimSharedWingRobot);
		this.InitAnim(3, false, num, num2, new Point(18, 2), 3, PigWingRobot.spriteAnimSharedWingRobot);
		// Boost-idle hold frame must stay within this animation's shorter frame count.
		this.boostIdleEndFrame = 2;
	}
}
