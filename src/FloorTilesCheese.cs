/*
 * A cheese floor tile that owns one floor nacho chip placed on it during play. Launch leaves the
 * tile in an init state. Its first Update outside the editor moves it to idle, which launches the
 * chip. Each later idle Update keeps the chip at scale 1 and on the tile until the chip has moved.
 * Deleting the tile deletes the chip, and Draw draws the chip right after the tile.
 */
using UnityEngine;

public sealed class FloorTilesCheese : FloorTiles
{
	public FloorTilesCheese()
	{
		connectedFloorNacho = null;
		cellWidth = (cellHeight = 32);
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		worldType = 5;
		layerType = LAYER_TYPE.FLOOR_MID;
		classType = 209;
		editorFloodFill = true;
	}

	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
		switch (currentState)
		{
		case STATE_INIT:
			break;
		case STATE_IDLE:
			// Entering idle launches a new chip each time, but Update only enters idle from init,
			// so each launch of the tile makes one chip.
			connectedFloorNacho = NachoChipBase.LaunchObj(pos, this, null, 2);
			connectedFloorNacho.isFloorNacho = true;
			connectedFloorNacho.pos.set(pos);
			connectedFloorNacho.Scale(1f);
			break;
		}
	}

	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			int frameWidth = 32;
			int frameHeight = 32;
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, frameWidth, frameHeight);
			int cellSize = 32;
			int idNum = ANIMS_CHEESE;
			frameWidth = cellSize;
			frameHeight = cellSize;
			spriteAnimSet.InitAnimData(idNum, true, new Point(18 * cellSize, cellSize), 1, frameWidth, frameHeight);
		}
	}

	public override void LoadContent()
	{
		pos.x = 600f;
		pos.y = 600f;
		scale.set(2f);
		origin.set(0.5f);
	}

	public static FloorTilesCheese LaunchObj(Vec2 spawnPos)
	{
		FloorTilesCheese floorTilesCheese = new FloorTilesCheese();
		floorTilesCheese.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesCheese) >= 0)
		{
			floorTilesCheese.Launch(spawnPos);
			return floorTilesCheese;
		}
		return null;
	}

	public static FloorTilesCheese LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		FloorTilesCheese floorTilesCheese = new FloorTilesCheese();
		floorTilesCheese.LoadContent();
		floorTilesCheese.LoadLevelData(scanner, verbose);
		// Level data is read before the level grants a slot, so the scanner advances even when
		// null is returned.
		if (MidGame.CurrentLevel().GetNewFloorObj(floorTilesCheese) >= 0)
		{
			floorTilesCheese.Launch(floorTilesCheese.pos);
			return floorTilesCheese;
		}
		return null;
	}

	public override void SetDeleted()
	{
		// The chip is deleted and the reference dropped before the base deletion, so the chip goes
		// away with its tile.
		if (connectedFloorNacho != null)
		{
			connectedFloorNacho.SetDeleted();
		}
		connectedFloorNacho = null;
		base.SetDeleted();
	}

	public void Launch(Vec2 spawnPos)
	{
		Spawn();
		pos.set(spawnPos);
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		// Every cheese tile uses frame 0 and a random quarter-turn; any loaded frame index is not
		// used.
		shapeType = 0;
		RandomizeAngle90Degrees();
		SetState(STATE_INIT);
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
	}

	public void FloorChipUpdate()
	{
		connectedFloorNacho.Scale(1f);
		// Until the chip reports hasMoved, it is set to the tile's position each frame, so it
		// follows the tile.
		if (!connectedFloorNacho.hasMoved)
		{
			connectedFloorNacho.pos.set(pos);
		}
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * lm;
		currentStateTime += step;
		// In the editor no state change happens, so no chip is created while editing.
		if (!PigGameBase.editorActive)
		{
			switch (currentState)
			{
			case STATE_INIT:
				SetState(STATE_IDLE);
				break;
			case STATE_IDLE:
				FloorChipUpdate();
				break;
			}
		}
		base.Update(frameTime);
	}

	public override void Draw()
	{
		base.Draw();
		if (connectedFloorNacho != null && !connectedFloorNacho.Deleted())
		{
			connectedFloorNacho.ForceDraw();
		}
	}

	public override void DrawFirst(solnoroMesh sprite)
	{
		sprite.AddQuad(currentAnimation.GetCurrentRect(), origin.x, origin.y, pos.x, CalnoLioBase.GameHeight - pos.y, scale.x, scale.y, MathHelp.toRadians(360f - angle));
	}

	private const int ANIMS_CHEESE = 0;
	private const int ANIMS_MAX = 1;
	private const int STATE_INIT = 0;
	private const int STATE_IDLE = 1;
	private static SpriteAnimationSet spriteAnimSet;
	private NachoChipBase connectedFloorNacho;
	public float playSpeed = 1f;
}
