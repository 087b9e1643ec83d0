/*
 * Defines the tube-station floor tiles, fossil-stone and glass pieces, drawn on the far floor
 * layer. StaticLoad must run once before Launch, because it builds the shared animation set from
 * single cells of the level sheet. LaunchObj claims a floor slot from the current level and, only
 * when one is free, launches the tile at the given or loaded position. Launch keeps the requested
 * shape as it is, with no random variant. DrawFirst adds the tile to the floor mesh with y flipped
 * to screen space.
 */
using System.IO;

public sealed class FloorTilesTubeStation : FloorTiles
{	
	public FloorTilesTubeStation()
	{
		cellWidth			= 32;
		cellHeight			= 32;
		hitWidthHalf		= 32.0f;
		hitHeightHalf		= 32.0f;
		worldType			= 2;
		
		layerType			= LAYER_TYPE.FLOOR_FAR;
		
		editorFloodFill		= true;
	}
	
	/// <summary>
	/// Stores the state and restarts its timer; the base SetState is not called.
	/// </summary>
	public override void SetState(int newState)
	{
		currentState		= newState;
		currentStateTime	= 0.0f;	
	}
	
	public const		int		ANIMS_GREY_FOSSIL1			= 0;
	public const		int		ANIMS_GREY_FOSSIL2			= 1;
	public const		int		ANIMS_GREY_FOSSIL3			= 2;
	public const		int		ANIMS_GREY_FOSSIL4			= 3;
	public const		int		ANIMS_GREY_NO_FOSSILS		= 4;

	public const		int		ANIMS_GLASS1			= 5;
	public const		int		ANIMS_GLASS2			= 6;
	public const		int		ANIMS_GLASS3			= 7;
	public const		int		ANIMS_GLASS4			= 8;
	public const		int		ANIMS_GLASS5			= 9;

	private const		int		ANIMS_MAX				= 10;
	
	private static		SpriteAnimationSet	spriteAnimSet;
	
	public 		float		playSpeed				= 1.0f;
	
	public static void StaticLoad()
	{
		if(spriteAnimSet == null)
		{
			int sheetWidth = 32;
			int sheetHeight = 32;
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX,
													sheetWidth, sheetHeight);
			
			int cellWH = 32;
			// The four fossil pieces sit on row 3, columns 27 to 30.
			int animRow = 3;
			int animCol = 27;

			spriteAnimSet.InitAnimData(ANIMS_GREY_FOSSIL1, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_GREY_FOSSIL2, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_GREY_FOSSIL3, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_GREY_FOSSIL4, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			// The plain grey piece is on row 2, column 31.
			animCol = 31;
			animRow = 2;
			spriteAnimSet.InitAnimData(ANIMS_GREY_NO_FOSSILS, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			// Glass pieces 1 to 3 take row 1, columns 27 to 29.
			animCol = 27;
			animRow = 1;

			spriteAnimSet.InitAnimData(ANIMS_GLASS1, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_GLASS2, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_GLASS3, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			// Column 30 is skipped, so the fourth glass piece comes from column 31.
			animCol++;
			spriteAnimSet.InitAnimData(ANIMS_GLASS4, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			// The fifth glass piece is on row 5, column 29.
			animCol = 29;
			animRow = 5;
			spriteAnimSet.InitAnimData(ANIMS_GLASS5, true,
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
	
	public static FloorTilesTubeStation LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		FloorTilesTubeStation launchSprite = new FloorTilesTubeStation();
		
		launchSprite.LoadContent();
		
		if(MidGame.CurrentLevel().GetNewFloorObj(launchSprite) >= 0)
		{
			launchSprite.Launch(spawnPos, newShapeType);
			return launchSprite;
		}
		
		return null;
	}
	
	public static FloorTilesTubeStation LaunchObj(StringReader scanner, bool verbose)
	{
		FloorTilesTubeStation launchSprite = new FloorTilesTubeStation();
		
		launchSprite.LoadContent();
		
		if(MidGame.CurrentLevel().GetNewFloorObj(launchSprite) >= 0)
		{
			// Reading happens only after a slot is claimed, so a full level leaves the reader
			// unread; the pos and loadAnimIndex from the data then drive Launch.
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

		// The shapes StaticLoad builds are indices 0 to 9, below ANIMS_MAX.
		currentAnimation	= spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
	}
	
	public override void DrawFirst(solnoroMesh sprite)
	{
		// y is flipped to screen space and the angle mirrored, so an angle of 30 is drawn as 330
		// degrees, in radians.
		sprite.AddQuad(currentAnimation.GetCurrentRect(),
						origin.x, origin.y,
						pos.x, CalnoLioBase.GameHeight - pos.y, 
						scale.x, scale.y,
						MathHelp.toRadians(360.0f - angle)
						);
	}
}
