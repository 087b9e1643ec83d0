/*
 * Cake floor tiles with 14 still frames, chosen by shapeType at launch. StaticLoad fills the
 * shared animation set once and must run before Launch. LaunchObj builds a new tile per call and
 * launches it only if the current level grants a floor slot, returning null otherwise. Some shapes
 * get a random quarter-turn angle before their sprite is set up. DrawFirst adds one quad per tile.
 */
using UnityEngine;

public sealed class FloorTilesCake : FloorTiles
{
	public FloorTilesCake()
	{
		cellWidth = (cellHeight = 32);
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		worldType = 3;
		layerType = LAYER_TYPE.FLOOR_MID;
		editorFloodFill = true;
	}

	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
	}

	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			int frameWidth = 32;
			int frameHeight = 32;
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 14, frameWidth, frameHeight);
			int gridCells = 8 * 8;
			// Frames 0 to 4 sit in row 1 at columns 18 to 22.
			int column = 2 * 8 + 2;
			int firstRow = 1;
			spriteAnimSet.InitAnimData(0, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, firstRow), 1);
			column++;
			spriteAnimSet.InitAnimData(1, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, firstRow), 1);
			column++;
			spriteAnimSet.InitAnimData(2, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, firstRow), 1);
			column++;
			spriteAnimSet.InitAnimData(3, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, firstRow), 1);
			column++;
			spriteAnimSet.InitAnimData(4, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, firstRow), 1);
			column++;
			// Frames 5 and 6 restart at column 16 in row 3, taking columns 16 and 17.
			column = 2 * 8;
			int row = 3;
			spriteAnimSet.InitAnimData(5, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, row), 1);
			column++;
			spriteAnimSet.InitAnimData(6, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, row), 1);
			column++;
			// Frames 7 to 9 use columns 0 to 2 of row 34.
			column = 0 * 8;
			row = 4 * 8 + 2;
			spriteAnimSet.InitAnimData(7, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, row), 1);
			column++;
			spriteAnimSet.InitAnimData(8, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, row), 1);
			column++;
			spriteAnimSet.InitAnimData(9, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, row), 1);
			column++;
			// cellSize is 32, so frame 10 is one 64 by 64 cell, and the width and height stay 64 for
			// frames 11 to 13 that follow.
			int cellSize = 1 * 8 * 4;
			int idNum = 10;
			frameWidth = cellSize * 2;
			frameHeight = cellSize * 2;
			// Here the start point is given as cellSize multiples, 3 and 34 times 32, that is 96
			// by 1088, with a frame count of 1.
			spriteAnimSet.InitAnimData(idNum, true, new Point(3 * cellSize, 34 * cellSize), 1, frameWidth, frameHeight);
			column = 0 * 8;
			// Frames 11 to 13 use columns 0 to 2 of row 35, one row below frames 7 to 9.
			row = 4 * 8 + 3;
			spriteAnimSet.InitAnimData(11, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, row), 1);
			column++;
			spriteAnimSet.InitAnimData(12, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, row), 1);
			column++;
			spriteAnimSet.InitAnimData(13, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, row), 1);
			column++;
		}
	}

	public override void LoadContent()
	{
		pos.x = 600f;
		pos.y = 600f;
		scale.set(2f);
		origin.set(0.5f);
	}

	public static FloorTilesCake LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		FloorTilesCake floorTilesCake = new FloorTilesCake();
		floorTilesCake.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesCake) >= 0)
		{
			floorTilesCake.Launch(spawnPos, newShapeType);
			return floorTilesCake;
		}
		return null;
	}

	public static FloorTilesCake LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		FloorTilesCake floorTilesCake = new FloorTilesCake();
		floorTilesCake.LoadContent();
		// Unlike the Barn, Bilge and Bowling loaders, this one reads level data before asking the
		// level for a slot, so the scanner advances even when null is returned.
		floorTilesCake.LoadLevelData(scanner, verbose);
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesCake) >= 0)
		{
			floorTilesCake.Launch(floorTilesCake.pos, floorTilesCake.loadAnimIndex);
			return floorTilesCake;
		}
		return null;
	}

	public void Launch(Vec2 spawnPos, int newShapeType)
	{
		Spawn();
		pos.set(spawnPos);
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		shapeType = newShapeType;
		// Shapes 0, 1, 2, 3 and 9 call RandomizeAngle90Degrees; every other shape keeps its
		// current angle.
		if (shapeType == 0 || shapeType == 1 || shapeType == 2)
		{
			RandomizeAngle90Degrees();
		}
		else if (shapeType == 3 || shapeType == 9)
		{
			RandomizeAngle90Degrees();
		}
		// The angle is settled before SetupSprite reads it, and DrawFirst uses that same angle.
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
	}

	public override void DrawFirst(solnoroMesh sprite)
	{
		sprite.AddQuad(currentAnimation.GetCurrentRect(), origin.x, origin.y, pos.x, CalnoLioBase.GameHeight - pos.y, scale.x, scale.y, MathHelp.toRadians(360f - angle));
	}

	private const int ANIMS_GREEN1 = 0;
	private const int ANIMS_GREEN2 = 1;
	private const int ANIMS_GREEN3 = 2;
	private const int ANIMS_LIGHT_TINT = 3;
	private const int ANIMS_LIGHT_TINT2 = 4;
	private const int ANIMS_RUG_SIDE = 5;
	private const int ANIMS_RUG_CORNER = 6;
	private const int ANIMS_RED1 = 7;
	private const int ANIMS_RED2 = 8;
	private const int ANIMS_PINK1 = 9;
	private const int ANIMS_QUARTER_CIRCLE = 10;
	private const int ANIMS_RED_RUG_MIDDLE = 11;
	private const int ANIMS_RED_RUG_SIDE = 12;
	private const int ANIMS_RED_RUG_CORNER = 13;
	private const int ANIMS_MAX = 14;
	private static SpriteAnimationSet spriteAnimSet;
	public float playSpeed = 1f;
}
