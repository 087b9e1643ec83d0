/*
 * Provides a single-image floor tile drawn on the mid floor layer. StaticLoad must run before any
 * Launch, because Launch builds its animation from the static set that StaticLoad creates.
 * LaunchObj makes the tile and claims a floor slot from the current level. Only when a slot is
 * free does it position the tile and set up its one sprite, which DrawFirst then adds to the floor
 * mesh.
 */
using System.IO;

public sealed class FloorTilesRaceway : FloorTiles
{	
	public FloorTilesRaceway()
	{
		cellWidth			= 32;
		cellHeight			= 32;
		hitWidthHalf		= 32.0f;
		hitHeightHalf		= 32.0f;
		worldType			= 9;
		
		layerType			= LAYER_TYPE.FLOOR_MID;
		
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
	
	public const		int		ANIMS_BASE				= 0;
	
	public const		int		ANIMS_MAX				= 1;
	
	private static		SpriteAnimationSet	spriteAnimSet;
	
	public static		int		makeDecorChance			= 16;
	public static		int		makeDecorCount;
	
	public		float			playSpeed				= 1.0f;
	
	
	
	public static void StaticLoad()
	{
		// The animation set is static and shared by every instance, so it is built once and later
		// calls do nothing.
		if(spriteAnimSet == null)
		{
			int sheetWidth = 32;
			int sheetHeight = 32;
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX,
													sheetWidth, sheetHeight);
			
			int cellWH = 32;
			int animCol = 16;
			int animRow = 13;
			spriteAnimSet.InitAnimData(ANIMS_BASE, true,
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
	
	public static FloorTilesRaceway LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		FloorTilesRaceway launchSprite = new FloorTilesRaceway();
		
		launchSprite.LoadContent();
		
		if(MidGame.CurrentLevel().GetNewFloorObj(launchSprite) >= 0)
		{
			launchSprite.Launch(spawnPos, newShapeType);
			return launchSprite;
		}
		
		return null;
	}
	
	/// <summary>
	/// The slot is claimed before LoadLevelData, so when the level has no free floor slot the
	/// reader is not read and null is returned; otherwise the loaded pos and loadAnimIndex drive
	/// Launch.
	/// </summary>
	public static FloorTilesRaceway LaunchObj(StringReader scanner, bool verbose)
	{
		FloorTilesRaceway launchSprite = new FloorTilesRaceway();
		
		launchSprite.LoadContent();
		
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

		currentAnimation	= spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
	}
	
	/// <summary>
	/// Screen y is flipped from world y by GameHeight - pos.y, and the rotation is mirrored, so an
	/// angle of 90 degrees is passed as 270 degrees in radians.
	/// </summary>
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
