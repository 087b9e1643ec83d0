/*
 * Makes plain solid, static-rendered wall tiles for the bilge yard world. StaticLoad fills a
 * shared 24-slot sprite set with indices 0 to 5 and 9 to 13, taken from consecutive grid cells.
 * Each LaunchObj call creates a new instance, sets its scale and hit size, and registers it with
 * the current level. Launch then picks the animation by shape index, gives it a starting frame
 * from a shared counter, and sets a 64x64 collision box.
 */
using UnityEngine;
using System.IO;

public sealed class WallBilgeYard : WallBlock 
{
	public WallBilgeYard()
	{
		classType = EditObj.WALL_BILGE_CLASS;
		useStaticRendering = true;
		animEditorCycleMax = animUpMax;

		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		worldType = WORLD_TYPE_BILGE_YARD;
		collFlags = EditObj.COLL_FLAG_SOLID | EditObj.COLL_FLAG_PIG_HITS | EditObj.COLL_FLAG_BALL_HITS;
	}
	public static void StaticLoad()
	{
		// Spritesheets need to be loaded on startup as opposed to the start of this type of object in the level
		// That is because all objects of this type share an animation that might not be loaded at the start of a level
		if (spriteAnimSet == null)
		{
			// Only the listed indices are filled; 6 to 8 and 14 upward stay empty, and CycleAnim
			// skips them.
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png",24,32,32);
			int ofs1 = 64;
			int ofs2 = 64;
			int x = 46;
			int y = 41;
			int numAtLoc = 1;
			int baseCellWidth = 32;
			int baseCellHeight = 32;
			// x moves one cell per entry along row 41. Indices 0, 1, 2, 4, 3, 5 and 9 to 13 take
			// cells 46 to 56 in that order, so index 4 sits at x=49 and index 3 at x=50.
			spriteAnimSet.InitAnimData(0,false,ofs1,ofs2,baseCellWidth,baseCellHeight,new Point(x,y),numAtLoc);
			x+= numAtLoc;

			numAtLoc = 1;
			spriteAnimSet.InitAnimData(1,true,ofs1,ofs2,baseCellWidth,baseCellHeight,new Point(x,y),numAtLoc);
			x+= numAtLoc;

			spriteAnimSet.InitAnimData(2,true,ofs1,ofs2,baseCellWidth,baseCellHeight,new Point(x,y),numAtLoc);
			x+= numAtLoc;

			spriteAnimSet.InitAnimData(4,true,ofs1,ofs2,baseCellWidth,baseCellHeight,new Point(x,y),numAtLoc);
			x+= numAtLoc;

			spriteAnimSet.InitAnimData(3,true,ofs1,ofs2,baseCellWidth,baseCellHeight,new Point(x,y),numAtLoc);
			x+= numAtLoc;

			spriteAnimSet.InitAnimData(5,true,ofs1,ofs2,baseCellWidth,baseCellHeight,new Point(x,y),numAtLoc);
			x+= numAtLoc;

			spriteAnimSet.InitAnimData(9,true,ofs1,ofs2,baseCellWidth,baseCellHeight,new Point(x,y),numAtLoc);
			x+= numAtLoc;

			spriteAnimSet.InitAnimData(10,true,ofs1,ofs2,baseCellWidth,baseCellHeight,new Point(x,y),numAtLoc);
			x+= numAtLoc;

			spriteAnimSet.InitAnimData(11,true,ofs1,ofs2,baseCellWidth,baseCellHeight,new Point(x,y),numAtLoc);
			x+= numAtLoc;

			spriteAnimSet.InitAnimData(12,true,ofs1,ofs2,baseCellWidth,baseCellHeight,new Point(x,y),numAtLoc);
			x+= numAtLoc;

			spriteAnimSet.InitAnimData(13,true,ofs1,ofs2,baseCellWidth,baseCellHeight,new Point(x,y),numAtLoc);
			x+= numAtLoc;
		}
	}
	
	
	public override void LoadContent()
	{
		pos.x = 800;
		pos.y = 800;
		scale.set(2);
		origin.set(.5f);
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}
	
	public void Launch(
		Vec2 spawnPos,
		float newAngle,
		int newShapeType)
	{
		Spawn();
		shapeType = newShapeType;
		PlayAnim(shapeType,playSpeed);
		pos.set(spawnPos);
		angle = newAngle;
		currentAnimation = spriteAnimSet.NewAnimation(shapeType,animTimePerFrame,playSpeed);
		// Consecutive launches take successive frames, and the counter wraps to 0 at the frame
		// count.
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnimation.NumFrames())
		{
			nextAnimFrame = 0;
		}
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0,false,origin,0, pos,angle,scale,color);
		collRect.FindCollRect(spawnPos.x,spawnPos.y,hitWidthHalf,hitHeightHalf);
		UpdateCollExtents();
	}
	
	public static WallBilgeYard LaunchObj(StringReader scanner, bool verbose)
	{
		WallBilgeYard newObj = new WallBilgeYard();
		newObj.LoadContent();
		// Every call allocates a new object; it returns null and reads no level data if the level
		// refuses it.
		if (MidGame.CurrentLevel().GetNewWallObj(newObj) >= 0)
		{
			newObj.LoadLevelData(scanner, verbose);
			newObj.Launch(newObj.pos,newObj.angle, newObj.loadAnimIndex);
			return (newObj);
		}
		return (null);
	}
	public static WallBilgeYard LaunchObj(
		Vec2 spawnPos,
		float newAngle,
		int newShapeType)
	{
		WallBilgeYard newObj = new WallBilgeYard();
		newObj.LoadContent();
		if (MidGame.CurrentLevel().GetNewWallObj(newObj) >= 0)
		{
			newObj.Launch(spawnPos,newAngle,newShapeType);
			return (newObj);
		}
		return (null);
	}
	
	// given direction + or -, cycle to the next animation
	public override int CycleAnim(int dir)
	{
		int newIndex = currentAnimation.AnimIndex();
		bool found = false;
		// The range is fixed at 14, so the index wraps from 13 to 0. For example, from 5 with dir
		// +1, the empty slots 6 to 8 are skipped and it lands on 9.
		for (int i=0;!found && i<14;i++)
		{
			newIndex += dir;
			if (newIndex >= 14)
			{
				newIndex = 0;
			}
			else if (newIndex < 0)
			{
				newIndex = 13;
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

	private static SpriteAnimationSet spriteAnimSet = null;
	private static int nextAnimFrame = 0;
	
	// within the level itself
	private int shapeType;
	public float playSpeed = 1f/24;
}
