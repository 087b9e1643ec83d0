/*
 * Keeps a fixed pool of four button icon sprites. Each is a one-frame looping animation cut from
 * row 11 of a shared 32-pixel sheet, one per face button. StaticLoad loads the sheet and builds
 * the pool on its first call, then marks every slot deleted on each call. LaunchObj hands out the
 * first deleted slot, and Launch places it and picks which icon it plays. While live, Update
 * rebuilds the collision box around the position before the base update, and Draw renders the
 * current frame.
 */
using Rewired;
using UnityEngine;

public sealed class OuyaButtonArt : AnimSpriteObj
{
	/// <summary>
	/// Animation indices; each value is also the column of its frame in row 11, as set up in
	/// LoadContent.
	/// </summary>
	public const int ANIMS_O = 0;

	public const int ANIMS_U = 1;

	public const int ANIMS_Y = 2;

	public const int ANIMS_A = 3;

	/// <summary>
	/// Length of the per-instance anims array and of the static shared animation data array.
	/// </summary>
	public const int ANIMS_MAX = 4;

	/// <summary>
	/// Pool size; LaunchObj returns null once all four objects are live.
	/// </summary>
	public const int objMax = 4;

	protected const int STATE_IDLE = 0;

	private static OuyaButtonArt[] objList;

	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	private static float playSpeed = 1f;

	public OuyaButtonArt()
	{
		// Each instance gets its own animation slots, while the static shared array is allocated
		// again here and later filled entry by entry in InitAnim.
		this.anims = new SpriteAnim[OuyaButtonArt.ANIMS_MAX];
		OuyaButtonArt.spriteAnimShared = new SpriteAnimShared[OuyaButtonArt.ANIMS_MAX];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 32f;
		this.hitHeightHalf = 32f;
	}

	/// <summary>
	/// Resets the state clock; only the idle state acts, replaying the animation whose index equals
	/// the state value, so idle plays animation 0 (the O icon).
	/// </summary>
	public override void SetState(int newState)
	{
		this.currentState = newState;
		this.currentStateTime = 0f;
		switch (this.currentState)
		{
		case OuyaButtonArt.STATE_IDLE:
			this.PlayAnim(this.currentState, OuyaButtonArt.playSpeed);
			break;
		}
	}

	/// <summary>
	/// Launches and returns the first pooled object that is deleted, scanning from index 0; returns
	/// null when every object is in use.
	/// </summary>
	public static OuyaButtonArt LaunchObj(float spawnPosX, float spawnPosY, int newAnimIndex)
	{
		for (int i = 0; i < OuyaButtonArt.objList.Length; i++)
		{
			if (OuyaButtonArt.objList[i].Deleted())
			{
				OuyaButtonArt.objList[i].Launch(spawnPosX, spawnPosY, newAnimIndex);
				return OuyaButtonArt.objList[i];
			}
		}
		return null;
	}

	public void Launch(float spawnPosX, float spawnPosY, int newAnimIndex)
	{
		this.Spawn();
		this.pos.set(spawnPosX, spawnPosY);
		this.angle = 0f;
		this.PlayAnim(newAnimIndex, OuyaButtonArt.playSpeed);
	}

	public static void LoadTextures()
	{
	}

	/// <summary>
	/// Can be called more than once: the sheet and pool are created only on the first call, but
	/// every call marks all pool entries deleted, so icons launched earlier are released and must
	/// be launched again.
	/// </summary>
	public static void StaticLoad()
	{
		if (OuyaButtonArt.spriteSheet == null)
		{
			OuyaButtonArt.spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (OuyaButtonArt.objList == null)
		{
			OuyaButtonArt.objList = new OuyaButtonArt[OuyaButtonArt.objMax];
			for (int i = 0; i < OuyaButtonArt.objList.Length; i++)
			{
				OuyaButtonArt.objList[i] = new OuyaButtonArt();
				OuyaButtonArt.objList[i].LoadContent();
			}
		}
		for (int i = 0; i < OuyaButtonArt.objList.Length; i++)
		{
			OuyaButtonArt.objList[i].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		int rowEnd = 16;
		int columnEnd = 16;
		// Each icon is one frame at column N of row 11 within 16 by 16 row and column limits;
		// ANIMS_Y, for example, starts at Point(2, 11).
		this.InitAnim(OuyaButtonArt.ANIMS_O, true, rowEnd, columnEnd, new Point(0, 11), 1);
		this.InitAnim(OuyaButtonArt.ANIMS_U, true, rowEnd, columnEnd, new Point(1, 11), 1);
		this.InitAnim(OuyaButtonArt.ANIMS_Y, true, rowEnd, columnEnd, new Point(2, 11), 1);
		this.InitAnim(OuyaButtonArt.ANIMS_A, true, rowEnd, columnEnd, new Point(3, 11), 1);
		this.scale.set(1f);
		this.origin.set(0.5f);
		this.hitWidthHalf = 32f;
		this.hitHeightHalf = 32f;
		// Both half extents scale by scale.x, so at scale 1 they stay 32.
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		// Builds the animation from the shared entry for this index, then stores the new
		// animation's shared data back into that entry.
		this.anims[newAnimIndex] = new SpriteAnim(OuyaButtonArt.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, OuyaButtonArt.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		OuyaButtonArt.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	private void UpdateStates(float timeStep)
	{
		this.currentStateTime += timeStep;
		switch (this.currentState)
		{
		case OuyaButtonArt.STATE_IDLE:
			break;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		// The state clock advances by the step scaled by lm, while base.Update receives the
		// unscaled frameTime.
		float scaledStep = frameTime.GetStep() * this.lm;
		this.UpdateStates(scaledStep);
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		base.Update(frameTime);
	}

	public override void Draw()
	{
		// Clamps the frame number before drawing so it stays within the animation's frames.
		this.currentAnim.ClampFrameNum();
		this.currentAnim.Draw(this.pos, this.angle, this.origin, this.scale, this.color);
	}
}
