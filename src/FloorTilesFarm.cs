/// <summary>
/// Places one of five dirt tiles on the floor layer and offsets each tile's animation clock. Launch
/// swaps any shape 0 to 4 for whatever RandomizeTileAndAngle returns over that range. It then seeds
/// currentStateTime from a static counter that grows by staticStartTimeAdd per launch. StaticLoad
/// must fill the shared set first, and LaunchObj only launches after the level grants a floor slot.
/// </summary>
public sealed class FloorTilesFarm : FloorTiles
{
	public const int ANIMS_DIRT1 = 0;

	public const int ANIMS_DIRT2 = 1;

	public const int ANIMS_DIRT3 = 2;

	public const int ANIMS_DIRT4 = 3;

	public const int ANIMS_DIRT5 = 4;

	public const int ANIMS_MAX = 5;

	private static SpriteAnimationSet spriteAnimSet;

	private static float staticStartTimeAdd = 1f;

	/// <summary>
	/// Shared by all instances: each Launch copies this into currentStateTime and then adds
	/// staticStartTimeAdd, so the first tile starts at 0, the next at 1, then 2.
	/// </summary>
	private static float staticStartTime;

	public float playSpeed = 1f;

	public FloorTilesFarm()
	{
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		worldType = 8;
		classType = 122;
		layerType = PigGameObj.LAYER_TYPE.FLOOR_MID;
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
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 5, gridWidth, gridHeight);
			int frameSize = 64;
			int column = 44;
			int row = 9;
			// Anims 0 to 4 use columns 44 to 48 of row 9, one frame each.
			spriteAnimSet.InitAnimData(0, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(1, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(2, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(3, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(4, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
		}
	}

	public override void LoadContent()
	{
		pos.x = 600f;
		pos.y = 600f;
		scale.set(2f);
		origin.set(0.5f);
	}

	public static FloorTilesFarm LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		FloorTilesFarm floorTilesFarm = new FloorTilesFarm();
		floorTilesFarm.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesFarm) >= 0)
		{
			floorTilesFarm.Launch(spawnPos, newShapeType);
			return floorTilesFarm;
		}
		return null;
	}

	public static FloorTilesFarm LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		FloorTilesFarm floorTilesFarm = new FloorTilesFarm();
		floorTilesFarm.LoadContent();
		// The slot is requested before LoadLevelData, so a refused slot reads nothing from the
		// scanner and returns null.
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesFarm) >= 0)
		{
			floorTilesFarm.LoadLevelData(scanner, verbose);
			floorTilesFarm.Launch(floorTilesFarm.pos, floorTilesFarm.loadAnimIndex);
			return floorTilesFarm;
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
		// Shapes outside 0 to 4 pass through unchanged and must still match an entry in the set.
		if (shapeType >= 0 && shapeType <= 4)
		{
			shapeType = RandomizeTileAndAngle(0, 4);
		}
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, isUI: false, origin, 0, pos, angle, scale, color);
		currentStateTime = staticStartTime;
		staticStartTime += staticStartTimeAdd;
	}

	public override void DrawFirst(solnoroMesh sprite)
	{
		// Y is flipped against GameHeight, and the rotation is 360 minus angle, converted to
		// radians.
		sprite.AddQuad(currentAnimation.GetCurrentRect(), origin.x, origin.y, pos.x, CalnoLioBase.GameHeight - pos.y, scale.x, scale.y, MathHelp.toRadians(360f - angle));
	}
}
