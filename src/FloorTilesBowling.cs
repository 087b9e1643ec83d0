/*
 * Bowling floor tiles with four still 32-pixel frames, placed by flood fill in the editor.
 * StaticLoad builds the shared animation set once. LaunchObj creates a new tile per call,
 * registers it with the current level and launches it, or returns null when the level has no slot.
 * DrawFirst adds one quad for the tile.
 */
using UnityEngine;

public sealed class FloorTilesBowling : FloorTiles
{
	public FloorTilesBowling()
	{
		classType = 185;
		cellWidth = (cellHeight = 32);
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		worldType = 5;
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
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 4, 32, 32);
			int gridCells = 8 * 8;
			// Frames form a 2-by-2 block. Frame 0 is at column 36, row 21 and frame 1 at column
			// 37. The step back one column and up one row then puts frame 2 at column 36, row 20
			// and frame 3 at column 37.
			int column = 4 * 8 + 4;
			int row = 2 * 8 + 5;
			int frameCount = 1;
			spriteAnimSet.InitAnimData(0, true, gridCells, gridCells, 32, 32, new Point(column, row), frameCount);
			column += frameCount;
			spriteAnimSet.InitAnimData(1, true, gridCells, gridCells, 32, 32, new Point(column, row), frameCount);
			column--;
			row--;
			spriteAnimSet.InitAnimData(2, true, gridCells, gridCells, 32, 32, new Point(column, row), frameCount);
			column += frameCount;
			spriteAnimSet.InitAnimData(3, true, gridCells, gridCells, 32, 32, new Point(column, row), frameCount);
		}
	}

	public override void LoadContent()
	{
		pos.x = 600f;
		pos.y = 600f;
		scale.set(2f);
		origin.set(0.5f);
	}

	public static FloorTilesBowling LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		FloorTilesBowling floorTilesBowling = new FloorTilesBowling();
		floorTilesBowling.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesBowling) >= 0)
		{
			floorTilesBowling.Launch(spawnPos, newShapeType);
			return floorTilesBowling;
		}
		return null;
	}

	public static FloorTilesBowling LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		FloorTilesBowling floorTilesBowling = new FloorTilesBowling();
		floorTilesBowling.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesBowling) >= 0)
		{
			// Loaded data supplies the position and loadAnimIndex, and it is read only once the
			// level has accepted the tile.
			floorTilesBowling.LoadLevelData(scanner, verbose);
			floorTilesBowling.Launch(floorTilesBowling.pos, floorTilesBowling.loadAnimIndex);
			return floorTilesBowling;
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
		// shapeType is the frame id directly, so values outside 0 to 3 have no data from
		// StaticLoad.
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
	}

	public override void DrawFirst(solnoroMesh sprite)
	{
		sprite.AddQuad(currentAnimation.GetCurrentRect(), origin.x, origin.y, pos.x, CalnoLioBase.GameHeight - pos.y, scale.x, scale.y, MathHelp.toRadians(360f - angle));
	}

	public new const int ANIMS_FLOOR_1 = 0;
	public new const int ANIMS_FLOOR_2 = 1;
	public new const int ANIMS_FLOOR_ARROW = 2;
	public new const int ANIMS_FLOOR_PIN = 3;
	private const int ANIMS_MAX = 4;
	private static SpriteAnimationSet spriteAnimSet;
	public float playSpeed = 1f;
}
