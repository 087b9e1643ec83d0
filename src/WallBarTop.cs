/*
 * Builds a solid wall tile for the pool world that draws a bar top, with an extra under-layer
 * drawn from a second animation. StaticLoad must run first: it fills the shared sprite set that
 * every instance uses. Each LaunchObj call creates a new instance and calls LoadContent to set
 * scale and hit size. The level must accept it through GetNewWallObj before Launch sets the
 * animation, sprite and collision rectangle. When a beer ball bumps the tile, the tile passes its
 * own y position on to that ball.
 */
using UnityEngine;
using System.IO;

public sealed class WallBarTop : WallBlock
{
	public WallBarTop()
	{
		useStaticRendering = true;
		animEditorCycleMax = animUpMax;
		cellWidth = 32;
		cellHeight = 32;
		cellHeightUnder = 64;
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		worldType = WORLD_TYPE_POOL;
		classType = 186;
		collFlags = EditObj.COLL_FLAG_SOLID | EditObj.COLL_FLAG_PIG_HITS | EditObj.COLL_FLAG_BALL_HITS;
	}
	public static void StaticLoad()
	{
		// Spritesheets need to be loaded on startup as opposed to the start of this type of object in the level
		// That is because all objects of this type share an animation that might not be loaded at the start of a level
		if (spriteAnimSet == null)
		{
			// Cells sit on a 32-pixel grid, so sheet points are grid cells times 32. For example,
			// base (35,19) maps to (1120,608) and end (36,19) maps to (1152,608).
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, 32, 32);
			int ofs1 = 32;
			int ofs2 = 32;
			int x = 35;
			int y = 19;
			int baseCellWidth = 32;
			int baseCellHeight = 32;
			spriteAnimSet.InitAnimData(
				ANIMS_HORIZ_BASE,
				true,
				new Point(x * ofs1, y * ofs2),
				1,
				baseCellWidth,
				baseCellHeight);
			x++;
			spriteAnimSet.InitAnimData(
				ANIMS_HORIZ_END,
				true,
				new Point(x * ofs1, y * ofs2),
				1,
				baseCellWidth,
				baseCellHeight);
			
			x = 35;
			y = 15;
			spriteAnimSet.InitAnimData(
				ANIMS_HORIZ_BASE_UNDER,
				true,
				new Point(x * ofs1, y * ofs2),
				1,
				baseCellWidth,
				baseCellHeight);
			x++;
			spriteAnimSet.InitAnimData(
				ANIMS_HORIZ_END_UNDER,
				true,
				new Point(x * ofs1, y * ofs2),
				1,
				baseCellWidth,
				baseCellHeight);
			
			x = 15;
			y = 18;
			spriteAnimSet.InitAnimData(
				ANIMS_BEER_TAP_BASE,
				true,
				new Point(x * ofs1, y * ofs2),
				1,
				baseCellWidth,
				baseCellHeight);
			x = 19;
			y = 18;
			spriteAnimSet.InitAnimData(
				ANIMS_BEER_TAP_END,
				true,
				new Point(x * ofs1, y * ofs2),
				1,
				baseCellWidth,
				baseCellHeight);
		}
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
	}
	public override void LoadContent()
	{
		// Placeholder position until Launch or loaded level data sets the real one.
		pos.x = 800;
		pos.y = 800;
		scale.set(2);
		origin.set(.5f);
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;

		// The half-extents scale with the sprite: 16 * 2 gives 32, so the collision box is 64x64.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	public void SetToUnderBeerTap()
	{
		// Only the plain horizontal base switches to the beer-tap base; every other current index,
		// including the end pieces, switches to the beer-tap end.
		if (currentAnimation.AnimIndex() == ANIMS_HORIZ_BASE)
		{
			PlayAnim(ANIMS_BEER_TAP_BASE, 1f);
		}
		else
		{
			PlayAnim(ANIMS_BEER_TAP_END, 1f);
		}
	}
	
	public void Launch(
		Vec2 spawnPos,
		float newAngle,
		int newShapeType)
	{
		Spawn();
		shapeType = newShapeType;
		// currentAnimation must exist before CreateSprites and SetupSprite, and it uses the shape
		// index directly as the animation index.
		currentAnimation = spriteAnimSet.NewAnimation(shapeType,animTimePerFrame,playSpeed);
		pos.set(spawnPos);
		angle = newAngle;
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0,false,origin,0, pos,angle,scale,color);

		collRect.FindCollRect(spawnPos.x,spawnPos.y,hitWidthHalf,hitHeightHalf);
		UpdateCollExtents();
		// The under-layer uses the next index. For example, shape 0 gets under 1 and shape 3 gets
		// under 4, while shape 5 gives 6, which is not below ANIMS_MAX, so it gets no under-layer.
		if (shapeType + 1 < ANIMS_MAX)
		{
			currentAnimationUnder = spriteAnimSet.NewAnimation(shapeType+1,animTimePerFrame,playSpeed);
			SetupAnimUnder();
		}
	}

	public static WallBarTop LaunchObj(StringReader scanner, bool verbose)
	{
		WallBarTop newObj = new WallBarTop();
		newObj.LoadContent();
		// If the level refuses the object, null is returned and LoadLevelData is never called, so
		// this method reads nothing from the scanner.
		if (MidGame.CurrentLevel().GetNewWallObj(newObj) >= 0)
		{
			newObj.LoadLevelData(scanner, verbose);
			newObj.Launch(newObj.pos,newObj.angle, newObj.loadAnimIndex);
			return (newObj);
		}
		return (null);
	}

	public static WallBarTop LaunchObj(
		Vec2 spawnPos,
		float newAngle,
		int newShapeType)
	{
		WallBarTop newObj = new WallBarTop();
		newObj.LoadContent();
		if (MidGame.CurrentLevel().GetNewWallObj(newObj) >= 0)
		{
			newObj.Launch(spawnPos,newAngle,newShapeType);
			return (newObj);
		}
		return (null);
	}

	public override bool BallBumped(BallObj ballObj)
	{
	if (ballObj.classType == EditObj.BEER_BALL_CLASS)
	{
		BeerBall bb = (BeerBall)ballObj;
		// Beer balls are handled entirely here and return true without reaching the base bump
		// handling.
		bb.HitBarTop(pos.y);
	return true;
	}
		return base.BallBumped(ballObj);
	}
	
	public override void Update(FrameTime frameTime)
	{
		// State time advances by the frame step scaled by lm.
		float step = (frameTime.GetStep() * lm);
		currentStateTime += step;
	}
	
	// given direction + or -, cycle to the next animation
	public override int CycleAnim(int dir)
	{
		int newIndex = currentAnimation.AnimIndex();
		bool found = false;
		// The loop makes at most ANIMS_MAX steps and wraps at both ends, skipping empty slots. For
		// example, from 5 with dir +1 it wraps to 0.
		for (int i=0;!found && i<ANIMS_MAX;i++)
		{
			newIndex += dir;
			if (newIndex >= ANIMS_MAX)
			{
				newIndex = 0;
			}
			else if (newIndex < 0)
			{
				newIndex = ANIMS_MAX-1;
			}
			
			if (spriteAnimSet.animations[newIndex] != null)
			{
				found = true;
				// play speed would be reset if not used this way
				PlayAnim(newIndex,currentAnimation.GetPlaySpeed());
			}
		}
		return(newIndex);
	}

	public override void Draw()
	{
		DrawSpriteAnimationCamera(0,currentAnimation);
	}
	
	public override void DrawUnder()
	{
		DoDrawUnder();
	}

	// remember to update shapeTypes in editor if this changes!
	public const int ANIMS_HORIZ_BASE = 0;
	public const int ANIMS_HORIZ_BASE_UNDER = 1;
	public const int ANIMS_BEER_TAP_BASE = 2;
	public const int ANIMS_HORIZ_END = 3;
	public const int ANIMS_HORIZ_END_UNDER = 4;
	public const int ANIMS_BEER_TAP_END = 5;
	public const int ANIMS_MAX = 6;

	private static int nextAnimFrame = 0;
	
	// within the level itself
	private int shapeType;
	public float playSpeed = 1f/24;

	private static SpriteAnimationSet spriteAnimSet = null;
}
