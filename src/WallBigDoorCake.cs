using UnityEngine;
using System.IO;

/// <summary>
/// Large door drawn from three sprites: a shadow, a darkened offset copy, and the main image; it
/// blocks only while closed.
/// </summary>
public sealed class WallBigDoorCake : WallBlock
{

	public WallBigDoorCake()
	{
		cellWidth = 128;
		cellHeight = 64;
		hitWidthHalf = cellWidth/2;
		hitHeightHalf = cellHeight/3;
		worldType = WORLD_TYPE_CAKE;
		// Collision stays off until Launch sets the closed state.
		CollOn(false);
		collFlags = EditObj.COLL_FLAG_SOLID | EditObj.COLL_FLAG_PIG_HITS | EditObj.COLL_FLAG_BALL_HITS;
		editorSinglePlacement = true;
	}
	
	public override void SetState(int newState)
	{
		// newState generally corresponds to frame index
		currentState = newState;
		currentStateTime = 0;
		switch (currentState)
		{
			// Closed and open share one sheet cell, so the two states differ in collision only.
			case STATE_CLOSED:
				CollOn(true);
				PlayAnim(8,playSpeed);
				// render closed for anim duration
				break;
			case STATE_OPEN:
				CollOn(false);
				PlayAnim(7,playSpeed);
				break;
		}
	}

	public static void StaticLoad()
	{
		// Spritesheets need to be loaded on startup as opposed to the start of this type of object in the level
		// That is because all objects of this type share an animation that might not be loaded at the start of a level
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png",24,128,64);
			spriteAnimSet.InitAnimData(8,true,new Point(352,864),1);
			spriteAnimSet.InitAnimData(7,true,new Point(352,864),1);
		}
		// Both pools are built once; later calls only mark every pooled object deleted so a new
		// level or editor session starts empty.
		if (objListGame == null)
		{
			// set up the constant one time game specific and editor object lists
			objListGame = new WallBigDoorCake[objMax];
			for (int i=0;i<objListGame.Length;i++)
			{
				objListGame[i] = new WallBigDoorCake();
				objListGame[i].LoadContent();
			}
			objListEditor = new WallBigDoorCake[objMax];
			for (int i=0;i<objListEditor.Length;i++)
			{
				objListEditor[i] = new WallBigDoorCake();
				objListEditor[i].LoadContent();
			}
		}
		// now use whichever list that is appropriate for the context
		objList = objListGame;
		for (int i=0;i<objList.Length;i++)
		{
			objList[i].SetDeleted();
		}
		objList = objListEditor;
		for (int i=0;i<objList.Length;i++)
		{
			objList[i].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		pos.x = 800;
		pos.y = 800;
		scale.set(2.5f);
		origin.set(.5f);
		cellWidth = 128;
		cellHeight = 64;
		// The hit box is the full cell width but a third of its height, then scaled: 64*2.5 = 160
		// half-width, 21*2.5 = 52.5 half-height (integer division gives 21).
		hitWidthHalf = cellWidth/2;
		hitHeightHalf = cellHeight/3;

		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}
	
	public void Launch(
		Vec2 spawnPos,
		float newAngle,
		int newShapeType)
	{
		Spawn();
		shapeType = newShapeType;
		currentAnimation = spriteAnimSet.NewAnimation(8,animTimePerFrame,playSpeed);
		// SetState must follow NewAnimation because it plays an animation on currentAnimation.
		SetState(STATE_CLOSED);
		RandomizeAnimFrame();
		pos.set(spawnPos);
		angle = newAngle;
		// Three sprites back the shadow, dark copy and main draw passes in Draw.
		currentAnimation.CreateSprites(3);
		currentAnimation.SetupSprite(0,false,origin,0, pos,angle,scale,color);
		currentAnimation.SetupSprite(1,false,origin,0, pos,angle,scale,color);
		currentAnimation.SetupSprite(2,false,origin,0, pos,angle,scale,color);
		collRect.FindCollRect(spawnPos.x,spawnPos.y,hitWidthHalf,hitHeightHalf);
		UpdateCollExtents();
	}

	public static WallBigDoorCake LaunchObj(
		Vec2 spawnPos,
		float newAngle,
		int newShapeType)
	{
		// The editor and running game use separate pools so editing does not take objects from the
		// running game.
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		// Returns null when all objMax (6) pooled doors are in use or the level has no free slot.
		for (int i=0;i<objList.Length;i++)
		{
			if (objList[i].Deleted() && (MidGame.CurrentLevel().GetNewWallObj(objList[i]) >=0))
			{
				objList[i].Launch(spawnPos,newAngle,newShapeType);
				return(objList[i]);
			}
		}
		return (null);
	}

	/// <summary>
	/// Level files always load into the game pool, whatever the editor state.
	/// </summary>
	public static WallBigDoorCake LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i=0;i<objList.Length;i++)
		{
			if (objList[i].Deleted() && (MidGame.CurrentLevel().GetNewWallObj(objList[i]) >=0))
			{
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos,objList[i].angle, objList[i].loadAnimIndex);
				return(objList[i]);
			}
		}
		return (null);
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		currentStateTime += frameTime.GetStep();
		switch(currentState)
		{
			case STATE_CLOSED:
				break;
		}
	}
	
	public override void Draw()
	{
		// draw shadow
		// scale-down for shadow
		float oldScaleY = scale.y;
		// Scale y is set to -0.4 for a flattened shadow, then restored.
		Scale(-scale.x,-.4f);
		float oldPosY;
		oldPosY = pos.y;
		pos.y += 64;
		DrawSpriteAnimationCameraShadow(1,currentAnimation,PigGameObj.shadowOfs);
		Scale(-scale.x,oldScaleY);
		pos.y = oldPosY;

		float shVal;
		// draw self
		shVal = .3f;
		SetColor(shVal,shVal,shVal,1);
		// The dark copy is drawn 7 units higher behind the main image.
		float yShadowMore = 7;
		pos.y -= yShadowMore;
		DrawSpriteAnimationCamera(2,currentAnimation);
		pos.y += yShadowMore;

		SetColor(1,1,1,1);
		DrawSpriteAnimationCamera(0,currentAnimation);
	}

	public const int STATE_CLOSED = 0;
	public const int STATE_OPEN = 1;

	public const int objMax = 6;
	// two copies of this list are kept, one for levels running normally, and one for the editor
	private static WallBigDoorCake[] objList;
	private static WallBigDoorCake[] objListGame;
	private static WallBigDoorCake[] objListEditor;

	private static int nextAnimFrame = 0;
	
	// within the level itself
	private int shapeType;
	public float playSpeed = 1f/24;

	private static SpriteAnimationSet spriteAnimSet = null;
}
