/// <summary>
/// Places a grid of BoardPuzzleFloor pieces once gameplay starts, tracks which are complete, and
/// reports the finish to an owning CakeQuestNPC. Each LaunchObj builds a fresh instance registered
/// with the current level instead of reusing a pool. Launch sets the launch state; the first
/// running update spawns the pieces, marks those already saved as done, and switches to hiding.
/// Each piece gets this object as its pieceTracker, and incCounts ends the quest once all
/// OBJS_NEEDED pieces are done and an NPC is set. In game it draws nothing; only EditorDraw shows
/// it.
/// </summary>
public sealed class BoardPuzzleEditor : AnimSpriteObj
{
	public const int ANIMS_YELLOW = 0;

	public const int ANIMS_MAX = 1;

	private static SpriteSheet spriteSheet;

	private static SpriteSheet dartsSpriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	private static float playSpeed = 1f;

	private static int nextAnimFrame;

	private static float defaultScale = 6f;

	public const int objMax = 50;

	public int spawnType;

	protected const int STATE_WAIT = 0;

	protected const int STATE_LAUNCH = 1;

	protected const int STATE_HIDE = 2;

	/// <summary>
	/// Set through SetNPC and cleared in SetDeleted; without it, incCounts only records the flag.
	/// </summary>
	private CakeQuestNPC ownerNPC;

	/// <summary>
	/// One completion flag per puzzle piece, indexed like the pieces spawned in UpdateStates.
	/// </summary>
	private bool[] completedCounts = new bool[BoardPuzzleFloor.OBJS_NEEDED];

	public BoardPuzzleEditor()
	{
		classType = 181;
		anims = new SpriteAnim[1];
		spriteAnimShared = new SpriteAnimShared[1];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		currentState = 0;
	}

	/// <summary>
	/// With a single animation the index always ends at 0. The loop makes one attempt, and
	/// spawnType takes the result for EditorDraw.
	/// </summary>
	public override int CycleAnim(int dir)
	{
		int animIndex = currentAnim.AnimIndex();
		int tries = 0;
		bool newLooping = false;
		while (!newLooping && tries < 1)
		{
			animIndex += dir;
			if (animIndex >= 1)
			{
				animIndex = 0;
			}
			else if (animIndex < 0)
			{
				animIndex = 0;
			}
			if (anims[animIndex] != null)
			{
				newLooping = true;
				PlayAnim(animIndex, currentAnim.GetPlaySpeed());
			}
			tries++;
		}
		spawnType = animIndex;
		return animIndex;
	}

	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
	}

	public override void LoadContent()
	{
		int gridEnd = 32;
		cellWidth = 32;
		cellHeight = 32;
		InitAnim(0, true, gridEnd, gridEnd, new Point(1, 25), 1);
		PlayAnim(0, playSpeed);
		scale.set(defaultScale);
		origin.set(0.5f);
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		// Example: 16 × 6 gives half sizes of 96.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	public void SetNPC(CakeQuestNPC passedNPC)
	{
		ownerNPC = passedNPC;
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// Returns null when the level does not accept the new object.
	/// </summary>
	public static BoardPuzzleEditor LaunchObj(Vec2 newPos)
	{
		BoardPuzzleEditor boardPuzzleEditor = new BoardPuzzleEditor();
		boardPuzzleEditor.LoadContent();
		if (MidGame.CurrentLevel().GetNewOtherObj(boardPuzzleEditor) >= 0)
		{
			boardPuzzleEditor.Launch(newPos);
			return boardPuzzleEditor;
		}
		return null;
	}

	public static BoardPuzzleEditor LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		BoardPuzzleEditor boardPuzzleEditor = new BoardPuzzleEditor();
		boardPuzzleEditor.LoadContent();
		if (MidGame.CurrentLevel().GetNewOtherObj(boardPuzzleEditor) >= 0)
		{
			boardPuzzleEditor.LoadLevelData(scanner, verbose);
			boardPuzzleEditor.Launch(boardPuzzleEditor.pos);
			return boardPuzzleEditor;
		}
		return null;
	}

	public void Launch(Vec2 newPos)
	{
		Spawn();
		pos.set(newPos.x, newPos.y);
		angle = 0f;
		for (int i = 0; i < completedCounts.Length; i++)
		{
			completedCounts[i] = false;
		}
		// STATE_LAUNCH defers spawning the pieces to the first update while gameplay runs.
		SetState(STATE_LAUNCH);
		PlayAnim(0, playSpeed);
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}
		collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		CollOn(false);
	}

	public override void SetDeleted()
	{
		ownerNPC = null;
		base.SetDeleted();
	}

	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
	}

	/// <summary>
	/// Marks piece whoIsDone, which must be below OBJS_NEEDED. On each call every completed index
	/// is saved again under the level file name plus an underscore and the index, e.g. name + "_2".
	/// Reaching OBJS_NEEDED completed pieces finishes the quest for ballOwner.
	/// </summary>
	public void incCounts(int whoIsDone, Player ballOwner)
	{
		completedCounts[whoIsDone] = true;
		if (ownerNPC == null)
		{
			return;
		}
		int completedCount = 0;
		string appendExtra = string.Empty;
		for (int i = 0; i < completedCounts.Length; i++)
		{
			if (completedCounts[i])
			{
				completedCount++;
				appendExtra = "_" + i;
				MidGame.playerProgress.ActivatedObjectSave(GetID(), MidGame.CurrentLevel().levelFileName + appendExtra);
			}
		}
		if (completedCount >= BoardPuzzleFloor.OBJS_NEEDED)
		{
			ownerNPC.SetPuzzleIsFinished();
			ownerNPC.PlayerFinishedQuest(ballOwner);
		}
	}

	private void UpdateStates(float timeStep)
	{
		currentStateTime += timeStep;
		switch (currentState)
		{
		case STATE_LAUNCH:
			if (MidGame.staticMidGame.LevelGameplayRunning())
			{
				// Flags are rebuilt from saved progress each time the pieces are spawned.
				for (int i = 0; i < completedCounts.Length; i++)
				{
					completedCounts[i] = false;
				}
				// Pieces fill rows three wide, at columns -1 to 1 times 64 units around this
				// object, starting one row above: piece 0 at (-64, -64), piece 2 at (64, -64),
				// piece 3 at (-64, 0).
				int column = -1;
				int columnMax = 1;
				int row = -1;
				for (int j = 0; j < BoardPuzzleFloor.OBJS_NEEDED; j++)
				{
					PigGameObj.scrapVec1.set(64f * column, 64f * row);
					PigGameObj.scrapVec1.add(pos);
					BoardPuzzleFloor boardPuzzleFloor = BoardPuzzleFloor.LaunchObj(PigGameObj.scrapVec1);
					if (boardPuzzleFloor != null)
					{
						boardPuzzleFloor.PlayAnim(j, BoardPuzzleFloor.playSpeed);
						boardPuzzleFloor.pieceTracker = this;
					}
					// A piece saved as activated under "puzzle" plus the world index counts as
					// done and is bumped with no ball or player.
					if (MidGame.playerProgress.ActivatedObjectCheckSaved(j, "puzzle" + MidGame.worldIndexMap))
					{
						completedCounts[j] = true;
						if (boardPuzzleFloor != null)
						{
							boardPuzzleFloor.GoodPieceBumped(null, null);
						}
					}
					column++;
					if (column > columnMax)
					{
						column = -1;
						row++;
					}
				}
				// Switching to STATE_HIDE keeps the pieces from being spawned again.
				SetState(STATE_HIDE);
			}
			break;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * lm;
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			UpdateStates(step);
		}
		base.Update(frameTime);
	}

	public override void Draw()
	{
	}

	/// <summary>
	/// Draws at scale 6 with the animation chosen by spawnType, then restores defaultScale.
	/// </summary>
	public override void EditorDraw()
	{
		scale.set(6f);
		currentAnim = anims[spawnType];
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim, 0);
		scale.set(defaultScale);
	}
}
