/*
 * A scenery block on the near-ground layer that returns true for every player and ball bump and
 * draws its current animation along with a shadow.
 */
using Rewired;
using UnityEngine;

public class CeilingBlock : AnimSpriteObj
{
	public const int bigObjMax = 1800;

	public const int bigBigObjMax = 1800;

	public const int ANIMS_IDLE = 0;

	public static int ANIMS_MAX = 1;

	public const float standardBlockSize = 64f;

	public bool hasDrawnStatic;

	public bool useStaticRendering;

	protected int animMax = ANIMS_MAX;

	public CeilingBlock()
	{
		layerType = PigGameObj.LAYER_TYPE.GROUND_NEAR;
	}

	/// <summary>
	/// Steps through the animation slots by dir, wrapping at both ends and skipping empty slots,
	/// for at most animMax tries. With animMax 1 and slot 0 filled, stepping +1 wraps from 1 back
	/// to 0 and replays that animation at the current speed.
	/// </summary>
	public override int CycleAnim(int dir)
	{
		int animIndex = currentAnim.AnimIndex();
		int tries = 0;
		bool found = false;
		while (!found && tries < animMax)
		{
			animIndex += dir;
			if (animIndex >= animMax)
			{
				animIndex = 0;
			}
			else if (animIndex < 0)
			{
				animIndex = animMax - 1;
			}
			if (anims[animIndex] != null)
			{
				found = true;
				PlayAnim(animIndex, currentAnim.GetPlaySpeed());
			}
			tries++;
		}
		return animIndex;
	}

	public override bool PlayerBumped(Player bumpPlayer)
	{
		return true;
	}

	public override bool BallBumpedDetail(CollHit collHit, BallObj ballObj)
	{
		return true;
	}

	public override bool BallBumped(BallObj ballObj)
	{
		return true;
	}

	public override void DrawShadow()
	{
		DrawSpriteAnimCameraShadow(currentAnim, 0, PigGameObj.shadowOfsExtraHigh);
	}

	public override void Draw()
	{
		if (currentAnim != null)
		{
			// Clamps the frame number before the animation is drawn.
			currentAnim.ClampFrameNum();
			DrawSpriteAnimCamera(currentAnim, 0, cellWidth, cellHeight);
		}
	}
}
