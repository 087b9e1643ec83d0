/*
 * Barn floor tiles that the editor can flood-fill, each drawing one of six still 32-pixel frames.
 * StaticLoad must run before any Launch, since Launch reads the shared animation set. LaunchObj
 * makes a fresh tile, registers it with the current level, and only then launches it at a position
 * and frame. DrawFirst adds the tile as a single quad to a shared mesh.
 */
using UnityEngine;

public sealed class FloorTilesBarn : FloorTiles
{
	public FloorTilesBarn()
	{
		cellWidth = (cellHeight = 32);
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		worldType = 8;
		classType = EditObj.FLOOR_BARN_CLASS;
		layerType = LAYER_TYPE.FLOOR_MID;
		editorFloodFill = true;
	}

	/// <summary>
	/// Overrides the base version, so calls through a FloorTiles reference reach this one.
	/// </summary>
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
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 6, frameWidth, frameHeight);
			int gridCells = 8 * 8;
			// The six frames lie side by side in one row of the 64-cell grid: columns 49 to 54 of
			// row 9.
			int column = 6 * 8 + 1;
			int row = 1 * 8 + 1;
			spriteAnimSet.InitAnimData(0, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, row), 1);
			column++;
			spriteAnimSet.InitAnimData(1, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, row), 1);
			column++;
			spriteAnimSet.InitAnimData(2, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, row), 1);
			column++;
			spriteAnimSet.InitAnimData(3, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, row), 1);
			column++;
			spriteAnimSet.InitAnimData(4, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, row), 1);
			column++;
			spriteAnimSet.InitAnimData(5, true, gridCells, gridCells, frameWidth, frameHeight, new Point(column, row), 1);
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

	public static FloorTilesBarn LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		FloorTilesBarn floorTilesBarn = new FloorTilesBarn();
		floorTilesBarn.LoadContent();
		// A new tile is built on every call; if the level refuses it with a negative result, null
		// is returned and nothing is launched.
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesBarn) >= 0)
		{
			floorTilesBarn.Launch(spawnPos, newShapeType);
			return floorTilesBarn;
		}
		return null;
	}

	public static FloorTilesBarn LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		FloorTilesBarn floorTilesBarn = new FloorTilesBarn();
		floorTilesBarn.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesBarn) >= 0)
		{
			// Level data is read only after the level accepts the tile, and it supplies both the
			// position and the frame index passed to Launch.
			floorTilesBarn.LoadLevelData(scanner, verbose);
			floorTilesBarn.Launch(floorTilesBarn.pos, floorTilesBarn.loadAnimIndex);
			return floorTilesBarn;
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
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
	}

	public override void DrawFirst(solnoroMesh sprite)
	{
		// The y value is flipped against GameHeight, and the angle is passed as 360 minus angle in
		// radians, so 90 degrees is drawn as 270.
		sprite.AddQuad(currentAnimation.GetCurrentRect(), origin.x, origin.y, pos.x, CalnoLioBase.GameHeight - pos.y, scale.x, scale.y, MathHelp.toRadians(360f - angle));
	}

	public new const int ANIMS_BARN_1 = 0;
	public new const int ANIMS_BARN_2 = 1;
	public new const int ANIMS_BARN_3 = 2;
	public new const int ANIMS_ALTBARN_1 = 3;
	public new const int ANIMS_ALTBARN_2 = 4;
	public new const int ANIMS_ALTBARN_3 = 5;
	public new const int ANIMS_MAX = 6;

	private static SpriteAnimationSet spriteAnimSet;

	public float playSpeed = 1f;
}
