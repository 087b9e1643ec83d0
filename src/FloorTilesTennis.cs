/*
 * Sets up the tennis-level floor tiles: grass variants, white court lines, metal edge pieces and a
 * set of line and corner pieces. StaticLoad maps each index to one cell of the shared sheet.
 * Launch places the tile and picks a random grass variant. For the shapes listed in Launch, it
 * also adds a second animation built from the under-edge cell. DrawFirst adds the main tile to the
 * floor mesh, while DrawUnder draws the second animation twice just below the tile and advances
 * that animation's frame itself.
 */
using System.IO;

public sealed class FloorTilesTennis : FloorTiles
{	
	public FloorTilesTennis()
	{
		cellWidth			= 32;
		cellHeight			= 32;
		hitWidthHalf		= 32.0f;
		hitHeightHalf		= 32.0f;
		worldType			= 1;
		
		layerType			= LAYER_TYPE.FLOOR_MID;
		
		editorFloodFill		= true;
	}
	
	public override void SetState(int newState)
	{
		currentState		= newState;
		currentStateTime	= 0.0f;	
	}
	
	public const		int		ANIMS_GREEN1			= 0;
	public const		int		ANIMS_GREEN2			= 1;
	public const		int		ANIMS_GREEN3			= 2;

	public const		int		ANIMS_WHITE_LINE_T		= 3;
	public const		int		ANIMS_WHITE_LINE_CORNER	= 4;
	public const		int		ANIMS_WHITE_LINE_HORIZ	= 5;

	public const		int		ANIMS_METAL_EDGE_BOTTOM		= 6;
	public const		int		ANIMS_METAL_EDGE_INSIDE_CORNER	= 7;
	public const		int		ANIMS_METAL_EDGE_TOP			= 8;
	public const		int		ANIMS_METAL_EDGE_LEFT			= 9;
	public const		int		ANIMS_METAL_EDGE_CORNER			= 10;
	public const		int		ANIMS_UNDER_METAL_EDGE_BOTTOM	= 11;
	
	public const		int		ANIMS_HORIZ				= 12;
	public const		int		ANIMS_CORNER_UP_RIGHT	= 13;
	public const		int		ANIMS_CORNER_UP_LEFT	= 14;
	public const		int		ANIMS_CORNER_LO_RIGHT	= 15;
	public const		int		ANIMS_CORNER_LO_LEFT	= 16;
	public const		int		ANIMS_VERT				= 17;
	public const		int		ANIMS_END_LEFT			= 18;
	public const		int		ANIMS_SINGLE			= 19;
	public const		int		ANIMS_END_RIGHT			= 20;
	public const		int		ANIMS_END_UP			= 21;
	public const		int		ANIMS_END_DOWN			= 22;
	public const		int		ANIMS_CL_CORNER_UP_RIGHT= 23;
	public const		int		ANIMS_CL_CORNER_UP_LEFT	= 24;
	public const		int		ANIMS_CL_CORNER_LO_RIGHT= 25;
	public const		int		ANIMS_CL_CORNER_LO_LEFT	= 26;

	public const		int		ANIMS_METAL_EDGE_RIGHT		= 27;

	public const		int		ANIMS_MAX				= 28;
	
	/// <summary>
	/// Second animation drawn under the tile. It stays null for shapes that do not get one, and
	/// DrawUnder checks for that.
	/// </summary>
	protected 			SpriteAnimation		currentAnimUnder;
	
	private static		SpriteAnimationSet	spriteAnimSet;
	
	public 		float		playSpeed				= 1.0f;
	/// <summary>
	/// Origin used for the under sprites, centred in x and 0 in y.
	/// </summary>
	private 	Vec2		originUnder 			= new Vec2(0.5f, 0.0f);
	/// <summary>
	/// Offset added to pos.y to place the under sprites relative to the tile.
	/// </summary>
	private		float		cellHeightUnder			= 32.0f;
	
	public static void StaticLoad()
	{
		if(spriteAnimSet == null)
		{
			int sheetWidth = 32;
			int sheetHeight = 32;
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX,
													sheetWidth, sheetHeight);
			
			int cellWH = 32;
			// Sheet layout: row 3, columns 21 to 26 for grass and white lines; row 4, columns 20
			// to 24 for metal edges; row 3, column 31 for the under-edge cell.
			int animRow = 3;
			int animCol = 21;
			spriteAnimSet.InitAnimData(ANIMS_GREEN1, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_GREEN2, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_GREEN3, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_WHITE_LINE_T, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_WHITE_LINE_CORNER, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_WHITE_LINE_HORIZ, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;


			animCol = 20;
			animRow = 4;

			spriteAnimSet.InitAnimData(ANIMS_METAL_EDGE_BOTTOM, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;

			spriteAnimSet.InitAnimData(ANIMS_METAL_EDGE_INSIDE_CORNER, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;

			spriteAnimSet.InitAnimData(ANIMS_METAL_EDGE_TOP, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;

			spriteAnimSet.InitAnimData(ANIMS_METAL_EDGE_LEFT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;

			spriteAnimSet.InitAnimData(ANIMS_METAL_EDGE_CORNER, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;

			animRow = 3;
			animCol = 31;
			spriteAnimSet.InitAnimData(ANIMS_UNDER_METAL_EDGE_BOTTOM, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			
			// Indices 12 to 27 follow in order along row 10, columns 16 to 31, so these calls must
			// stay in index order.
			animRow = 10;
			animCol = 16;

			spriteAnimSet.InitAnimData(ANIMS_HORIZ, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_CORNER_UP_RIGHT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_CORNER_UP_LEFT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_CORNER_LO_RIGHT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_CORNER_LO_LEFT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_VERT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_END_LEFT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_SINGLE, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_END_RIGHT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_END_UP, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_END_DOWN, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_CL_CORNER_UP_RIGHT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_CL_CORNER_UP_LEFT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_CL_CORNER_LO_RIGHT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_CL_CORNER_LO_LEFT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;

			spriteAnimSet.InitAnimData(ANIMS_METAL_EDGE_RIGHT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
		}
	}
	
	public override void LoadContent()
	{
		pos.x				= 600.0f;
		pos.y				= 600.0f;

		scale.set(2.0f);
		origin.set(0.5f);
	}
	
	public static FloorTilesTennis LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		FloorTilesTennis launchSprite = new FloorTilesTennis();
		
		launchSprite.LoadContent();
		
		if(MidGame.CurrentLevel().GetNewFloorObj(launchSprite) >= 0)
		{
			launchSprite.Launch(spawnPos, newShapeType);
			return launchSprite;
		}
		
		return null;
	}
	
	public static FloorTilesTennis LaunchObj(StringReader scanner, bool verbose)
	{
		FloorTilesTennis launchSprite = new FloorTilesTennis();
		
		launchSprite.LoadContent();
		
		// The slot is claimed before the data is read, so when the level has no free floor slot
		// the reader is not read and null is returned.
		if(MidGame.CurrentLevel().GetNewFloorObj(launchSprite) >= 0)
		{
			launchSprite.LoadLevelData(scanner, verbose);
			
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

		// Adds 360 while angle is negative, at most ten times, so -90 becomes 270 and the corner
		// test below can match it.
		for(int i = 10; i > 0 && angle < 0.0f; --i)
		{
			angle += 360.0f;
		}
		
		// Any grass shape is replaced by what RandomizeTileAndAngle returns for the three grass
		// variants.
		if(shapeType == ANIMS_GREEN1 || shapeType == ANIMS_GREEN2 || shapeType == ANIMS_GREEN3)
		{
			shapeType		= RandomizeTileAndAngle(ANIMS_GREEN1, ANIMS_GREEN3);
		}

		currentAnimation	= spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		
		// The metal edge corner qualifies only when its angle is within 2 degrees of 180 or 270.
		// For example, 269.5 qualifies and 90 does not.
		if(shapeType == ANIMS_METAL_EDGE_BOTTOM ||
			shapeType == ANIMS_HORIZ ||
			shapeType == ANIMS_CORNER_LO_RIGHT ||
			shapeType == ANIMS_CORNER_LO_LEFT ||
			shapeType == ANIMS_VERT ||
			shapeType == ANIMS_SINGLE ||
			shapeType == ANIMS_END_LEFT ||
			shapeType == ANIMS_END_RIGHT ||
			shapeType == ANIMS_END_DOWN ||
			shapeType == ANIMS_CL_CORNER_LO_RIGHT ||
			shapeType == ANIMS_CL_CORNER_LO_LEFT ||
			(shapeType == ANIMS_METAL_EDGE_CORNER && (UnityEngine.Mathf.Abs(angle - 180) < 2.0f)) ||
			(shapeType == ANIMS_METAL_EDGE_CORNER && (UnityEngine.Mathf.Abs(angle - 270) < 2.0f))
			)
		{
			CreateAnimUnder(ANIMS_UNDER_METAL_EDGE_BOTTOM, playSpeed);
		}
	}
	
	/// <summary>
	/// Both sprites come from the same index; DrawUnder draws sprite 0 and sprite 1 at different
	/// heights.
	/// </summary>
	public void CreateAnimUnder(int index, float playSpeed)
	{
		currentAnimUnder = spriteAnimSet.NewAnimation(index, animTimePerFrame, playSpeed);
		currentAnimUnder.CreateSprites(2);
		currentAnimUnder.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		currentAnimUnder.SetupSprite(1, false, origin, 0, pos, angle, scale, color);
	}

	public override void DrawUnder()
	{
		if(currentAnimUnder != null)
		{
			// The under animation is advanced here, once per DrawUnder call, rather than in an
			// update method.
			currentAnimUnder.Update(MidGame.staticMidGame.frameTime);

			// Uses shared static scratch vectors, so their values only hold within this call.
			PigGameObj.scrapDrawVec1.set(pos);
			PigGameObj.scrapDrawVec1.y += cellHeightUnder;
			
			PigGameObj.PrepScrapDrawVecsCamera(PigGameObj.scrapDrawVec1, scale);
			
			// Skips drawing when the camera-space point lies more than one cell outside the
			// screen, unless drawEverything is set.
			if(PigGameObj.drawEverything ||
				( (PigGameObj.scrapDrawVecCam.x > -cellWidth &&
					PigGameObj.scrapDrawVecCam.x < CalnoLioBase.GameWidth+cellWidth &&
					PigGameObj.scrapDrawVecCam.y > -cellHeight &&
					PigGameObj.scrapDrawVecCam.y < CalnoLioBase.GameHeight+cellHeight) )
				)
			{
				float scaleUpZoom = 1.0f;
				PigGameObj.scrapDrawVec2.y = scaleUpZoom * 2.0f;
				float magicNumberShadowOffset = 10.0f;
				// Sprite 0 is drawn 10 units lower in y than sprite 1. With pos.y 100,
				// cellHeightUnder first gives 132, so the sprites go at y 122 and 132.
				PigGameObj.scrapDrawVec1.y -= magicNumberShadowOffset;
				
				currentAnimUnder.Draw(0, PigGameObj.scrapDrawVec1, 0f, originUnder, PigGameObj.scrapDrawVec2, color);
				
				// Restores the offset so sprite 1 sits at pos.y plus cellHeightUnder.
				PigGameObj.scrapDrawVec1.y += magicNumberShadowOffset;
				currentAnimUnder.Draw(1, PigGameObj.scrapDrawVec1, 0f, originUnder, PigGameObj.scrapDrawVec2, color);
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
