/*
 * A wall-list block drawn with one animation that does nothing per frame. Update, DrawUnder and
 * DrawShadow are empty, so after Launch the block only draws itself, and in game only when on
 * screen. Launch sets the collision box and its rotated corner points. It also offsets each new
 * block's state time using a static counter that grows by 80 per launch. One editor boolean,
 * tempBool, is saved, loaded from file version 20 onward, edited and copied.
 */
using System.IO;
using UnityEngine;


public sealed class WallOutsideLevelBlock : WallBlock
{
	/// Static Resources
	//
	private static SpriteAnimationSet spriteAnimSet = null;

	public static int STATE_IDLE = 0;
	public float playSpeed = 1f/24f;

	float alphaMod = 1;

	private static int nextAnimFrame = 0;
	/// <summary>
	/// Static, so it grows across every block launched during the run: the first block starts at 0,
	/// the second at 80, the third at 160.
	/// </summary>
	private static float cStateTimeStart = 0;

	private const float bouncedTime = 1000;
	private const float bouncedPlaySpeed = 2.0f;

	private static float defaultScale = 2;

	//settings
	public const int EDITOR_DRAW_BLOCK = 8;
	private bool tempBool;
	private static string[] editorNames = new string[] {
		 "TEMP BOOLEAN"
 };

	public WallOutsideLevelBlock()
	{
		useStaticRendering = true;
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		collFlags = 2055;
	}
	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			// Uses a different InitAnimData overload from the other blocks, with the sheet
			// position passed before the frame count and size.
			spriteAnimSet.InitAnimData(10, true, new Point(800, 160), 4, 32, 32);
		}
	}
	public override void LoadContent()
	{
		pos.x = 800;
		pos.y = 800;
		/// Standard
		scale.set(2 );
		origin.set(.5f);
		/// Modifications
		hitWidthHalf = 16;
		hitHeightHalf = 16;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
	}

	public void Launch(Vec2 spawnPos, float newAngle)
	{
		Spawn();
		currentAnimation = spriteAnimSet.NewAnimation(10, animTimePerFrame, playSpeed);
		RandomizeAnimFrame();
		pos.set(spawnPos);
		angle = newAngle;
		// Negative scale values are made positive before the sprite and collision are set up.
		scale.x = Mathf.Abs(scale.x);
		scale.y = Mathf.Abs(scale.y);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false,
									 origin, 0, pos, angle,
									 scale, color);

		// The half extents are 0.5 × scale × hitWidthHalf; after LoadContent that is 0.5 × 2 × 32
		// = 32. The rotated corners go straight into collRect.extentPts instead of through
		// UpdateCollExtents.
		collRect.FindCollRect(spawnPos.x, spawnPos.y, .5f * scale.x * hitWidthHalf, .5f * scale.y * hitHeightHalf);
		CollHelp.GetRectPoints(pos, .5f * scale.x * hitWidthHalf, .5f * scale.y * hitHeightHalf, 
							   MathHelp.toRadians(angle), collRect.extentPts);

		currentStateTime = cStateTimeStart;
		cStateTimeStart += 80;
	}

	public static WallOutsideLevelBlock LaunchObj(Vec2 spawnPos, float newAngle)
	{
		WallOutsideLevelBlock returnObj = new WallOutsideLevelBlock();
		returnObj.LoadContent();
		if(MidGame.CurrentLevel().GetNewWallObj(returnObj) >= 0)
		{
			returnObj.Launch(spawnPos, newAngle);
			return returnObj as WallOutsideLevelBlock;
		}
		else
			return null;
	}
	public static WallOutsideLevelBlock LaunchObj(StringReader scanner, bool verbose)
	{
		WallOutsideLevelBlock returnObj = new WallOutsideLevelBlock();
		returnObj.LoadContent();
		if(MidGame.CurrentLevel().GetNewWallObj(returnObj) >= 0)
		{
			returnObj.LoadLevelData(scanner, verbose);
			returnObj.Launch(returnObj.pos,returnObj.angle);
			return returnObj as WallOutsideLevelBlock;
		}
		else
			return null;
	}
	/// <summary>
	/// base.Update is not called, so no per-frame work runs and currentStateTime keeps its launch
	/// value.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
	}

	public override void DrawUnder()
	{
	}
	public override void DrawShadow()
	{
	}


	public override void Draw()
	{
		if(!this.OnScreen())
			return;
		// Both branches draw the same way.
		if (LevelObj.debugDrawCollLines) {
			DrawSpriteAnimationCamera(0, currentAnimation);
		}
		else {
			DrawSpriteAnimationCamera(0, currentAnimation);
		}
	}

	public override void EditorDraw()
	{
		DrawSpriteAnimationCamera(0, currentAnimation);
	}

	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int ei = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		
		saveStr = PigGameObj.SaveVerbose( saveStr, editorNames[ei], verbose );
		saveStr = EditObj.saveValue( saveStr, tempBool );
		ei++;
		
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		// Files below version 20 have no such field, so tempBool defaults to false.
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 20) { 
			PigGameObj.LoadVerbose(scanner, verbose);
			tempBool = PigGameObj.LoadBoolean(scanner);
		}
		else {
			tempBool = false;
		}
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra( EditorButtonBase[] infoButtons, MenuBase pmenu )
	{
		int ei = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool( infoButtons[PigGameObj.infoIndex], pmenu, 
			editorNames[ei], PigGameObj.infoIndex);
		ei++;
		
		
		PigGameObj.infoIndex++;
		return infoButtons;
	}
	
	public override void InfoBoxUpdateExtra( EditorButtonBase[] infoButtons )
	{
		// Reads the fixed slot EDITOR_DRAW_BLOCK (8), which matches the entry InfoBoxPopulateExtra
		// wrote only when infoIndex was 8 there.
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_DRAW_BLOCK], tempBool);
	}
	
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
			case EDITOR_DRAW_BLOCK:
				tempBool = inputButton.GetBoolean();
				break;
		}
	}

	public override void Copy( PigGameObj src )
	{
		base.Copy(src);
		// The cast throws InvalidCastException if src is not a WallOutsideLevelBlock.
		WallOutsideLevelBlock srcObj = (WallOutsideLevelBlock)src;
		tempBool = srcObj.tempBool;
	}
}
