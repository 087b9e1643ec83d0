/*
 * A pool of four stationary crown sprites drawn from the player sheet. StaticLoad loads the sheet
 * once, creates the pool on the first call and marks every crown deleted on each call, which frees
 * all of them. LaunchObj takes the first free crown and places it, optionally mirrored, starting
 * its animation on a frame taken in turn from a shared counter. Each Update moves the crown by its
 * velocity, advances the state clock and rebuilds the collision rectangle around the new position
 * before the base update runs.
 */
using UnityEngine;

public sealed class EndCrown : AnimSpriteObj
{
	protected const int ANIMS_IDLE = 0;

	protected const int ANIMS_MAX = 1;

	protected const int STATE_IDLE = 0;

	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	public const int objMax = 4;

	private static EndCrown[] objList;

	private static float playSpeed = 1f;

	private static float shootProb = 0.4f;

	private static float moveTimeAdd = 2000f;

	private static float moveTimeBase = 500f;

	private static int nextAnimFrame;

	private Vec2 startingPos = new Vec2(0f);

	private float moveRange = 128f;

	private bool flipHoriz;

	private Vec2 vel = new Vec2(0f);

	private float driveSpeed = 0.3f;

	private float moveTime;

	public EndCrown()
	{
		anims = new SpriteAnim[1];
		spriteAnimShared = new SpriteAnimShared[1];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
	}

	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
		if (currentState != STATE_IDLE)
		{
			return;
		}
		{
			vel.setZero();
			PlayAnim(0, playSpeed);
			// Picks an idle duration of 0.4 × (500 + r × 2000), which is from 200 to 1000; r = 0.5
			// gives 600.
			moveTime = 0.4f * (moveTimeBase + (float)CalnoLioBase.Rand.NextDouble() * moveTimeAdd);
			return;
		}
	}

	public static EndCrown LaunchObj(float spawnPosX, float spawnPosY, bool newFlipHoriz)
	{
		// Returns null when all four crowns are in use.
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted())
			{
				objList[i].Launch(spawnPosX, spawnPosY, newFlipHoriz);
				return objList[i];
			}
		}
		return null;
	}

	public void Launch(float spawnPosX, float spawnPosY, bool newFlipHoriz)
	{
		Spawn();
		flipHoriz = newFlipHoriz;
		UpdateScale();
		pos.set(spawnPosX, spawnPosY);
		startingPos.set(pos);
		angle = 0f;
		PlayAnim(0, playSpeed);
		// The static counter spreads start frames across successive launches and wraps at the
		// animation's frame count. With the single-frame idle animation built here, it is always
		// 0.
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}
		collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	public void UpdateScale()
	{
		if (flipHoriz)
		{
			// A negative x scale mirrors the sprite. Taking Abs first keeps the magnitude whatever
			// the previous sign was.
			scale.x = (0f - UnityEngine.Mathf.Abs(scale.x));
		}
		else
		{
			scale.x = UnityEngine.Mathf.Abs(scale.x);
		}
	}

	public static void LoadTextures()
	{
	}

	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (objList == null)
		{
			objList = new EndCrown[4];
			for (int i = 0; i < objList.Length; i++)
			{
				objList[i] = new EndCrown();
				objList[i].LoadContent();
			}
		}
		// Runs on every call, so reloading returns every pooled crown to the free state.
		for (int j = 0; j < objList.Length; j++)
		{
			objList[j].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		int rowEnd = 16;
		int columnEnd = 16;
		InitAnim(0, true, rowEnd, columnEnd, new Point(1, 2), 1);
		scale.set(2f);
		origin.set(0.5f);
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		// The 32-pixel half extents are scaled by the 2x draw scale, so hits cover 64 pixels each
		// way from the centre.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	private new void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	private void UpdateStates(float timeStep)
	{
		// Advances by the scaled step that Update passes in, not the raw frame step.
		currentStateTime += timeStep;
		if (currentState != STATE_IDLE)
		{
			return;
		}
		{
			if (currentStateTime > moveTime)
			{
			}
			return;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		float timeStep = frameTime.GetStep() * lm;
		// Moves before the state update and before the collision rectangle is rebuilt, so the
		// rectangle always matches the new position.
		pos.add(timeStep * vel.x, timeStep * vel.y);
		UpdateStates(timeStep);
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		base.Update(frameTime);
	}

	public override void Draw()
	{
		currentAnim.ClampFrameNum();
		currentAnim.Draw(pos, angle, origin, scale, color);
	}
}
