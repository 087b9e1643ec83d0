/// <summary>
/// Places pearl and library floor tiles from a shared six-entry sprite set, using the shape index
/// as given. Launch makes no random tile or angle choice, so the angle stays as it was before
/// Launch. StaticLoad must run before any Launch, and LaunchObj only launches after the level
/// grants a floor slot, returning null otherwise.
/// </summary>
public sealed class FloorTilesPearl : FloorTiles
{
	private const int ANIMS_PEARL_1 = 0;

	private const int ANIMS_PEARL_2 = 1;

	private const int ANIMS_PEARL_3 = 2;

	private const int ANIMS_LIBRARY_1 = 3;

	private const int ANIMS_LIBRARY_2 = 4;

	private const int ANIMS_LIBRARY_3 = 5;

	private const int ANIMS_MAX = 6;

	private static SpriteAnimationSet spriteAnimSet;

	public float playSpeed = 1f;

	public FloorTilesPearl()
	{
		classType = 177;
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		worldType = 10;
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
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 6, gridWidth, gridHeight);
			int frameWidth = 64;
			int frameHeight = 64;
			int column = 61;
			int row = 43;
			// Each call below advances column by frameCount, so a longer animation would push the
			// next entry right by its length.
			int frameCount = 1;
			// Anims 0 to 2 use columns 61 to 63 of row 43.
			spriteAnimSet.InitAnimData(0, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column, row), frameCount);
			column += frameCount;
			spriteAnimSet.InitAnimData(1, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column, row), frameCount);
			column += frameCount;
			spriteAnimSet.InitAnimData(2, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column, row), frameCount);
			column += frameCount;
			// Column jumps back to 58, so anims 3 to 5 use columns 58 to 60 of row 43, just left
			// of anims 0 to 2.
			column = 58;
			spriteAnimSet.InitAnimData(3, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column, row), frameCount);
			column += frameCount;
			spriteAnimSet.InitAnimData(4, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column, row), frameCount);
			column += frameCount;
			spriteAnimSet.InitAnimData(5, loop: true, frameWidth, frameHeight, gridWidth, gridHeight, new Point(column, row), frameCount);
			column += frameCount;
		}
	}

	public override void LoadContent()
	{
		pos.x = 600f;
		pos.y = 600f;
		scale.set(2f);
		origin.set(0.5f);
	}

	public static FloorTilesPearl LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		FloorTilesPearl floorTilesPearl = new FloorTilesPearl();
		floorTilesPearl.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesPearl) >= 0)
		{
			floorTilesPearl.Launch(spawnPos, newShapeType);
			return floorTilesPearl;
		}
		return null;
	}

	public static FloorTilesPearl LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		FloorTilesPearl floorTilesPearl = new FloorTilesPearl();
		floorTilesPearl.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesPearl) >= 0)
		{
			// Level data is read only once a slot is held; its pos and loadAnimIndex then drive
			// Launch.
			floorTilesPearl.LoadLevelData(scanner, verbose);
			floorTilesPearl.Launch(floorTilesPearl.pos, floorTilesPearl.loadAnimIndex);
			return floorTilesPearl;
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
		// shapeType goes straight to NewAnimation, so it must be 0 to 5.
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, isUI: false, origin, 0, pos, angle, scale, color);
	}

	public override void DrawFirst(solnoroMesh sprite)
	{
		// Y is flipped against GameHeight and the rotation is 360 minus angle, so angle 0 gives a
		// full 360-degree turn, the same as none.
		sprite.AddQuad(currentAnimation.GetCurrentRect(), origin.x, origin.y, pos.x, CalnoLioBase.GameHeight - pos.y, scale.x, scale.y, MathHelp.toRadians(360f - angle));
	}
}
