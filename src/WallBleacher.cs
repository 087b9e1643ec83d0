/*
 * A pooled wall tile drawn as either a bleacher or a diner chair. StaticLoad builds the shared
 * two-animation sprite set and two pools of 125 objects, one for gameplay and one for the editor,
 * and marks every pooled object deleted. LaunchObj reuses the first deleted slot that the current
 * level accepts and calls Launch, which respawns the tile, builds its sprites and collision
 * rectangle, and picks the animation from isChair. isChair is the one per-object value that is
 * saved, loaded, copied and edited, and FindUnclaimed hands out live chairs that have not been
 * claimed.
 */
using UnityEngine;
using System.IO;

public sealed class WallBleacher : WallBlock
{
		private static SpriteAnimationSet spriteAnimSet;

		public const int objMax = 125;

		/// <summary>
		/// Points at whichever pool the last static call selected; every static method here
		/// reassigns it before use, so it carries no state between calls.
		/// </summary>
		private static WallBleacher[] objList;	
		private static WallBleacher[] objListGame;
		private static WallBleacher[] objListEditor;
		
		private const int ANIMS_BLEACHER = 0;
		private const int ANIMS_CHAIR = 1;		
		private const int ANIMS_MAX = 2;
		public const int STATE_IDLE = 0;
	
		/// <summary>
		/// Launch clears this and FindUnclaimed checks it; nothing in this class sets it to true.
		/// </summary>
		public bool isClaimed = false;
		private int shapeType = 0;
	
		// Our Level editor values, flags, and names
	public const int EDITOR_IS_DINER_CHAIR = 8;

	public bool isChair = false;
	/// <summary>
	/// Speed passed to PlayAnim during gameplay; EditorDraw uses 1 instead.
	/// </summary>
	public float playSpeed = (1f / 24f);
   
	public WallBleacher() : base()
	{
        this.cellWidth = 32;
        this.cellHeight = 32;

        //Set the hitbox radius
        this.hitWidthHalf = 16.0f;
		this.hitHeightHalf = 16.0f;
		this.collFlags = 4104;
		this.playerCanJumpAgainOnMe = false;

		this.editorCanRotate = true;
	}

	/// <summary>
	/// Steps from the current animation index in direction dir, wrapping at both ends, and plays
	/// the first non-null animation at the current play speed, trying at most ANIMS_MAX indices.
	/// For example, from index 1 with dir 1 the index becomes 2, wraps to 0, and the bleacher
	/// plays. isChair is then true only when the result is ANIMS_CHAIR, so cycling in the editor
	/// also changes the saved chair flag.
	/// </summary>
	public override int CycleAnim(int dir)
	{
		int newAnim = currentAnimation.AnimIndex();

		int animsChecked = 0;
	 	bool foundGood = false;
	 	while (!foundGood && animsChecked < ANIMS_MAX)
		{
			newAnim += dir;
			if (newAnim >= ANIMS_MAX)			
				newAnim = 0;
			else if (newAnim < 0)
				newAnim = ANIMS_MAX - 1;
			if (spriteAnimSet.animations[newAnim] != null)
			{
				foundGood = true;
				PlayAnim(newAnim, currentAnimation.GetPlaySpeed());				
			}

			animsChecked++;
		}

		if (newAnim == ANIMS_CHAIR)
			isChair = true;
		else
			isChair = false;

		return newAnim;
	}

	/// <summary>
	/// Every state change turns collision back on and restarts the state timer; idle is the only
	/// state and needs no extra setup.
	/// </summary>
	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
		CollOn(true);

		switch (currentState)
		{			
		    case STATE_IDLE: break;					
		}
	}
	
	/// <summary>
	/// The sprite set and both pools are built only on the first call, but every call marks all 250
	/// pooled objects deleted, which frees every bleacher in use.
	/// </summary>
	public static void StaticLoad()
	{
        if (spriteAnimSet == null)
        {
                spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, 32, 32);
                int speed = 64;

                spriteAnimSet.InitAnimData(ANIMS_BLEACHER, true, speed, speed, 32, 32, new Point(1, 2), 1);
                spriteAnimSet.InitAnimData(ANIMS_CHAIR, true, speed, speed, 32, 32, new Point(2, 2), 1);
        }
	
		if (objListGame == null)
		{
		    objListGame = new WallBleacher[objMax];
		    for (int i = 0; i < objListGame.Length; i++)
            {	
                objListGame[i] = new WallBleacher();
                objListGame[i].LoadContent();
            }
             objListEditor = new WallBleacher[objMax];
		    for (int i = 0; i < objListEditor.Length; i++)
            {	
                objListEditor[i] = new WallBleacher();
                objListEditor[i].LoadContent();
            }
		}
		
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
            objList[i].SetDeleted();

        objList = objListEditor;
		for (int i = 0; i < objList.Length; i++)
            objList[i].SetDeleted();
	}

    /// <summary>
    /// The half extents are reset to 16 before being multiplied by scale.x (2), giving 32, so
    /// calling this again still yields 32 rather than doubling an already scaled value.
    /// </summary>
    public override void LoadContent()
    {
    	pos.x = 800f;
		pos.y = 800f;

		scale.set(2f);
		this.origin.set(0.5f);
		
		//Set the hitbox radius
		this.hitWidthHalf = 16.0f;
		this.hitHeightHalf = 16.0f;

		this.hitWidthHalf *= scale.x;
		this.hitHeightHalf *= scale.x;
    }

	/// <summary>
	/// The animation is chosen from isChair alone.
	/// </summary>
	public void PlayAnimsByType(int passedAnims)
	{
		if (isChair)
		{
			PlayAnim(ANIMS_CHAIR, playSpeed);	
		}
		else
		{
			PlayAnim(ANIMS_BLEACHER, playSpeed);
		}	
	}
	
	//Relaunch from another object
	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
        {
		Spawn();

		shapeType = newShapeType;
		isClaimed = false;

		currentAnimation = spriteAnimSet.NewAnimation(0, this.animTimePerFrame, playSpeed);

		RandomizeAnimFrame();
		
		pos.set(spawnPos);
		angle = newAngle;
		
		currentAnimation.CreateSprites(2);	
		
		currentAnimation.SetupSprite(0, false, this.origin, 0, pos, angle, scale, color);
		currentAnimation.SetupSprite(1, false, this.origin, 0, pos, angle, scale, color);
		
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();

		SetState(STATE_IDLE);
		PlayAnimsByType(ANIMS_BLEACHER);
	}
	
	//Relaunch from another object
	public static WallBleacher LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		if (editorActive)	
			objList = objListEditor;
		else
			objList = objListGame;
			
		for (int i = 0; i < objList.Length; i++)
        {	
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{			
				objList[i].isChair = (newShapeType == ANIMS_CHAIR);
				objList[i].Launch(spawnPos, newAngle, newShapeType);
				return objList[i];
			}      			
        }

		return null;
	}
	
	//Relaunch from another object
	public static WallBleacher LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
        {	
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos, objList[i].angle, objList[i].loadAnimIndex);
				
				return objList[i];
			}			
        }
		return null;
	}
	
	/// <summary>
	/// Neither this nor PlayerBumped calls WallBlock's handler, so balls and players never set
	/// bigBumpCounter on this tile.
	/// </summary>
	public override bool BallBumped(BallObj bumpBall)
	{
		return true;
	}
	
	public override bool PlayerBumped(Player bumpPlayer)
	{
		return false;
	}

	public override bool AirSuckBumped(Player bumpPlayer)
	{
		return bumpPlayer.testAirSuck;
	}

	/// <summary>
	/// Returns the first live, unclaimed chair in the game pool. The scan returns null at the first
	/// deleted slot, so only objects before that slot are considered.
	/// </summary>
	public static WallBleacher FindUnclaimed()
	{
		objList = objListGame;		
		for (int i = 0; i < objList.Length; i++)		
		{
			if (!objList[i].Deleted() && !objList[i].isClaimed && objList[i].isChair)
				return objList[i];
			if (objList[i].Deleted())
				return null;
		}
		return null;
	}

	public override void Update(FrameTime frameTime)
	{
        base.Update(frameTime);
		currentStateTime += frameTime.GetStep();
	}
	
	/// <summary>
	/// Reselects the animation from isChair on each editor draw so a change to the chair flag shows
	/// at once.
	/// </summary>
	public override void EditorDraw()
	{
		if (isChair)
		{
			PlayAnim(ANIMS_CHAIR, 1f);	
		}
		else
		{
			PlayAnim(ANIMS_BLEACHER, 1f);
		}
		base.EditorDraw();
	}

	public override void Draw()
	{
		DrawSpriteAnimationCamera(0, currentAnimation);
	}

	/// <summary>
	/// Writes the base data, then the label and the isChair value; LoadLevelData reads them back in
	/// this same order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int i = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);

		// Save if we're a chair
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[i], verbose);
		saveStr = EditObj.saveValue(saveStr, isChair);
		i += 1;

		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		// Reset first so a reused pool object keeps no flag from an earlier load when the file has
		// none.
		isChair = false;

		// Files older than version 53 carry no chair flag, so isChair stays false for them.
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 53)
		{
			PigGameObj.LoadVerbose(scanner, verbose); isChair = PigGameObj.LoadBoolean(scanner);
		}
	}
	
	// Our editor info boxes
	private static string[] editorNames = {"Is Diner Chair"};


	public override EditorButtonBase[] InfoBoxPopulateExtra (EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int i = 0;
		
		infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[i], infoIndex);
		i += 1;

		infoIndex++;

		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		UpdateEditorBox((EditorButtonInput)(infoButtons[EDITOR_IS_DINER_CHAIR]), isChair);
	}
	
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch(functionNumber)
		{			
			// Function number 8 is the chair toggle; any other number is ignored.
			case EDITOR_IS_DINER_CHAIR: isChair = inputButton.GetBoolean();
				break;
		}
	}
	
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		// The cast throws InvalidCastException unless src is a WallBleacher.
		WallBleacher srcObj = ((WallBleacher)src);
		
		isChair = srcObj.isChair;
	}
}
