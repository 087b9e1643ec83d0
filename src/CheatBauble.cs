using System.IO;

/// <summary>
/// The single animation uses 16x16 sheet cells starting at (4, 4), drawn at scale 3.
/// </summary>
public sealed class CheatBauble : AnimSpriteObj
{
	protected const int ANIMS_EGG = 0;

	protected const int ANIMS_MAX = 1;

	/// <summary>
	/// Both pools are sized 5, matching this value.
	/// </summary>
	public const int objMax = 5;

	private static CheatBauble[] objList;

	private static CheatBauble[] objListGame;

	private static CheatBauble[] objListEditor;

	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	private static float playSpeed = 1f;

	private static int nextAnimFrame = 0;

	private static float shootProb = 0.4f;

	private bool flipHoriz;

	/// <summary>
	/// Matches the info-box button index 8 read in InfoBoxUpdateExtra and InfoBoxEditValueExtra.
	/// </summary>
	public const int EDITOR_DISGUISES = 8;

	private bool giveDisguises;

	private Vec2 oldPos = new Vec2(0f);

	private static string[] editorNames = new string[1] { "UNUSED" };

	public CheatBauble()
	{
		this.anims = new SpriteAnim[1];
		CheatBauble.spriteAnimShared = new SpriteAnimShared[1];
		base.cellWidth = 32;
		base.cellHeight = 32;
		base.hitWidthHalf = 4f;
		base.hitHeightHalf = 4f;
	}

	public override void LoadContent()
	{
		int row = 16;
		int column = 16;
		InitAnim(0, looping: true, row, column, new Point(4, 4));
		scale.set(3f);
		origin.set(0.5f);
		base.hitWidthHalf = 4f;
		base.hitHeightHalf = 4f;
		// Hit half-size becomes 4 * 3 = 12 on each axis after scaling.
		base.hitWidthHalf *= scale.x;
		base.hitHeightHalf *= scale.x;
	}

	private void InitAnim(int newAnimIndex, bool looping, int rowEnd, int columnEnd, Point startFrame, int frames = 1)
	{
		this.anims[newAnimIndex] = new SpriteAnim(CheatBauble.spriteAnimShared[newAnimIndex], newAnimIndex, looping, CheatBauble.spriteSheet, base.cellWidth, base.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, base.animTimePerFrame);
		CheatBauble.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public static CheatBauble LaunchObj(Vec2 newPos)
	{
		if (PigGameBase.editorActive)
		{
			CheatBauble.objList = CheatBauble.objListEditor;
		}
		else
		{
			CheatBauble.objList = CheatBauble.objListGame;
		}
		for (int i = 0; i < CheatBauble.objList.Length; i++)
		{
			// Takes the first deleted slot that the level also accepts as a floor-top object;
			// returns null when the pool is full or the level refuses.
			if (CheatBauble.objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(CheatBauble.objList[i]) >= 0)
			{
				CheatBauble.objList[i].Launch(newPos);
				return CheatBauble.objList[i];
			}
		}
		return null;
	}

	public static CheatBauble LaunchObj(StringReader scanner, bool verbose)
	{
		// Loading from level data always uses the gameplay pool, then launches at the position
		// LoadLevelData just read.
		CheatBauble.objList = CheatBauble.objListGame;
		for (int i = 0; i < CheatBauble.objList.Length; i++)
		{
			if (CheatBauble.objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(CheatBauble.objList[i]) >= 0)
			{
				CheatBauble.objList[i].LoadLevelData(scanner, verbose);
				CheatBauble.objList[i].Launch(CheatBauble.objList[i].pos);
				return CheatBauble.objList[i];
			}
		}
		return null;
	}

	public void Launch(Vec2 newPos)
	{
		Spawn();
		base.pos.set(newPos);
		base.angle = 0f;
		base.collRect.FindCollRect(newPos.x, newPos.y, base.hitWidthHalf, base.hitHeightHalf);
		UpdateCollExtents();
		// Collision stays off, and Update adds no behaviour beyond the base update.
		CollOn(newCollOn: false);
		PlayAnim(0, CheatBauble.playSpeed);
	}

	public static void LoadTextures()
	{
	}

	public static void StaticLoad()
	{
		// BirdChick's static data is loaded each time this runs, before the bauble's own sprite
		// sheet and pools.
		BirdChick.StaticLoad();
		if (CheatBauble.spriteSheet == null)
		{
			CheatBauble.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (CheatBauble.objListGame == null)
		{
			// Pools are built only once; later calls only mark all ten slots deleted.
			CheatBauble.objListGame = new CheatBauble[5];
			for (int i = 0; i < CheatBauble.objListGame.Length; i++)
			{
				CheatBauble.objListGame[i] = new CheatBauble();
				CheatBauble.objListGame[i].LoadContent();
			}
			CheatBauble.objListEditor = new CheatBauble[5];
			for (int j = 0; j < CheatBauble.objListEditor.Length; j++)
			{
				CheatBauble.objListEditor[j] = new CheatBauble();
				CheatBauble.objListEditor[j].LoadContent();
			}
		}
		CheatBauble.objList = CheatBauble.objListGame;
		for (int k = 0; k < CheatBauble.objList.Length; k++)
		{
			CheatBauble.objList[k].SetDeleted();
		}
		CheatBauble.objList = CheatBauble.objListEditor;
		for (int l = 0; l < CheatBauble.objList.Length; l++)
		{
			CheatBauble.objList[l].SetDeleted();
		}
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
	}

	public override void Draw()
	{
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCameraShadow(currentAnim, 0, PigGameObj.shadowOfsHigh);
		DrawSpriteAnimCamera(currentAnim);
	}

	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		// The label comes from editorNames[0]; the boolean written after it must be read back in
		// the same order by LoadLevelData.
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, giveDisguises);
		nameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		giveDisguises = PigGameObj.LoadBoolean(scanner);
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		// Adds one boolean button at the shared infoIndex, then advances it for the next populate
		// step.
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], giveDisguises);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		if (functionNumber == 8)
		{
			// Edits from button 8 overwrite giveDisguises with the input's boolean value.
			giveDisguises = inputButton.GetBoolean();
		}
	}

	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		CheatBauble cheatBauble = (CheatBauble)src;
		giveDisguises = cheatBauble.giveDisguises;
	}
}
