/*
 * Builds the sushi-level floor tiles: dark, light, wood and water pieces, plus a three-frame water
 * piece. LaunchObj picks the level list by shape, sending water to the dynamic floor list and
 * everything else to the plain floor list. Launch swaps interchangeable shapes for what
 * RandomizeTileAndAngle returns. Water tiles are the only ones whose scale changes over time:
 * Update wobbles them with sine waves. A shared static counter gives each new tile a later start
 * time, which offsets its wobble.
 */
using System.IO;

public sealed class FloorTilesSushi : FloorTiles
{	
	public FloorTilesSushi()
	{
		cellWidth			= 32;
		cellHeight			= 32;
		hitWidthHalf		= 32.0f;
		hitHeightHalf		= 32.0f;
		worldType			= 4;
		
		layerType			= LAYER_TYPE.FLOOR_MID;
		
		editorFloodFill		= true;
	}
	
	/// <summary>
	/// Clearing currentStateTime here also restarts the water wobble, since Update uses that timer
	/// as its clock.
	/// </summary>
	public override void SetState(int newState)
	{
		currentState		= newState;
		currentStateTime	= 0.0f;	
	}
	
	private const		int		ANIMS_BLACK1			= 0;
	private const		int		ANIMS_BLACK2			= 1;
	private const		int		ANIMS_LIGHT1			= 2;
	private const		int		ANIMS_LIGHT_CORNER		= 3;
	private const		int		ANIMS_LIGHT_EDGE		= 4;
	private const		int		ANIMS_WATER1			= 5;
	private const		int		ANIMS_WATER2			= 6;
	private const		int		ANIMS_WATER3			= 7;
	private const		int		ANIMS_WOOD1				= 8;
	private const		int		ANIMS_WOOD2				= 9;

	private const		int		ANIMS_WATER_KING1		= 10;

	private const		int		ANIMS_MAX				= 11;
	
	private static		SpriteAnimationSet	spriteAnimSet;
	
	public 		float		playSpeed				= 3.0f;

	/// <summary>
	/// Start time for the next launched tile. Each Launch takes this value and adds
	/// staticStartTimeAdd, so tiles get 0, 1, 2 and so on in launch order across all instances.
	/// </summary>
	private static		float		staticStartTime		= 0.0f;	
	private static		float		staticStartTimeAdd	= 1.0f;	
	
	public static void StaticLoad()
	{
		if(spriteAnimSet == null)
		{
			int sheetWidth = 32;
			int sheetHeight = 32;
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX,
													sheetWidth, sheetHeight);
			
			int cellWH = 32;
			// Sheet layout: row 5, columns 20 to 24 for the dark and light pieces; row 12, columns
			// 16 to 18 for water; row 5, columns 30 and 31 for wood.
			int animRow = 5;
			int animCol = 20;
			spriteAnimSet.InitAnimData(ANIMS_BLACK1, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_BLACK2, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_LIGHT1, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_LIGHT_CORNER, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_LIGHT_EDGE, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			animRow = 12;
			animCol = 16;
			spriteAnimSet.InitAnimData(ANIMS_WATER1, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_WATER2, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_WATER3, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			animCol = 30;
			animRow = 5;
			spriteAnimSet.InitAnimData(ANIMS_WOOD1, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_WOOD2, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;

			// Unlike the single-frame entries above, this water piece has three frames starting at
			// column 5 of row 24.
			spriteAnimSet.InitAnimData(ANIMS_WATER_KING1, true,
										cellWH, cellWH,
										new Point(5, 24), 3);
		}
	}
	
	public override void LoadContent()
	{
		pos.x				= 600.0f;
		pos.y				= 600.0f;

		scale.set(2.0f);
		origin.set(0.5f);
	}
	
	public static FloorTilesSushi LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		FloorTilesSushi launchSprite = new FloorTilesSushi();
		
		launchSprite.LoadContent();
		
		// Indices 5 to 7 are ANIMS_WATER1 to ANIMS_WATER3. These and ANIMS_WATER_KING1 go to the
		// dynamic floor list, and every other shape goes to the plain floor list; a full list
		// gives null.
		if(newShapeType >= 5 && newShapeType <= 7)
		{
			if(MidGame.CurrentLevel().GetNewFloorDynamicObj(launchSprite) >= 0)
			{
				launchSprite.Launch(spawnPos, newShapeType);
				return launchSprite;
			}
		}
		else if(newShapeType == ANIMS_WATER_KING1)
		{
			if(MidGame.CurrentLevel().GetNewFloorDynamicObj(launchSprite) >= 0)
			{
				launchSprite.Launch(spawnPos, newShapeType);
				return launchSprite;
			}
		}
		else
		{
			if(MidGame.CurrentLevel().GetNewFloorObj(launchSprite) >= 0)
			{
				launchSprite.Launch(spawnPos, newShapeType);
				return launchSprite;
			}
		}
		
		return null;
	}
	
	public static FloorTilesSushi LaunchObj(StringReader scanner, bool verbose)
	{
		FloorTilesSushi launchSprite = new FloorTilesSushi();
		
		launchSprite.LoadContent();
		
		// Level data is read before any slot is claimed because the loaded shape index decides
		// which list the tile joins.
		launchSprite.LoadLevelData(scanner, verbose);
		
		if(launchSprite.loadAnimIndex >= 5 && launchSprite.loadAnimIndex <= 7 &&
			MidGame.CurrentLevel().GetNewFloorDynamicObj(launchSprite) >= 0)
		{
			launchSprite.Launch(launchSprite.pos, launchSprite.loadAnimIndex);
			return launchSprite;
		}
		
		if(launchSprite.loadAnimIndex == ANIMS_WATER_KING1 &&
			MidGame.CurrentLevel().GetNewFloorDynamicObj(launchSprite) >= 0)
		{
			launchSprite.Launch(launchSprite.pos, launchSprite.loadAnimIndex);
			return launchSprite;
		}
		
		// Reached for non-water shapes, and also for water when no dynamic slot was free, in which
		// case that tile joins the plain floor list.
		if(MidGame.CurrentLevel().GetNewFloorObj(launchSprite) >= 0)
		{
			launchSprite.Launch(launchSprite.pos, launchSprite.loadAnimIndex);
			return launchSprite;
		}
		
		return null;
	}
	
	public void Launch(Vec2 spawnPos, int newShapeType)
	{
		Spawn();
		
		pos.set(spawnPos);
		
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		
		UpdateCollExtents();
		
		shapeType			= newShapeType;

		// Either dark tile is replaced by what RandomizeTileAndAngle returns for the two-tile
		// range; wood and water are handled the same way over their own ranges.
		if(shapeType == ANIMS_BLACK1 || shapeType == ANIMS_BLACK2)
		{
			shapeType		= RandomizeTileAndAngle(ANIMS_BLACK1, ANIMS_BLACK2);
		}
		else if(shapeType == ANIMS_WOOD1 || shapeType == ANIMS_WOOD2)
		{
			shapeType		= RandomizeTileAndAngle(ANIMS_WOOD1, ANIMS_WOOD2);
		}
		else if(shapeType == ANIMS_WATER_KING1)
		{
			// This shape keeps its index and only has its angle randomized. It and the other water
			// shapes get the same classFlags bit set.
			RandomizeAngle90Degrees();
			classFlags		|= 32768;
		}
		else if(IsWater())
		{
			shapeType		= RandomizeTileAndAngle(ANIMS_WATER1, ANIMS_WATER3);
			classFlags		|= 32768;
		}
		
		currentAnimation	= spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		
		currentStateTime	= staticStartTime;
		staticStartTime		+= staticStartTimeAdd;
		
		if(shapeType == ANIMS_WATER_KING1)
		{
			// Starts the three-frame water at a random frame.
			RandomizeAnimFrame();
		}
	}
	
	bool IsWater()
	{
		return ((shapeType == ANIMS_WATER_KING1) || (shapeType >= ANIMS_WATER1 && shapeType <= ANIMS_WATER3));
	}
	
	public override void Update(FrameTime frameTime)
	{
		// Nothing animates in the editor, so water keeps the 2.0 scale set in LoadContent.
		if(!PigGameBase.editorActive)
		{
			base.Update(frameTime);

			currentStateTime	+= frameTime.GetStep();
			
			if(shapeType == ANIMS_WATER_KING1)
			{
				float magicTime		= 1.0f;
				
				// Scale swings 0.35 around 2.4, between 2.05 and 2.75, with y changing faster than
				// x; at currentStateTime 0 both axes are 2.4.
				float scaleX		= 0.35f * UnityEngine.Mathf.Sin((currentStateTime * 0.002f) * magicTime) + 2.4f;
				float scaleY		= 0.35f * UnityEngine.Mathf.Sin((currentStateTime * 0.005f) * magicTime) + 2.4f;
				
				scale.set(scaleX, scaleY);
			}
			else if(IsWater())
			{
				float magicTime		= 1.0f;
				
				// Other water swings 0.4 around 2.5, between 2.1 and 2.9, with y again faster; at
				// currentStateTime 0 both axes are 2.5.
				float scaleX		= 0.4f * UnityEngine.Mathf.Sin((currentStateTime * 0.005f) * magicTime) + 2.5f;
				float scaleY		= 0.4f * UnityEngine.Mathf.Sin((currentStateTime * 0.007f) * magicTime) + 2.5f;
				
				scale.set(scaleX, scaleY);
			}
		}
	}
	
	public override void DrawFirst(solnoroMesh sprite)
	{
		sprite.AddQuad(currentAnimation.GetCurrentRect(),
						origin.x, origin.y,
						pos.x, CalnoLioBase.GameHeight - pos.y, 
						scale.x, scale.y,
						MathHelp.toRadians(360.0f - angle)
						);
	}
}
