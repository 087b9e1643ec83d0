using UnityEngine;
using Rewired;

/// <summary>
/// Wing part choosing idle, hover, boost and boost-idle animations from the owner's flight speed
/// and boosting.
/// </summary>
public class PigWing : PigPart
{
	private const float minMod = 0.3f;

	protected const int ANIMS_WING_IDLE = 0;

	protected const int ANIMS_WING_BOOST = 1;

	protected const int ANIMS_WING_HOVER = 2;

	protected const int ANIMS_WING_BOOST_IDLE = 3;

	protected const int ANIMS_WING_MAX = 4;

	private static SpriteAnimShared[] spriteAnimSharedWing = null;

	private float wingBoostSpeed = 1f;

	private float wingBoostSpeedBack = -2.5f;

	protected int boostIdleEndFrame = 4;

	public PigWing()
	{
		this.anims = new SpriteAnim[4];
		// Shared sprite data is allocated once for all wings.
		if (PigWing.spriteAnimSharedWing == null)
		{
			PigWing.spriteAnimSharedWing = new SpriteAnimShared[4];
		}
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.Spawn();
		this.xDirection = false;
		this.origin.set(0.5f, 1f);
	}

	public override void LoadContent()
	{
		base.LoadContent();
		int num = 32;
		int num2 = 32;
		this.InitAnim(0, true, num, num2, new Point(3, 0), 3, PigWing.spriteAnimSharedWing);
		this.InitAnim(1, false, num, num2, new Point(7, 8), 7, PigWing.spriteAnimSharedWing);
		this.InitAnim(2, true, num, num2, new Point(3, 9), 8, PigWing.spriteAnimSharedWing);
		this.InitAnim(3, false, num, num2, new Point(9, 8), 5, PigWing.spriteAnimSharedWing);
		this.respondsToBarf = false;
		this.idleAnimIndex = 0;
	}

	public void ResetIdleAnim()
	{
		this.PlayAnim(0, PigPart.playSpeed);
	}

	/// <summary>
	/// Only affects the boost-idle animation, reversing it at a negative play speed.
	/// </summary>
	public void PlayBoostBackward()
	{
		if (base.GetAnimIndex() == 3)
		{
			this.currentAnim.playing = true;
			this.currentAnim.SetPlaySpeed(this.wingBoostSpeedBack);
		}
	}

	public void PlayBoostForward()
	{
		if (base.GetAnimIndex() == 3)
		{
			this.currentAnim.playing = true;
			this.currentAnim.SetPlaySpeed(this.wingBoostSpeed);
		}
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		int num = this.currentAnim.AnimIndex();
		// While boosting without a captured ball, the boost animation plays once, then holds
		// boost-idle at boostIdleEndFrame.
		if (this.ownerPlayer.IsBoostingAttack() && !this.ownerPlayer.CapturedBall())
		{
			int animIndex = 3;
			if (num != 1)
			{
				if (num != 3 && num != 1)
				{
					this.PlayAnim(1, PigPart.playSpeed);
				}
			}
			else if (this.AnimDone())
			{
				this.PlayAnim(animIndex, PigPart.playSpeed);
				this.SetAnimFrame(this.boostIdleEndFrame);
			}
		}
		else
		{
			// Normalized fly speed drives play speed; at or below 0.3 the hover animation plays at
			// a fixed 0.6.
			float num2 = this.ownerPlayer.GetFlySpeedNormalized();
			if (this.ownerPlayer.IsBoostingAttack())
			{
				num2 *= 3f;
			}
			int num3 = 0;
			if (num2 <= 0.3f)
			{
				num2 = 0.6f;
				num3 = 2;
			}
			// Leaving a boost switches animation at once; other switches wait for a one-shot to
			// finish or happen on looping ones.
			if (num == 1 || num == 3)
			{
				this.PlayAnim(num3, PigPart.playSpeed);
			}
			if (num != num3 && num != 1 && num != 3 && (this.currentAnim.AnimDone() || this.currentAnim.Looping()))
			{
				this.PlayAnim(num3, PigPart.playSpeed);
			}
			this.SetPlaySpeed(num2);
		}
	}
}
