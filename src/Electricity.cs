/*
 * An animated electricity sprite that only plays a looping idle animation. The constructor sizes a
 * one-slot animation array and creates the shared animation table once for all instances.
 * LoadContent loads the sprite sheet, builds a two-frame idle animation and places the sprite at
 * (600, 600) at double scale. Update advances the state clock after the base update, and Draw
 * renders the current frame through the camera.
 */
using UnityEngine;

public sealed class Electricity : AnimSpriteObj
{
	 /// <summary>
	 /// Never assigned in this class, so it keeps its default 0, which is the one slot anims holds.
	 /// </summary>
	 protected static int ANIMS_IDLE;

	public static SpriteAnimShared[] spriteAnimShared = null;

	public static SpriteSheet spriteSheet = null;

	protected Vec2 vel = new Vec2(0.0f);

	public float playSpeed = 1.0f;

	private DelayTimer travelTimer = new DelayTimer(400.0f);

	public Electricity()
	{
		// ANIMS_MAX is a static field with an initialiser, which runs before any instance
		// constructor, so it is already 1 here even though it is declared further down.
		anims = new SpriteAnim[ANIMS_MAX];
		if (spriteAnimShared == null)
		{
			spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		}
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 24.0f;
		hitHeightHalf = 24.0f;
	}

	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0.0f;
		PlayAnim(ANIMS_IDLE, 1f);
	}

	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		// The static shared entry is handed in and the resulting sharedData is stored back, so
		// later instances receive what the first instance produced.
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override void LoadContent()
	{
		StaticLoad();
		// Loops two frames starting at cell (5, 1) of the 16x16 grid of the sheet.
		InitAnim(ANIMS_IDLE, true, 16, 16, new Point(5, 1), 2);
		PlayAnim(ANIMS_IDLE, playSpeed);
		pos.x = 600.0f;
		pos.y = 600.0f;
		scale.set(2f);
		origin.set(0.5f);
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float timeStep = currentStateTime;
		currentStateTime += frameTime.GetStep();
	}

	public override void Draw()
	{
    currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim, 1);
	}

	protected static int ANIMS_MAX = 1;
}
