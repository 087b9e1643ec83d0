/// <summary>
/// Shows a goal-intro clip inside a framed screen, drawn in three layers: a background, the current
/// message clip, and a frame on top. The static StaticLoad loads the shared sprite sheet once, and
/// LoadContent then slices it into the anims array. LoadContent keys the back and frame clips by
/// ANIM_BACK and ANIM_FRAME and keys most others by goal index. Launch picks a clip from the goal
/// index it is given, swapping some indices for ANIM_FIGHT_BUGS under a campaign and level check.
/// Draw, DrawBack and DrawFrame render the three layers around pos. The PlayAnim… methods switch
/// the middle layer to the static-screen, message or turn-off clip.
/// </summary>
public sealed class GoalIntroAnims : PigGameObj
{
	/// <summary>
	/// Static and created only by StaticLoad, which must run before LoadContent because every
	/// SpriteAnim built there reads this sheet.
	/// </summary>
	private static SpriteSheet spriteSheet;

	/// <summary>
	/// Created once, by the first constructor call, with ANIMS_MAX slots, and shared by every
	/// instance; its entries are passed into each SpriteAnim that LoadContent builds.
	/// </summary>
	private static SpriteAnimShared[] spriteAnimShared;

	public const int STATE_IDLE = 0;

	private SpriteAnim controlsAnim;

	private SpriteAnim animBack;

	private SpriteAnim animFrame;

	private static int nextAnimFrame = 0;

	private int goalIndex;

	/// <summary>
	/// ANIM_FIGHT_BUGS through ANIM_TURN_OFF sit above the goal-index clips, so Launch can
	/// substitute ANIM_FIGHT_BUGS for a goal index without clashing with one.
	/// </summary>
	public const int ANIM_FIGHT_BUGS = 37;

	public const int ANIM_STATIC = 38;

	public const int ANIM_TURN_OFF = 39;

	/// <summary>
	/// ANIM_BACK and ANIM_FRAME are not played as the current clip; LoadContent starts them through
	/// PlayAnimExternal and keeps them in animBack and animFrame.
	/// </summary>
	public const int ANIM_BACK = 40;

	public const int ANIM_FRAME = 41;

	public const int ANIMS_MAX = 42;

	/// <summary>
	/// DrawFrame uses the ratio of defaultScale to oldScale to size the frame layer, and restores
	/// defaultScale afterwards.
	/// </summary>
	private static float defaultScale = 8f;

	private static float oldScale = 6f;

	private float playSpeed = 0.2f;

	public GoalIntroAnims()
	{
		// Each instance has its own clip array, with one slot per index below ANIMS_MAX.
		anims = new SpriteAnim[ANIMS_MAX];
		if (spriteAnimShared == null)
		{
			spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		}
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
	}

	/// <summary>
	/// Restarts whatever clip is current, at the standard playSpeed.
	/// </summary>
	public void PlayCurrentAnim()
	{
		PlayAnim(currentAnim.AnimIndex(), playSpeed);
	}

	/// <summary>
	/// Only records the state and resets its timer; Update advances currentStateTime, and no state
	/// changes behaviour in the code shown.
	/// </summary>
	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
	}

	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/goalintros.png");
		}
	}

	public override void LoadContent()
	{
		// The background is a single 80×48 frame at its own spot on the sheet.
		cellWidth = 80;
		cellHeight = 48;
		int sheetX = 1952;
		int sheetY = 1776;
		int newAnimIndex = ANIM_BACK;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 1, animTimePerFrame);
		// The frame overlay uses a larger 288×192 cell, also a single frame.
		cellWidth = 288;
		cellHeight = 192;
		sheetX = 1760;
		sheetY = 1856;
		newAnimIndex = ANIM_FRAME;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 1, animTimePerFrame);
		// Goal clips are 80×48 rows stacked down from the sheet origin, each row one cell high.
		// Tracing sheetY gives 0 for index 0, 48 for 4, 96 for 5, 144 for both 7 and 22, and so on
		// down to 960 for ANIM_TURN_OFF.
		cellWidth = 80;
		cellHeight = 48;
		sheetX = 0;
		sheetY = 0;
		newAnimIndex = 0;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 7, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = 4;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 8, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = 5;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 7, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = 7;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 9, animTimePerFrame);
		// Index 22 reuses index 7's row because sheetY is not advanced between them.
		newAnimIndex = 22;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 9, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = 8;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 10, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = 10;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 10, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = 11;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 9, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = 12;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 9, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = 13;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 11, animTimePerFrame);
		// Index 14 shares index 13's row, again because sheetY is not advanced.
		newAnimIndex = 14;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 11, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = 15;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 12, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = 16;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 10, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = 19;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 10, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = 23;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 7, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = 24;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 7, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = 25;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 11, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = 26;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 9, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = 27;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 11, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = 28;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 4, animTimePerFrame);
		sheetY += cellHeight;
		// At this point sheetY has reached 864, so the fight-bugs clip reads its 10 frames from
		// that row.
		newAnimIndex = ANIM_FIGHT_BUGS;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 10, animTimePerFrame);
		sheetY += cellHeight;
		newAnimIndex = ANIM_STATIC;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 2, animTimePerFrame);
		sheetY += cellHeight;
		// This is the only goal-area clip that does not loop, so its 6 frames play once and stop.
		newAnimIndex = ANIM_TURN_OFF;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping: false, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 6, animTimePerFrame);
		cellWidth = 80;
		cellHeight = 48;
		sheetX = 0;
		sheetY = 0;
		newAnimIndex = 0;
		// Any goal slot below ANIM_BACK still empty after the explicit rows, such as 1, 2, 3 or 6,
		// gets a looping 7-frame clip at the sheet origin. A goal index without its own row
		// therefore plays the same frames as index 0.
		for (int i = 0; i < ANIM_BACK; i++)
		{
			if (anims[i] == null)
			{
				anims[i] = new SpriteAnim(spriteAnimShared[i], newAnimIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 7, animTimePerFrame);
			}
		}
		// Clip 0 becomes the current clip. The back and frame clips run as separate, external
		// animations, so DrawBack and DrawFrame can draw them independently of currentAnim.
		PlayAnim(0, playSpeed);
		animBack = PlayAnimExternal(ANIM_BACK, playSpeed);
		animFrame = PlayAnimExternal(ANIM_FRAME, playSpeed);
		// This starting position is temporary, because Launch moves the object to the origin.
		pos.x = 800f;
		pos.y = 800f;
		scale.set(defaultScale);
		origin.set(0.5f);
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		// The hit half-sizes scale with the sprite, for example 16 × 8 = 128 at defaultScale.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	public void PlayAnimStaticScreen()
	{
		// Speed 20 is 100 times playSpeed (0.2), so the 2-frame static flickers quickly.
		PlayAnim(ANIM_STATIC, 20f);
	}

	public void PlayAnimMessage()
	{
		// Replays goalIndex, which may already have been replaced by ANIM_FIGHT_BUGS in Launch.
		PlayAnim(goalIndex, playSpeed);
	}

	public void PlayAnimTurnOffTV()
	{
		// The non-looping turn-off clip plays at speed 3 and then holds its last frame.
		PlayAnim(ANIM_TURN_OFF, 3f);
	}

	public void Launch(int newMessageIndex)
	{
		Spawn();
		// The random anim frame is chosen after Spawn and before the position reset and clip
		// selection.
		RandomizeAnimFrame();
		pos.set(0f, 0f);
		goalIndex = newMessageIndex;
		// When the goal index is 18 or 0, gameCampaign is 0 and the current level exists and
		// reports a multiplayer goal type, the fight-bugs clip is shown instead. The null check
		// keeps this from failing when no level is loaded.
		if ((goalIndex == 18 || goalIndex == 0) && (int)MidGame.gameCampaign == 0 && MidGame.CurrentLevel() != null && MidGame.CurrentLevel().MultiplayerGoalType())
		{
			goalIndex = ANIM_FIGHT_BUGS;
		}
		// The state is reset before the clip starts, so currentStateTime counts from the launch.
		SetState(STATE_IDLE);
		PlayAnim(goalIndex, playSpeed);
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		// The frame step is scaled by lm before it is added to the state timer.
		float step = frameTime.GetStep() * lm;
		currentStateTime += step;
	}

	public override void Draw()
	{
		// The draw order sets the layering: the background first, the message clip over it, and
		// the frame drawn last so it sits on top.
		DrawBack();
		currentAnim.ClampFrameNum();
		currentAnim.Draw(pos, 0f, origin, scale, color, 0);
		DrawFrame();
	}

	public void DrawBack()
	{
		animBack.ClampFrameNum();
		animBack.Draw(pos, 0f, origin, scale, color, 0);
	}

	public void DrawFrame()
	{
		// 2 × (8 / 6) ≈ 2.67, so the frame layer is drawn at a different size from the other two
		// layers. The call after drawing sets defaultScale again, so later draws use 8.
		Scale(2f * (defaultScale / oldScale));
		animFrame.ClampFrameNum();
		animFrame.Draw(pos, 0f, origin, scale, color, 0);
		Scale(defaultScale);
	}
}
