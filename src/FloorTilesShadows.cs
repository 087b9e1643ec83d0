/*
 * Animates a ground-layer shadow tile that can be hidden and later unfolded into place. Launch
 * places it at its final position and leaves it visible. UnlockHide hides it, and a trigger moves
 * a hidden shadow into the unfold state. During that state Update grows its scale over unfoldTime
 * and, for corner pieces, slides it from a start position toward the final position. finalPos,
 * unfoldStartPos and extendDirection carry the setup from the trigger to Update, and entering the
 * visible state snaps scale and position to their final values.
 */
using System.IO;

public sealed class FloorTilesShadows : FloorTiles
{	
	public FloorTilesShadows()
	{
		cellWidth			= 32;
		cellHeight			= 32;
		hitWidthHalf		= 32.0f;
		hitHeightHalf		= 32.0f;
		classType			= 25;
		
		layerType			= LAYER_TYPE.GROUND_FAR;
	}
	
	public override void SetState(int newState)
	{
		base.SetState(newState);
		
		switch(currentState)
		{
			// A hidden shadow is shrunk to zero only in play; in the editor it keeps its scale and
			// stays visible.
			case STATE_HIDDEN:
			{
				if(!PigGameBase.editorActive)
				{
					Scale(0.0f);
				}
				break;
			}
			
			// Snapping here also settles the last unfold frame, whose timePassed can go past 1
			// before the switch.
			case STATE_VISIBLE:
			{
				Scale(finalScale);
				pos.set(finalPos);
				break;
			}
		}
	}
	
	public const		int		STATE_HIDDEN = 0;
	public const		int		STATE_UNFOLD = 1;
	public const		int		STATE_VISIBLE = 2;
	
	public const		int		ANIMS_HORIZ = 0;
	public const		int		ANIMS_CORNER_UP_LEFT = 1;
	public const		int		ANIMS_CORNER_LO_LEFT = 2;
	public const		int		ANIMS_CORNER_UP_RIGHT = 3;
	public const		int		ANIMS_CORNER_LO_RIGHT = 4;
	public const		int		ANIMS_VERT = 5;
	
	public const		int		ANIMS_MAX_SHADOWS	= 6;
	
	/// <summary>
	/// Unfold length in the same units as currentStateTime, which Update advances by the frame step
	/// times lm.
	/// </summary>
	private static float unfoldTime					= 200.0f;
	private static float finalScale					= 2.0f;
	
	private 			int			extendDirection;
	
	private 			Vec2		finalPos			= new Vec2();
	private 			Vec2		unfoldStartPos		= new Vec2();
	
	private static		SpriteAnimationSet	spriteAnimSet;
	
	public 		float		playSpeed				= 1.0f;
	
	
	
	public static void StaticLoad()
	{
		if(spriteAnimSet == null)
		{
			int sheetWidth = 32;
			int sheetHeight = 32;
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX_SHADOWS,
													sheetWidth, sheetHeight);
			
			int cellWH = 32;
			// The six shadow pieces sit side by side on row 4, columns 25 to 30, in index order.
			int animRow = 4;
			int animCol = 25;
			spriteAnimSet.InitAnimData(ANIMS_HORIZ, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_CORNER_UP_LEFT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_CORNER_LO_LEFT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_CORNER_UP_RIGHT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_CORNER_LO_RIGHT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
			
			spriteAnimSet.InitAnimData(ANIMS_VERT, true,
										cellWH, cellWH,
										new Point(animCol, animRow), 1);
			animCol++;
		}
	}
	
	public override void LoadContent()
	{
		pos.x				= 600.0f;
		pos.y				= 600.0f;

		scale.set(2.0f);
		origin.set(0.5f);
	}
	
	public static FloorTilesShadows LaunchObj(Vec2 spawnPos, int newShapeType)
	{
		FloorTilesShadows launchSprite = new FloorTilesShadows();
		
		launchSprite.LoadContent();
		
		if(MidGame.CurrentLevel().GetNewFloorObj(launchSprite) >= 0)
		{
			launchSprite.Launch(spawnPos, newShapeType);
			return launchSprite;
		}
		
		return null;
	}
	
	public static FloorTilesShadows LaunchObj(StringReader scanner, bool verbose)
	{
		FloorTilesShadows launchSprite = new FloorTilesShadows();
		
		launchSprite.LoadContent();
		
		if(MidGame.CurrentLevel().GetNewFloorObj(launchSprite) >= 0)
		{
			launchSprite.LoadLevelData(scanner, verbose);
			
			launchSprite.Launch(launchSprite.pos, launchSprite.loadAnimIndex);
			return launchSprite;
		}
		
		return null;
	}
	
	public void UnlockHide()
	{
		SetState(STATE_HIDDEN);
	}
	
	public void Launch(Vec2 spawnPos, int newShapeType)
	{
		Spawn();
		
		pos.set(spawnPos);
		
		// A freshly launched shadow has no pending unfold, because start and final positions both
		// equal the spawn point.
		extendDirection				= ANIMS_HORIZ;
		
		finalPos.set(spawnPos);
		unfoldStartPos.set(spawnPos);
		
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		
		UpdateCollExtents();
		
		shapeType			= newShapeType;

		currentAnimation	= spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		
		// Shadows start visible and only unfold after UnlockHide has hidden them and a trigger
		// arrives.
		SetState(STATE_VISIBLE);
	}
	
	public override void TriggerActivate()
	{
		if(!triggered)
		{
			base.TriggerActivate();
			
			// Only a hidden shadow starts unfolding; the base call runs either way on the first
			// trigger.
			if(currentState == STATE_HIDDEN)
			{
				SetState(STATE_UNFOLD);
			}
		}
	}
	
	/// <summary>
	/// Sets direction and start point before triggering, so Update has them on its first unfold
	/// frame; pos jumps to startPos at once. For ANIMS_HORIZ the position is not interpolated, so
	/// the tile stays at startPos until the visible state moves it to finalPos.
	/// </summary>
	public void TriggerActivate(int newExtendDir, Vec2 startPos)
	{
		if(!triggered)
		{
			extendDirection		= newExtendDir;
			unfoldStartPos.set(startPos);
			pos.set(startPos);
			
			TriggerActivate();
		}
	}
	
	public override void Update(FrameTime frameTime)
	{
		// A visible shadow needs no per-frame work, and time only advances while level gameplay
		// runs, so a paused unfold resumes where it stopped.
		if(currentState == STATE_VISIBLE)
			return;
		
		if(!MidGame.staticMidGame.LevelGameplayRunning())
			return;

		float timeStep			= frameTime.GetStep() * lm;
		
		currentStateTime		+= timeStep;
		
		switch(currentState)
		{
			case STATE_HIDDEN:
			{
				break;
			}
			
			case STATE_UNFOLD:
			{
				// Fraction of the unfold done: with unfoldTime 200, a currentStateTime of 50 gives
				// 0.25.
				float timePassed	= currentStateTime / unfoldTime;
				
				switch(extendDirection)
				{
					// Left corners grow in x only, so at 0.25 the scale is (0.5, 2.0); right
					// corners grow in y only.
					case ANIMS_CORNER_UP_LEFT:
					case ANIMS_CORNER_LO_LEFT:
					{
						Scale(finalScale * timePassed, finalScale);
						break;
					}
					
					case ANIMS_CORNER_UP_RIGHT:
					case ANIMS_CORNER_LO_RIGHT:
					{
						Scale(finalScale, finalScale * timePassed);
						break;
					}
					
					case ANIMS_HORIZ:
					{
						Scale(finalScale * timePassed);
						break;
					}
				}
				
				if(extendDirection != ANIMS_HORIZ)
				{
					// Corner pieces slide linearly from unfoldStartPos to finalPos while they
					// grow.
					pos.x			= MathHelp.Lerp(unfoldStartPos.x, finalPos.x, timePassed);
					pos.y			= MathHelp.Lerp(unfoldStartPos.y, finalPos.y, timePassed);
				}
				
				// SetState resets currentStateTime to 0 and puts scale and position at their final
				// values.
				if(currentStateTime >= unfoldTime)
				{
					SetState(STATE_VISIBLE);
				}
				break;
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
