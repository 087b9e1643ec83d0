/*
 * Dirty floor tiles that a scrubbing player or scrubbing sponge ball clears, and that otherwise
 * slow balls and tell players they touch a dirty floor. Tiles come from two fixed pools, one for
 * the editor and one for play. StaticLoad builds both pools once, and LaunchObj reuses their slots
 * by claiming a deleted slot that the level accepts. A scrubbed tile enters the dying state, grows
 * and fades in Update, then deletes itself, which frees its slot. The first breaks are recorded
 * for the scrub-floor goal.
 */
using UnityEngine;

public sealed class FloorTilesBarf : WallBlock
{
	public FloorTilesBarf()
	{
		cellWidth = (cellHeight = 32);
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		worldType = 0;
		collFlags = 14;
		playerCanJumpAgainOnMe = false;
		layerType = LAYER_TYPE.FLOOR_NEAR;
	}

	/// <summary>
	/// Credits the scrub to the player when one is known. On a scrub-floor level it also stores
	/// this tile in the next of the first four firstBlocks slots. Once breakCount reaches 4, this
	/// method neither stores nor counts.
	/// </summary>
	private void CountScrub(Player playerObj)
	{
		if (playerObj != null)
		{
			playerObj.registerScrub(pos);
		}

		int breakCount = MidGame.CurrentLevel().gameMode.breakCount;
		if (MidGame.CurrentLevel().gameMode.goalType == LevelObj.GOAL_SCRUB_FLOOR && breakCount < 4)
		{
			GameModeScrubFloor gameModeScrubFloor = (GameModeScrubFloor)MidGame.CurrentLevel().gameMode;
			gameModeScrubFloor.firstBlocks[breakCount] = this;
			MidGame.CurrentLevel().gameMode.breakCount++;
		}
	}

	public override bool BallBumped(BallObj bumpBall)
	{
		// A ball of class type 828 is handled as a ScrubSpongeBall and clears the tile only while
		// scrubbing; any other ball is slowed by mudDecel.
		if (bumpBall.classType == 828)
		{
			// Explode returns true just once per tile, so the bubbles and the scrub count come
			// from the first scrubbing contact only.
			if (((ScrubSpongeBall)bumpBall).IsScrubbing() && Explode(null))
			{
				ScrubSpongeBall.MakeScrubBubbles(pos);
				CountScrub(bumpBall.lastEaterPlayer);
			}
		}
		else
		{
			bumpBall.StuckInMud(mudDecel);
		}
		return true;
	}

	public override bool PlayerBumped(Player bumpPlayer)
	{
		if (bumpPlayer.IsScrubbing())
		{
			if (Explode(null))
			{
				ScrubSpongeBall.MakeScrubBubbles(pos);
				CountScrub(bumpPlayer);
			}
		}
		else
		{
			bumpPlayer.TouchingDirtyFloor();
		}
		return true;
	}

	private bool Explode(DamageInfo damageInfo)
	{
		// A tile that is deleted or already dying returns false, so repeated bumps during the fade
		// are not counted again.
		if (!deleted && currentState != STATE_DYING)
		{
			SetState(STATE_DYING);
			DrawExplodeBits(pos);
			if (OnScreen())
			{
				PlaySoundRand(MidGame.SCRUB_BRUSH_SOUND1, 2, 0.5f);
			}
			return true;
		}
		return false;
	}

	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
		switch (currentState)
		{
		case STATE_IDLE:
			// Each tile entering idle starts its clock at the shared offset, which grows by 500
			// per tile and wraps to 0 once it passes 10000. This staggers the pulse in Update:
			// successive tiles get 0, 500, ... 10000, then 0 again.
			currentStateTime = squishTimeOffset;
			squishTimeOffset += squishTimeOffsetAdd;
			if (squishTimeOffset > squishTimeOffsetMax)
			{
				squishTimeOffset = 0f;
			}
			break;
		}
	}

	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 3, 32, 32);
			int gridCells = 8 * 8;
			int column = 5 * 8 + 1;
			int row = 1 * 8 + 1;
			spriteAnimSet.InitAnimData(0, true, gridCells, gridCells, 32, 32, new Point(column, row), 1);
			column++;
			spriteAnimSet.InitAnimData(1, true, gridCells, gridCells, 32, 32, new Point(column, row), 1);
			column++;
			spriteAnimSet.InitAnimData(2, true, gridCells, gridCells, 32, 32, new Point(column, row), 1);
			column++;
		}
		// The pools are built once. Every call, including later ones, marks all slots in both
		// pools deleted and leaves objList pointing at the editor pool.
		if (objListGame == null)
		{
			objListGame = new FloorTilesBarf[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new FloorTilesBarf();
				objListGame[i].LoadContent();
			}
			objListEditor = new FloorTilesBarf[objMax];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new FloorTilesBarf();
				objListEditor[j].LoadContent();
			}
		}
		objList = objListGame;
		for (int k = 0; k < objList.Length; k++)
		{
			objList[k].SetDeleted();
		}
		objList = objListEditor;
		for (int l = 0; l < objList.Length; l++)
		{
			objList[l].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		pos.x = 600f;
		pos.y = 600f;
		scale.set(2f);
		origin.set(0.5f);
	}

	public static FloorTilesBarf LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		for (int i = 0; i < objList.Length; i++)
		{
			// A slot is used only if it is free and the level gives it a floor-top slot. With no
			// such slot, CouldntGetNewObj runs and null is returned.
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnPos, newShapeType);
				return objList[i];
			}
		}
		CouldntGetNewObj();
		return null;
	}

	public static FloorTilesBarf LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		// Level data always fills the game pool and launches as shape 0 at the position the data
		// loaded.
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);
				int newShapeType = 0;
				objList[i].Launch(objList[i].pos, newShapeType);
				return objList[i];
			}
		}
		CouldntGetNewObj();
		return null;
	}

	public void Launch(Vec2 spawnPos, int newShapeType)
	{
		Spawn();
		pos.set(spawnPos);
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		shapeType = newShapeType;
		color.a = 1f;
		scale.set(2f);
		currentAnimation = NewAnimationFull(spriteAnimSet, shapeType, animTimePerFrame, playSpeed);
		if (shapeType == 0 || shapeType == 1 || shapeType == 2)
		{
			shapeType = currentAnimation.AnimIndex();
		}
		SetState(STATE_IDLE);
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * lm;
		currentStateTime += step;
		switch (currentState)
		{
		case STATE_IDLE:
		{
			// Scale swings between 2.3 and 2.7 around 2.5; with the 0.002 factor, one full swing
			// takes about 3142 time units.
			float pulseScale = 0.2f * Mathf.Sin(currentStateTime * 0.002f) + 2.5f;
			scale.set(pulseScale, pulseScale);
			break;
		}
		case STATE_DYING:
			// Over the dyingTime of 900, scale grows from 2 to 5 and alpha falls from 1 to 0. At
			// 450 the tile is at scale 3.5 and half transparent, and past 900 it is deleted.
			scale.set(MathHelp.Lerp(2f, 5f, currentStateTime / dyingTime));
			color.a = (dyingTime - currentStateTime) / dyingTime;
			if (currentStateTime > dyingTime)
			{
				SetDeleted();
			}
			break;
		}
	}

	public override bool AirSuckBumped(Player bumpPlayer)
	{
		return bumpPlayer.testAirSuck;
	}

	public static void DrawExplodeBits(Vec2 spawnPos)
	{
	}

	public new const int ANIMS_GREEN1 = 0;
	public new const int ANIMS_GREEN2 = 1;
	public new const int ANIMS_GREEN3 = 2;
	public new const int ANIMS_MAX = 3;
	public static int objMax = FloorTiles.bigMax;
	private int shapeType;
	private float dyingTime = 900f;
	private float mudDecel = 0.5f;
	private const int STATE_IDLE = 0;
	private const int STATE_DYING = 1;
	private static float squishTimeOffset = 0f;
	private static float squishTimeOffsetAdd = 500f;
	private static float squishTimeOffsetMax = 10000f;
	private static SpriteAnimationSet spriteAnimSet;
	public float playSpeed = 1f;
	public static FloorTilesBarf[] objList;
	private static FloorTilesBarf[] objListGame;
	private static FloorTilesBarf[] objListEditor;
}
