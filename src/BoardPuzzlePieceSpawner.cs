/*
 * Level-placed spawners that each launch at most one puzzle piece and then remove themselves. In
 * gameplay the first Update moves a spawner from idle to shoot, which launches a BoardPuzzlePiece
 * of spawnType at its position unless player progress already records that type for the current
 * world; the next Update marks it dead and deletes it. In the editor states never advance, and
 * EditorDraw shows the sprite of the chosen type, plus an arrow when startsMoving is set.
 * spawnType and startsMoving are saved, loaded, copied and edited through the editor info box in a
 * fixed order. StaticLoad builds two pools of 50 and also loads the piece pool.
 */
using System;
using UnityEngine;

public sealed class BoardPuzzlePieceSpawner : AnimSpriteObj
{
	public BoardPuzzlePieceSpawner()
	{
		anims = new SpriteAnim[BoardPuzzlePiece.ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[BoardPuzzlePiece.ANIMS_MAX];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		// Starting idle means the first gameplay Update shoots.
		currentState = STATE_IDLE;
	}

	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;

		switch (currentState)
		{
			case STATE_SHOOT:
				// PieceUsed saves a used piece's animation index under the same per-world name, so
				// a delivered type is not spawned again.
				if (!MidGame.playerProgress.ActivatedObjectCheckSaved(spawnType, "puzzle" + MidGame.worldIndexMap))
				{ // only spawn puzzle pieces that have not been delivered yet
					// The piece gets zero velocity unless startsMoving is set; then it is (1,0)
					// rotated by angle, so angle 0 launches it along +x.
					scrapVec1.set(0f);

					if (startsMoving)
					{
						scrapVec1.set(1f,0f);
						MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
					}
					// LaunchObj returns null when the piece pool is full, so the result
					// is checked before use.
					BoardPuzzlePiece pieceObj = BoardPuzzlePiece.LaunchObj(pos.x, pos.y, 0f, scrapVec1.x, scrapVec1.y, false, spawnType, null);
					if (pieceObj != null)
					{
						// The piece takes the spawner's idLevel.
						pieceObj.idLevel = idLevel;
					}
				}
				break;
		}
	}

	public static void PieceUsed(BoardPuzzlePiece pieceObj)
	{
		MidGame.playerProgress.ActivatedObjectSave(pieceObj.GetAnimIndex(), "puzzle" + MidGame.worldIndexMap);
	}
    
	public override void LoadContent()
	{
		// Same 3x3 layout as BoardPuzzlePiece, so each spawn type has its own sprite for
		// EditorDraw; the hit half extents end at 16 times 2, 32.
		int baseCellHeight = 64;
		int cx = 0;
		int cy = 24;
		InitAnim(BoardPuzzlePiece.PIECE_TOP_LEFT, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);
		cx += 1;
		InitAnim(BoardPuzzlePiece.PIECE_TOP_MIDDLE, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);
		cx += 1;
		InitAnim(BoardPuzzlePiece.PIECE_TOP_RIGHT, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);

		cx -= 2;
		cy += 1;
		InitAnim(BoardPuzzlePiece.PIECE_CENTER_LEFT, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);
		cx += 1;
		InitAnim(BoardPuzzlePiece.PIECE_CENTER_MIDDLE, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);
		cx += 1;
		InitAnim(BoardPuzzlePiece.PIECE_CENTER_RIGHT, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);

		cx -= 2;
		cy += 1;
		InitAnim(BoardPuzzlePiece.PIECE_BOTTOM_LEFT, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);
		cx += 1;
		InitAnim(BoardPuzzlePiece.PIECE_BOTTOM_MIDDLE, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);
		cx += 1;
		InitAnim(BoardPuzzlePiece.PIECE_BOTTOM_RIGHT, true, baseCellHeight, baseCellHeight, new Point(cx, cy), 1);

		cx -= 2;
		cy += 1;

		PlayAnim(BoardPuzzlePiece.PIECE_CENTER_MIDDLE, playSpeed);

		scale.set(2f);
		origin.set(0.5f);
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	public override int CycleAnim(int dir)
	{
		// Steps by dir with wraparound and plays the first index with an animation, trying at most
		// nine times; from 8 with dir +1 it lands on 0, from 0 with dir -1 on 8.
		int newIndex = currentAnim.AnimIndex();
		int breakLoop = 0;
		bool findNum = false;
		while ((!findNum) && (breakLoop < BoardPuzzlePiece.ANIMS_MAX))
		{
			newIndex += dir;
			if (newIndex >= BoardPuzzlePiece.ANIMS_MAX)
			{
				newIndex = 0;
			}
			else if (newIndex < 0)
			{
				newIndex = BoardPuzzlePiece.ANIMS_MAX - 1;
			}

			if (anims[newIndex] != null)
			{
				findNum = true;
				PlayAnim(newIndex, currentAnim.GetPlaySpeed());
			}
			breakLoop++;
		}
		// spawnType follows the last index tried, so cycling in the editor also changes what will
		// be spawned.
		spawnType = newIndex;
		return newIndex;
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public static BoardPuzzlePieceSpawner LaunchObj(Vec2 newPos, int newSpawnType)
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
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
            {
				// A pooled spawner keeps its old flag, so it is reset before reuse; the file
				// loader overwrites it afterwards.
				objList[i].startsMoving = false;
                objList[i].Launch(newPos, newSpawnType);
                return objList[i];
            }
        }
        return null;
    }

	public void Launch(Vec2 newPos, int newSpawnType)
	{
		Spawn();
		pos.set(newPos.x, newPos.y);
		spawnType = newSpawnType;
		SetState(STATE_IDLE);

		PlayAnim(BoardPuzzlePiece.PIECE_CENTER_MIDDLE, playSpeed);
        SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}

		collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		// Spawners take no part in collisions.
		CollOn(false);
    }

	public static BoardPuzzlePieceSpawner LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		// File loading always fills the gameplay pool and launches with the position and type
		// LoadLevelData just read.
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
			{
				objList[i].startsMoving = false;
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos,objList[i].spawnType);
				return objList[i];
			}
		}
		return null;
	}

	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			// The piece pool is loaded only here, on the first call, while the sheet is still
			// null.
			spriteSheet = new SpriteSheet("data/levelobjs.png");

			// load in the puzzle pieces too since those objs are based on the same file
			BoardPuzzlePiece.StaticLoad();
		}

		if (objListGame == null)
		{
			objListGame = new BoardPuzzlePieceSpawner[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new BoardPuzzlePieceSpawner();
				objListGame[i].LoadContent();
			}

			objListEditor = new BoardPuzzlePieceSpawner[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new BoardPuzzlePieceSpawner();
				objListEditor[i].LoadContent();
			}
		}

		// Every call marks all spawners in both pools deleted, and objList is left pointing at the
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
		currentStateTime += timeStep;
		// One step per frame: idle shoots, and a spawner that shot is deleted on the next frame.
		switch (currentState)
		{
			case STATE_IDLE:
				SetState(STATE_SHOOT);
				break;
			case STATE_SHOOT:
				SetState(STATE_DEAD);
				SetDeleted();
				break;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		float timeStep = frameTime.GetStep() * lm;

		// In the editor spawners never advance, so they never shoot there.
		if (!PigGameBase.editorActive)
		{
			UpdateStates(timeStep);
		}
        
		base.Update(frameTime);
	}

	public override void EditorDraw()
	{
		// spawnType indexes anims directly, so it must stay within 0 to 8.
		currentAnim = anims[spawnType];
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim, 0);

		if (startsMoving)
		{
			PigGameBase.debugDraw.DrawArrow(pos, angle, 100f, 1f, 0.3f, 0.3f);
		}
	}

	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int editorNameIndex = 0;

		// Fields are written as spawnType then startsMoving, each after its verbose label;
		// LoadLevelData reads them in the same order, so the two must change together.
		saveStr = base.SaveEditorData(saveStr,verbose);

		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, spawnType);
		editorNameIndex++;

		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, startsMoving);
		editorNameIndex++;

		return saveStr;
	}

	public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		spawnType = PigGameObj.LoadInt(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		startsMoving = PigGameObj.LoadBoolean(scanner);
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int editorNameIndex = 0;

		// Adds two buttons at the shared infoIndex, advancing it for each, with labels taken from
		// editorNames in the same order.
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[editorNameIndex], PigGameObj.infoIndex);
		editorNameIndex++;
		PigGameObj.infoIndex++;

		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[editorNameIndex], PigGameObj.infoIndex);
		editorNameIndex++;
		PigGameObj.infoIndex++;

		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		// Expects the buttons at indices 8 and 9, where the populate step is taken to have placed
		// them.
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_SPAWN_TYPE], spawnType);

		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_BALL_STARTS_MOVING], startsMoving);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
			case EDITOR_SPAWN_TYPE:
				spawnType = inputButton.GetInt();
				// Input is clamped to 0 to 8, so 12 becomes 8 and -3 becomes 0, and
				// updateInfoButton is set so the box shows the clamped value.
				if (spawnType < 0)
				{
					spawnType = 0;
					PigGameObj.updateInfoButton = true;
				}

				if (spawnType >= BoardPuzzlePiece.ANIMS_MAX)
				{
					spawnType = BoardPuzzlePiece.ANIMS_MAX - 1;
					PigGameObj.updateInfoButton = true;
				}
				break;

			case EDITOR_BALL_STARTS_MOVING:
				startsMoving = inputButton.GetBoolean();             
				break;
		}
	}

	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		// The cast assumes src is also a spawner.
		BoardPuzzlePieceSpawner pieceSrc = (BoardPuzzlePieceSpawner)src;

		spawnType = pieceSrc.spawnType;
		startsMoving = pieceSrc.startsMoving;
	}

	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	public const int objMax = 50;

	private static BoardPuzzlePieceSpawner[] objList = null;
	public static BoardPuzzlePieceSpawner[] objListGame = null;
	private static BoardPuzzlePieceSpawner[] objListEditor = null;

	public int spawnType = 0;
	private bool startsMoving = false;

	// state
	protected const int STATE_IDLE = 0;
	protected const int STATE_SHOOT = 1;
	protected const int STATE_DEAD = 2;

	// editor
	public const int EDITOR_SPAWN_TYPE = 8;
	public const int EDITOR_BALL_STARTS_MOVING = EDITOR_SPAWN_TYPE + 1;
	private static string[] editorNames = { "Quest Type", "Starts Moving" };

	private static float playSpeed = 1f;

	private static int nextAnimFrame = 0;

	private static float shootProb = 1f;

	private int spawnCount = 1;
}
