/*
 * Runs a fixed pool of 16 sprite effects that share one animation set from playeranims.png.
 * PreLoad builds the set and the pool once. LevelResetStatic marks every effect deleted, and
 * LevelDestroyStatic drops the pool, so PreLoad has to run again before any launch. The Launch
 * overloads take the first dead or deleted slot, start it with a scale, lifetime and colour, and
 * return it, or null when all are busy. LaunchGroupSpread starts several effects and can attach
 * them to an owner. Draw renders only the idle and init states.
 */
using UnityEngine;

public sealed class DottedLine : ChunksObj
{
	protected static SpriteAnimationSet spriteAnimSet;
	
	public const int ANIMS_SPARK_IDLE 		=0;	
	public const int ANIMS_HOVER			=1;
	public const int ANIMS_MAX				=2;
	
	/// <summary>
	/// Pool size; at most this many effects exist at once.
	/// </summary>
	static int fxMax = 16;

	public static DottedLine[] fxList = null;

	/// <summary>
	/// True only for effects started by LaunchGroupSpread with an owner; the plain launches clear
	/// it.
	/// </summary>
	bool attachValid;
	AttachInfo attachInfo = new AttachInfo();

	public DottedLine()
	{
		cellWidth = 32;
		cellHeight = cellWidth;
		origin.set(0.5f);
	}
	
	public static void LevelDestroyStatic()
	{
		fxList = null;
	}
	
	public static void LevelResetStatic()
	{
		if(fxList != null)
		{
			for(int c = 0; c < fxList.Length; c++)
			{
				fxList[c].Deleted(true);
			}
		}		
	}	
	
	////////////////// sprite animation based//////////////////////////////////
	public override void PlayIdle()
	{
		int animIndex = ANIMS_SPARK_IDLE;
		
		animIndex = ANIMS_SPARK_IDLE;	

		PlayAnim(animIndex, kn);		
	}
	
	public static void PreLoad()
	{
		if(spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/playeranims.png",ANIMS_MAX,32,32);
			
		 	int cellSize = 32;
		 	spriteAnimSet.InitAnimData(ANIMS_SPARK_IDLE, true, cellSize, cellSize, 32, 32, new Point(24,3), 4);
		}
		
		if(fxList == null)
		{			
			fxList = new DottedLine[fxMax];
			for(int c = 0; c < fxList.Length; c++)
			{
				fxList[c] = new DottedLine();
				fxList[c].LoadContent();
			}
		}
	}
	
	////////////////// sprite animation based//////////////////////////////////
	public override void LoadContent()
	{
		// Each pooled effect gets a single sprite built from the idle animation.
		float animDelay = 83.333336f;
		
		currentAnimation = spriteAnimSet.NewAnimation(ANIMS_SPARK_IDLE, animDelay, kn);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		
		// Pooled objects start dead so launches treat them as free slots.
		SetState(STATES_DEAD);
					
	}
	
	/// <summary>
	/// The count is checked after each launch, so countMax 3 with 5 free slots starts 3 effects,
	/// and a countMax of 0 or less still starts one. The HUD flag and attach angle come from
	/// FxInfoPack.staticPack, so callers fill it first.
	/// </summary>
	public static void LaunchGroupSpread(int countMax, MidGame midGame, PigGameObj newOwner, Vec2 startPos, float startScale, float endScale, float lifetime, 
		int newRed, int newGreen, int newBlue, int newAlpha)
	{
		int currCount = 0;
		for(int c = 0; c < fxList.Length; c++)
		{
			if(fxList[c].IsDead() || fxList[c].Deleted())
			{			
				currCount++;

				fxList[c].LaunchInternal(newOwner, startPos, Vec2.ZERO, Vec2.ZERO, startScale, 0f, 
					0f, newAlpha, 0f, endScale, lifetime, true, FxInfoPack.staticPack.fxType == FxInfoPack.FX_TYPE_HUD, 0f);

				fxList[c].SetColor(newRed, newGreen, newBlue, newAlpha);

				if(newOwner != null)
				{
					fxList[c].attachValid = true;
					fxList[c].attachInfo.NewAttach(-1, newOwner, fxList[c].pos, FxInfoPack.staticPack.attachMatchAngle, 0f);
				}
				else
				{
					fxList[c].attachValid = false;
				}
				
				if(currCount >= countMax)
					break;			
			}
		}
	}

	/// <summary>
	/// Based on the 32-pixel cell; for example, scale.x 1.5 gives 48.
	/// </summary>
	public float getWidth()
	{
		return 32f * scale.x;
	}
	public float getHeight()
	{
		return 32f * scale.y;
	}


	
	/// <summary>
	/// Delegates to the plain Launch and only then sets the animation (at speed 1) and velocity; a
	/// null result is returned untouched.
	/// </summary>
	public static DottedLine Launch(MidGame midGame, PigGameObj newOwner, Vec2 startPos, Vec2 startVel, float startScale, float endScale, float lifetime, 
		int startAlpha, int animIndex, int newRed, int newGreen, int newBlue)
	{
		var retVal = Launch(midGame, newOwner, startPos, startScale, endScale, lifetime, 
			startAlpha, newRed, newGreen, newBlue);
		
		if(retVal != null)
		{
			retVal.PlayAnim(animIndex, 1f);
			retVal.vel.set(startVel);
		}
		
		return retVal;
	}
	
	// assumes RESOURCE is loaded
	public static DottedLine Launch(MidGame midGame, PigGameObj newOwner, Vec2 startPos,
		float startScale, float endScale, float lifetime, int startAlpha, int newRed, int newGreen, int newBlue)
	{
		// Launched effects are never attached, unlike group-spread ones with an owner.
		for(int c = 0; c < fxList.Length; c++)
		{
			if(fxList[c].IsDead() || fxList[c].Deleted())
			{	
				fxList[c].LaunchInternal(newOwner, startPos, Vec2.ZERO, Vec2.ZERO, startScale, 0f, 
					0f, startAlpha, 0f, endScale, lifetime, true, FxInfoPack.staticPack.fxType == FxInfoPack.FX_TYPE_HUD, 0f);

				fxList[c].SetColor(newRed, newGreen, newBlue, startAlpha);
				fxList[c].attachValid = false;
				return fxList[c];
				
			}
		}
		
		return null;
	}
	
	public static Vec2 scrapV1 = new Vec2(0f);
	public static Vec2 scrapV2 = new Vec2(0f);

	// the live states it is drawn in
	private const int STATE_EXPLODE = STATES_IDLE;
	private const int STATE_NONE = STATES_INIT;
	
	/// <summary>
	/// Only sprite 0 is drawn, and only while drawOn is set.
	/// </summary>
	public override void Draw()
	{
		if(!drawOn)
			return;
		
		switch(currentState)
		{
			case STATE_EXPLODE:
			case STATE_NONE:
				if(currentAnimation != null)
				{
					currentAnimation.Draw(0, pos, angle, origin, scale, color);
				}
				break;
		}
	}
}
