/*
 * A standing guard object for the level editor, drawn from an animation sheet and kept in two
 * fixed pools of 50, one for game use and one for the editor. `StaticLoad` must run first: it
 * builds both pools once, marks every slot deleted on each call and loads `CakeGuardStanding`.
 * `LaunchObj` reuses a deleted slot from the pool picked by `PigGameBase.editorActive`, or from
 * the game pool when reading a level. Each guard carries a talk index, pearls required, talk
 * group, unlock link and souvenir override. These fields are saved and loaded in one fixed order,
 * gated by file version, and edited through info-box slots 8 to 12. `EditorDraw` also resolves and
 * checks the unlock link and shows the first line of the talk group.
 */
using System;
using System.IO;

public sealed class EditorCakeGuardStanding : AnimSpriteObj
{
	private const int ANIMS_IDLE = 0;

	private const int ANIMS_MAX = 1;

	/// <summary>
	/// Shared by every instance and loaded once, in `StaticLoad`.
	/// </summary>
	private static SpriteSheet spriteSheet = null;

	/// <summary>
	/// Reassigned by every constructor. `InitAnim` passes its entry to the new `SpriteAnim` and
	/// then stores that anim's shared data back into it.
	/// </summary>
	private static SpriteAnimShared[] spriteAnimShared = null;

	private static float playSpeed = 1f;

	public const int objMax = 50;

	/// <summary>
	/// Points at whichever pool the most recent `LaunchObj` or `StaticLoad` selected.
	/// </summary>
	private static EditorCakeGuardStanding[] objList;

	private static EditorCakeGuardStanding[] objListGame;

	private static EditorCakeGuardStanding[] objListEditor;

	public const int EDITOR_TALK_INDEX = 8;

	/// <summary>
	/// The order must match `SaveEditorData`, `LoadLevelData` and `InfoBoxPopulateExtra`: each
	/// walks these names by a rising index.
	/// </summary>
	private static string[] editorNames = new string[]
	{
		"Talk Index",
		"PearlsRequired1",
		"Talk Group",
		"Unlock Obj",
		"Boss Souvenir Overide"
	};

	/// <summary>
	/// -1 is the default before any value is loaded or edited.
	/// </summary>
	public int talkIndex = -1;

	public int pearlsRequired;

	/// <summary>
	/// Each `EDITOR_` constant equals the info-box slot and `functionNumber` used for that field,
	/// from 8 to 12.
	/// </summary>
	public const int EDITOR_PEARLS_REQUIRED1 = 9;

	public int talkGroup = -1;

	public const int EDITOR_TALK_GROUP = 10;

	public int unlockObjLink = -1;

	public const int EDITOR_UNLOCK_OBJ = 11;

	/// <summary>
	/// Resolved from `unlockObjLink` during each `EditorDraw`. `Launch` clears it.
	/// </summary>
	private EditObj unlockObj;

	public bool souvenirOverride;

	public const int EDITOR_SOUVENIR_OVERRIDE = 12;

	public EditorCakeGuardStanding()
	{
		this.anims = new SpriteAnim[1];
		EditorCakeGuardStanding.spriteAnimShared = new SpriteAnimShared[1];
		this.cellWidth = 96;
		this.cellHeight = 128;
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		// Flags read by the editor's placement code: only one may be placed, and never on walls.
		this.editorSinglePlacement = true;
		this.editorDoNotPlaceOnWalls = true;
		this.worldType = 3;
	}

	public override void LoadContent()
	{
		int rowEnd = 4;
		int columnEnd = 4;
		// Animation 0 loops, using rows and columns up to 4 and 2 frames starting at cell (0, 1).
		this.InitAnim(0, true, rowEnd, columnEnd, new Point(0, 1), 2);
		this.scale.set(1f);
		this.origin.set(0.5f);
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		// Both half-sizes are multiplied by `scale.x`. With the scale of 1 set above, they stay at
		// 16.
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(EditorCakeGuardStanding.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, EditorCakeGuardStanding.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		EditorCakeGuardStanding.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public static EditorCakeGuardStanding LaunchObj(Vec2 newPos, float newAngle)
	{
		if (PigGameBase.editorActive)
		{
			EditorCakeGuardStanding.objList = EditorCakeGuardStanding.objListEditor;
		}
		else
		{
			EditorCakeGuardStanding.objList = EditorCakeGuardStanding.objListGame;
		}
		for (int i = 0; i < EditorCakeGuardStanding.objList.Length; i++)
		{
			if (EditorCakeGuardStanding.objList[i].Deleted())
			{
				// The level must grant a slot. If `GetNewOtherObj` returns a negative value, the
				// search moves to the next deleted slot, and null is returned when none succeeds.
				int otherSlot = MidGame.CurrentLevel().GetNewOtherObj(EditorCakeGuardStanding.objList[i]);
				if (otherSlot >= 0)
				{
					EditorCakeGuardStanding.objList[i].Launch(newPos, newAngle);
					return EditorCakeGuardStanding.objList[i];
				}
			}
		}
		return null;
	}

	public void Launch(Vec2 newPos, float newAngle)
	{
		// The link is cleared so a reused slot does not keep the previous guard's unlock target.
		this.unlockObj = null;
		this.unlockObjLink = -1;
		this.Spawn();
		this.pos.set(newPos.x, newPos.y);
		this.angle = newAngle;
		this.PlayAnim(0, EditorCakeGuardStanding.playSpeed);
		this.collRect.FindCollRect(newPos.x, newPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.CollOn(false);
	}

	public static EditorCakeGuardStanding LaunchObj(StringReader scanner, bool verbose)
	{
		// The level loader always draws from the game pool and does not ask the level for a slot.
		EditorCakeGuardStanding.objList = EditorCakeGuardStanding.objListGame;
		for (int i = 0; i < EditorCakeGuardStanding.objList.Length; i++)
		{
			if (EditorCakeGuardStanding.objList[i].Deleted())
			{
				// Launched at the slot's stored position and angle, then `LoadLevelData` reads the
				// saved fields into it.
				EditorCakeGuardStanding.objList[i].Launch(EditorCakeGuardStanding.objList[i].pos, EditorCakeGuardStanding.objList[i].angle);
				EditorCakeGuardStanding.objList[i].LoadLevelData(scanner, verbose);
				return EditorCakeGuardStanding.objList[i];
			}
		}
		return null;
	}

	public static void StaticLoad()
	{
		if (EditorCakeGuardStanding.spriteSheet == null)
		{
			EditorCakeGuardStanding.spriteSheet = new SpriteSheet("data/levelmap.png");
		}
		// Both pools are built together, only on the first call. Later calls only reset them.
		if (EditorCakeGuardStanding.objListGame == null)
		{
			EditorCakeGuardStanding.objListGame = new EditorCakeGuardStanding[50];
			for (int i = 0; i < EditorCakeGuardStanding.objListGame.Length; i++)
			{
				EditorCakeGuardStanding.objListGame[i] = new EditorCakeGuardStanding();
				EditorCakeGuardStanding.objListGame[i].LoadContent();
			}
			EditorCakeGuardStanding.objListEditor = new EditorCakeGuardStanding[50];
			for (int j = 0; j < EditorCakeGuardStanding.objListEditor.Length; j++)
			{
				EditorCakeGuardStanding.objListEditor[j] = new EditorCakeGuardStanding();
				EditorCakeGuardStanding.objListEditor[j].LoadContent();
			}
		}
		// Every slot in both pools is marked deleted on each call, so launches start from empty
		// pools.
		EditorCakeGuardStanding.objList = EditorCakeGuardStanding.objListGame;
		for (int k = 0; k < EditorCakeGuardStanding.objList.Length; k++)
		{
			EditorCakeGuardStanding.objList[k].SetDeleted();
		}
		EditorCakeGuardStanding.objList = EditorCakeGuardStanding.objListEditor;
		for (int l = 0; l < EditorCakeGuardStanding.objList.Length; l++)
		{
			EditorCakeGuardStanding.objList[l].SetDeleted();
		}
		CakeGuardStanding.StaticLoad();
	}

	public override void EditorDraw()
	{
		this.currentAnim.ClampFrameNum();
		this.DrawSpriteAnimCamera(this.currentAnim, 0);
		this.unlockObj = (EditObj)PigGameObj.ManageDrawObjLink(this.unlockObj, this.unlockObjLink, this.pos);
		// A link to an object whose class type is not 72, 71 or 69 is dropped. The stored link is
		// then reset to -1.
		if (this.unlockObj != null && this.unlockObj.gameplayClassType != 72 && this.unlockObj.gameplayClassType != 71 && this.unlockObj.gameplayClassType != 69)
		{
			this.unlockObj = null;
		}
		if (this.unlockObj == null)
		{
			this.unlockObjLink = -1;
		}
		// For a talk group of 0 or above, the first exchange's text is drawn 20 units right of and
		// below the guard.
		if (this.talkGroup > -1)
		{
			float x = 20f;
			float y = 20f;
			PigGameBase.fontDrawer.SetColor(1f, 1f, 1f, 1f);
			PigGameBase.fontDrawer.Clear();
			string displayText = MenuGuardTalkStart.GetTalkingExchange(this.talkGroup, null, 0, false)[0].displayText;
			PigGameBase.fontDrawer.AppendLocal(displayText);
			PigGameObj.scrapDrawVec1.set(x + this.pos.x, y + this.pos.y);
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		}
	}

	public override string SaveEditorData(string saveStr, bool verbose)
	{
		// The fields go out in the order talk index, pearls required, talk group, unlock link,
		// souvenir override. `LoadLevelData` reads them back in that same order.
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, EditorCakeGuardStanding.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.talkIndex);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, EditorCakeGuardStanding.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.pearlsRequired);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, EditorCakeGuardStanding.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.talkGroup);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, EditorCakeGuardStanding.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.unlockObjLink);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, EditorCakeGuardStanding.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.souvenirOverride);
		nameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.talkIndex = PigGameObj.LoadInt(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.pearlsRequired = PigGameObj.LoadInt(scanner);
		// Older files lack later fields. Below version 9, the talk group is 0. Below 28, the
		// unlock link keeps its current value, and below 45 the souvenir override does too. For
		// example, a version 30 file reads the first four fields and leaves the souvenir flag
		// unchanged.
		this.talkGroup = 0;
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 9)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.talkGroup = PigGameObj.LoadInt(scanner);
		}
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 28)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.unlockObjLink = PigGameObj.LoadInt(scanner);
		}
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 45)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.souvenirOverride = PigGameObj.LoadBoolean(scanner);
		}
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		// Rows go in at the shared `PigGameObj.infoIndex`. `InfoBoxUpdateExtra` and
		// `InfoBoxEditValueExtra` use fixed slots 8 to 12, so the rows line up only when
		// `infoIndex` is 8 on entry.
		int nameIndex = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, EditorCakeGuardStanding.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, EditorCakeGuardStanding.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, EditorCakeGuardStanding.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		// The unlock row is an object-link row and receives this guard, unlike the plain integer
		// rows.
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateObjLink(infoButtons[PigGameObj.infoIndex], pmenu, EditorCakeGuardStanding.editorNames[nameIndex], PigGameObj.infoIndex, this);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, EditorCakeGuardStanding.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		// Each slot is cast to `EditorButtonInput`, so all five rows must be of that type.
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], this.talkIndex);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[9], this.pearlsRequired);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[10], this.talkGroup);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[11], this.unlockObjLink);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[12], this.souvenirOverride);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		// The cases follow the slot order of `InfoBoxUpdateExtra`. Any other number changes
		// nothing.
		switch (functionNumber)
		{
		case 8:
			this.talkIndex = inputButton.GetInt();
			break;
		case 9:
			this.pearlsRequired = inputButton.GetInt();
			break;
		case 10:
			this.talkGroup = inputButton.GetInt();
			break;
		case 11:
			this.unlockObjLink = inputButton.GetInt();
			break;
		case 12:
			this.souvenirOverride = inputButton.GetBoolean();
			break;
		}
	}

	public override void Copy(PigGameObj src)
	{
		// The base copy runs first, then the five saved fields. `unlockObj` is not copied and is
		// resolved again on the next `EditorDraw`.
		base.Copy(src);
		EditorCakeGuardStanding editorCakeGuardStanding = (EditorCakeGuardStanding)src;
		this.talkIndex = editorCakeGuardStanding.talkIndex;
		this.pearlsRequired = editorCakeGuardStanding.pearlsRequired;
		this.talkGroup = editorCakeGuardStanding.talkGroup;
		this.unlockObjLink = editorCakeGuardStanding.unlockObjLink;
		this.souvenirOverride = editorCakeGuardStanding.souvenirOverride;
	}
}
