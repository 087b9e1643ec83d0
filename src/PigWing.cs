/*
 * Animates a pig's wing part from its owner's flight. A boosting attack plays a one-shot boost
 * animation that settles into a held boost-idle pose. Otherwise the wing flaps in idle or hover,
 * with play speed following fly speed. The four animations sit in a static shared array that the
 * first wing creates and LoadContent fills, and PlayBoostForward and PlayBoostBackward only act
 * while boost idle is the current animation.
 */
using UnityEngine;
using Rewired;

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
		this.anims = new SpriteAnim[PigWing.ANIMS_WING_MAX];
		if (PigWing.spriteAnimSharedWing == null)
		{
			PigWing.spriteAnimSharedWing = new SpriteAnimShared[PigWing.ANIMS_WING_MAX];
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
		int rowEnd = 32;
		int columnEnd = 32;
		this.InitAnim(PigWing.ANIMS_WING_IDLE, true, rowEnd, columnEnd, new Point(3, 0), 3, PigWing.spriteAnimSharedWing);
		this.InitAnim(PigWing.ANIMS_WING_BOOST, false, rowEnd, columnEnd, new Point(7, 8), 7, PigWing.spriteAnimSharedWing);
		this.InitAnim(PigWing.ANIMS_WING_HOVER, true, rowEnd, columnEnd, new Point(3, 9), 8, PigWing.spriteAnimSharedWing);
		this.InitAnim(PigWing.ANIMS_WING_BOOST_IDLE, false, rowEnd, columnEnd, new Point(9, 8), 5, PigWing.spriteAnimSharedWing);
		this.respondsToBarf = false;
		this.idleAnimIndex = PigWing.ANIMS_WING_IDLE;
	}

	public void ResetIdleAnim()
	{
		this.PlayAnim(PigWing.ANIMS_WING_IDLE, PigPart.playSpeed);
	}

	public void PlayBoostBackward()
	{
		// This only resumes the held boost-idle animation; backward runs it in reverse at 2.5
		// times the forward speed.
		if (base.GetAnimIndex() == PigWing.ANIMS_WING_BOOST_IDLE)
		{
			this.currentAnim.playing = true;
			this.currentAnim.SetPlaySpeed(this.wingBoostSpeedBack);
		}
	}

	public void PlayBoostForward()
	{
		if (base.GetAnimIndex() == PigWing.ANIMS_WING_BOOST_IDLE)
		{
			this.currentAnim.playing = true;
			this.currentAnim.SetPlaySpeed(this.wingBoostSpeed);
		}
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		int currentAnimIndex = this.currentAnim.AnimIndex();
		if (this.ownerPlayer.IsBoostingAttack() && !this.ownerPlayer.CapturedBall())
		{
			int animIndex = PigWing.ANIMS_WING_BOOST_IDLE;
			if (currentAnimIndex != PigWing.ANIMS_WING_BOOST)
			{
				if (currentAnimIndex != PigWing.ANIMS_WING_BOOST_IDLE && currentAnimIndex != PigWing.ANIMS_WING_BOOST)
				{
					this.PlayAnim(PigWing.ANIMS_WING_BOOST, PigPart.playSpeed);
				}
			}
			else if (this.AnimDone())
			{
				// When the boost animation finishes, the wing switches to boost idle starting at
				// boostIdleEndFrame.
				this.PlayAnim(animIndex, PigPart.playSpeed);
				this.SetAnimFrame(this.boostIdleEndFrame);
			}
		}
		else
		{
			float flySpeed = this.ownerPlayer.GetFlySpeedNormalized();
			if (this.ownerPlayer.IsBoostingAttack())
			{
				// This is reached only when boosting while holding a captured ball, and it triples
				// the speed.
				flySpeed *= 3f;
			}
			int nextAnimIndex = PigWing.ANIMS_WING_IDLE;
			// Slow flight shows hover at a fixed speed of 0.6; for example, 0.2 gives hover at
			// 0.6, while 0.5 gives idle at 0.5.
			if (flySpeed <= 0.3f)
			{
				flySpeed = 0.6f;
				nextAnimIndex = PigWing.ANIMS_WING_HOVER;
			}
			if (currentAnimIndex == PigWing.ANIMS_WING_BOOST || currentAnimIndex == PigWing.ANIMS_WING_BOOST_IDLE)
			{
				this.PlayAnim(nextAnimIndex, PigPart.playSpeed);
			}
			// Leaving a boost animation switches at once above, while a switch between idle and
			// hover waits until the current animation is done or is a looping one.
			if (currentAnimIndex != nextAnimIndex && currentAnimIndex != PigWing.ANIMS_WING_BOOST && currentAnimIndex != PigWing.ANIMS_WING_BOOST_IDLE && (this.currentAnim.AnimDone() || this.currentAnim.Looping()))
			{
				this.PlayAnim(nextAnimIndex, PigPart.playSpeed);
			}
			this.SetPlaySpeed(flySpeed);
		}
	}
}
