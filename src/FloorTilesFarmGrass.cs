/// <summary>
/// Places grass and edge floor tiles on the GROUND_FAR layer from a shared 28-entry sprite set.
/// StaticLoad lays the entries out across two rows of the sheet. Launch normalises a negative
/// angle, re-picks only the plain green shapes 0 to 2 at random and builds the sprite, and
/// DrawFirst draws it as one quad. LaunchObj asks the level for a floor slot first and returns null
/// when none is given.
/// </summary>
public sealed class FloorTilesFarmGrass : FloorTiles
{
	private static SpriteAnimationSet spriteAnimSet;

	public const int ANIMS_GREEN1 = 0;

	public const int ANIMS_GREEN2 = 1;

	public const int ANIMS_GREEN3 = 2;

	public const int ANIMS_GREEN4 = 3;

	public const int ANIMS_GREEN5 = 4;

	public const int ANIMS_METAL_EDGE_BOTTOM = 6;

	public const int ANIMS_METAL_EDGE_INSIDE_CORNER = 7;

	public const int ANIMS_METAL_EDGE_TOP = 8;

	public const int ANIMS_METAL_EDGE_LEFT = 9;

	public const int ANIMS_METAL_EDGE_CORNER = 10;

	public const int ANIMS_HORIZ = 12;

	public const int ANIMS_CORNER_UP_RIGHT = 13;

	public const int ANIMS_CORNER_UP_LEFT = 14;

	public const int ANIMS_CORNER_LO_RIGHT = 15;

	public const int ANIMS_CORNER_LO_LEFT = 16;

	public const int ANIMS_VERT = 17;

	public const int ANIMS_END_LEFT = 18;

	public const int ANIMS_SINGLE = 19;

	public const int ANIMS_END_RIGHT = 20;

	public const int ANIMS_END_UP = 21;

	public const int ANIMS_END_DOWN = 22;

	public const int ANIMS_CL_CORNER_UP_RIGHT = 23;

	public const int ANIMS_CL_CORNER_UP_LEFT = 24;

	public const int ANIMS_CL_CORNER_LO_RIGHT = 25;

	public const int ANIMS_CL_CORNER_LO_LEFT = 26;

	public const int ANIMS_METAL_EDGE_RIGHT = 27;

	private const int ANIMS_MAX = 28;

	protected SpriteAnim currentAnimUnder;

	public float playSpeed = 1f;

	private Vec2 originUnder = new Vec2(0.5f, 0f);

	private float cellHeightUnder = 32f;

	public FloorTilesFarmGrass()
	{
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		worldType = 8;
		classType = 121;
		layerType = PigGameObj.LAYER_TYPE.GROUND_FAR;
		editorFloodFill = true;
	}

	public void SetState(int newState)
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
			// Sized for indices up to 27; no constant names 5 or 11, and no call below defines
			// them.
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 28, gridWidth, gridHeight);
			int frameSize = 64;
			int column = 45;
			int row = 12;
			// Row 12 holds ten entries in index order: anims 0 to 4 at columns 45 to 49, then
			// anims 6 to 10 at columns 50 to 54.
			spriteAnimSet.InitAnimData(0, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(1, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(2, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(3, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(4, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(6, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(7, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(8, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(9, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(10, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			row = 3;
			column = 45;
			// The second run is on row 13 and starts at column 46, since column is reset to 45 and
			// stepped once before the first call.
			row = 13;
			column++;
			// Anims 13 to 27 follow at columns 46 to 60.
			spriteAnimSet.InitAnimData(13, true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(14, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(15, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(16, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(17, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(18, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(19, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(20, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(21, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(22, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(23, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(24, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(25, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(26, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(27, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			// ANIMS_HORIZ (12) is defined last, so it sits after anim 27, at column 61 of row 13.
			spriteAnimSet.InitAnimData(12, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
		}
	}

	public override void LoadContent()
	{
		pos.x = 600f;
		pos.y = 600f;
		scale.set(2f);
		origin.set(0.5f);
	}

	public static FloorTilesFarmGrass LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		FloorTilesFarmGrass floorTilesFarmGrass = new FloorTilesFarmGrass();
		floorTilesFarmGrass.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesFarmGrass) >= 0)
		{
			floorTilesFarmGrass.Launch(spawnPos, newShapeType);
			return floorTilesFarmGrass;
		}
		return null;
	}

	public static FloorTilesFarmGrass LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		FloorTilesFarmGrass floorTilesFarmGrass = new FloorTilesFarmGrass();
		floorTilesFarmGrass.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesFarmGrass) >= 0)
		{
			// LoadLevelData runs only once a slot is held; the pos and loadAnimIndex it sets then
			// drive Launch.
			floorTilesFarmGrass.LoadLevelData(scanner, verbose);
			floorTilesFarmGrass.Launch(floorTilesFarmGrass.pos, floorTilesFarmGrass.loadAnimIndex);
			return floorTilesFarmGrass;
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
		// Adds 360 up to ten times while angle is negative, so -450 becomes 270; an angle of -3600
		// or more ends at zero or above, while anything lower stays negative.
		for (int i = 0; i < 10; i++)
		{
			if (angle >= 0f)
			{
				break;
			}
			angle += 360f;
		}
		// Only plain green shapes 0 to 2 get a random tile and angle; edge, corner and end pieces
		// keep their shape and the normalised angle.
		if (shapeType == 0 || shapeType == 1 || shapeType == 2)
		{
			shapeType = RandomizeTileAndAngle(0, 2);
		}
		// shapeType, possibly re-picked, is the animation index, so it must be one that StaticLoad
		// defined.
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, isUI: false, origin, 0, pos, angle, scale, color);
	}

	public override void DrawFirst(solnoroMesh sprite)
	{
		// The quad's y is GameHeight minus pos.y and its rotation is 360 minus angle, so an angle
		// of -90, normalised to 270, is drawn at 90 degrees.
		sprite.AddQuad(currentAnimation.GetCurrentRect(), origin.x, origin.y, pos.x, CalnoLioBase.GameHeight - pos.y, scale.x, scale.y, MathHelp.toRadians(360f - angle));
	}
}
