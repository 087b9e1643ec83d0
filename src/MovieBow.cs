/*
 * Shows a cutscene character that holds one pose per state, bobs up and down, and can show a
 * rotating back light. SetState picks the animation from the princess and glasses flags and
 * mirrors the sprite with a negative X scale when it faces left. The two flag setters re-run
 * SetState so the pose changes at once. A scene moves the character by calling SetTargetPosMovie
 * once and then SetTargetPosLerp with values from 0 to 1. Update advances the bob and light
 * timers, and Draw renders a shadow pass, the light and the body in that order.
 */
using UnityEngine;

public sealed class MovieBow : AnimSpriteObj
{
	//ANIMS
	public const int ANIMS_IDLE_DOWN_PRINCESS = 0;
	public const int ANIMS_IDLE_DOWN = 1;
	public const int ANIMS_IDLE_UP = 2;
	public const int ANIMS_IDLE_RIGHT = 3;
	public const int ANIMS_IDLE_RIGHT_PRINCESS = 4;
	public const int ANIMS_BACK_LIGHT = 5;
	public const int ANIMS_IDLE_DOWN_GLASSES = 6;
	public const int ANIMS_MAX = 7;
	
	static float backLightSpin = 0.1f;
	
	//STATES
	public const int STATES_MOVE_LEFT = 0;
	public const int STATES_WAIT_DOWN = 1;
	public const int STATES_TALK = 2;
	public const int STATES_MOVE_RIGHT = 3;

	
	/// <summary>
	/// Shared by every instance: StaticLoad fills it once, and LoadContent hands it to each
	/// animation.
	/// </summary>
	static SpriteSheet spriteSheet = null;
	static SpriteAnimShared[] spriteAnimShared = null;
	
	SpriteAnim backLightAnim;
	
	/// <summary>
	/// A fixed lift added to the bobbed body position in Draw.
	/// </summary>
	static float bobYOfs = -12f;
	public float playSpeed = 1f/24f;
	static float bobTimeMod = 0.0035f;
	
	Vec2 startPos = new Vec2();
	Vec2 targetMoviePos = new Vec2();
	
	Vec2 drawPos = new Vec2(0);
	bool princessVersion = true;
	bool glassesVersion;
	
	float bobY = 2f;
	float bobYMod = 2f;
	
	static float defaultScale = 3f;
	
	public bool backLightOn;
	float backLightAngle;
	
	float bobTime;
	
	public MovieBow()
	{
		anims = new SpriteAnim[ANIMS_MAX];
		// Holds one slot per animation index; LoadContent fills them by the ANIMS_ constants, so
		// ANIMS_MAX must exceed the highest index.
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		
		cellWidth = 3*32;
		cellHeight = 4*32;
		hitWidthHalf = 150;
		hitHeightHalf = 150;
		
		worldType = MidGame.ENTITY_IN_FRONT_OF_BLACK_SAND_SCREEN;
	}
	
	public static void StaticLoad()
	{
		if(spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/menuart.png");
		}
	}
	
	public void PrincessVersion(bool newVal)
	{
		// Re-applying the current state swaps the playing animation straight away.
		princessVersion = newVal;
		SetState(currentState);
	}
	
	public void GlassesVersion(bool newVal)
	{
		glassesVersion = newVal;
		SetState(currentState);
	}
	
	public void SetTargetPosMovie(Vec2 newpos)
	{
		// Captures the current position as the lerp start, so call this before SetTargetPosLerp;
		// at lerp 0.5, pos is the midpoint.
		startPos.set(pos);
		targetMoviePos.set(newpos);
	}
	
	public void SetTargetPosLerp(float lerpVal)
	{
		pos.set(MathHelp.Lerp(startPos.x, targetMoviePos.x, lerpVal), MathHelp.Lerp(startPos.y, targetMoviePos.y, lerpVal));
	}
	
	public void SetAimLeft()
	{
		SetState(STATES_MOVE_LEFT);
	}
	
	public void SetAimRight()
	{
		SetState(STATES_MOVE_RIGHT);
	}

	public void SetAimDown()
	{
		SetState(STATES_WAIT_DOWN);
	}
	
	public override void SetState(int newState)
	{
		base.SetState(newState);
		
		switch(currentState)
		{
		case STATES_WAIT_DOWN:
			// Glasses take priority over the princess pose, but only in the downward pose.
			if(glassesVersion)
			{
				PlayAnim(ANIMS_IDLE_DOWN_GLASSES, playSpeed);
			}
			else if(princessVersion)
			{
				PlayAnim(ANIMS_IDLE_DOWN_PRINCESS, playSpeed);
			}
			else
			{
				PlayAnim(ANIMS_IDLE_DOWN, playSpeed);
			}
			break;
		// Facing left uses the right-facing frames, mirrored by a negative X scale.
		case STATES_MOVE_LEFT:
			if(princessVersion)
			{
				PlayAnim(ANIMS_IDLE_RIGHT_PRINCESS, playSpeed);
			}
			else
			{
				PlayAnim(ANIMS_IDLE_RIGHT, playSpeed);
			}
			Scale(-defaultScale, defaultScale);
			break;
		case STATES_MOVE_RIGHT:
			if(princessVersion)
			{
				PlayAnim(ANIMS_IDLE_RIGHT_PRINCESS, playSpeed);
			}
			else
			{
				PlayAnim(ANIMS_IDLE_RIGHT, playSpeed);
			}
			Scale(defaultScale, defaultScale);
			break;		
		}
	}
	
	public override void LoadContent()
	{
		int animIndex;
		
		int cellSize = 32;
		
		animIndex = ANIMS_IDLE_DOWN_PRINCESS;
		// cellWidth and cellHeight are set before each SpriteAnim because they are passed in as
		// that animation's frame size. Sheet points count 32-pixel cells, so Point(3*32, 40*32) is
		// (96, 1280).
		cellWidth = 64;
		cellHeight = 64;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(0 * cellSize, 38 * cellSize), 1, animTimePerFrame);

		animIndex = ANIMS_IDLE_RIGHT;
		cellWidth = 64;
		cellHeight = 64;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(3 * cellSize, 40 * cellSize), 1, animTimePerFrame);
		
		animIndex = ANIMS_IDLE_RIGHT_PRINCESS;
		cellWidth = 64;
		cellHeight = 64;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(5 * cellSize, 38 * cellSize), 1, animTimePerFrame);

		
		
		
		animIndex = ANIMS_IDLE_DOWN;
		cellWidth = 64;
		cellHeight = 64;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(5 * cellSize, 40 * cellSize), 1, animTimePerFrame);
		
		animIndex = ANIMS_IDLE_UP;
		cellWidth = 64;
		cellHeight = 64;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(7 * cellSize, 40 * cellSize), 1, animTimePerFrame);
		
		animIndex = ANIMS_IDLE_DOWN_GLASSES;
		cellWidth = 64;
		cellHeight = 64;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(7 * cellSize, 38 * cellSize), 1, animTimePerFrame);
		
		animIndex = ANIMS_BACK_LIGHT;
		cellWidth = 3*32;
		cellHeight = 3*32;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(0 * cellSize, 40 * cellSize), 1, animTimePerFrame);
		// The back light keeps its own reference and plays apart from the state animation.
		backLightAnim = anims[animIndex];
		backLightAnim.PlayAnim(playSpeed);
		
		pos.x = 800;
		pos.y = 800;
		
		scale.set(defaultScale);
		origin.set(0.5f, 0.5f);
		
		hitWidthHalf = 150;
		hitHeightHalf = 150;
		// The hit half-sizes grow with the default scale, so 150 becomes 450.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}
	
	public void Launch(Vec2 spawnPos, int newTalkingIndex, float aimDir)
	{
		Spawn();
		pos.set(spawnPos);
		// A random phase in [0, 2000) keeps several instances from bobbing in step.
		bobTime = (float)CalnoLioBase.Rand.NextDouble() * 2000f;
		
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		
		if(aimDir < 0)
		{
			scale.x = -defaultScale;
		}
		else
		{
			scale.x = defaultScale;
		}

		SetState(MovieBow.STATES_MOVE_LEFT);
	}
	
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);

		float step = frameTime.GetStep() * lm;
		currentStateTime += step;
		
		backLightAnim.Update(frameTime);
		
		bobTime += step;
		// bobY swings between -1 and 1 with a period of about 2π/0.0035, roughly 1795 step units.
		bobY = Mathf.Sin(bobTimeMod * bobTime);
		
		backLightAngle += step * backLightSpin;
		// Subtracting 360 keeps the light angle bounded.
		if(backLightAngle > 360f)
		{
			backLightAngle -= 360f;
		}
		
	}

	public override void Draw()
	{
		if(currentAnim != null)
			currentAnim.Update(MidGame.staticMidGame.frameTime);
		
		currentAnim.ClampFrameNum();
		
		scrapDrawVec1.set(pos);
		scrapDrawVec2.set(scale);
		// The first pass draws the body with zero colour at shadow alpha times Alpha(), without
		// the bob.
		currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, 0,0,0, PigGameObj.shadowAlpha * Alpha(), 0);
		
		drawPos.set(scrapDrawVec1);
		
		if(backLightOn)
		{
			// The light is drawn twice at opposite angles, so the two copies turn against each
			// other.
			backLightAnim.Draw(scrapDrawVec1, backLightAngle, origin, scrapDrawVec2, color);
			backLightAnim.Draw(scrapDrawVec1, -backLightAngle, origin, scrapDrawVec2, color);
		}
		
		scrapDrawVec1.set(pos);
		// With bobYMod 2 and scale.y 3, the offset runs from -18 at bobY 1 to -6 at bobY -1.
		scrapDrawVec1.y += -(bobY * bobYMod * scale.y) + bobYOfs;
		currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);
	}
	
	public override void DrawShadow()
	{
		
	}
}
