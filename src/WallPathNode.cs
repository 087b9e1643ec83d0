/*
 * Places pooled nodes that link to one another by level id and carry a movie index, fly time,
 * story state and camera zoom. StaticLoad must run first: it builds the shared sprite set and two
 * fixed pools of 30 nodes, one for gameplay and one for the editor, and marks every slot free.
 * LaunchObj claims the first free slot that the current level also accepts, fills it from level
 * text through LoadLevelData when loading, then Launch readies it. FinalLevelPrep turns nextIdLink
 * into nextNodeGameObj once the level is loaded. In game the node neither updates nor draws; the
 * editor shows a label and its link.
 */
using System;
using System.IO;
using UnityEngine;

public sealed class WallPathNode : WallBlock
{
	/// <summary>
	/// Shared by every instance and built once in StaticLoad with a single animation at index 10,
	/// which Launch plays.
	/// </summary>
	private static SpriteAnimationSet spriteAnimSet = null;

	public WallPathNode()
	{
		this.cellWidth = 32;
		this.cellHeight = 32;
		// These 16-unit half-extents are overwritten by LoadContent, which scales them by scale.x
		// to 32.
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.collFlags = 8;
		this.playerCanJumpAgainOnMe = false;
		this.layerType = PigGameObj.LAYER_TYPE.GROUND_NEAR;
		this.editorSinglePlacement = true;
		this.wallBlockType = false;
	}

	public override void SetState(int newState)
	{
		// Any state value resets the state timer and turns collision on; no state has behaviour of
		// its own.
		this.currentState = newState;
		this.currentStateTime = 0f;
		this.CollOn(true);
	}

	public static void StaticLoad()
	{
		// The sprite set and pools are created only on the first call; later calls go straight to
		// freeing the slots.
		if (WallPathNode.spriteAnimSet == null)
		{
			WallPathNode.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			int width = 32;
			WallPathNode.spriteAnimSet.InitAnimData(10, true, width, width, new Point(31, 0), 1);
		}
		// Both pools hold 30 nodes, matching objMax, and each node is prepared by LoadContent once
		// and then reused.
		if (WallPathNode.objListGame == null)
		{
			WallPathNode.objListGame = new WallPathNode[30];
			for (int i = 0; i < WallPathNode.objListGame.Length; i++)
			{
				WallPathNode.objListGame[i] = new WallPathNode();
				WallPathNode.objListGame[i].LoadContent();
			}
			WallPathNode.objListEditor = new WallPathNode[30];
			for (int j = 0; j < WallPathNode.objListEditor.Length; j++)
			{
				WallPathNode.objListEditor[j] = new WallPathNode();
				WallPathNode.objListEditor[j].LoadContent();
			}
		}
		// Every slot in both pools is marked deleted so LaunchObj can claim it. objList ends up
		// pointing at the editor pool, and LaunchObj reselects the pool itself.
		WallPathNode.objList = WallPathNode.objListGame;
		for (int k = 0; k < WallPathNode.objList.Length; k++)
		{
			WallPathNode.objList[k].SetDeleted();
		}
		WallPathNode.objList = WallPathNode.objListEditor;
		for (int l = 0; l < WallPathNode.objList.Length; l++)
		{
			WallPathNode.objList[l].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		// Parks the node at (800, 800) until Launch moves it; with scale 2 the half-extents become
		// 16 * 2 = 32, both taken from scale.x.
		this.pos.x = 800f;
		this.pos.y = 800f;
		this.scale.set(2f);
		this.origin.set(0.5f);
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	public void Launch(Vec2 spawnPos, int newMovieIndex, float newFlyTime, int newStoryState)
	{
		// Spawn comes first, so the slot is live before its animation, position and collision data
		// are set up.
		this.Spawn();
		this.currentAnimation = WallPathNode.spriteAnimSet.NewAnimation(10, this.animTimePerFrame, this.playSpeed);
		this.RandomizeAnimFrame();
		this.pos.set(spawnPos);
		this.currentAnimation.CreateSprites(1);
		this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		this.movieIndex = newMovieIndex;
		this.flyTime = newFlyTime;
		this.storyState = newStoryState;
		// The collision rectangle is built from spawnPos, which the text-loading LaunchObj passes
		// as the node's own loaded pos.
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		// SetState turns collision on, and the CollOn(false) after it leaves the node with
		// collision off; swapping these two calls would leave it on.
		this.SetState(WallPathNode.STATE_IDLE);
		this.CollOn(false);
	}

	public static WallPathNode LaunchObj(Vec2 spawnPos, int newMovieIndex, float newFlyTime, int storyState)
	{
		// The editor and the game each draw from their own pool, so placing nodes in the editor
		// uses no gameplay slots.
		if (PigGameBase.editorActive)
		{
			WallPathNode.objList = WallPathNode.objListEditor;
		}
		else
		{
			WallPathNode.objList = WallPathNode.objListGame;
		}
		for (int i = 0; i < WallPathNode.objList.Length; i++)
		{
			// A slot is taken only if it is free and the level also registers it as a decor
			// object; when GetNewDecorObj returns a negative value, the search moves on to the
			// next slot.
			if (WallPathNode.objList[i].Deleted() && MidGame.CurrentLevel().GetNewDecorObj(WallPathNode.objList[i]) >= 0)
			{
				MidGame.CurrentLevel().GetNewEnvCollObj(WallPathNode.objList[i]);
				WallPathNode.objList[i].Launch(spawnPos, newMovieIndex, newFlyTime, storyState);
				return WallPathNode.objList[i];
			}
		}
		// Null when all 30 slots are in use or the level refuses every free one.
		return null;
	}

	public static WallPathNode LaunchObj(StringReader scanner, bool verbose)
	{
		// Level text always loads into the gameplay pool, whatever editorActive says.
		WallPathNode.objList = WallPathNode.objListGame;
		for (int i = 0; i < WallPathNode.objList.Length; i++)
		{
			if (WallPathNode.objList[i].Deleted() && MidGame.CurrentLevel().GetNewDecorObj(WallPathNode.objList[i]) >= 0)
			{
				MidGame.CurrentLevel().GetNewEnvCollObj(WallPathNode.objList[i]);
				// LoadLevelData must run before Launch, because Launch is fed the position and
				// values just read into the node's own fields.
				WallPathNode.objList[i].LoadLevelData(scanner, verbose);
				WallPathNode.objList[i].Launch(WallPathNode.objList[i].pos, WallPathNode.objList[i].movieIndex, WallPathNode.objList[i].flyTime, WallPathNode.objList[i].storyState);
				return WallPathNode.objList[i];
			}
		}
		return null;
	}

	public override void FinalLevelPrep()
	{
		// Runs once the level's objects exist, so the id can be looked up; a link to an object
		// whose classType is not 165 is discarded.
		this.nextNodeGameObj = MidGame.CurrentLevel().FindObjByIdLevel(this.nextIdLink);
		if (this.nextNodeGameObj != null && this.nextNodeGameObj.classType != 165)
		{
			this.nextNodeGameObj = null;
		}
	}

	/// <summary>
	/// Nodes have no per-frame behaviour.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
	}

	public override void EditorDraw()
	{
		base.EditorDraw();
		MidGame.fontDrawerEditor.SetColor(1f, 1f, 1f, this.Alpha());
		// With the scale of 2 from LoadContent, the label is drawn at 2 * 0.5 = 1; the font scale
		// is set back to 1 afterwards so later editor text is not affected.
		PigGameObj.scrapDrawVec1.set(this.pos);
		PigGameObj.scrapDrawVec2.set(this.scale);
		PigGameObj.scrapDrawVec2.multiply(0.5f);
		MidGame.fontDrawerEditor.Clear();
		MidGame.fontDrawerEditor.AppendLocal("NODE");
		MidGame.fontDrawerEditor.Scale(PigGameObj.scrapDrawVec2);
		MidGame.fontDrawerEditor.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f, 2f, 5f);
		MidGame.fontDrawerEditor.Scale(1f);
		// ManageDrawObjLink returns the linked object to keep; when it returns null the stored id
		// is set to -1, which SaveEditorData then writes.
		this.nextNodeGameObj = PigGameObj.ManageDrawObjLink(this.nextNodeGameObj, this.nextIdLink, this.pos);
		if (this.nextNodeGameObj == null)
		{
			this.nextIdLink = -1;
		}
	}

	public override void Draw()
	{
	}

	/// <summary>
	/// Appends the five node values after the base data, each after a SaveVerbose call with its
	/// editorNames label; the order must stay the same as in LoadLevelData, InfoBoxPopulateExtra
	/// and editorNames.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, WallPathNode.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.nextIdLink);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, WallPathNode.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.movieIndex);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, WallPathNode.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.flyTime);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, WallPathNode.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.storyState);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, WallPathNode.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.cameraZoom);
		nameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		// Reads in the SaveEditorData order. storyState is present only from file version 51 and
		// cameraZoom only from 52; for example, a version-51 file reads four values and leaves
		// cameraZoom at whatever the pooled node already held.
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.nextIdLink = PigGameObj.LoadInt(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.movieIndex = PigGameObj.LoadInt(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.flyTime = PigGameObj.LoadFloat(scanner);
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 51)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.storyState = PigGameObj.LoadInt(scanner);
		}
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 52)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.cameraZoom = PigGameObj.LoadFloat(scanner);
		}
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		// Adds five controls at consecutive slots, starting at the shared PigGameObj.infoIndex and
		// advancing it past them: a link control for nextIdLink, then int, float, int and float
		// inputs, labelled from editorNames in the same order.
		int nameIndex = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateObjLink(infoButtons[PigGameObj.infoIndex], pmenu, WallPathNode.editorNames[nameIndex], PigGameObj.infoIndex, this);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, WallPathNode.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, WallPathNode.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, WallPathNode.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, WallPathNode.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		// The fixed slots 8 to 12 line up with the controls added by InfoBoxPopulateExtra only
		// when infoIndex was 8 when it began.
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], this.nextIdLink);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[9], this.movieIndex);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[10], this.flyTime);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[11], this.storyState);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[12], this.cameraZoom);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		// functionNumber is the control slot; any value outside 8 to 12 changes nothing.
		switch (functionNumber)
		{
		case 8:
			this.nextIdLink = inputButton.GetInt();
			break;
		case 9:
			this.movieIndex = inputButton.GetInt();
			break;
		case 10:
			this.flyTime = inputButton.GetFloat();
			break;
		case 11:
			this.storyState = inputButton.GetInt();
			break;
		case 12:
			this.cameraZoom = inputButton.GetFloat();
			break;
		}
	}

	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		// The cast throws InvalidCastException if src is not a WallPathNode; nextNodeGameObj is
		// not copied and is left for FinalLevelPrep or EditorDraw to resolve.
		WallPathNode wallPathNode = (WallPathNode)src;
		this.nextIdLink = wallPathNode.nextIdLink;
		this.movieIndex = wallPathNode.movieIndex;
		this.flyTime = wallPathNode.flyTime;
		this.storyState = wallPathNode.storyState;
		this.cameraZoom = wallPathNode.cameraZoom;
	}

	public const int STATE_IDLE = 0;

	public const int STATE_BUMPED = 1;

	public const int STATE_BUMPED_PLAYER_INTRO = 2;

	public const int STATE_BUMPED_PLAYER = 3;

	public const int STATE_BUMPED_PLAYER_OUTRO = 4;

	private const float bumpedTime = 1000f;

	private const float bumpedPlayerTime = 2500f;

	private const float bumpedPlayerTransitionTime = 500f;

	private float yTextOfs = 32f;

	private float xTextOfs;

	public const int objMax = 30;

	public static WallPathNode[] objList;

	private static WallPathNode[] objListGame;

	private static WallPathNode[] objListEditor;

	private DelayTimer playerBumpedReset = new DelayTimer(500f);

	private float idleScale = 1.5f;

	private float bumpScale = 2.3f;

	private float bumpPlayerScale = 1.2f;

	private float offsetTime = 1000f;

	public float playSpeed = 0.041666668f;

	private int shapeType;

	private float spinSpeed = 0.01f;

	public float flyTime = 1000f;

	/// <summary>
	/// -1 means no link; EditorDraw resets it to -1 when the link is lost.
	/// </summary>
	private int nextIdLink = -1;

	public int movieIndex;

	public float cameraZoom = 1f;

	/// <summary>
	/// Resolved from nextIdLink by FinalLevelPrep and kept current in the editor by EditorDraw.
	/// </summary>
	public PigGameObj nextNodeGameObj;

	/// <summary>
	/// Info-box slot numbers; InfoBoxUpdateExtra and InfoBoxEditValueExtra use the same values as
	/// literals.
	/// </summary>
	public const int EDITOR_NEXT_LINK = 8;

	public const int EDITOR_MOVIE_INDEX = 9;

	public const int EDITOR_FLY_TIME = 10;

	public const int EDITOR_STORY_STATE = 11;

	public const int EDITOR_CAMERA_ZOOM = 12;

	/// <summary>
	/// Index 0 labels nextIdLink and index 4 labels cameraZoom, in save, load and info-box order.
	/// </summary>
	private static string[] editorNames = new string[]
	{
		"Next ID Link",
		"Movie Index",
		"Fly Time (Sec)",
		"Story State",
		"Camera Zoom"
	};

	/// <summary>
	/// Loaded only from file version 51 onward.
	/// </summary>
	public int storyState;
}
