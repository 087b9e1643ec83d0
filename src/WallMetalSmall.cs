/*
 * A small solid metal wall tile that shows one of several shapes from a shared sprite sheet and
 * draws a matching underlay beneath it. StaticLoad must run first, because it builds the animation
 * set that every instance reads. LoadContent then sets scale and hit size. Launch, reached through
 * either LaunchObj, builds the top sprite, picks the under animation from the shape and sets the
 * collision box. A static counter spreads successive tiles over the animation's frames, and
 * CycleAnim steps through the loaded shapes for editing.
 */
using System.IO;
using UnityEngine;



public sealed class WallMetalSmall : WallBlock
{
	/// Static Resources
	private static SpriteAnimationSet spriteAnimSet = null;
	public float playSpeed = .5f/12f;

	/// <summary>
	/// Shared by every instance. Launch passes it to SetAnimFrame and then advances it, so tiles
	/// placed one after another start on different frames.
	/// </summary>
	private static int nextAnimFrame = 0; //increment every time a new one spawns

	private int shapeType = 0;

	public WallMetalSmall()
	{
			useStaticRendering = true;
			cellWidth = 16;
			cellHeight = 16;
			cellHeightUnder = 16;
			hitWidthHalf = 8;
			hitHeightHalf = 8;
			worldType = 1;
			gridSize = 32;
		gridSizeAdd = -16;
		collFlags = (EditObj.COLL_FLAG_SOLID | EditObj.COLL_FLAG_PIG_HITS | EditObj.COLL_FLAG_BALL_HITS);
	}
	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			// Built only once, since the null check skips this block on later calls.
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 16, 16);
			int extraWidth = 32;
			int extraHeight = 32;

			int xOfs = 0;
			// Each call below passes the next xOfs with yOfs fixed at 30. Animation indices 0–5,
			// 9–13 and 20–23 therefore take xOfs 0 through 14 in call order, and indices 6–8 and
			// 14–19 are never set.
			int yOfs = 30;
					spriteAnimSet.InitAnimData(0, true, extraWidth, extraHeight, 16, 16, new Point(xOfs, yOfs), 1);
					xOfs++;
					spriteAnimSet.InitAnimData(1, true, extraWidth, extraHeight, 16, 16, new Point(xOfs, yOfs), 1);
					xOfs++;
					spriteAnimSet.InitAnimData(2, true, extraWidth, extraHeight, 16, 16, new Point(xOfs, yOfs), 1);
					xOfs++;
					spriteAnimSet.InitAnimData(3, true, extraWidth, extraHeight, 16, 16, new Point(xOfs, yOfs), 1);
					xOfs++;
					spriteAnimSet.InitAnimData(4, true, extraWidth, extraHeight, 16, 16, new Point(xOfs, yOfs), 1);
					xOfs++;
					spriteAnimSet.InitAnimData(5, true, extraWidth, extraHeight, 16, 16, new Point(xOfs, yOfs), 1);
					xOfs++;

					spriteAnimSet.InitAnimData(9, true, extraWidth, extraHeight, 16, 16, new Point(xOfs, yOfs), 1);
					xOfs++;
					spriteAnimSet.InitAnimData(10, true, extraWidth, extraHeight, 16, 16, new Point(xOfs, yOfs), 1);
					xOfs++;
					spriteAnimSet.InitAnimData(11, true, extraWidth, extraHeight, 16, 16, new Point(xOfs, yOfs), 1);
					xOfs++;
					spriteAnimSet.InitAnimData(12, true, extraWidth, extraHeight, 16, 16, new Point(xOfs, yOfs), 1);
					xOfs++;
					spriteAnimSet.InitAnimData(13, true, extraWidth, extraHeight, 16, 16, new Point(xOfs, yOfs), 1);
					xOfs++;

					spriteAnimSet.InitAnimData(20, true, extraWidth, extraHeight, 16, 16, new Point(xOfs, yOfs), 1);
					xOfs++;
					spriteAnimSet.InitAnimData(21, true, extraWidth, extraHeight, 16, 16, new Point(xOfs, yOfs), 1);
					xOfs++;
					spriteAnimSet.InitAnimData(22, true, extraWidth, extraHeight, 16, 16, new Point(xOfs, yOfs), 1);
					xOfs++;
					spriteAnimSet.InitAnimData(23, true, extraWidth, extraHeight, 16, 16, new Point(xOfs, yOfs), 1);
					xOfs++;
		}
	}
	public override void LoadContent()
	{
		pos.x = 800;
		pos.y = 800;
			/// Standard
			scale.set(2);
			origin.set(.5f);
		/// Modifications
			hitWidthHalf = 8;
			hitHeightHalf = 8;
		// Both half-sizes are multiplied by scale.x, so 8 becomes 16 at the scale of 2 set above.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		Spawn();

		shapeType = newShapeType;
		// The shape type is also the animation index, so it must be one of the indices loaded in
		// StaticLoad.
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		pos.set(spawnPos);
		angle = newAngle;
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		// The counter wraps to 0 once it reaches this animation's frame count.
		if (nextAnimFrame >= currentAnimation.NumFrames() )
			nextAnimFrame = 0;
		currentAnimation.CreateSprites(1);

		currentAnimation.SetupSprite(0, false,
									 origin, 0, pos, angle,
									 scale, color);
		// Shapes 2, 3 and 9 get under animation 21; shapes 1, 4 and 11 get 22; shapes 5, 10 and 13
		// get 23; any other shape, such as 0 or 12, gets 20.
		switch (shapeType)
		{
			case 2:
			case 3:
			case 9:
					currentAnimationUnder = spriteAnimSet.NewAnimation(21, animTimePerFrame, playSpeed);
					break;
			case 1:
			case 4:
			case 11:
					currentAnimationUnder = spriteAnimSet.NewAnimation(22, animTimePerFrame, playSpeed);
					break;
			case 5:
			case 10:
			case 13:
					currentAnimationUnder = spriteAnimSet.NewAnimation(23, animTimePerFrame, playSpeed);
					break;
			default:
					currentAnimationUnder = spriteAnimSet.NewAnimation(20, animTimePerFrame, playSpeed);
					break;
		}
		SetupAnimUnder();

		// No angle is passed here, so the collision box stays axis-aligned whatever the tile's
		// rotation.
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
	}

	public static new WallMetalSmall LaunchObj(StringReader scanner, bool verbose)
	{
		WallMetalSmall returnObj = new WallMetalSmall();
		returnObj.LoadContent();
		// A negative slot means the level could not take the object, so the new tile is dropped
		// and null is returned.
		if(MidGame.CurrentLevel().GetNewWallObj(returnObj) >= 0)
		{
			returnObj.LoadLevelData(scanner, verbose);
			// The loadAnimIndex read from the level data becomes the shape type.
			returnObj.Launch(returnObj.pos,returnObj.angle,returnObj.loadAnimIndex);
			return returnObj as WallMetalSmall;
		}
		else
			return null;
	}
	public static WallMetalSmall LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		WallMetalSmall returnObj = new WallMetalSmall();
		returnObj.LoadContent();
		if(MidGame.CurrentLevel().GetNewWallObj(returnObj) >= 0)
		{
			returnObj.Launch(spawnPos, newAngle, newShapeType);
					return returnObj as WallMetalSmall;
				}
				else
					return null;
			}


	public override int CycleAnim(int dir)
	{
		int ourIndex = currentAnimation.AnimIndex();
		// Makes at most 14 steps in direction dir, wrapping within 0–13, and stops at the first
		// index that has a loaded animation by forcing i to 14. For example, from 5 with dir +1,
		// slots 6–8 are empty, so 9 is chosen. Indices 20–23 are never reached.
		for (int i = 0; i < 14; i++)
		{
			ourIndex += dir;
			if (ourIndex >= 14)
				ourIndex = 0;
			else if (ourIndex < 0)
				ourIndex = 13;
			if (spriteAnimSet.animations[ourIndex] != null)
			{
				PlayAnim(ourIndex, currentAnimation.GetPlaySpeed());
				i = 14;
			}
		}
		return ourIndex;
	}

	public override void DrawUnder()
	{
		DoDrawUnder();
	}
}
