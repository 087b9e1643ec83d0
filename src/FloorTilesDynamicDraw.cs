/// <summary>
/// Sets up and draws one floor tile, chosen by shape index from a sprite set shared across
/// instances, as a single rotated quad. StaticLoad must run before any Launch, because Launch reads
/// the static set that StaticLoad fills. Each LaunchObj builds an instance, applies the LoadContent
/// defaults and asks the current level for a dynamic floor slot. It launches only when the returned
/// index is zero or more and otherwise returns null. DrawFirst then adds the current frame to the
/// mesh.
/// </summary>
public sealed class FloorTilesDynamicDraw : FloorTiles
{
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

	/// <summary>
	/// Null until StaticLoad runs; every instance reads this one set in Launch.
	/// </summary>
	private static SpriteAnimationSet spriteAnimSet;

	public float playSpeed = 1f;

	public FloorTilesDynamicDraw()
	{
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		worldType = 3;
		layerType = PigGameObj.LAYER_TYPE.FLOOR_MID;
		editorFloodFill = true;
	}

	public override void SetState(int newState)
	{
		// Time in the new state counts from zero, even when newState equals the current state.
		currentState = newState;
		currentStateTime = 0f;
	}

	public static void StaticLoad()
	{
		// Later calls do nothing once the set exists.
		if (spriteAnimSet == null)
		{
			int gridWidth = 32;
			int gridHeight = 32;
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 14, gridWidth, gridHeight);
			int frameSize = 64;
			int column = 18;
			// Each call defines a looping single-frame animation at a column/row cell; column++
			// moves right, so anims 0 to 4 use columns 18 to 22 of row 1.
			spriteAnimSet.InitAnimData(0, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, 1), 1);
			spriteAnimSet.InitAnimData(1, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, 1), 1);
			spriteAnimSet.InitAnimData(2, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, 1), 1);
			spriteAnimSet.InitAnimData(3, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, 1), 1);
			spriteAnimSet.InitAnimData(4, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, 1), 1);
			column = 16;
			int row = 3;
			// Anims 5 and 6 use columns 16 and 17 of row 3; anims 7 to 9 then use columns 0 to 2
			// of row 34.
			spriteAnimSet.InitAnimData(5, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(6, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			column = 0;
			row = 34;
			spriteAnimSet.InitAnimData(7, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(8, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(9, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			int unit = 32;
			int animId = 10;
			// From here gridWidth and gridHeight are 64, and they stay 64 for anims 11 to 13
			// below.
			gridWidth = (gridHeight = unit * 2);
			// This overload takes its start point already multiplied by unit, (96, 1088), rather
			// than as a column and row.
			spriteAnimSet.InitAnimData(animId, loop: true, new Point(3 * unit, 34 * unit), 1, gridWidth, gridHeight);
			column = 0;
			row = 35;
			// Anims 11 to 13 use columns 0 to 2 of row 35.
			spriteAnimSet.InitAnimData(11, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(12, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
			spriteAnimSet.InitAnimData(13, loop: true, frameSize, frameSize, gridWidth, gridHeight, new Point(column++, row), 1);
		}
	}

	public override void LoadContent()
	{
		pos.x = 600f;
		pos.y = 600f;
		scale.set(2f);
		origin.set(0.5f);
	}

	public static FloorTilesDynamicDraw LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		FloorTilesDynamicDraw floorTilesDynamicDraw = new FloorTilesDynamicDraw();
		floorTilesDynamicDraw.LoadContent();
		// A negative index means no slot was given; the instance is never spawned and the caller
		// gets null.
		if (MidGame.CurrentLevel().GetNewFloorDynamicObj(floorTilesDynamicDraw) >= 0)
		{
			floorTilesDynamicDraw.Launch(spawnPos, newShapeType);
			return floorTilesDynamicDraw;
		}
		return null;
	}

	public static FloorTilesDynamicDraw LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		FloorTilesDynamicDraw floorTilesDynamicDraw = new FloorTilesDynamicDraw();
		floorTilesDynamicDraw.LoadContent();
		// Level data is read before the slot request, so the scanner moves past it even when null
		// is returned; the pos and loadAnimIndex it sets then feed Launch.
		floorTilesDynamicDraw.LoadLevelData(scanner, verbose);
		if (MidGame.CurrentLevel().GetNewFloorDynamicObj(floorTilesDynamicDraw) >= 0)
		{
			floorTilesDynamicDraw.Launch(floorTilesDynamicDraw.pos, floorTilesDynamicDraw.loadAnimIndex);
			return floorTilesDynamicDraw;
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
		// Shapes 0, 1, 2, 3 and 9 get a random quarter-turn angle while keeping their shape; all
		// other shapes keep the angle they already have.
		if (shapeType == 0 || shapeType == 1 || shapeType == 2)
		{
			RandomizeAngle90Degrees();
		}
		else if (shapeType == 3 || shapeType == 9)
		{
			RandomizeAngle90Degrees();
		}
		// shapeType is used directly as the animation index, so it must name one of the fourteen
		// entries StaticLoad defines.
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, isUI: false, origin, 0, pos, angle, scale, color);
	}

	public override void DrawFirst(solnoroMesh sprite)
	{
		// Y is flipped against GameHeight and the rotation is 360 minus angle; with GameHeight
		// 720, pos.y 100 and angle 90, the quad sits at y 620 turned 270 degrees.
		sprite.AddQuad(currentAnimation.GetCurrentRect(), origin.x, origin.y, pos.x, CalnoLioBase.GameHeight - pos.y, scale.x, scale.y, MathHelp.toRadians(360f - angle));
	}
}
