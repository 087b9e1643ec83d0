/*
 * Floor tiles for a board puzzle, each holding an empty or completed state and drawn from a shared
 * set of nine 32-pixel frames cut from the level-object sheet. StaticLoad must run before any
 * launch: it builds that set once, builds two fixed pools of 25 tiles (one for the editor, one for
 * gameplay) and marks every tile deleted. LaunchObj points the shared objList at the active pool,
 * reuses the first deleted tile the current level accepts, and Launch resets it to empty. When a
 * matching piece lands on it, GoodPieceBumped records the player and switches to completed, which
 * passes the tile's animation index and that player to pieceTracker.incCounts.
 */
using UnityEngine;

public sealed class BoardPuzzleFloor : AnimSpriteObj
{
	public BoardPuzzleFloor()
	{
		classType = 838;
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		worldType = 0;
		// Makes EditorDraw draw a direction arrow from pos along angle.
		needsEditorAngleArrow = true;
	}

	public override void SetState(int newState)
	{
		// Every state change restarts the state timer, even when the new state equals the old one.
		currentState = newState;
		currentStateTime = 0f;
		switch (currentState)
		{

			case STATE_EMPTY:
				{
					capturedPieceOwner = null;
					break;
				}

			case STATE_COMPLETED:
				{
					// Draw dims only empty tiles, so a completed tile is shown at full white.
					color.r = 1f;
					color.g = 1f;
					color.b = 1f;
					// capturedPieceOwner must still hold the bumping player here, which is why it
					// is cleared only after this call.
					pieceTracker.incCounts(GetAnimIndex(), capturedPieceOwner);
					capturedPieceOwner = null;
					break;
				}

		}
	}

	public override void LoadContent()
	{
		cellWidth = 32;
		cellHeight = 32;
		scale.set(2f);
		origin.set(0.5f);
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		// The 16-unit half extents are multiplied by the 2x draw scale, giving 32, so the hit box
		// covers the 64-pixel drawn tile.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	public static BoardPuzzleFloor LaunchObj(Vec2 newPos)
	{
		// objList is a static shared by all tiles; after this, other readers such as
		// BoardPuzzlePiece.CheckForPuzzle iterate the pool chosen here.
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
			// A tile is reused only if it is deleted and the level's GetNewFloorTopGameplayObj
			// gives a non-negative result; when no slot qualifies the method returns null.
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
			{
				objList[i].Launch(newPos);
				return objList[i];
			}
		}
		return null;
	}

	public static BoardPuzzleFloor LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		// Level-file loading always fills the gameplay pool, whatever the editor flag, and
		// launches at the position LoadLevelData just read.
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos);
				return objList[i];
			}
		}
		return null;
	}

	public void Launch(Vec2 newPos)
	{
		Spawn();
		angle = 0f;
		pos.set(newPos.x, newPos.y);
		SetState(STATE_EMPTY);
		// Launch always starts on the center-middle frame; any other frame has to be chosen after
		// launch.
		currentAnimation = NewAnimationFull(spriteAnimSet, ANIMS_CENTER_MIDDLE, animTimePerFrame, playSpeed);
		collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		CollOn(true);
	}

	public override void SetDeleted()
	{
		// Clearing both references keeps a pooled tile from keeping a tracker or player from a
		// previous level.
		pieceTracker = null;
		capturedPieceOwner = null;

		base.SetDeleted();
	}

	public static void LoadTextures()
	{
	}

	public void GoodPieceBumped(BoardPuzzlePiece goodPiece, Player bumpPlayer)
	{
		capturedPieceOwner = bumpPlayer;

		SetState(STATE_COMPLETED);
	}

	public bool FinishedPiece()
	{
		return currentState == STATE_COMPLETED;
	}

	public static void StaticLoad()
	{
		// Each frame steps 32 pixels right, and each row 32 pixels down from y = 768, so top-left
		// sits at (0,768), center-middle at (32,800) and bottom-right at (64,832).
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, 32, 32);

			// top left animation
			int baseX = 0;
			int curX = baseX;
			int buildY = 128 * 6;
			int buildWidth = 32;
			int buildHeight = 32;
			int rowLength = 1;
			spriteAnimSet.InitAnimData(ANIMS_TOP_LEFT, true, new Point(curX, buildY), rowLength, buildWidth, buildHeight);
			curX += rowLength * buildWidth;

			// top middle animation
			spriteAnimSet.InitAnimData(ANIMS_TOP_MIDDLE, true, new Point(curX, buildY), rowLength, buildWidth, buildHeight);
			curX += rowLength * buildWidth;

			// top right animation
			spriteAnimSet.InitAnimData(ANIMS_TOP_RIGHT, true, new Point(curX, buildY), rowLength, buildWidth, buildHeight);

            // ------------------------------------------
			curX = baseX;
			buildY += 32;

			// center left animation
			spriteAnimSet.InitAnimData(ANIMS_CENTER_LEFT, true, new Point(curX, buildY), rowLength, buildWidth, buildHeight);
			curX += rowLength * buildWidth;

			// center middle animation
			spriteAnimSet.InitAnimData(ANIMS_CENTER_MIDDLE, true, new Point(curX, buildY), rowLength, buildWidth, buildHeight);
			curX += rowLength * buildWidth;

			// center right animation
			spriteAnimSet.InitAnimData(ANIMS_CENTER_RIGHT, true, new Point(curX, buildY), rowLength, buildWidth, buildHeight);

            // ------------------------------------------
            curX = baseX;
			buildY += 32;

			// bottom left animation
			spriteAnimSet.InitAnimData(ANIMS_BOTTOM_LEFT, true, new Point(curX, buildY), rowLength, buildWidth, buildHeight);
			curX += rowLength * buildWidth;

			// bottom middle animation
			spriteAnimSet.InitAnimData(ANIMS_BOTTOM_MIDDLE, true, new Point(curX, buildY), rowLength, buildWidth, buildHeight);
			curX += rowLength * buildWidth;

			// bottom right animation
			spriteAnimSet.InitAnimData(ANIMS_BOTTOM_RIGHT, true, new Point(curX, buildY), rowLength, buildWidth, buildHeight);
			curX += rowLength * buildWidth;
		}

		// set the rest up as new, unused objs
		if (objListGame == null)
		{
			// Pools are created only on the first call; later calls reuse the same instances.
			objListGame = new BoardPuzzleFloor[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new BoardPuzzleFloor();
				objListGame[i].LoadContent();
			}
			objListEditor = new BoardPuzzleFloor[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new BoardPuzzleFloor();
				objListEditor[i].LoadContent();
			}
		}

		// Every call marks all 50 tiles in both pools deleted, and objList is left pointing at the
		// editor pool.
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}

		objList = objListEditor;
		for (int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
	}

	private void UpdateStates(float timeStep)
	{
		// Only the state timer advances; neither state has timed behaviour.
		currentStateTime += timeStep;
		switch (currentState)
		{
			case STATE_EMPTY:
				break;
			case STATE_COMPLETED:
				break;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		float timeStep = frameTime.GetStep() * lm;

			// While gameplay is not running the state timer stays frozen.
			if (PigGameBase.staticGame.LevelGameplayRunning())
			{
				UpdateStates(timeStep);
			}

		base.Update(frameTime);
	}

	public override void Draw()
	{
		if (currentState == STATE_EMPTY)
		{
			// Empty tiles are drawn at 30% brightness, and the colour is set back to white
			// afterwards so it does not stay dimmed.
			color.r = 0.3f;
			color.g = 0.3f;
			color.b = 0.3f;
		}

		float temp = angle;
		// The tile is drawn unrotated, but angle is restored so the editor arrow still shows the
		// stored direction.
		angle = 0f;
		DrawSpriteAnimationCamera(0, currentAnimation);
		if(currentState == STATE_EMPTY)
		{
			color.r = 1f;
			color.g = 1f;
			color.b = 1f;
		}
		angle = temp;
	}

	public override void EditorDraw()
	{
		Draw();

		if (needsEditorAngleArrow)
		{
			PigGameBase.debugDraw.DrawArrow(pos, angle, 100f, 1f, 0.3f, 0.3f);
		}
	}

	protected const int ANIMS_TOP_LEFT = 0;
	protected const int ANIMS_TOP_MIDDLE = 1;
	protected const int ANIMS_TOP_RIGHT = 2;

	protected const int ANIMS_CENTER_LEFT = 3;
	protected const int ANIMS_CENTER_MIDDLE = 4;
	protected const int ANIMS_CENTER_RIGHT = 5;

	protected const int ANIMS_BOTTOM_LEFT = 6;
	protected const int ANIMS_BOTTOM_MIDDLE = 7;
	protected const int ANIMS_BOTTOM_RIGHT = 8;
	protected const int ANIMS_MAX = 9;

	public const int objMax = 25;
	public static BoardPuzzleFloor[] objList = null;

	private static BoardPuzzleFloor[] objListGame = null;
	private static BoardPuzzleFloor[] objListEditor = null;

	public static int OBJS_NEEDED = 9;

	// visual
	private static SpriteAnimationSet spriteAnimSet = null;
	public static float playSpeed = 1f;
	private static int nextAnimFrame = 0;

	// state
	public const int STATE_EMPTY = 0;
	public const int STATE_COMPLETED = 1;

	// game play behavior
	public BoardPuzzleEditor pieceTracker = null;
	/// <summary>
	/// Set by GoodPieceBumped and cleared by the SetState call it makes, so it is non-null only
	/// during that call.
	/// </summary>
	public Player capturedPieceOwner = null;
};
