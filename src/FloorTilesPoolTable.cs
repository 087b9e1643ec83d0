/// <summary>
/// Places floor tiles from a shared eight-entry sprite set. Launch re-picks tile and angle within
/// shapes 0 to 1 or 5 to 6, gives shapes 2 to 4 a random angle and a partial alpha, and leaves
/// shape 7 as it is. Besides the level-data LaunchObj and the spawn-position LaunchObj,
/// LaunchObjTop registers the tile through GetNewFloorTopGameplayObj instead of GetNewFloorObj.
/// </summary>
public sealed class FloorTilesPoolTable : FloorTiles
{
	public const int ANIMS_BLUE1 = 0;

	public const int ANIMS_BLUE2 = 1;

	public const int ANIMS_BEER1 = 2;

	public const int ANIMS_BEER2 = 3;

	public const int ANIMS_BEER3 = 4;

	public const int ANIMS_RED1 = 5;

	public const int ANIMS_RED2 = 6;

	public const int ANIMS_BEER_TAP_UNDER = 7;

	public const int ANIMS_MAX = 8;

	private static SpriteAnimationSet spriteAnimSet;

	public static int makeDecorCount;

	public static int makeDecorChance = 16;

	public float playSpeed = 1f;

	public FloorTilesPoolTable()
	{
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		worldType = 5;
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
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 8, gridWidth, gridHeight);
			// Frames here are 32 by 32, and the calls use the overload without grid sizes.
			int frameSize = 32;
			int column = 16;
			int row = 13;
			// Anims 0 and 1 use columns 16 and 17 of row 13, 2 to 4 columns 9 to 11 of row 13, 5
			// and 6 columns 16 and 17 of row 14, and 7 column 14 of row 18.
			spriteAnimSet.InitAnimData(0, loop: true, frameSize, frameSize, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(1, loop: true, frameSize, frameSize, new Point(column++, row), 1);
			column = 9;
			row = 13;
			spriteAnimSet.InitAnimData(2, loop: true, frameSize, frameSize, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(3, loop: true, frameSize, frameSize, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(4, loop: true, frameSize, frameSize, new Point(column++, row), 1);
			column = 16;
			row = 14;
			spriteAnimSet.InitAnimData(5, loop: true, frameSize, frameSize, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(6, loop: true, frameSize, frameSize, new Point(column++, row), 1);
			column = 14;
			row = 18;
			spriteAnimSet.InitAnimData(7, loop: true, frameSize, frameSize, new Point(column++, row), 1);
		}
	}

	public override void LoadContent()
	{
		pos.x = 600f;
		pos.y = 600f;
		scale.set(2f);
		origin.set(0.5f);
	}

	public static FloorTilesPoolTable LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		FloorTilesPoolTable floorTilesPoolTable = new FloorTilesPoolTable();
		floorTilesPoolTable.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesPoolTable) >= 0)
		{
			floorTilesPoolTable.Launch(spawnPos, newShapeType);
			return floorTilesPoolTable;
		}
		return null;
	}

	/// <summary>
	/// Same as the spawn-position LaunchObj except for the level list it registers with; no level
	/// data is read.
	/// </summary>
	public static FloorTilesPoolTable LaunchObjTop(Vec2 spawnPos, int newShapeType)
	{
		FloorTilesPoolTable floorTilesPoolTable = new FloorTilesPoolTable();
		floorTilesPoolTable.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(floorTilesPoolTable) >= 0)
		{
			floorTilesPoolTable.Launch(spawnPos, newShapeType);
			return floorTilesPoolTable;
		}
		return null;
	}

	public static FloorTilesPoolTable LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		FloorTilesPoolTable floorTilesPoolTable = new FloorTilesPoolTable();
		floorTilesPoolTable.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesPoolTable) >= 0)
		{
			floorTilesPoolTable.LoadLevelData(scanner, verbose);
			floorTilesPoolTable.Launch(floorTilesPoolTable.pos, floorTilesPoolTable.loadAnimIndex);
			return floorTilesPoolTable;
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
		// The ranges do not overlap, so the else-if order does not change which branch a shape
		// takes; 7 and any other value fall through untouched.
		if (shapeType >= 0 && shapeType <= 1)
		{
			shapeType = RandomizeTileAndAngle(0, 1);
		}
		else if (shapeType >= 5 && shapeType <= 6)
		{
			shapeType = RandomizeTileAndAngle(5, 6);
		}
		else if (shapeType >= 2 && shapeType <= 4)
		{
			// Shapes 2 to 4 keep their index, take a whole-number angle from Rand.Next(360) and
			// get an alpha of 0.25 plus 0.3 times NextDouble; for example, a NextDouble of 0.5
			// gives 0.40.
			angle = CalnoLioBase.Rand.Next(360);
			Alpha(0.25f + (float)CalnoLioBase.Rand.NextDouble() * 0.3f);
		}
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
