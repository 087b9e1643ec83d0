/*
 * Bilge floor tiles for editor flood fill, with seven still 32-pixel frames from a shared sprite
 * sheet. StaticLoad fills the animation set once and must come before Launch, which takes a frame
 * from it. Each LaunchObj call creates a new tile and asks the current level for a floor slot. It
 * launches the tile only if a slot is given and otherwise returns null. Drawing is one quad per
 * tile in DrawFirst.
 */
using UnityEngine;

public sealed class FloorTilesBilge : FloorTiles
{
	public FloorTilesBilge()
	{
		classType = 178;
		cellWidth = (cellHeight = 32);
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		worldType = 11;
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
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 7, frameWidth, frameHeight);
			int gridCellsX = 8 * 8;
			int gridCellsY = 8 * 8;
			// Frames start at column 57, row 41 of the 64-by-64 cell grid.
			int column = 7 * 8 + 1;
			int row = 5 * 8 + 1;
			int frameCount = 1;
			spriteAnimSet.InitAnimData(0, true, gridCellsX, gridCellsY, frameWidth, frameHeight, new Point(column, row), frameCount);
			// Each frame spans frameCount cells, so stepping by it puts frames 0 to 6 at columns
			// 57 through 63 of the same row.
			column = column + frameCount;
			spriteAnimSet.InitAnimData(1, true, gridCellsX, gridCellsY, frameWidth, frameHeight, new Point(column, row), frameCount);
			column = column + frameCount;
			spriteAnimSet.InitAnimData(2, true, gridCellsX, gridCellsY, frameWidth, frameHeight, new Point(column, row), frameCount);
			column = column + frameCount;
			spriteAnimSet.InitAnimData(3, true, gridCellsX, gridCellsY, frameWidth, frameHeight, new Point(column, row), frameCount);
			column = column + frameCount;
			spriteAnimSet.InitAnimData(4, true, gridCellsX, gridCellsY, frameWidth, frameHeight, new Point(column, row), frameCount);
			column = column + frameCount;
			spriteAnimSet.InitAnimData(5, true, gridCellsX, gridCellsY, frameWidth, frameHeight, new Point(column, row), frameCount);
			column = column + frameCount;
			spriteAnimSet.InitAnimData(6, true, gridCellsX, gridCellsY, frameWidth, frameHeight, new Point(column, row), frameCount);
			column = column + frameCount;
		}
	}

	public override void LoadContent()
	{
		pos.x = 600f;
		pos.y = 600f;
		scale.set(2f);
		origin.set(0.5f);
	}

	public static FloorTilesBilge LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		FloorTilesBilge floorTilesBilge = new FloorTilesBilge();
		floorTilesBilge.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesBilge) >= 0)
		{
			floorTilesBilge.Launch(spawnPos, newShapeType);
			return floorTilesBilge;
		}
		return null;
	}

	public static FloorTilesBilge LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		FloorTilesBilge floorTilesBilge = new FloorTilesBilge();
		floorTilesBilge.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesBilge) >= 0)
		{
			// LoadLevelData runs after the slot is granted and before Launch, so the stored
			// position and loadAnimIndex decide where the tile goes and which frame it shows.
			floorTilesBilge.LoadLevelData(scanner, verbose);
			floorTilesBilge.Launch(floorTilesBilge.pos, floorTilesBilge.loadAnimIndex);
			return floorTilesBilge;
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
		// shapeType is used directly as the frame id, and StaticLoad defines ids 0 to 6 only.
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
	}

	public override void DrawFirst(solnoroMesh sprite)
	{
		// GameHeight minus y flips the tile's vertical position for the mesh, and 360 minus angle
		// reverses the rotation before conversion to radians.
		sprite.AddQuad(currentAnimation.GetCurrentRect(), origin.x, origin.y, pos.x, CalnoLioBase.GameHeight - pos.y, scale.x, scale.y, MathHelp.toRadians(360f - angle));
	}

	public new const int ANIMS_TREAD_PLATE_1 = 0;
	public new const int ANIMS_TREAD_PLATE_2 = 1;
	public new const int ANIMS_STEEL_1 = 2;
	public new const int ANIMS_STEEL_2 = 3;
	public new const int ANIMS_STEEL_3 = 4;
	public new const int ANIMS_SEWAGE_1 = 5;
	public new const int ANIMS_SEWAGE_2 = 6;
	private const int ANIMS_MAX = 7;
	private static SpriteAnimationSet spriteAnimSet;
	public float playSpeed = 1f;
}
