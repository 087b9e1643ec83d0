/*
 * Keeps a pool of five large player icons, each able to show one of four single-frame idle
 * animations chosen through SetPlayerIcon. LaunchObj takes the first deleted slot without asking
 * the level, and Update rebuilds the collision rect from pos every frame so that position changes
 * made by callers are picked up.
 */
using UnityEngine;

public sealed class BigPlayerIcon : AnimSpriteObj
{
	public BigPlayerIcon()
	{
		this.anims = new SpriteAnim[4];
		BigPlayerIcon.spriteAnimShared = new SpriteAnimShared[4];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 32f;
		this.hitHeightHalf = 32f;
	}

	public static BigPlayerIcon LaunchObj(float spawnPosX, float spawnPosY)
	{
		for (int i = 0; i < BigPlayerIcon.objList.Length; i++)
		{
			if (BigPlayerIcon.objList[i].Deleted())
			{
				BigPlayerIcon.objList[i].Launch(spawnPosX, spawnPosY);
				return BigPlayerIcon.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// newIcon is used directly as the animation index, so the valid values are 0 to 3.
	/// </summary>
	public void SetPlayerIcon(int newIcon)
	{
		this.PlayAnim(newIcon, BigPlayerIcon.playSpeed);
	}

	public void Launch(float spawnPosX, float spawnPosY)
	{
		this.Spawn();
		this.pos.set(spawnPosX, spawnPosY);
		this.angle = 0f;
		this.PlayAnim(0, BigPlayerIcon.playSpeed);
		this.collRect.FindCollRect(spawnPosX, spawnPosY, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
	}

	public static void LoadTextures()
	{
	}

	/// <summary>
	/// The pool is created once, and every call then marks all five instances deleted.
	/// </summary>
	public static void StaticLoad()
	{
		if (BigPlayerIcon.spriteSheet == null)
		{
			BigPlayerIcon.spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (BigPlayerIcon.objList == null)
		{
			BigPlayerIcon.objList = new BigPlayerIcon[5];
			for (int i = 0; i < BigPlayerIcon.objList.Length; i++)
			{
				BigPlayerIcon.objList[i] = new BigPlayerIcon();
				BigPlayerIcon.objList[i].LoadContent();
			}
		}
		for (int j = 0; j < BigPlayerIcon.objList.Length; j++)
		{
			BigPlayerIcon.objList[j].SetDeleted();
		}
	}

	/// <summary>
	/// The half-sizes are multiplied by scale.x, so with a scale of 2 they become 64, giving a 128
	/// by 128 hit box.
	/// </summary>
	public override void LoadContent()
	{
		int rowEnd = 16;
		int columnEnd = 16;
		this.InitAnim(0, true, rowEnd, columnEnd, new Point(0, 2), 1);
		this.InitAnim(1, true, rowEnd, columnEnd, new Point(0, 4), 1);
		this.InitAnim(2, true, rowEnd, columnEnd, new Point(1, 4), 1);
		this.InitAnim(3, true, rowEnd, columnEnd, new Point(2, 4), 1);
		this.scale.set(2f);
		this.origin.set(0.5f);
		this.hitWidthHalf = 32f;
		this.hitHeightHalf = 32f;
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	/// <summary>
	/// Stores the animation's shared data back into the static array, so instances built later pass
	/// it into their own SpriteAnim.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(BigPlayerIcon.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, BigPlayerIcon.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		BigPlayerIcon.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * this.lm;
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		base.Update(frameTime);
	}

	public override void Draw()
	{
		this.currentAnim.ClampFrameNum();
		this.currentAnim.Draw(this.pos, this.angle, this.origin, this.scale, this.color);
	}

	public const int objMax = 5;

	protected const int ANIMS_IDLE_P1 = 0;

	protected const int ANIMS_IDLE_P2 = 1;

	protected const int ANIMS_IDLE_P3 = 2;

	protected const int ANIMS_IDLE_P4 = 3;

	protected const int ANIMS_MAX = 4;

	private static BigPlayerIcon[] objList;

	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	private static float playSpeed = 1f;
}
