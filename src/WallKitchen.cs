/*
 * Kitchen wall tile whose look is an animation index chosen at launch, with one of four
 * under-animations drawn beneath it. Each LaunchObj call creates a new instance and launches it
 * only if the level accepts it as a wall object; the file path takes the shape from loadAnimIndex.
 * CycleAnim steps the current animation through indices 0 to 13, skipping unregistered ones.
 */
using UnityEngine;
using System.IO;

public sealed class WallKitchen : WallBlock
{
	public float playSpeed = 0.041666668f;

	private static int nextAnimFrame;

	public WallKitchen () : base ()
	{
		useStaticRendering = true;

		cellWidth = 32;
		cellHeight = 32;
		cellHeightUnder = 64f;

		hitWidthHalf = 16;
		hitHeightHalf = 16;

		worldType = 7;

		collFlags = 7;
	}

	static private SpriteAnimationSet spriteAnimSet = null;

	/// <summary>
	/// Registers fifteen animations: shapes 0 to 5 and 9 to 13, plus 20 to 23 used as
	/// under-animations; indices 6 to 8 and 14 to 19 stay empty, which CycleAnim relies on when it
	/// skips null entries.
	/// </summary>
	public static void StaticLoad ()
	{
		if (spriteAnimSet == null) {
			
			int coreCellWidth = 32;
			int coreCellHeight = 32;
			int numWidePixels = 32;
			int numHighPixels = 64;
			int overlap = 1;
			spriteAnimSet = new SpriteAnimationSet ("data/levelobjs.png", 24, 32, 32);
			spriteAnimSet.InitAnimData (0, true, numWidePixels, numHighPixels, coreCellWidth, coreCellHeight, new Point (32, overlap), 1);
			spriteAnimSet.InitAnimData (1, true, numWidePixels, numHighPixels, coreCellWidth, coreCellHeight, new Point (33, overlap), 1);
			spriteAnimSet.InitAnimData (2, true, numWidePixels, numHighPixels, coreCellWidth, coreCellHeight, new Point (34, overlap), 1);
			spriteAnimSet.InitAnimData (4, true, numWidePixels, numHighPixels, coreCellWidth, coreCellHeight, new Point (35, overlap), 1);
			spriteAnimSet.InitAnimData (3, true, numWidePixels, numHighPixels, coreCellWidth, coreCellHeight, new Point (36, overlap), 1);
			spriteAnimSet.InitAnimData (5, true, numWidePixels, numHighPixels, coreCellWidth, coreCellHeight, new Point (37, overlap), 1);
			spriteAnimSet.InitAnimData (9, true, numWidePixels, numHighPixels, coreCellWidth, coreCellHeight, new Point (38, overlap), 1);
			spriteAnimSet.InitAnimData (10, true, numWidePixels, numHighPixels, coreCellWidth, coreCellHeight, new Point (39, overlap), 1);
			spriteAnimSet.InitAnimData (11, true, numWidePixels, numHighPixels, coreCellWidth, coreCellHeight, new Point (40, overlap), 1);
			spriteAnimSet.InitAnimData (12, true, numWidePixels, numHighPixels, coreCellWidth, coreCellHeight, new Point (41, overlap), 1);
			spriteAnimSet.InitAnimData (13, true, numWidePixels, numHighPixels, coreCellWidth, coreCellHeight, new Point (42, overlap), 1);
			spriteAnimSet.InitAnimData (20, true, numWidePixels, numHighPixels, coreCellWidth, coreCellHeight, new Point (43, overlap), 1);
			spriteAnimSet.InitAnimData (21, true, numWidePixels, numHighPixels, coreCellWidth, coreCellHeight, new Point (44, overlap), 1);
			spriteAnimSet.InitAnimData (22, true, numWidePixels, numHighPixels, coreCellWidth, coreCellHeight, new Point (45, overlap), 1);
			spriteAnimSet.InitAnimData (23, true, numWidePixels, numHighPixels, coreCellWidth, coreCellHeight, new Point (46, overlap), 1);
		}
	}

	public override void LoadContent()
	{
		// start off screen
		pos.x = 800;
		pos.y = 800;

		scale.set(2f);
		origin.set(0.5f);

		// 16 * 2 gives half sizes of 32 for the collision rect built in Launch.
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	int shapeType = 0;

	public void Launch (Vec2 spawnPos, float newAngle, int newShapeType)
	{
		Spawn ();
		shapeType = newShapeType;

		pos.set(spawnPos);
		angle = newAngle;

		// shapeType is used directly as the animation index into the set StaticLoad filled.
		currentAnimation = spriteAnimSet.NewAnimation (shapeType, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites (1);
		currentAnimation.SetupSprite (0, false, origin, 0, pos, angle, scale, color);

		// Shapes 2, 3 and 9 take under-animation 21; shapes 1, 4 and 11 take 22; shapes 5, 10 and
		// 13 take 23; all others, such as 0 or 12, take 20.
		switch (shapeType) {
			case 2:
			case 3:
			case 9:
				currentAnimationUnder = spriteAnimSet.NewAnimation (21, animTimePerFrame, playSpeed);
				break;

			case 1:
			case 4:
			case 11:
				currentAnimationUnder = spriteAnimSet.NewAnimation (22, animTimePerFrame, playSpeed);
				break;

			case 5:
			case 10:
			case 13:
				currentAnimationUnder = spriteAnimSet.NewAnimation (23, animTimePerFrame, playSpeed);
				break;

			default:
				currentAnimationUnder = spriteAnimSet.NewAnimation (20, animTimePerFrame, playSpeed);
				break;
		}

		SetupAnimUnder ();

		// Unlike the sprite, the collision rect is given no angle argument.
		collRect.FindCollRect (spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents ();
	}

	public static WallKitchen LaunchObj (StringReader scanner, bool verbose)
	{        
		WallKitchen newObj = new WallKitchen ();
		newObj.LoadContent ();

		if (MidGame.CurrentLevel ().GetNewWallObj (newObj) >= 0)
		{
			newObj.LoadLevelData (scanner, verbose);
			// LoadLevelData fills pos, angle and loadAnimIndex, which become the launch arguments.
			newObj.Launch (newObj.pos, newObj.angle, newObj.loadAnimIndex);                
			return newObj;
		}         

		return null;
	}

	public static WallKitchen LaunchObj (Vec2 spawnPos, float newAngle, int newShapeType)
	{
		WallKitchen newObj = new WallKitchen ();
		newObj.LoadContent ();

		if (MidGame.CurrentLevel ().GetNewWallObj (newObj) >= 0)
		{
			newObj.Launch (spawnPos, newAngle, newShapeType);                
			return newObj;
		}         
							
		return null;
	}

	/// <summary>
	/// Steps index by dir up to 14 times until an animation exists, then plays it at the current
	/// speed. Wrapping jumps to the ends rather than taking a modulus: from 13 with dir 1 it goes
	/// to 0, from 0 with dir -1 it goes to 13, and from 5 with dir 1 it passes the empty 6 to 8 and
	/// settles on 9. If nothing is found, the last index tried is returned without playing
	/// anything.
	/// </summary>
	public override int CycleAnim (int dir)
	{
		int index = currentAnimation.AnimIndex ();
		int i = 0;

		bool success = false;
		for (i = 0; !success && i < 14; i++ ) {
			index += dir;
			if (index >= 14) {
				index = 0;
			} else if (index < 0) {
				index = (14 - 1);
			}

			if (spriteAnimSet.animations [index] != null) {
				success = true;
				PlayAnim (index, currentAnimation.GetPlaySpeed ());
			}
		}

		return index;
	}

	public override void DrawUnder()
	{
		DoDrawUnder ();
	}
}
