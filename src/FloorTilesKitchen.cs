/// <summary>
/// Places kitchen floor tiles from a shared 14-entry sprite set and varies them at launch. For
/// shapes 0 to 3, 4 to 6 and 7 to 9, Launch re-picks a tile and angle within the same group. Shapes
/// 10 to 13 keep their shape and get a random quarter turn plus RandomizeTintTiny. StaticLoad must
/// fill the set before any Launch, and LaunchObj only launches after the level grants a floor slot.
/// </summary>
public sealed class FloorTilesKitchen : FloorTiles
{
	public const int ANIMS_DECO1 = 0;

	public const int ANIMS_DECO2 = 1;

	public const int ANIMS_DECO3 = 2;

	public const int ANIMS_DECO4 = 3;

	public const int ANIMS_LIGHT_CHECKER1 = 4;

	public const int ANIMS_LIGHT_CHECKER2 = 5;

	public const int ANIMS_LIGHT_CHECKER3 = 6;

	public const int ANIMS_DIAMOND1 = 7;

	public const int ANIMS_DIAMOND2 = 8;

	public const int ANIMS_DIAMOND3 = 9;

	public const int ANIMS_DARK_SQUARE1 = 10;

	public const int ANIMS_DARK_SQUARE2 = 11;

	public const int ANIMS_RED_SQUARE1 = 12;

	public const int ANIMS_RED_SQUARE2 = 13;

	public const int ANIMS_MAX = 14;

	private static SpriteAnimationSet spriteAnimSet;

	public float playSpeed = 1f;

	public FloorTilesKitchen()
	{
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		worldType = 7;
		classType = EditObj.FLOOR_KITCHEN_CLASS;
		layerType = PigGameObj.LAYER_TYPE.FLOOR_MID;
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
			int gridWidth = 32;
			int gridHeight = 32;
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 14, gridWidth, gridHeight);
			// These two are the sheet's row and column counts (64 by 64 cells, as for the other
			// floor tiles); the frames themselves are gridWidth by gridHeight.
			int frameWidth = 64;
			int frameHeight = 64;
			// Anims 0 to 3 use columns 42 to 45 of row 2.
			int column = 42;
			int row = 2;
			spriteAnimSet.InitAnimData(0, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(1, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(2, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(3, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column++, row), 1);
			// Anims 4 to 13 use columns 42 to 51 of row 3.
			column = 42;
			row = 3;
			spriteAnimSet.InitAnimData(4, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(5, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(6, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(7, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(8, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(9, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(10, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(11, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(12, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(13, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column++, row), 1);
		}
	}

	public override void LoadContent()
	{
		pos.x = 600f;
		pos.y = 600f;
		scale.set(2f);
		origin.set(0.5f);
	}

	public static FloorTilesKitchen LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		FloorTilesKitchen floorTilesKitchen = new FloorTilesKitchen();
		floorTilesKitchen.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesKitchen) >= 0)
		{
			floorTilesKitchen.Launch(spawnPos, newShapeType);
			return floorTilesKitchen;
		}
		return null;
	}

	public static FloorTilesKitchen LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		FloorTilesKitchen floorTilesKitchen = new FloorTilesKitchen();
		floorTilesKitchen.LoadContent();
		// The slot is requested before LoadLevelData, so a refused slot leaves the scanner unread
		// and returns null.
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesKitchen) >= 0)
		{
			floorTilesKitchen.LoadLevelData(scanner, verbose);
			floorTilesKitchen.Launch(floorTilesKitchen.pos, floorTilesKitchen.loadAnimIndex);
			return floorTilesKitchen;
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
		// The group checks are separate ifs, not else-ifs, so a shape returned by one
		// RandomizeTileAndAngle call is tested again by the later groups.
		if (shapeType == 0 || shapeType == 1 || shapeType == 2 || shapeType == 3)
		{
			shapeType = RandomizeTileAndAngle(0, 3);
		}
		if (shapeType == 4 || shapeType == 5 || shapeType == 6)
		{
			shapeType = RandomizeTileAndAngle(4, 6);
		}
		if (shapeType == 7 || shapeType == 8 || shapeType == 9)
		{
			shapeType = RandomizeTileAndAngle(7, 9);
		}
		// These shapes keep their index; RandomizeAngle90Degrees and RandomizeTintTiny run before
		// the sprite is set up, so their effects are in place when SetupSprite reads angle and
		// color.
		if (shapeType == 10 || shapeType == 11 || shapeType == 12 || shapeType == 13)
		{
			RandomizeAngle90Degrees();
			RandomizeTintTiny();
		}
		// Shapes outside 0 to 13 reach NewAnimation unchanged, since no branch touches them.
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, isUI: false, origin, 0, pos, angle, scale, color);
	}

	public override void DrawFirst(solnoroMesh sprite)
	{
		// Y is flipped against GameHeight, and the rotation is 360 minus angle, converted to
		// radians.
		sprite.AddQuad(currentAnimation.GetCurrentRect(), origin.x, origin.y, pos.x, CalnoLioBase.GameHeight - pos.y, scale.x, scale.y, MathHelp.toRadians(360f - angle));
	}
}
