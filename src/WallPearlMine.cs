/*
 * Builds static, animated wall tiles whose look is chosen by a shape type, each paired with a
 * second animation of its own. StaticLoad fills the shared sprite set once from a strip of frames.
 * Each LaunchObj allocates a fresh mine and registers it with the current level as a wall object.
 * When loading from level text it reads the data first, and Launch then picks both animations and
 * the collision rectangle. A static counter staggers starting frames between successive mines, and
 * CycleAnim steps through the defined shapes.
 */
using System.IO;
using UnityEngine;

public sealed class WallPearlMine : WallBlock
{
	private static SpriteAnimationSet spriteAnimSet = null;

	/// <summary>
	/// Shared by all mines, so consecutive launches of a multi-frame shape start on different
	/// frames.
	/// </summary>
	private static int nextAnimFrame;

	public float playSpeed = 0.5f;

	private int shapeType;

	public WallPearlMine()
	{
		this.classType = 175;
		this.useStaticRendering = true;
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.worldType = 10;
		this.collFlags = 7;
	}

	public static void StaticLoad()
	{
		if (WallPearlMine.spriteAnimSet == null)
		{
			WallPearlMine.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			// Every entry lies on frame row 42, laid out left to right from column 46; frameColumn
			// advances by each entry's frame count, so shape 0 takes columns 46 and 47 and shape 1
			// starts at 48.
			int rowEnd = 64;
			int columnEnd = 64;
			int frameColumn = 46;
			int frameRow = 42;
			int numFrames = 2;
			WallPearlMine.spriteAnimSet.InitAnimData(0, false, rowEnd, columnEnd, 32, 32, new Point(frameColumn, frameRow), numFrames);
			frameColumn += numFrames;
			numFrames = 1;
			WallPearlMine.spriteAnimSet.InitAnimData(1, true, rowEnd, columnEnd, 32, 32, new Point(frameColumn, frameRow), numFrames);
			frameColumn += numFrames;
			WallPearlMine.spriteAnimSet.InitAnimData(2, true, rowEnd, columnEnd, 32, 32, new Point(frameColumn, frameRow), numFrames);
			frameColumn += numFrames;
			// Index 4 is registered before 3, so 4 uses column 50 and 3 uses 51; indices 6, 7 and
			// 8 are never defined here, and CycleAnim skips entries that are null.
			WallPearlMine.spriteAnimSet.InitAnimData(4, true, rowEnd, columnEnd, 32, 32, new Point(frameColumn, frameRow), numFrames);
			frameColumn += numFrames;
			WallPearlMine.spriteAnimSet.InitAnimData(3, true, rowEnd, columnEnd, 32, 32, new Point(frameColumn, frameRow), numFrames);
			frameColumn += numFrames;
			numFrames = 2;
			WallPearlMine.spriteAnimSet.InitAnimData(5, false, rowEnd, columnEnd, 32, 32, new Point(frameColumn, frameRow), numFrames);
			frameColumn += numFrames;
			numFrames = 1;
			WallPearlMine.spriteAnimSet.InitAnimData(9, true, rowEnd, columnEnd, 32, 32, new Point(frameColumn, frameRow), numFrames);
			frameColumn += numFrames;
			WallPearlMine.spriteAnimSet.InitAnimData(10, true, rowEnd, columnEnd, 32, 32, new Point(frameColumn, frameRow), numFrames);
			frameColumn += numFrames;
			WallPearlMine.spriteAnimSet.InitAnimData(11, true, rowEnd, columnEnd, 32, 32, new Point(frameColumn, frameRow), numFrames);
			frameColumn += numFrames;
			WallPearlMine.spriteAnimSet.InitAnimData(12, true, rowEnd, columnEnd, 32, 32, new Point(frameColumn, frameRow), numFrames);
			frameColumn += numFrames;
			WallPearlMine.spriteAnimSet.InitAnimData(13, true, rowEnd, columnEnd, 32, 32, new Point(frameColumn, frameRow), numFrames);
			frameColumn += numFrames;
			// Indices 20 to 23 are the second animations chosen in Launch; 21 is registered before
			// 20, so 21 takes column 59 and 20 column 60.
			WallPearlMine.spriteAnimSet.InitAnimData(21, true, rowEnd, columnEnd, 32, 32, new Point(frameColumn, frameRow), numFrames);
			frameColumn += numFrames;
			WallPearlMine.spriteAnimSet.InitAnimData(20, true, rowEnd, columnEnd, 32, 32, new Point(frameColumn, frameRow), numFrames);
			frameColumn += numFrames;
			WallPearlMine.spriteAnimSet.InitAnimData(22, true, rowEnd, columnEnd, 32, 32, new Point(frameColumn, frameRow), numFrames);
			frameColumn += numFrames;
			WallPearlMine.spriteAnimSet.InitAnimData(23, true, rowEnd, columnEnd, 32, 32, new Point(frameColumn, frameRow), numFrames);
			frameColumn += numFrames;
		}
	}

	public override void LoadContent()
	{
		this.pos.x = 800f;
		this.pos.y = 800f;
		this.scale.set(2f);
		this.origin.set(0.5f);
		// Half-extents become 16 * 2 = 32 from the scale of 2.
		this.hitHeightHalf = 16f;
		this.hitWidthHalf = 16f;
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		this.Spawn();
		this.shapeType = newShapeType;
		this.currentAnimation = WallPearlMine.spriteAnimSet.NewAnimation(this.shapeType, this.animTimePerFrame, this.playSpeed);
		this.pos.set(spawnPos);
		this.angle = newAngle;
		// Wraps the shared counter into this shape's frame range: for a two-frame shape,
		// successive mines start on frames 0, 1, 0 and so on, while a one-frame shape always gets
		// frame 0.
		if (WallPearlMine.nextAnimFrame >= this.currentAnimation.NumFrames())
		{
			WallPearlMine.nextAnimFrame = 0;
		}
		this.SetAnimFrame(WallPearlMine.nextAnimFrame);
		WallPearlMine.nextAnimFrame++;
		this.currentAnimation.CreateSprites(1);
		this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		// The second animation follows the shape: 0 and any unlisted type, including 12, use 20;
		// types 1, 4 and 11 use 22; 2, 3 and 9 use 21; 5, 10 and 13 use 23.
		switch (this.shapeType)
		{
		case 0:
			this.currentAnimationUnder = WallPearlMine.spriteAnimSet.NewAnimation(20, this.animTimePerFrame, this.playSpeed);
			break;
		case 1:
		case 4:
		case 11:
			this.currentAnimationUnder = WallPearlMine.spriteAnimSet.NewAnimation(22, this.animTimePerFrame, this.playSpeed);
			break;
		case 2:
		case 3:
		case 9:
			this.currentAnimationUnder = WallPearlMine.spriteAnimSet.NewAnimation(21, this.animTimePerFrame, this.playSpeed);
			break;
		case 5:
		case 10:
		case 13:
			this.currentAnimationUnder = WallPearlMine.spriteAnimSet.NewAnimation(23, this.animTimePerFrame, this.playSpeed);
			break;
		default:
			this.currentAnimationUnder = WallPearlMine.spriteAnimSet.NewAnimation(20, this.animTimePerFrame, this.playSpeed);
			break;
		}
		this.SetupAnimUnder();
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
	}

	public static WallPearlMine LaunchObj(StringReader scanner, bool verbose)
	{
		// Each call allocates a new mine rather than reusing one; if the level refuses it as a
		// wall object, null is returned.
		WallPearlMine wallPearlMine = new WallPearlMine();
		wallPearlMine.LoadContent();
		if (MidGame.CurrentLevel().GetNewWallObj(wallPearlMine) >= 0)
		{
			wallPearlMine.LoadLevelData(scanner, verbose);
			// loadAnimIndex, filled by LoadLevelData, becomes the shape type.
			wallPearlMine.Launch(wallPearlMine.pos, wallPearlMine.angle, wallPearlMine.loadAnimIndex);
			return wallPearlMine;
		}
		return null;
	}

	public static WallPearlMine LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		WallPearlMine wallPearlMine = new WallPearlMine();
		wallPearlMine.LoadContent();
		if (MidGame.CurrentLevel().GetNewWallObj(wallPearlMine) >= 0)
		{
			wallPearlMine.Launch(spawnPos, newAngle, newShapeType);
			return wallPearlMine;
		}
		return null;
	}

	public override int CycleAnim(int dir)
	{
		// Steps from the current index by dir, wrapping within 0 to 13 and skipping null entries,
		// for at most 14 tries. For example, from 5 with dir +1 it passes 6, 7 and 8 and lands on
		// 9, and from 13 it wraps to 0. Indices 20 to 23 are never reached, and if no entry is
		// found the last index tried is returned without playing anything.
		int animIndex = this.currentAnimation.AnimIndex();
		int i = 0;
		bool found = false;
		while (!found && i < 14)
		{
			animIndex += dir;
			if (animIndex >= 14)
			{
				animIndex = 0;
			}
			else if (animIndex < 0)
			{
				animIndex = 13;
			}
			if (WallPearlMine.spriteAnimSet.animations[animIndex] != null)
			{
				found = true;
				this.PlayAnim(animIndex, this.currentAnimation.GetPlaySpeed());
			}
			i++;
		}
		return animIndex;
	}

	public override void DrawUnder()
	{
		this.DoDrawUnder();
	}
}
