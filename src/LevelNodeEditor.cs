/*
 * Defines a map level node that is placed in the level editor and spawned in the game. Instances
 * come from two fixed pools of 50, one for the editor and one for gameplay, which StaticLoad
 * builds once and marks deleted on every call; LaunchObj then takes the first deleted slot from
 * the pool that fits the current mode. Each node holds editable data: a talk index, up to five
 * level file names with titles, a tie file and title, a tag, an order flag, a difficulty rank, a
 * clam number and a clam type. These fields are saved, loaded, shown in the info box and edited in
 * one shared order, which editorNames and the EDITOR_ constants index. LevelNodeGroup collects up
 * to five level indexes.
 */
using System;
using UnityEngine;
using System.IO;
									
public sealed class LevelNodeEditor : AnimSpriteObj
{ 
	/// <summary>
	/// Launch plays clamType itself as an animation index when it is below 2, so clam types 0 and 1
	/// land on these two slots.
	/// </summary>
	protected const int ANIMS_IDLE = 0; 
	protected const int ANIMS_GOLD = 1; 

	/// <summary>
	/// Sizes both the per-object anims array and the shared animation data array.
	/// </summary>
	protected const int ANIMS_MAX = 2;
	
	/// <summary>
	/// Info box button indices, from 8 to 25. InfoBoxUpdateExtra uses them to index infoButtons and
	/// InfoBoxEditValueExtra switches on them. The order must match editorNames, the save and load
	/// order, and the order InfoBoxPopulateExtra fills the buttons.
	/// </summary>
	public const int EDITOR_TALK_INDEX = 8;
	public const int EDITOR_LEVEL_NAME1 = 9;
	public const int EDITOR_LEVEL_TITLE1 = 10;
	public const int EDITOR_LEVEL_NAME2 = 11;
	public const int EDITOR_LEVEL_TITLE2 = 12;
	public const int EDITOR_LEVEL_NAME3 = 13;
	public const int EDITOR_LEVEL_TITLE3 = 14;
	public const int EDITOR_LEVEL_NAME4 = 15;
	public const int EDITOR_LEVEL_TITLE4 = 16;
	public const int EDITOR_LEVEL_NAME5 = 17;
	public const int EDITOR_LEVEL_TITLE5 = 18;
	public const int EDITOR_LEVEL_TIE_NAME = 19;
	public const int EDITOR_LEVEL_TIE_TITLE = 20;
	public const int EDITOR_TAG = 21;
	public const int EDITOR_PLAY_LEVELS_IN_ORDER = 22;
	public const int EDITOR_DIFFICULTY_RANK = 23;
	/// <summary>
	/// Despite its name, this index edits clamIndex, which is labelled "Clam NUM".
	/// </summary>
	public const int EDITOR_MP_SET_INDEX = 24;
    public const int EDITOR_CLAM_TYPE = 25;
	
	/// <summary>
	/// Loaded once in StaticLoad. It must exist before any LoadContent call, because InitAnim
	/// passes it into every SpriteAnim.
	/// </summary>
	private static SpriteSheet  spriteSheet  = null;
	private static SpriteAnimShared[]  spriteAnimShared = null;
	
	private static float  playSpeed = 1.0f;
	
	/// <summary>
	/// Eighteen labels, read one after another by SaveEditorData and InfoBoxPopulateExtra. Entry k
	/// belongs to info index 8 + k; for example, entry 17, "Clam Type", goes with EDITOR_CLAM_TYPE
	/// = 25.
	/// </summary>
	private static string[]  editorNames      = new string[] { 
		"Talk Index", 
		"FileName1", "LevelTitle1", 
		"FileName2", "LevelTitle2", 
		"FileName3", "LevelTitle3", 
		"FileName4", "LevelTitle4", 
		"FileName5", "LevelTitle5", "TieFileName", "TieTitle", 
		"NameTag", "Play Levels In Order", "Difficulty Rank", "Clam NUM", "Clam Type"
	};
	
	/// <summary>
	/// A value of -1 means no talk index is set. EditorDraw falls back to clamIndex, game-mode
	/// loading copies clamIndex into it, and editing clamps it to the range -1 to 11.
	/// </summary>
	public int  talkIndex   = -1;
	//editor buttons:                             EDITOR_TALK_INDEX

	public static int  MAX_LEVEL_COUNT  = 5;

	//editor buttons:                             EDITOR_LEVEL...
	public string  levelFileName1      = "Test";
	/// <summary>
	/// Titles are read only from file version 2 on. LoadLevelData clears each title before the
	/// gated read.
	/// </summary>
	public string  levelTitle1         = String.Empty;

	public string  levelFileName2      = String.Empty;
	public string  levelTitle2         = String.Empty;

	public string  levelFileName3      = String.Empty;
	public string  levelTitle3         = String.Empty;

	public string  levelFileName4      = String.Empty;
	public string  levelTitle4         = String.Empty;

	public string  levelFileName5      = String.Empty;
	public string  levelTitle5         = String.Empty;

	/// <summary>
	/// Private, read only from file version 31 on, and copied in Copy like the public fields.
	/// </summary>
	private string  tieFileName       = String.Empty;
	private string  tieTitle          = String.Empty;

	//editor buttons:                             EDITOR_TAG
	private string  nameTag         = "My Level Node";
	
	//editor buttons:                             EDITOR_PLAY_LEVELS_IN_ORDER
	public bool  playLevelsInOrder  = false;
	
	//editor buttons:                             EDITOR_DIFFICULTY_RANK
	public int  difficultyRank = 1;
	
	//editor buttons:                             EDITOR_MP_SET_INDEX
	public int  clamIndex = 0;
	
	//editor buttons:                             EDITOR_CLAM_TYPE
	public int  clamType = 0;
	
	/// <summary>
	/// Size of each of the two pools.
	/// </summary>
	public const int  objMax        = 50;
	/// <summary>
	/// Points at whichever pool was last chosen. LaunchObj and StaticLoad reassign it, so it is
	/// only meaningful right after one of them.
	/// </summary>
	private static LevelNodeEditor[]  objList;
	
	/// <summary>
	/// The game and editor pools are separate arrays, so spawning in one mode never reuses a slot
	/// from the other.
	/// </summary>
	private static LevelNodeEditor[]  objListGame;
	private static LevelNodeEditor[]  objListEditor;
	
	/// <summary>
	/// The hit half-sizes set here are set again in LoadContent. The anims array is sized but stays
	/// empty until LoadContent runs InitAnim.
	/// </summary>
	public LevelNodeEditor ()
	{
		//Anim class creation --
		anims              = new SpriteAnim[ANIMS_MAX];
		
		spriteAnimShared   = new SpriteAnimShared[ANIMS_MAX];
		
		cellWidth  = 64;
		cellHeight = 64;
		
		hitWidthHalf  = 16.0f;
		hitHeightHalf = 16.0f;
		
		editorSinglePlacement = true;
		editorDoNotPlaceOnWalls = true;
	}
	
	/// <summary>
	/// Builds both looping one-frame animations on an 8 by 8 cell grid. Idle starts at cell (3, 1)
	/// and gold at (3, 4).
	/// </summary>
	public override void LoadContent()
	{
		//Init all anims --
		int  normDim = 8;		
		InitAnim(ANIMS_IDLE, true, normDim, normDim, new Point(3, 1), 1);
		InitAnim(ANIMS_GOLD, true, normDim, normDim, new Point(3, 4), 1);
	
		//Init Vars --
		scale.set(1.0f);
		origin.set(0.5f);
		
		hitWidthHalf  = 16.0f;
		hitHeightHalf = 16.0f;

		// Both extents scale by scale.x. With the scale of 1 set above, they stay at 16.
		hitWidthHalf  *= scale.x;
		hitHeightHalf *= scale.x;
	}

	/// <summary>
	/// Creates the SpriteAnim from the current shared slot, then stores the anim's sharedData back
	/// into that slot for later InitAnim calls with the same index.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex]    = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, 
												spriteSheet, cellWidth, cellHeight, 
												0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}
		
	/// <summary>
	/// StaticLoad must have run first, because the pools are null until then. Returns null when no
	/// free slot is found, or when the level refuses every free one.
	/// </summary>
	public static LevelNodeEditor LaunchObj(Vec2 newPos, float newAngle)
	{
		if (PigGameBase.editorActive)
		{objList = objListEditor;}
		else
		{objList = objListGame;}
		
		//Try to spawn coll obj in array --
		for (int i = 0; i < objList.Length; i++)
		{
			// Only deleted slots count as free. Live nodes are skipped.
			if (objList[i].Deleted())
			{
				// The current level must accept the object, with a result of 0 or more. If it
				// refuses, the scan moves on to the next deleted slot instead of stopping.
				if (MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
				{
					objList[i].Launch(newPos, newAngle);
					return objList[i];
				}
			}
		}
		
		//Couldn't spawn -- too big a concentration?
		return null;
	}
	
	/// <summary>
	/// Spawn runs first, then the position, angle, animation and collision rect are set from the
	/// new position.
	/// </summary>
	public void Launch(Vec2 newPos, float newAngle)
	{
		Spawn();
		
		pos.set(newPos.x, newPos.y);
        angle = newAngle;
        // Clam types 0 and 1 play their matching animation; type 2 or higher plays idle. For
        // example, clamType 2 shows ANIMS_IDLE.
        if (clamType < 2)
        {
            PlayAnim(clamType, playSpeed);
        }
        else
        {
            PlayAnim(ANIMS_IDLE, playSpeed);
        }
		// The collision rect is centred on the new position with the 16 by 16 half-extents.
		// Collision is then switched off with CollOn(false).
		collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		CollOn(false);
	}
	
	/// <summary>
	/// Always uses the game pool and does not register the object with the current level. If no
	/// slot is free it returns null without reading the scanner, so the stream is not advanced.
	/// </summary>
	public static LevelNodeEditor LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		objList = objListGame;
		
		//Try to spawn obj in array --
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted())
			{
				// Data loads first, so Launch uses the position, angle and clamType just read from
				// the stream.
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos, objList[i].angle);
				return objList[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Loading the sheet and building the pools happen only on the first call. Every call marks all
	/// 100 objects deleted. The call leaves objList pointing at the editor pool.
	/// </summary>
	public static void StaticLoad()
	{
		//Load spriteSheet --
		if (spriteSheet == null)
		{
			// Loaded before the pools are built, because LoadContent in the loops below passes
			// spriteSheet into each animation.
			spriteSheet = new SpriteSheet("data/levelmap.png");
		}
	
		//Init only once --
		if (objListGame == null)
		{
			//Seperate obj lists so that they do not exchange data --
			objListGame = new LevelNodeEditor[objMax];
			
			for (int i = 0; i < objListGame.Length; i++)
			{
				// Each object is constructed and then gets LoadContent. Until LoadContent runs,
				// the object has no animations.
				objListGame[i] = new LevelNodeEditor();
				objListGame[i].LoadContent();
			}	
			
			objListEditor = new LevelNodeEditor[objMax];
			
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new LevelNodeEditor();
				objListEditor[i].LoadContent();
			}	
		}
		
		//Set all objs to deleted!
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{objList[i].SetDeleted();}
		
		objList = objListEditor;
		for (int i = 0; i < objList.Length; i++)
		{objList[i].SetDeleted();}
		
		MapTouchLevelNode.StaticLoad();
	}
	
	/// <summary>
	/// Draws the sprite, then a "Clam NUM" label offset by (100, -50) from the position. Only when
	/// the node is on screen, it also draws a talk line and the count of filled level slots.
	/// </summary>
	public override void EditorDraw()
	{
		//Draw Anim --
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim, 0);
		
		//Draw Position Num --
		MidGame.fontDrawerEditor.Scale(scale.x * 2.0f);
		MidGame.fontDrawerEditor.Clear();
		MidGame.fontDrawerEditor.AppendFormatLocal("Clam NUM: {0}", this.clamIndex);
		MidGame.fontDrawerEditor.SetColor(1.0f, 1.0f, 1.0f);
		MidGame.fontDrawerEditor.drawString(this.pos.x + 100.0f, this.pos.y - 50.0f);
		
		
		// A negative talkIndex falls back to clamIndex. For example, with talkIndex -1 and
		// clamIndex 3, the text comes from exchange 3. Because clamIndex is kept at 0 or more,
		// this line is usually drawn.
		int talkIndexToUse = this.talkIndex;
		if (talkIndexToUse < 0)
		{          
			talkIndexToUse = this.clamIndex;
		}
        
        //Talk index
        if (talkIndexToUse >= 0 && this.OnScreen())
        {
            MidGame.fontDrawerEditor.SetColor(1.0f, 1.0f, 1.0f, this.Alpha());
            scrapDrawVec1.set(this.pos);
            // 2 times scale.x, halved, gives scale.x as the text scale, which is 1 at the default
            // scale.
            scrapDrawVec2.set(scale.x * 2.0f);
            scrapDrawVec2.multiply(0.5f);
            
            MidGame.fontDrawerEditor.Clear();
            TalkingExchange[][][] exchangeRef = TalkingHead.clamExchangesTennis;
            // Indices past the end of clamExchangesTennis append nothing, so only the cleared,
            // empty text is drawn. In range, the text is the first line of the first exchange in
            // that set.
            if (talkIndexToUse < exchangeRef.Length)
            {
                MidGame.fontDrawerEditor.AppendLocal("TALK--- ");
                MidGame.fontDrawerEditor.AppendLocal(exchangeRef[talkIndexToUse][0][0].displayText);
            }
            MidGame.fontDrawerEditor.Scale(scrapDrawVec2);
            MidGame.fontDrawerEditor.drawString(scrapDrawVec1.x + 70.0f, scrapDrawVec1.y, 1.0f, 1.0f, 1.0f, 1, 2.0f);
            // Resets the font scale so later text is not drawn at this size.
            MidGame.fontDrawerEditor.Scale(1.0f);
        }
        
        //Level Node Count Editor   
		if (this.OnScreen())
		{
			// Counts the file-name slots that are not empty. With the defaults, only
			// levelFileName1 = "Test" is set, so it shows "Levels: 1".
			int  levelCount = 0;
			if (levelFileName1 != String.Empty)
			{levelCount++;}
			if (levelFileName2 != String.Empty)
			{levelCount++;}
			if (levelFileName3 != String.Empty)
			{levelCount++;}
			if (levelFileName4 != String.Empty)
			{levelCount++;}
			if (levelFileName5 != String.Empty)
			{levelCount++;}
			
			MidGame.fontDrawerEditor.SetColor(1.0f, 1.0f, 1.0f, 1.0f );
			scrapDrawVec1.set(this.pos);
			
			// Places the count 40 right and 20 down from the node.
			scrapDrawVec1.add(40.0f, 20.0f);
			
			scrapDrawVec2.set(scale.x * 2.0f);
			scrapDrawVec2.multiply(0.5f);
			MidGame.fontDrawerEditor.Clear();
			MidGame.fontDrawerEditor.AppendFormatLocal("Levels: {0}", levelCount);
			MidGame.fontDrawerEditor.Scale(scrapDrawVec2);
			MidGame.fontDrawerEditor.drawString(scrapDrawVec1.x, scrapDrawVec1.y);
			MidGame.fontDrawerEditor.Scale(1.0f);
		}
	}

	/// <summary>
	/// The base data is written first. Then each field is written as a label from editorNames, used
	/// when verbose, followed by its value. i advances once per field, so inserting a field means
	/// adding its label at the same place in editorNames.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int i = 0; //Used to increment editorNames continually.
		
		saveStr = base.SaveEditorData(saveStr, verbose);
		
		//Save Editor Data -- 
/* GROUP: Scanner - AUTO START */			
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.talkIndex);					i++;

        // Every field is written here without version checks. LoadLevelData reads the same fields
        // in the same order, skipping those its version gates exclude.
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.levelFileName1);			i++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.levelTitle1);				i++;

		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.levelFileName2);			i++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.levelTitle2);				i++;

		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.levelFileName3);			i++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.levelTitle3);				i++;

		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.levelFileName4);			i++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.levelTitle4);				i++;

		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.levelFileName5);			i++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.levelTitle5);				i++;

		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.tieFileName);				i++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.tieTitle);					i++;
		
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.nameTag);					i++;

		//New data -- with version numbers --
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.playLevelsInOrder);			i++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.difficultyRank);			i++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.clamIndex);					i++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);				saveStr = EditObj.saveValue(saveStr, this.clamType);					i++;

/* GROUP: Scanner - AUTO END */
	
		return saveStr;
	}
	
	/// <summary>
	/// Reads fields in the order SaveEditorData writes them. Each gate compares
	/// EditorLevelObj.fileVersionNum_ActiveLoad, and a field that is skipped reads nothing from the
	/// stream.
	/// </summary>
	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);

/* GROUP: Scanner - AUTO START */		
		PigGameObj.LoadVerbose(scanner, verbose);  talkIndex = PigGameObj.LoadInt(scanner);
		
        PigGameObj.LoadVerbose(scanner, verbose);  levelFileName1 = PigGameObj.LoadString(scanner);
		// Pool slots are reused, so the title is cleared before the gated read. Otherwise a
		// pre-version-2 file would keep the title from the slot's previous node.
		levelTitle1 = String.Empty;
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 2)
		{
			PigGameObj.LoadVerbose(scanner, verbose);  levelTitle1 = PigGameObj.LoadString(scanner);
		}
		
		PigGameObj.LoadVerbose(scanner, verbose);  levelFileName2 = PigGameObj.LoadString(scanner);
		levelTitle2 = String.Empty;
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 2)
		{
			PigGameObj.LoadVerbose(scanner, verbose);  levelTitle2 = PigGameObj.LoadString(scanner);
		}
		
		PigGameObj.LoadVerbose(scanner, verbose);  levelFileName3 = PigGameObj.LoadString(scanner);
		levelTitle3 = String.Empty;
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 2)
		{
			PigGameObj.LoadVerbose(scanner, verbose);  levelTitle3 = PigGameObj.LoadString(scanner);
		}
		
		PigGameObj.LoadVerbose(scanner, verbose);  levelFileName4 = PigGameObj.LoadString(scanner);
		levelTitle4 = String.Empty;
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 2)
		{
			PigGameObj.LoadVerbose(scanner, verbose);  levelTitle4 = PigGameObj.LoadString(scanner);
		}
		
		PigGameObj.LoadVerbose(scanner, verbose);  levelFileName5 = PigGameObj.LoadString(scanner);
		levelTitle5 = String.Empty;
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 2)
		{
			PigGameObj.LoadVerbose(scanner, verbose);  levelTitle5 = PigGameObj.LoadString(scanner);
		}
		
		// The tie fields are cleared the same way, then read only from version 31 on.
		tieFileName = String.Empty;
		tieTitle    = String.Empty;
      	if (EditorLevelObj.fileVersionNum_ActiveLoad >= 31)
      	{
      		PigGameObj.LoadVerbose(scanner, verbose);  tieFileName = PigGameObj.LoadString(scanner);
			PigGameObj.LoadVerbose(scanner, verbose);  tieTitle = PigGameObj.LoadString(scanner);
      	}
		
		// The tag is read regardless of the file version.
		PigGameObj.LoadVerbose(scanner, verbose);  nameTag = PigGameObj.LoadString(scanner);

		// The version gates here compare against file versions 18, 21 and 22.
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 18)
		{
			// Files older than version 18 skip this read and leave the flag as it is.
			PigGameObj.LoadVerbose(scanner, verbose);  this.playLevelsInOrder = PigGameObj.LoadBoolean(scanner);
		}
		
		// Difficulty rank is read only from file version 21 on; older files keep the
		// current value, which is 1 on a fresh object.
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 21)
		{
			PigGameObj.LoadVerbose(scanner, verbose);  this.difficultyRank    = PigGameObj.LoadInt(scanner);
		}
		
		if ( EditorLevelObj.fileVersionNum_ActiveLoad >= 22 )
		{
			// The clam number exists from version 22 on.
			PigGameObj.LoadVerbose(scanner, verbose);  this.clamIndex       = PigGameObj.LoadInt(scanner);
			
			// Outside the editor, a node with no talk index uses its clam number instead. For
			// example, talkIndex -1 and clamIndex 4 gives talkIndex 4. In the editor it stays -1,
			// and EditorDraw does the fallback at draw time.
			if (PigGameBase.editorActive == false && this.talkIndex == -1)
			{
				this.talkIndex = this.clamIndex;
			}
		}
		
		if ( EditorLevelObj.fileVersionNum_ActiveLoad >= 63 )
		{
			// Files older than version 63 leave clamType unchanged. On a fresh object it is 0,
			// which plays the idle animation in Launch.
			PigGameObj.LoadVerbose(scanner, verbose);  this.clamType = PigGameObj.LoadInt(scanner);
		}
/* GROUP: Scanner - AUTO END */
	}
	
	/// <summary>
	/// Fills 18 buttons at the shared counter PigGameObj.infoIndex and advances it once per button.
	/// The trailing numbers assume the counter is 8 on entry, matching the EDITOR_ constants.
	/// File-picker buttons are built from null; the others reuse the existing button in that slot.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int i = 0; //Used to increment editorNames continually.
		
/* GROUP: Info - AUTO START */
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[i], PigGameObj.infoIndex);		i++; PigGameObj.infoIndex ++; //8, EDITOR_TALK_INDEX
		  
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFile(null, pmenu, editorNames[i], PigGameObj.infoIndex);								i++; PigGameObj.infoIndex ++; //9, EDITOR_LEVEL_NAME1
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateText(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[i], PigGameObj.infoIndex);		i++; PigGameObj.infoIndex ++; //10, EDITOR_LEVEL_TITLE1
		 
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFile(null, pmenu, editorNames[i], PigGameObj.infoIndex);								i++; PigGameObj.infoIndex ++; //11, EDITOR_LEVEL_NAME2
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateText(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[i], PigGameObj.infoIndex);		i++; PigGameObj.infoIndex ++; //12, EDITOR_LEVEL_TITLE2
		 
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFile(null, pmenu, editorNames[i], PigGameObj.infoIndex);								i++; PigGameObj.infoIndex ++; //13, EDITOR_LEVEL_NAME3
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateText(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[i], PigGameObj.infoIndex);		i++; PigGameObj.infoIndex ++; //14, EDITOR_LEVEL_TITLE3
		 
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFile(null, pmenu, editorNames[i], PigGameObj.infoIndex);								i++; PigGameObj.infoIndex ++; //15, EDITOR_LEVEL_NAME4
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateText(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[i], PigGameObj.infoIndex);		i++; PigGameObj.infoIndex ++; //16, EDITOR_LEVEL_TITLE4
		 
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFile(null, pmenu, editorNames[i], PigGameObj.infoIndex);								i++; PigGameObj.infoIndex ++; //17, EDITOR_LEVEL_NAME5
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateText(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[i], PigGameObj.infoIndex);		i++; PigGameObj.infoIndex ++; //18, EDITOR_LEVEL_TITLE5
		  
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFile(null, pmenu, editorNames[i], PigGameObj.infoIndex);								i++; PigGameObj.infoIndex ++; //19, EDITOR_LEVEL_TIE_NAME
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateText(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[i], PigGameObj.infoIndex);		i++; PigGameObj.infoIndex ++; //20, EDITOR_LEVEL_TIE_TITLE
		 
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateText(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[i], PigGameObj.infoIndex);		i++; PigGameObj.infoIndex ++; //21, EDITOR_TAG

		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[i], PigGameObj.infoIndex);		i++; PigGameObj.infoIndex ++; //22, EDITOR_PLAY_LEVELS_IN_ORDER
		
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[i], PigGameObj.infoIndex);		i++; PigGameObj.infoIndex ++; //23, EDITOR_DIFFICULTY_RANK
		
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[i], PigGameObj.infoIndex);		i++; PigGameObj.infoIndex ++; //24, EDITOR_MP_SET_INDEX
			
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[i], PigGameObj.infoIndex);		i++; PigGameObj.infoIndex ++; //25, EDITOR_CLAM_TYPE
/* GROUP: Info - AUTO END */

		
		return infoButtons;
	}

    /// <summary>
    /// Maps 0, 1 and 2 to display names. Any other value gives an empty string.
    /// </summary>
    public static string GetClamTypeString(int passedType)
    {
        switch (passedType)
		{
			case 0:
				return "Normal";
			case 1:
				return "Gold";
			case 2:
				return "Power Out/Movie";
		}
		return String.Empty;
    }
    
	/// <summary>
	/// Adds a space and the type name to the button's label. For an unknown type, only the space is
	/// added.
	/// </summary>
	void SetupDetails(EditorButtonInput exButton, int passedType)
	{
		String typeStr = GetClamTypeString(passedType);
		exButton.AddToButtonName(" " + typeStr);
	}
			
	/// <summary>
	/// Pushes the current values into the buttons at the EDITOR_ indices. Each button there is cast
	/// to EditorButtonInput, so a different button type at any of these slots throws.
	/// </summary>
	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
/* GROUP: Editor - AUTO START */
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_TALK_INDEX],					this.talkIndex);
		
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_LEVEL_NAME1],					this.levelFileName1);
		UpdateEditorBoxText((EditorButtonInput)infoButtons[EDITOR_LEVEL_TITLE1],			this.levelTitle1);

		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_LEVEL_NAME2],					this.levelFileName2);
		UpdateEditorBoxText((EditorButtonInput)infoButtons[EDITOR_LEVEL_TITLE2],			this.levelTitle2);
		
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_LEVEL_NAME3],					this.levelFileName3);
		UpdateEditorBoxText((EditorButtonInput)infoButtons[EDITOR_LEVEL_TITLE3],			this.levelTitle3);
		
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_LEVEL_NAME4],					this.levelFileName4);
		UpdateEditorBoxText((EditorButtonInput)infoButtons[EDITOR_LEVEL_TITLE4],			this.levelTitle4);
		
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_LEVEL_NAME5],					this.levelFileName5);
		UpdateEditorBoxText((EditorButtonInput)infoButtons[EDITOR_LEVEL_TITLE5],			this.levelTitle5);
		
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_LEVEL_TIE_NAME],				this.tieFileName);
		UpdateEditorBoxText((EditorButtonInput)infoButtons[EDITOR_LEVEL_TIE_TITLE],			this.tieTitle);
		
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_TAG],							this.nameTag);
		
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_PLAY_LEVELS_IN_ORDER],		this.playLevelsInOrder);
		
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_DIFFICULTY_RANK],				this.difficultyRank);
		
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_MP_SET_INDEX],				this.clamIndex);
		
		// The type name is added to the label before the value is set, so the button shows the
		// number alongside its name.
		SetupDetails((EditorButtonInput)infoButtons[EDITOR_CLAM_TYPE],						this.clamType);
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_CLAM_TYPE],					this.clamType);
/* GROUP: Editor - AUTO END */
	}

	/// <summary>
	/// Writes the value from the edited button into the field chosen by functionNumber. Numbers
	/// outside the EDITOR_ constants change nothing here.
	/// </summary>
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
			//EDIT VALUES --
/* GROUP: Info - AUTO START */
		case EDITOR_TALK_INDEX:
			this.talkIndex = inputButton.GetInt();
			// Clamps the input to the range -1 to 11. For example, 15 becomes 11 and -5 becomes
			// -1.
			if (this.talkIndex < -1)
			{
				this.talkIndex = -1;
			}
			else if (this.talkIndex >= 12)
			{
				this.talkIndex = 11;
			}
			break;

		case EDITOR_LEVEL_NAME1:
			this.levelFileName1 = inputButton.GetString();
			break;

		case EDITOR_LEVEL_TITLE1:
			this.levelTitle1 = inputButton.GetString();
			break;

		case EDITOR_LEVEL_NAME2:
			this.levelFileName2 = inputButton.GetString();
			break;

		case EDITOR_LEVEL_TITLE2:
			this.levelTitle2 = inputButton.GetString();
			break;

		case EDITOR_LEVEL_NAME3:
			this.levelFileName3 = inputButton.GetString();
			break;

		case EDITOR_LEVEL_TITLE3:
			this.levelTitle3 = inputButton.GetString();
			break;

		case EDITOR_LEVEL_NAME4:
			this.levelFileName4 = inputButton.GetString();
			break;

		case EDITOR_LEVEL_TITLE4:
			this.levelTitle4 = inputButton.GetString();
			break;

		case EDITOR_LEVEL_NAME5:
			this.levelFileName5 = inputButton.GetString();
			break;

		case EDITOR_LEVEL_TITLE5:
			this.levelTitle5 = inputButton.GetString();
			break;

		case EDITOR_LEVEL_TIE_NAME:
			this.tieFileName = inputButton.GetString();
			break;

		case EDITOR_LEVEL_TIE_TITLE:
			this.tieTitle    = inputButton.GetString();
			break;
		
		case EDITOR_TAG:
			this.nameTag     = inputButton.GetString();
			break;
			
		case EDITOR_PLAY_LEVELS_IN_ORDER:
			this.playLevelsInOrder     = inputButton.GetBoolean();
			break;
		
		case EDITOR_DIFFICULTY_RANK:
			this.difficultyRank = inputButton.GetInt();
			break;
			
		case EDITOR_MP_SET_INDEX:
			this.clamIndex = inputButton.GetInt();
			// A negative clam number becomes 0, and updateInfoButton is set.
			if (this.clamIndex < 0)
			{
				this.clamIndex = 0;
				updateInfoButton = true;
			}
			break;
			
		case EDITOR_CLAM_TYPE:
			this.clamType = inputButton.GetInt();
			// A negative type, or one above MapTouchLevelNode.CLAM_TYPE_MAX, resets to 0 rather
			// than to the nearest limit. updateInfoButton is set in both cases.
			if (this.clamType < 0)
			{
				this.clamType = 0;
				updateInfoButton = true;
			}
            else if (this.clamType > MapTouchLevelNode.CLAM_TYPE_MAX)
            {
				this.clamType = 0;
				updateInfoButton = true;
            }
            
            // The animation refreshes only for types 0 and 1. Type 2 keeps whatever animation is
            // already playing, while Launch would play idle for it.
            if (this.clamType < 2)
            {
                this.PlayAnim(this.clamType, LevelNodeEditor.playSpeed);
            }
			break;
/* GROUP: Info - AUTO END */
		}
	}
	
	/// <summary>
	/// Base data is copied first, then every editable field. The cast throws InvalidCastException
	/// if src is not a LevelNodeEditor.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		
		LevelNodeEditor  source = (LevelNodeEditor)src;
		
/* GROUP: Copy - AUTO START */
		this.talkIndex = source.talkIndex;

		this.levelFileName1 = source.levelFileName1;
		this.levelTitle1 = source.levelTitle1;
		this.levelFileName2 = source.levelFileName2;
		this.levelTitle2 = source.levelTitle2;
		this.levelFileName3 = source.levelFileName3;
		this.levelTitle3 = source.levelTitle3;
		this.levelFileName4 = source.levelFileName4;
		this.levelTitle4 = source.levelTitle4;
		this.levelFileName5 = source.levelFileName5;
		this.levelTitle5 = source.levelTitle5;
		this.tieFileName = source.tieFileName;
		this.tieTitle = source.tieTitle;
		this.nameTag = source.nameTag;
		this.playLevelsInOrder = source.playLevelsInOrder;
		this.difficultyRank    = source.difficultyRank;
		this.clamIndex         = source.clamIndex;
		this.clamType = source.clamType;
/* GROUP: Copy - AUTO END */
	}
}

//Holds a group of level node indexes -- for dynamic shows/hides of level nodes on the map
public sealed class LevelNodeGroup
{
	/// <summary>
	/// Sets the length of every group's levelIndex array.
	/// </summary>
	private static int  groupMax = 5;
	
	/// <summary>
	/// The next free slot in levelIndex. It counts all indexes added so far.
	/// </summary>
	private int  levelNum = 0;
	/// <summary>
	/// A value of -1 marks a slot that is unused.
	/// </summary>
	public  int[]  levelIndex  = new int[groupMax];
	
	private MapTouchLevelNode  trailNode;

	/// <summary>
	/// Marks all five slots unused.
	/// </summary>
	public LevelNodeGroup()
	{
		for (int i = 0; i < this.levelIndex.Length; i++)
		{
			this.levelIndex[i] = -1;
		}
	}

	/// <summary>
	/// Appends the given indexes in order after those already added. A sixth index in total, across
	/// all calls, would go past the array and throw IndexOutOfRangeException.
	/// </summary>
	public void AddIndex(params int[] newIndex)
	{
		for (int i = 0; i < newIndex.Length; i++)
		{
			levelIndex[levelNum] = newIndex[i];
			levelNum++;
		}
	}
}
