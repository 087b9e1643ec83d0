/*
 * Defines a static-rendered wall cell on the far ground layer whose tile comes from the shape
 * index given at launch or read from level data. StaticLoad registers the shared tiles once.
 * LaunchObj sizes the block with LoadContent, claims a wall slot and calls Launch. Draw culls
 * off-screen cells and paints a shadow before the tile. A state timer is kept, but no state
 * changes behaviour, and there is no under layer.
 */
using UnityEngine;

public sealed class WallScreenBlock : WallBlock
{
	private static SpriteAnimationSet spriteAnimSet = null;

	static public int		ANIMS_MIDDLE 						= 6;
	static public int		ANIMS_EDGE_TOP 						= 7;
	const int				ANIMS_SCREEN_UNDER					= 10;
	
	public const int STATE_IDLE   = 0;
	public const int STATE_BOUNCED = 1;
	
	private int shapeType;
	public float playSpeed = 0.041666668f;
	
	public WallScreenBlock() : base()
	{
		useStaticRendering = true;
			
		cellWidth = 32;
		cellHeight = 32;		
		
		hitWidthHalf = cellWidth/2f;
		hitHeightHalf = cellHeight/2f;
		
		worldType = 1;
		bounceBallFactor= 0.1f;
		layerType = PigGameObj.LAYER_TYPE.GROUND_FAR;
		collFlags = 0x006;
	}
	
	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0;
	}
	
	//called onece on game start, to load sprite animation data
	public static void StaticLoad()
	{
		// Tiles are registered under indices 0, 1, 6, 7, 9 and 10; Launch uses the shape index
		// directly as the animation index, so level data picks among these.
		if (spriteAnimSet == null)
		{
			int cellWidth = 32;
			int cellHeight= 32;
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, cellWidth, cellHeight);
			
			spriteAnimSet.InitAnimData(ANIMS_MIDDLE, true, 
			                           64,64,
			                           cellWidth, cellHeight,  
			                           new Point(8, 16), 
			                           1);
			
			spriteAnimSet.InitAnimData(ANIMS_SCREEN_UNDER, true, 
			                           64,64,
			                           cellWidth, cellHeight,  
			                           new Point(9, 16), 
			                           1);
			
			spriteAnimSet.InitAnimData(ANIMS_EDGE_TOP, true, 
			                           64,64,
			                           cellWidth, cellHeight,  
			                           new Point(10, 16), 
			                           1);
						
			spriteAnimSet.InitAnimData(9, true, 
			                           64,64,
			                           cellWidth, cellHeight,  
			                           new Point(16, 15), 
			                           1);
			
			spriteAnimSet.InitAnimData(0, true, 
			                           64,64,
			                           cellWidth, cellHeight,  
			                           new Point(17, 15), 
			                           1);
			
			spriteAnimSet.InitAnimData(1, true, 
			                           64,64,
			                           cellWidth, cellHeight,  
			                           new Point(18, 15), 
			                           1);
		}
	}
	
	//called to load content referened to in the level prefab
	public override void LoadContent()
	{
		pos.x = 800;//offscreen
		pos.y = 800;//offscreen
		
		scale.set(2);
		origin.set(0.5f);
		
		// Half extents become 32/2 * 2 = 32 for the doubled scale, giving a 64 by 64 collision
		// box.
		hitWidthHalf = cellWidth/2;
		hitHeightHalf = cellHeight/2;
		
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}
	
	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		Spawn();
		
		shapeType = newShapeType;
		
		pos.set(spawnPos);
		angle = newAngle;

		// Here shapeType selects the animation, so loadAnimIndex from level data decides which
		// tile shows.
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		
		RandomizeAnimFrame();
		
		// Sprite 0 holds the tile and sprite 1 the shadow drawn in Draw.
		currentAnimation.CreateSprites(2);
				
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		
		currentAnimation.SetupSprite(1, false, origin, 0, pos, angle, scale, color);
				
		///////////////////////////////////////////////////////
		//set collision
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		/////////////////////////////////////////////////////// 
	}

	public static WallScreenBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		WallScreenBlock obj = new WallScreenBlock();
		obj.LoadContent();
		// Without a free wall slot (negative result) the block is not launched and null is
		// returned.
		if (MidGame.CurrentLevel().GetNewWallObj(obj) >= 0)
		{
			obj.Launch(spawnPos, newAngle, newShapeType);
			return obj;
		}
		return null;
	}
	
	public static WallScreenBlock LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		WallScreenBlock obj = new WallScreenBlock();
		obj.LoadContent();
		if (MidGame.CurrentLevel().GetNewWallObj(obj) >= 0)
		{
			// Level data supplies pos, angle and loadAnimIndex, which are passed back into Launch.
			obj.LoadLevelData(scanner, verbose);
			obj.Launch(obj.pos, obj.angle, obj.loadAnimIndex);
			return obj;
		}
		return null;
	}
	
	public override void Update(FrameTime frameTime)
	{
		// Only advances currentStateTime; SetState just records the state, so STATE_BOUNCED
		// changes nothing here.
		base.Update(frameTime);
		
		float step = frameTime.GetStep();
		currentStateTime += step;
	}
	
	public override bool AirSuckBumped(Player bumpPlayer)
	{
		// Reports a hit exactly when the player's testAirSuck flag is set.
		if (bumpPlayer.testAirSuck == true)
			return true;
		return false;
	}
	
	public override void DrawUnder()
	{
	}
	
	public override void Draw()
	{
		// Culling uses the unscaled cell size around pos; the shadow from sprite 1 with
		// shadowOfsExtraHigh is drawn before the tile so the tile lies on top.
		if (!DrawUtil.IsVisible(pos.x, pos.y, cellWidth, cellHeight))
			return;
		
		DrawSpriteAnimationCameraShadow(1, currentAnimation, PigGameObj.shadowOfsExtraHigh);
		currentAnimation.Draw(0, pos, angle, origin, scale, color);
	}
}
